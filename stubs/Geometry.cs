// Stand-in for ZWCAD's .NET API (ZwSoft.ZwCAD.Geometry): plain points, vectors and affine matrices,
// computed for real, with only the members that the plug-in, its start and its tests call.
using System;
using System.Globalization;

namespace ZwSoft.ZwCAD.Geometry
{
    public struct Point3d
    {
        public Point3d(double x, double y, double z) : this() { X = x; Y = y; Z = z; }
        public double X { get; private set; }
        public double Y { get; private set; }
        public double Z { get; private set; }
        public static Point3d Origin { get { return new Point3d(); } }

        public double DistanceTo(Point3d point) { return (point - this).Length; }
        public Point3d TransformBy(Matrix3d m) { return m.Apply(X, Y, Z, 1.0, (x, y, z) => new Point3d(x, y, z)); }

        public static Point3d operator +(Point3d p, Vector3d v) { return new Point3d(p.X + v.X, p.Y + v.Y, p.Z + v.Z); }
        public static Point3d operator -(Point3d p, Vector3d v) { return new Point3d(p.X - v.X, p.Y - v.Y, p.Z - v.Z); }
        public static Vector3d operator -(Point3d a, Point3d b) { return new Vector3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }
        /// <summary>
        /// Compares coordinates exactly here; the host's Point3d equality allows for the global
        /// tolerance, so points that differ only by rounding can be equal there and unequal here.
        /// </summary>
        public static bool operator ==(Point3d a, Point3d b) { return a.X == b.X && a.Y == b.Y && a.Z == b.Z; }
        public static bool operator !=(Point3d a, Point3d b) { return !(a == b); }
        public override bool Equals(object obj) { return obj is Point3d && this == (Point3d)obj; }
        public override int GetHashCode() { return X.GetHashCode() ^ Y.GetHashCode() ^ Z.GetHashCode(); }
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:0.######},{1:0.######},{2:0.######})", X, Y, Z);
        }
    }

    public struct Vector3d
    {
        public Vector3d(double x, double y, double z) : this() { X = x; Y = y; Z = z; }
        public double X { get; private set; }
        public double Y { get; private set; }
        public double Z { get; private set; }
        public static Vector3d XAxis { get { return new Vector3d(1, 0, 0); } }
        public static Vector3d YAxis { get { return new Vector3d(0, 1, 0); } }
        public static Vector3d ZAxis { get { return new Vector3d(0, 0, 1); } }
        public double Length { get { return Math.Sqrt(DotProduct(this)); } }

        public double DotProduct(Vector3d v) { return X * v.X + Y * v.Y + Z * v.Z; }
        public Vector3d CrossProduct(Vector3d v) { return new Vector3d(Y * v.Z - Z * v.Y, Z * v.X - X * v.Z, X * v.Y - Y * v.X); }
        /// <summary>The unsigned angle between the two vectors, 0..π.</summary>
        public double GetAngleTo(Vector3d v) { return Math.Acos(Math.Max(-1.0, Math.Min(1.0, DotProduct(v) / (Length * v.Length)))); }
        public Vector3d TransformBy(Matrix3d m) { return m.Apply(X, Y, Z, 0.0, (x, y, z) => new Vector3d(x, y, z)); }
    }

    public struct Scale3d
    {
        public Scale3d(double x, double y, double z) : this() { X = x; Y = y; Z = z; }
        public double X { get; private set; }
        public double Y { get; private set; }
        public double Z { get; private set; }
        public override string ToString() { return new Point3d(X, Y, Z).ToString(); }
    }

    /// <summary>An affine transform: three rows of a 4x4 matrix whose last row is 0 0 0 1.</summary>
    public struct Matrix3d
    {
        readonly double[] _m;
        Matrix3d(params double[] m) { _m = m; }

        public static Matrix3d Identity { get { return new Matrix3d(1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0); } }
        public static Matrix3d Displacement(Vector3d v) { return new Matrix3d(1, 0, 0, v.X, 0, 1, 0, v.Y, 0, 0, 1, v.Z); }
        internal static Matrix3d RotationAboutZ(double angle)
        {
            double c = Math.Cos(angle), s = Math.Sin(angle);
            return new Matrix3d(c, -s, 0, 0, s, c, 0, 0, 0, 0, 1, 0);
        }
        internal static Matrix3d Scaling(Scale3d s) { return new Matrix3d(s.X, 0, 0, 0, 0, s.Y, 0, 0, 0, 0, s.Z, 0); }

        public static Matrix3d operator *(Matrix3d a, Matrix3d b)
        {
            double[] m = new double[12];
            for (int r = 0; r < 3; r++)
                for (int c = 0; c < 4; c++)
                    m[r * 4 + c] = a._m[r * 4] * b._m[c] + a._m[r * 4 + 1] * b._m[4 + c] + a._m[r * 4 + 2] * b._m[8 + c] + (c == 3 ? a._m[r * 4 + 3] : 0);
            return new Matrix3d(m);
        }

        /// <summary>Transforms (x, y, z, w): w is 1 for a point, 0 for a vector.</summary>
        internal T Apply<T>(double x, double y, double z, double w, Func<double, double, double, T> make)
        {
            double[] r = new double[3];
            for (int i = 0; i < 3; i++) { r[i] = _m[i * 4] * x + _m[i * 4 + 1] * y + _m[i * 4 + 2] * z + _m[i * 4 + 3] * w; }
            return make(r[0], r[1], r[2]);
        }
    }
}
