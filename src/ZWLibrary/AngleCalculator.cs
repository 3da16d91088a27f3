/*
 * Measures the direction from p1 to p2 against the X axis, turning through positive Y, giving an
 * angle from 0 up to 2π.
 */
using System;

using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;

namespace ZWLibrary
{
    public class AngleCalculator
    {
        static internal double AngleOXInRadians(Point3d p1, Point3d p2)
        {
            double angle = (p2 - p1).GetAngleTo(Vector3d.XAxis);

            

            Point3d positiveY = p1 + Vector3d.YAxis;
            Point3d negativeY = p1 - Vector3d.YAxis;

            // GetAngleTo is unsigned, 0 to π, so a p2 below p1 is mirrored: direction (0,−1) gives
            // π/2, returned as 3π/2.
            if (p2.DistanceTo(positiveY) <= p2.DistanceTo(negativeY))
            {
                return angle;
            }
            else
            {
                return 2 * Math.PI - angle;
            }

        }
    }
}
