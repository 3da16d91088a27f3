/*
 * Moves a block's base point to a picked world point without moving its drawn geometry. Evaluate
 * reads the reference and opens its definition for write. It shifts every entity in the definition
 * by the offset, converted to the definition's units and axes. It then hands the per-axis scaled
 * offset to moveReferences and commits. Both steps share one transaction, so any exception leaves
 * the drawing unchanged, and X, Y, L, Ly, Alfa and Beta read _reference, so they hold only after
 * Evaluate has loaded it.
 */
using System;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Internal;
using ZwSoft.ZwCAD.Runtime;
using Exception = System.Exception;

namespace Multitool
{
    internal partial class BasePointModificator
    {
        private ObjectId _refId;
        private Point3d _p;
        /// <summary>
        /// Set inside Evaluate; the geometry properties below depend on it.
        /// </summary>
        private BlockReference _reference;

        private Point3d Position
        {
            get
            {
                return _reference.Position;
            }
        }

        public Point3d NewOrigin
        {
            get { return _p; }
            set { _p = value; }
        }

        internal ObjectId Reference
        {
            get { return _refId; }
            set { _refId = value; }
        }

        private bool IsInitialized()
        {
            if (!_refId.IsValid) { return false; }
            if (NewOrigin == null) { return false; }
            return true;
        }

        internal void Evaluate()
        {
            try
            {
                if(!IsInitialized()) { return; }
                var doc = ZwSoft.ZwCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
                using (doc.LockDocument())
                using (Transaction tr = doc.TransactionManager.StartTransaction())
                {
                    try
                    {
                        _reference = tr.GetObject(_refId, OpenMode.ForRead, false) as BlockReference;
                        if (_reference == null) { throw new Exception(ErrorStatus.NoDatabase.ToString()); }
                        // Offsets under 1e-6 drawing units count as no change, and returning here
                        // leaves without a commit.
                        if (Position.DistanceTo(NewOrigin) < 1e-6) { tr.Dispose(); return; }

                        // Editing the definition changes what every reference of this block shows,
                        // not only the selected one.
                        _def = tr.GetObject(_reference.BlockTableRecord, OpenMode.ForWrite, false) as BlockTableRecord;
                        if (_def == null) { throw new Exception(ErrorStatus.NoDatabase.ToString()); }
                        transformEntities(tr);

                        Vector3d d = NewOrigin - Position;
                        // Dividing each component by the matching scale factor gives the offset in
                        // definition units; d = (10, 4, 0) with scales (2, 2, 1) gives (5, 2, 0).
                        Vector3d normDist = new Vector3d(d.X / _reference.ScaleFactors.X, d.Y / _reference.ScaleFactors.Y, d.Z / _reference.ScaleFactors.Z);
                        moveReferences(tr, normDist);
                        tr.Commit();
                    }
                    catch (Exception e)
                    {
                        // Errors inside the transaction are printed, and the transaction ends
                        // without a commit, so nothing of the move is kept.
                        ZWLibrary.ZWPrinter.Print(e);
                    }
                }
            }
            catch (Exception e)
            {
                ZWLibrary.ZWPrinter.Print(e);
            }
        }

        protected virtual void transformEntities(Transaction tr)
        {
            Matrix3d trans = entMatrix;
            // Each entity of the definition is opened for write; erased ones are not opened.
            foreach (var entId in _def)
            {
                DBObject obj = tr.GetObject(entId, OpenMode.ForWrite, false, false);
                Entity ent = obj as Entity;
                ent.TransformBy(trans);
            }
        }

        private Matrix3d entMatrix
        {
            get
            {
                // Only X and Y are shifted; the Z part of the offset is not used here.
                return Matrix3d.Displacement(new Vector3d(X, Y, 0.0));
            }
        }
        /// <summary>
        /// Alfa minus Beta removes the reference rotation from the direction between the two
        /// points, so cosine and sine split the length along the definition's own axes; L = 5 and
        /// Alfa - Beta = 0 give X = 5 and Y = 0.
        /// </summary>
        protected double X { get { return L * Math.Cos(Alfa - Beta); } }
        protected double Y { get { return Ly * Math.Sin(Alfa - Beta); } }
        /// <summary>
        /// World distance divided by the X scale: distance 10 with ScaleFactors.X = 2 gives 5. Ly
        /// does the same with the Y scale.
        /// </summary>
        protected double L { get { return NewOrigin.DistanceTo(Position) * (1 / _reference.ScaleFactors.X); }}
        protected double Ly { get { return NewOrigin.DistanceTo(Position) * (1 / _reference.ScaleFactors.Y); } }
        private double unitsFactor
        {
            get
            {
                return _reference.UnitFactor;
            }
        }

        private BlockTableRecord _def;

        protected double Alfa
        {
            get
            {
                return ZWLibrary.AngleCalculator.AngleOXInRadians(NewOrigin, Position);
            }
        }
        protected double Beta
        {
            get
            {
                return _reference.Rotation;
            }
        }
    }
}
