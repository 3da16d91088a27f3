/*
 * Changes the view of the active drawing in two ways. Objects, Extends(ext) and ByWindow compute a
 * new view size and center and apply them with SetCurrentView at once. Scale, Center and Extends()
 * build a ZOOM command string and queue it, so it runs only after the calling code returns control
 * to the editor.
 */
using System;
using ZwSoft.ZwCAD.Runtime;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.Geometry;

using ZwSoft.ZwCAD.EditorInput;

namespace ZWLibrary
{
    class Zoom
    {
        static internal void Objects(ObjectIdCollection ids)
        {
            var extents = ExtentsExtender.GeometricExtents(ids);

            Extends(extents);
        }

        static internal void Extends(Extents3d ext)
        {
            
            var acDoc = ZwSoft.ZwCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;

            Editor acDocEd = acDoc.Editor;

            using (ViewTableRecord acView = acDocEd.GetCurrentView())
            {

                ext.TransformBy(ViewExtender.WorldToEye(acView));
                // Width and height are set to the box size with no aspect correction: a box from
                // (0,0) to (10,4) gives width 10, height 4 and center (5,2).
                acView.Width = ext.MaxPoint.X - ext.MinPoint.X;
                acView.Height = ext.MaxPoint.Y - ext.MinPoint.Y;
                acView.CenterPoint = new Point2d((ext.MaxPoint.X + ext.MinPoint.X) / 2.0, (ext.MaxPoint.Y + ext.MinPoint.Y) / 2.0);
                acDocEd.SetCurrentView(acView);
            }

        }

        static internal void Scale(double factor)
        {
            new CmdEcho();

            System.Globalization.NumberFormatInfo coordFormat = new
            System.Globalization.NumberFormatInfo();
            coordFormat.NumberDecimalSeparator = ".";
            coordFormat.NumberDecimalDigits = new ZWVariable("LUPREC").GetAsInt();
            coordFormat.NumberGroupSeparator = "";

            // Factor 2.5 gives "_ZOOM _S 2.5x "; the x suffix scales relative to the current view,
            // and the trailing space acts as Enter. The dot separator keeps the number readable by
            // the command line under any culture.
            string cmd = "_ZOOM _S " + factor.ToString(coordFormat) + "x ";
            // The command is queued, not run now: it executes after the current code hands control
            // back, and is echoed on the command line.
            Application.DocumentManager.MdiActiveDocument.SendStringToExecute(cmd, true, false, true);
        }

        static internal void Center(Point3d center)
        {
            CmdEcho echo = new CmdEcho();
            echo.Off();
            System.Globalization.NumberFormatInfo coordFormat = new
            System.Globalization.NumberFormatInfo();
            coordFormat.NumberDecimalSeparator = ".";
            coordFormat.NumberDecimalDigits = new ZWVariable("LUPREC").GetAsInt();
            coordFormat.NumberGroupSeparator = "";

            // The two trailing spaces end the center point and then accept the default for the
            // following prompt.
            string cmd = "_ZOOM _c " + center.X.ToString(coordFormat) + "," + center.Y.ToString(coordFormat) + "  ";

            Application.DocumentManager.MdiActiveDocument.SendStringToExecute(cmd, true, false, true);
            echo.Restore();
        }

        /// <summary>
        /// Frames the window pMin–pMax, or a view of the current size around pCenter, and applies
        /// it directly to the current view; a nonzero dFactor scales the resulting size.
        /// </summary>
        static void ByWindow(Point3d pMin, Point3d pMax, Point3d pCenter, double dFactor)
        {
            Document acDoc = Application.DocumentManager.MdiActiveDocument;
            Database acCurDb = acDoc.Database;

            int nCurVport = System.Convert.ToInt32(Application.GetSystemVariable("CVPORT"));

            // Both corners at the origin mean no window was given, so the drawing extents are
            // used: model extents in Model, paper space extents in a layout when CVPORT is 1, and
            // model extents inside a layout viewport.
            if (acCurDb.TileMode == true)
            {
                if (pMin.Equals(new Point3d()) == true && pMax.Equals(new Point3d()) == true)
                {
                    pMin = acCurDb.Extmin;
                    pMax = acCurDb.Extmax;
                }
            }
            else
            {
                if (nCurVport == 1)
                {
                    if (pMin.Equals(new Point3d()) == true && pMax.Equals(new Point3d()) == true)
                    {
                        pMin = acCurDb.Pextmin;
                        pMax = acCurDb.Pextmax;
                    }
                }
                else
                {
                    if (pMin.Equals(new Point3d()) == true && pMax.Equals(new Point3d()) == true)
                    {
                        pMin = acCurDb.Extmin;
                        pMax = acCurDb.Extmax;
                    }
                }
            }


            // Start a transaction

            using (Transaction acTrans = acCurDb.TransactionManager.StartTransaction())
            {
                using (ViewTableRecord acView = acDoc.Editor.GetCurrentView())
                {
                    Extents3d ext;
                    double dViewRatio;

                    Matrix3d matWCS2DCS;
                    // The three steps compose a matrix from display to world coordinates: the
                    // plane of the view direction, moved to the target, turned by the view twist;
                    // it is inverted below to map world points into display coordinates.
                    matWCS2DCS = Matrix3d.PlaneToWorld(acView.ViewDirection);
                    matWCS2DCS = Matrix3d.Displacement(acView.Target - Point3d.Origin) * matWCS2DCS;
                    matWCS2DCS = Matrix3d.Rotation(-acView.ViewTwist, acView.ViewDirection, acView.Target) * matWCS2DCS;

                    // A center other than the origin replaces the window with one of the current
                    // view's size around it; a center at the origin counts as none.
                    if (pCenter.DistanceTo(Point3d.Origin) != 0)
                    {
                        pMin = new Point3d(pCenter.X - (acView.Width / 2), pCenter.Y - (acView.Height / 2), 0);
                        pMax = new Point3d((acView.Width / 2) + pCenter.X, (acView.Height / 2) + pCenter.Y, 0);
                    }

                    using (Line acLine = new Line(pMin, pMax))
                    {
                        // A temporary line's bounds give a box with min and max sorted per axis,
                        // whichever way the corners were passed.
                        ext = new Extents3d(acLine.Bounds.Value.MinPoint, acLine.Bounds.Value.MaxPoint);
                    }

                    dViewRatio = (acView.Width / acView.Height);
                    matWCS2DCS = matWCS2DCS.Inverse();
                    ext.TransformBy(matWCS2DCS);

                    double width;
                    double height;
                    Point2d newCenter;

                    if (pCenter.DistanceTo(Point3d.Origin) != 0)
                    {
                        width = acView.Width;
                        height = acView.Height;
                        // The center is taken into display coordinates only when dFactor is 0;
                        // with a factor it is used as given.
                        if (dFactor == 0)
                        {
                            pCenter = pCenter.TransformBy(matWCS2DCS);
                        }

                        newCenter = new Point2d(pCenter.X, pCenter.Y);
                    }
                    else
                    {
                        width = ext.MaxPoint.X - ext.MinPoint.X;
                        height = ext.MaxPoint.Y - ext.MinPoint.Y;
                        newCenter = new Point2d((ext.MaxPoint.X + ext.MinPoint.X) * 0.5,
                                                               (ext.MaxPoint.Y + ext.MinPoint.Y) * 0.5);
                    }

                    // The height grows so the window fits the view's shape: with ratio 2, width 10
                    // and height 3, 10 > 6, so height becomes 5.
                    if (width > (height * dViewRatio))
                        height = width / dViewRatio;

                    // With dFactor 0 the view keeps its size and only the center moves.
                    if (dFactor != 0)
                    {
                        acView.Height = height * dFactor;
                        acView.Width = width * dFactor;
                    }

                    acView.CenterPoint = newCenter;
                    acDoc.Editor.SetCurrentView(acView);
                }

                acTrans.Commit();
            }
        }


        internal static void Extends()
        {
            string cmd = "_ZOOM _E ";
            Application.DocumentManager.MdiActiveDocument.SendStringToExecute(cmd, true, false, true);
        }
    }
}
