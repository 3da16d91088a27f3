using System;
using System.Globalization;

namespace Library
{
    public class UIMath
    {
        /// <summary>
        /// Uppercase and zero-padded to at least digits characters. Example: 255 with 4 digits
        /// gives "00FF".
        /// </summary>
        public static string DecToHex(int dec, int digits)
        {
            String format = "X" + digits.ToString();
            return dec.ToString(format);
        }

        //w odróżnieniu od metody wbudowanej int.Convert działa dla wartości > 32 bit.
        //np wywołanie: int val = Convert.ToInt32("F234AB123", 16); STWARZA
        //wyjątek
        public static long HexToDec(string hexval)
        {
            // Accepts no "0x" prefix or sign, and throws OverflowException past 16 hex digits.
            return long.Parse(hexval,
                          NumberStyles.HexNumber);
        }

        /// <summary>
        /// Unlike Math.Atan2, π is always subtracted for negative x, so results fall in (-3π/2,
        /// π/2]. x of 0 returns ±π/2, or 0 when both are 0.
        /// </summary>
        public static double Atan(double y, double x)
        {

            if (x > 0)
            {
                return Math.Atan(y / x);
            }
            else if (x < 0)
            {
                return Math.Atan(y / x) - Math.PI;
            }
            else if (y > 0)
            {
                return Math.PI / 2;
            }
            else if (y < 0)
            {
                return -Math.PI / 2;
            }
            else
            {
                return 0;
            }
        }

        //angle in radians
        public static double ComputeAngle(ZwSoft.ZwCAD.Geometry.Point3d startPoint, ZwSoft.ZwCAD.Geometry.Point3d endPoint,
        //arbitrary vectors
                    ZwSoft.ZwCAD.Geometry.Vector3d xdir, ZwSoft.ZwCAD.Geometry.Matrix3d ucs)
        {

            // Halving the vector does not change its direction, so the angle equals the one from
            // the full start-to-end vector.
            ZwSoft.ZwCAD.Geometry.Vector3d halfVector = new
            ZwSoft.ZwCAD.Geometry.Vector3d((endPoint.X - startPoint.X) / 2.0f,
               (endPoint.Y - startPoint.Y) / 2.0f, (endPoint.Z - startPoint.Z) / 2.0f);
            double xCos = halfVector.DotProduct(xdir);
            ZwSoft.ZwCAD.Geometry.Vector3d wzdir = ZwSoft.ZwCAD.Geometry.Vector3d.ZAxis;
            wzdir = wzdir.TransformBy(ucs);
            // The sine part is measured along the UCS Z axis crossed with xdir, so the sign
            // follows the UCS orientation.
            return Atan(halfVector.DotProduct(wzdir.CrossProduct(xdir)), xCos);
        }

    }
}
