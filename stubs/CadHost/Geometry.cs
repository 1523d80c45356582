// Stands in for the CAD host's geometry library: points, vectors, matrices, planes, lines and
// circular arcs with the computations the plug-in relies on.
using System;
using System.Collections.Generic;

namespace Autodesk.AutoCAD.Geometry
{
    public class Tolerance
    {
        public Tolerance(double equalVector, double equalPoint)
        {
            EqualVector = equalVector;
            EqualPoint = equalPoint;
        }

        public double EqualVector { get; }

        public double EqualPoint { get; }

        public static Tolerance Global { get; } = new Tolerance(1e-10, 1e-10);
    }

    public struct Vector2d
    {
        public Vector2d(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; }

        public double Y { get; }

        public static Vector2d XAxis => new Vector2d(1, 0);

        public static Vector2d YAxis => new Vector2d(0, 1);

        public double Length => Math.Sqrt(X * X + Y * Y);

        /// <summary>
        /// Angle from the X axis counter-clockwise, in [0, 2PI).
        /// </summary>
        public double Angle
        {
            get
            {
                double a = Math.Atan2(Y, X);
                return a < 0 ? a + 2 * Math.PI : a;
            }
        }

        public Vector2d GetNormal()
        {
            double len = Length;
            return len == 0 ? this : new Vector2d(X / len, Y / len);
        }

        public double DotProduct(Vector2d v) => X * v.X + Y * v.Y;

        /// <summary>
        /// Unsigned angle between the two vectors, in [0, PI].
        /// </summary>
        public double GetAngleTo(Vector2d v)
        {
            double d = Length * v.Length;
            if (d == 0)
            {
                return 0;
            }
            return Math.Acos(Math.Max(-1, Math.Min(1, DotProduct(v) / d)));
        }

        public Vector2d RotateBy(double angle)
        {
            double c = Math.Cos(angle), s = Math.Sin(angle);
            return new Vector2d(X * c - Y * s, X * s + Y * c);
        }

        public bool IsParallelTo(Vector2d v)
        {
            Vector2d a = GetNormal(), b = v.GetNormal();
            return Math.Abs(a.X * b.Y - a.Y * b.X) <= 1e-9;
        }

        public bool IsEqualTo(Vector2d v) => Math.Abs(X - v.X) <= Tolerance.Global.EqualVector && Math.Abs(Y - v.Y) <= Tolerance.Global.EqualVector;

        public static Vector2d operator +(Vector2d a, Vector2d b) => new Vector2d(a.X + b.X, a.Y + b.Y);
        public static Vector2d operator -(Vector2d a, Vector2d b) => new Vector2d(a.X - b.X, a.Y - b.Y);
        public static Vector2d operator -(Vector2d a) => new Vector2d(-a.X, -a.Y);
        public static Vector2d operator *(double s, Vector2d a) => new Vector2d(s * a.X, s * a.Y);
        public static Vector2d operator *(Vector2d a, double s) => new Vector2d(s * a.X, s * a.Y);
        public static Vector2d operator /(Vector2d a, double s) => new Vector2d(a.X / s, a.Y / s);

        public override string ToString() => "(" + X + "," + Y + ")";
    }

    public struct Point2d
    {
        public Point2d(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; }

        public double Y { get; }

        public static Point2d Origin => new Point2d(0, 0);

        public double GetDistanceTo(Point2d p) => (this - p).Length;

        public Vector2d GetAsVector() => new Vector2d(X, Y);

        public Point2d RotateBy(double angle, Point2d center) => center + (this - center).RotateBy(angle);

        public bool IsEqualTo(Point2d p) => GetDistanceTo(p) <= Tolerance.Global.EqualPoint;

        public static Point2d operator +(Point2d p, Vector2d v) => new Point2d(p.X + v.X, p.Y + v.Y);
        public static Point2d operator -(Point2d p, Vector2d v) => new Point2d(p.X - v.X, p.Y - v.Y);
        public static Vector2d operator -(Point2d a, Point2d b) => new Vector2d(a.X - b.X, a.Y - b.Y);
        public static bool operator ==(Point2d a, Point2d b) => a.IsEqualTo(b);
        public static bool operator !=(Point2d a, Point2d b) => !a.IsEqualTo(b);

        public override bool Equals(object obj) => obj is Point2d p && this == p;

        public override int GetHashCode() => 0;

        public override string ToString() => "(" + X + "," + Y + ")";
    }

    public struct Vector3d
    {
        public Vector3d(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; }

        public double Y { get; }

        public double Z { get; }

        public static Vector3d XAxis => new Vector3d(1, 0, 0);

        public static Vector3d YAxis => new Vector3d(0, 1, 0);

        public static Vector3d ZAxis => new Vector3d(0, 0, 1);

        public double Length => Math.Sqrt(X * X + Y * Y + Z * Z);

        public Vector3d GetNormal()
        {
            double len = Length;
            return len == 0 ? this : this / len;
        }

        public double DotProduct(Vector3d v) => X * v.X + Y * v.Y + Z * v.Z;

        public Vector3d CrossProduct(Vector3d v) => new Vector3d(Y * v.Z - Z * v.Y, Z * v.X - X * v.Z, X * v.Y - Y * v.X);

        /// <summary>
        /// Unsigned angle between the two vectors, in [0, PI].
        /// </summary>
        public double GetAngleTo(Vector3d v)
        {
            double d = Length * v.Length;
            if (d == 0)
            {
                return 0;
            }
            return Math.Acos(Math.Max(-1, Math.Min(1, DotProduct(v) / d)));
        }

        /// <summary>
        /// Angle from this vector to v counter-clockwise about the reference axis, in [0, 2PI).
        /// </summary>
        public double GetAngleTo(Vector3d v, Vector3d referenceVector)
        {
            double angle = GetAngleTo(v);
            if (CrossProduct(v).DotProduct(referenceVector) < 0)
            {
                angle = 2 * Math.PI - angle;
            }
            return angle >= 2 * Math.PI ? angle - 2 * Math.PI : angle;
        }

        public Vector3d RotateBy(double angle, Vector3d axis) => TransformBy(Matrix3d.Rotation(angle, axis, Point3d.Origin));

        public Vector3d TransformBy(Matrix3d m) => m.Apply(this);

        public bool IsParallelTo(Vector3d v) => GetNormal().CrossProduct(v.GetNormal()).Length <= 1e-9;

        public bool IsEqualTo(Vector3d v) => (this - v).Length <= Tolerance.Global.EqualVector;

        public static Vector3d operator +(Vector3d a, Vector3d b) => new Vector3d(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static Vector3d operator -(Vector3d a, Vector3d b) => new Vector3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static Vector3d operator -(Vector3d a) => new Vector3d(-a.X, -a.Y, -a.Z);
        public static Vector3d operator *(double s, Vector3d a) => new Vector3d(s * a.X, s * a.Y, s * a.Z);
        public static Vector3d operator *(Vector3d a, double s) => s * a;
        public static Vector3d operator /(Vector3d a, double s) => new Vector3d(a.X / s, a.Y / s, a.Z / s);

        public override string ToString() => "(" + X + "," + Y + "," + Z + ")";
    }

    public struct Point3d
    {
        public Point3d(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; }

        public double Y { get; }

        public double Z { get; }

        public static Point3d Origin => new Point3d(0, 0, 0);

        public double DistanceTo(Point3d p) => (this - p).Length;

        public Vector3d GetAsVector() => new Vector3d(X, Y, Z);

        public Point3d TransformBy(Matrix3d m) => m.Apply(this);

        public Point3d RotateBy(double angle, Vector3d axis, Point3d center) => TransformBy(Matrix3d.Rotation(angle, axis, center));

        /// <summary>
        /// The point where the line through this point along the direction meets the plane; the
        /// point itself when the direction is parallel to the plane.
        /// </summary>
        public Point3d Project(Plane plane, Vector3d direction)
        {
            double d = direction.DotProduct(plane.Normal);
            if (Math.Abs(d) < 1e-12)
            {
                return this;
            }
            double t = (plane.PointOnPlane - this).DotProduct(plane.Normal) / d;
            return this + t * direction;
        }

        public bool IsEqualTo(Point3d p) => DistanceTo(p) <= Tolerance.Global.EqualPoint;

        public static Point3d operator +(Point3d p, Vector3d v) => new Point3d(p.X + v.X, p.Y + v.Y, p.Z + v.Z);
        public static Point3d operator -(Point3d p, Vector3d v) => new Point3d(p.X - v.X, p.Y - v.Y, p.Z - v.Z);
        public static Vector3d operator -(Point3d a, Point3d b) => new Vector3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static bool operator ==(Point3d a, Point3d b) => a.IsEqualTo(b);
        public static bool operator !=(Point3d a, Point3d b) => !a.IsEqualTo(b);

        public override bool Equals(object obj) => obj is Point3d p && this == p;

        public override int GetHashCode() => 0;

        public override string ToString() => "(" + X + "," + Y + "," + Z + ")";
    }

    public struct CoordinateSystem3d
    {
        public CoordinateSystem3d(Point3d origin, Vector3d xAxis, Vector3d yAxis)
        {
            Origin = origin;
            Xaxis = xAxis;
            Yaxis = yAxis;
        }

        public Point3d Origin { get; }

        public Vector3d Xaxis { get; }

        public Vector3d Yaxis { get; }

        public Vector3d Zaxis => Xaxis.CrossProduct(Yaxis).GetNormal();
    }

    /// <summary>
    /// Affine transform: a 3x3 linear part and a translation.
    /// </summary>
    public struct Matrix3d
    {
        // Row-major 4x4; the last row is always 0 0 0 1.
        private readonly double[] m_v;

        private Matrix3d(double[] values)
        {
            m_v = values;
        }

        private double[] V => m_v ?? new double[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 };

        public static Matrix3d Identity => new Matrix3d(null);

        public static Matrix3d Displacement(Vector3d v) => new Matrix3d(new double[] { 1, 0, 0, v.X, 0, 1, 0, v.Y, 0, 0, 1, v.Z, 0, 0, 0, 1 });

        /// <summary>
        /// Counter-clockwise rotation by angle about the axis through the center.
        /// </summary>
        public static Matrix3d Rotation(double angle, Vector3d axis, Point3d center)
        {
            Vector3d u = axis.GetNormal();
            double c = Math.Cos(angle), s = Math.Sin(angle), t = 1 - c;
            double[] r =
            {
                t * u.X * u.X + c, t * u.X * u.Y - s * u.Z, t * u.X * u.Z + s * u.Y, 0,
                t * u.X * u.Y + s * u.Z, t * u.Y * u.Y + c, t * u.Y * u.Z - s * u.X, 0,
                t * u.X * u.Z - s * u.Y, t * u.Y * u.Z + s * u.X, t * u.Z * u.Z + c, 0,
                0, 0, 0, 1
            };
            Matrix3d rot = new Matrix3d(r);
            return Displacement(center.GetAsVector()) * rot * Displacement(-center.GetAsVector());
        }

        /// <summary>
        /// Maps the world axes to the given origin and axes.
        /// </summary>
        public static Matrix3d AlignCoordinateSystem(Point3d origin, Vector3d xAxis, Vector3d yAxis, Vector3d zAxis)
        {
            return new Matrix3d(new double[]
            {
                xAxis.X, yAxis.X, zAxis.X, origin.X,
                xAxis.Y, yAxis.Y, zAxis.Y, origin.Y,
                xAxis.Z, yAxis.Z, zAxis.Z, origin.Z,
                0, 0, 0, 1
            });
        }

        public CoordinateSystem3d CoordinateSystem3d => new CoordinateSystem3d(Apply(Point3d.Origin), Apply(Vector3d.XAxis), Apply(Vector3d.YAxis));

        public static Matrix3d operator *(Matrix3d a, Matrix3d b)
        {
            double[] x = a.V, y = b.V, r = new double[16];
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    double sum = 0;
                    for (int k = 0; k < 4; k++)
                    {
                        sum += x[i * 4 + k] * y[k * 4 + j];
                    }
                    r[i * 4 + j] = sum;
                }
            }
            return new Matrix3d(r);
        }

        /// <summary>
        /// this x m: m is applied first.
        /// </summary>
        public Matrix3d PostMultiplyBy(Matrix3d m) => this * m;

        public Matrix3d Inverse()
        {
            double[] a = V;
            double a00 = a[0], a01 = a[1], a02 = a[2], a10 = a[4], a11 = a[5], a12 = a[6], a20 = a[8], a21 = a[9], a22 = a[10];
            double det = a00 * (a11 * a22 - a12 * a21) - a01 * (a10 * a22 - a12 * a20) + a02 * (a10 * a21 - a11 * a20);
            double[] i = new double[16];
            i[0] = (a11 * a22 - a12 * a21) / det;
            i[1] = (a02 * a21 - a01 * a22) / det;
            i[2] = (a01 * a12 - a02 * a11) / det;
            i[4] = (a12 * a20 - a10 * a22) / det;
            i[5] = (a00 * a22 - a02 * a20) / det;
            i[6] = (a02 * a10 - a00 * a12) / det;
            i[8] = (a10 * a21 - a11 * a20) / det;
            i[9] = (a01 * a20 - a00 * a21) / det;
            i[10] = (a00 * a11 - a01 * a10) / det;
            for (int r = 0; r < 3; r++)
            {
                i[r * 4 + 3] = -(i[r * 4] * a[3] + i[r * 4 + 1] * a[7] + i[r * 4 + 2] * a[11]);
            }
            i[15] = 1;
            return new Matrix3d(i);
        }

        internal Point3d Apply(Point3d p)
        {
            double[] a = V;
            return new Point3d(a[0] * p.X + a[1] * p.Y + a[2] * p.Z + a[3],
                               a[4] * p.X + a[5] * p.Y + a[6] * p.Z + a[7],
                               a[8] * p.X + a[9] * p.Y + a[10] * p.Z + a[11]);
        }

        internal Vector3d Apply(Vector3d v)
        {
            double[] a = V;
            return new Vector3d(a[0] * v.X + a[1] * v.Y + a[2] * v.Z,
                                a[4] * v.X + a[5] * v.Y + a[6] * v.Z,
                                a[8] * v.X + a[9] * v.Y + a[10] * v.Z);
        }
    }

    public class Plane
    {
        public Plane()
            : this(Point3d.Origin, Vector3d.ZAxis)
        {
        }

        public Plane(Point3d origin, Vector3d normal)
        {
            PointOnPlane = origin;
            Normal = normal.GetNormal();
        }

        public Point3d PointOnPlane { get; }

        public Vector3d Normal { get; }

        /// <summary>
        /// The plane's axes follow the arbitrary axis rule, so a plane with a Z normal has the
        /// world X and Y axes.
        /// </summary>
        public void GetCoordinateSystem(out Point3d origin, out Vector3d xAxis, out Vector3d yAxis)
        {
            origin = PointOnPlane;
            xAxis = ArbitraryXAxis(Normal);
            yAxis = Normal.CrossProduct(xAxis).GetNormal();
        }

        /// <summary>
        /// X axis of the coordinate system that a normal defines: the world Y or Z axis crossed
        /// with the normal, depending on how close the normal is to Z.
        /// </summary>
        internal static Vector3d ArbitraryXAxis(Vector3d normal)
        {
            Vector3d n = normal.GetNormal();
            Vector3d x = (Math.Abs(n.X) < 1.0 / 64 && Math.Abs(n.Y) < 1.0 / 64) ? Vector3d.YAxis.CrossProduct(n) : Vector3d.ZAxis.CrossProduct(n);
            return x.GetNormal();
        }
    }

    public class IntegerCollection : List<int>
    {
    }

    public class DoubleCollection : List<double>
    {
    }

    public abstract class Curve2d
    {
        public abstract Point2d StartPoint { get; }

        public abstract Point2d EndPoint { get; }

        public abstract PointOnCurve2d GetClosestPointTo(Point2d point);

        public virtual Point2d[] IntersectWith(Curve2d other) => Intersections.Of(this, other);
    }

    public class PointOnCurve2d
    {
        public PointOnCurve2d(Point2d point, double parameter)
        {
            Point = point;
            Parameter = parameter;
        }

        public Point2d Point { get; }

        public double Parameter { get; }
    }

    /// <summary>
    /// Unbounded line through a point along a direction.
    /// </summary>
    public class Line2d : Curve2d
    {
        public Line2d(Point2d point, Vector2d direction)
        {
            PointOnLine = point;
            Direction = direction.GetNormal();
        }

        public Line2d(Point2d point1, Point2d point2)
            : this(point1, point2 - point1)
        {
        }

        public Point2d PointOnLine { get; protected set; }

        public Vector2d Direction { get; protected set; }

        /// <summary>
        /// An unbounded line has no ends: both give the point it was made through.
        /// </summary>
        public override Point2d StartPoint => PointOnLine;

        public override Point2d EndPoint => PointOnLine;

        public override PointOnCurve2d GetClosestPointTo(Point2d point)
        {
            double t = (point - PointOnLine).DotProduct(Direction);
            return new PointOnCurve2d(PointOnLine + t * Direction, t);
        }

        public double GetDistanceTo(Point2d point) => GetClosestPointTo(point).Point.GetDistanceTo(point);

        public bool IsParallelTo(Line2d line) => Direction.IsParallelTo(line.Direction);
    }

    public class LineSegment2d : Line2d
    {
        public LineSegment2d(Point2d start, Point2d end)
            : base(start, end - start)
        {
            m_start = start;
            m_end = end;
        }

        private Point2d m_start, m_end;

        public override Point2d StartPoint => m_start;

        public override Point2d EndPoint => m_end;

        public Point2d MidPoint => StartPoint + 0.5 * (EndPoint - StartPoint);

        public double Length => StartPoint.GetDistanceTo(EndPoint);

        public void Set(Point2d start, Point2d end)
        {
            m_start = start;
            m_end = end;
            PointOnLine = start;
            Direction = (end - start).GetNormal();
        }

        public LineSegment2d RotateBy(double angle, Point2d center)
        {
            Set(StartPoint.RotateBy(angle, center), EndPoint.RotateBy(angle, center));
            return this;
        }

        public Line2d GetLine() => new Line2d(StartPoint, Direction);

        public object Clone() => new LineSegment2d(StartPoint, EndPoint);

        public override PointOnCurve2d GetClosestPointTo(Point2d point)
        {
            double len = Length;
            double t = len == 0 ? 0 : Math.Max(0, Math.Min(len, (point - StartPoint).DotProduct(Direction)));
            return new PointOnCurve2d(StartPoint + t * Direction, t);
        }
    }

    /// <summary>
    /// Arc of a circle: the start and end angles are measured from the reference vector,
    /// counter-clockwise, or clockwise when the arc is clockwise; the end angle is not less than
    /// the start angle.
    /// </summary>
    public class CircularArc2d : Curve2d
    {
        public CircularArc2d(Point2d center, double radius)
            : this(center, radius, 0, 2 * Math.PI, Vector2d.XAxis, false)
        {
        }

        public CircularArc2d(Point2d center, double radius, double startAngle, double endAngle, Vector2d referenceVector, bool isClockWise)
        {
            Center = center;
            Radius = radius;
            ReferenceVector = referenceVector.GetNormal();
            IsClockWise = isClockWise;
            SetAngles(startAngle, endAngle);
        }

        public Point2d Center { get; set; }

        public double Radius { get; set; }

        public Vector2d ReferenceVector { get; private set; }

        public bool IsClockWise { get; private set; }

        public double StartAngle { get; private set; }

        public double EndAngle { get; private set; }

        public void SetAngles(double startAngle, double endAngle)
        {
            while (endAngle < startAngle)
            {
                endAngle += 2 * Math.PI;
            }
            StartAngle = startAngle;
            EndAngle = endAngle;
        }

        /// <summary>
        /// The point at the given angle from the reference vector, in the arc's own sense.
        /// </summary>
        public Point2d PointAt(double angle) => Center + Radius * ReferenceVector.RotateBy(IsClockWise ? -angle : angle);

        public override Point2d StartPoint => PointAt(StartAngle);

        public override Point2d EndPoint => PointAt(EndAngle);

        /// <summary>
        /// The angle of a direction measured from the reference vector in the arc's sense, in
        /// [0, 2PI).
        /// </summary>
        public double AngleOf(Vector2d direction)
        {
            double a = direction.Angle - ReferenceVector.Angle;
            if (IsClockWise)
            {
                a = -a;
            }
            a %= 2 * Math.PI;
            return a < 0 ? a + 2 * Math.PI : a;
        }

        /// <summary>
        /// Whether the angle, brought into the arc's range by whole turns, lies on the arc.
        /// </summary>
        public bool ContainsAngle(double angle, double tolerance)
        {
            while (angle < StartAngle - tolerance)
            {
                angle += 2 * Math.PI;
            }
            while (angle > StartAngle + 2 * Math.PI - tolerance)
            {
                angle -= 2 * Math.PI;
            }
            return angle <= EndAngle + tolerance;
        }

        public override PointOnCurve2d GetClosestPointTo(Point2d point)
        {
            Vector2d v = point - Center;
            double a = v.Length == 0 ? StartAngle : AngleOf(v);
            if (!ContainsAngle(a, 0))
            {
                return StartPoint.GetDistanceTo(point) <= EndPoint.GetDistanceTo(point) ? new PointOnCurve2d(StartPoint, StartAngle) : new PointOnCurve2d(EndPoint, EndAngle);
            }
            while (a < StartAngle)
            {
                a += 2 * Math.PI;
            }
            return new PointOnCurve2d(PointAt(a), a);
        }
    }

    /// <summary>
    /// Crossing points of lines, segments and arcs.
    /// </summary>
    internal static class Intersections
    {
        private const double Eps = 1e-9;

        internal static Point2d[] Of(Curve2d a, Curve2d b)
        {
            List<Point2d> candidates = new List<Point2d>();
            if (a is Line2d la && b is Line2d lb)
            {
                double den = la.Direction.X * lb.Direction.Y - la.Direction.Y * lb.Direction.X;
                if (Math.Abs(den) > Eps)
                {
                    Vector2d d = lb.PointOnLine - la.PointOnLine;
                    double t = (d.X * lb.Direction.Y - d.Y * lb.Direction.X) / den;
                    candidates.Add(la.PointOnLine + t * la.Direction);
                }
            }
            else if (a is Line2d l1 && b is CircularArc2d c1)
            {
                candidates.AddRange(LineCircle(l1, c1));
            }
            else if (a is CircularArc2d c2 && b is Line2d l2)
            {
                candidates.AddRange(LineCircle(l2, c2));
            }
            else if (a is CircularArc2d ca && b is CircularArc2d cb)
            {
                candidates.AddRange(CircleCircle(ca, cb));
            }
            List<Point2d> result = new List<Point2d>();
            foreach (Point2d p in candidates)
            {
                if (OnCurve(a, p) && OnCurve(b, p))
                {
                    result.Add(p);
                }
            }
            return result.ToArray();
        }

        private static bool OnCurve(Curve2d c, Point2d p)
        {
            if (c is LineSegment2d || c is CircularArc2d)
            {
                return c.GetClosestPointTo(p).Point.GetDistanceTo(p) <= 1e-6;
            }
            return true;
        }

        private static IEnumerable<Point2d> LineCircle(Line2d l, CircularArc2d c)
        {
            Point2d foot = new Line2d(l.PointOnLine, l.Direction).GetClosestPointTo(c.Center).Point;
            double d = foot.GetDistanceTo(c.Center);
            if (d > c.Radius + Eps)
            {
                yield break;
            }
            double h = Math.Sqrt(Math.Max(0, c.Radius * c.Radius - d * d));
            yield return foot + h * l.Direction;
            if (h > Eps)
            {
                yield return foot - h * l.Direction;
            }
        }

        private static IEnumerable<Point2d> CircleCircle(CircularArc2d a, CircularArc2d b)
        {
            Vector2d v = b.Center - a.Center;
            double d = v.Length;
            if (d < Eps || d > a.Radius + b.Radius + Eps || d < Math.Abs(a.Radius - b.Radius) - Eps)
            {
                yield break;
            }
            double x = (d * d + a.Radius * a.Radius - b.Radius * b.Radius) / (2 * d);
            double h = Math.Sqrt(Math.Max(0, a.Radius * a.Radius - x * x));
            Vector2d u = v / d;
            Point2d m = a.Center + x * u;
            Vector2d n = new Vector2d(-u.Y, u.X);
            yield return m + h * n;
            if (h > Eps)
            {
                yield return m - h * n;
            }
        }
    }

    public class PointOnCurve3d
    {
        public PointOnCurve3d(Point3d point, double parameter)
        {
            Point = point;
            Parameter = parameter;
        }

        public Point3d Point { get; }

        public double Parameter { get; }
    }

    public class Line3d
    {
        public Line3d(Point3d point, Vector3d direction)
        {
            PointOnLine = point;
            Direction = direction.GetNormal();
        }

        public Line3d(Point3d point1, Point3d point2)
            : this(point1, point2 - point1)
        {
        }

        public Point3d PointOnLine { get; protected set; }

        public Vector3d Direction { get; protected set; }

        public virtual PointOnCurve3d GetClosestPointTo(Point3d point)
        {
            double t = (point - PointOnLine).DotProduct(Direction);
            return new PointOnCurve3d(PointOnLine + t * Direction, t);
        }
    }

    public class LineSegment3d : Line3d
    {
        public LineSegment3d(Point3d start, Point3d end)
            : base(start, end - start)
        {
            StartPoint = start;
            EndPoint = end;
        }

        public Point3d StartPoint { get; private set; }

        public Point3d EndPoint { get; private set; }

        public Point3d MidPoint => StartPoint + 0.5 * (EndPoint - StartPoint);

        public double Length => StartPoint.DistanceTo(EndPoint);

        public Line3d GetLine() => new Line3d(StartPoint, Direction);

        public LineSegment3d TransformBy(Matrix3d m)
        {
            StartPoint = StartPoint.TransformBy(m);
            EndPoint = EndPoint.TransformBy(m);
            PointOnLine = StartPoint;
            Direction = (EndPoint - StartPoint).GetNormal();
            return this;
        }

        public override PointOnCurve3d GetClosestPointTo(Point3d point)
        {
            double len = Length;
            double t = len == 0 ? 0 : Math.Max(0, Math.Min(len, (point - StartPoint).DotProduct(Direction)));
            return new PointOnCurve3d(StartPoint + t * Direction, t);
        }
    }

    public class CircularArc3d
    {
        /// <summary>
        /// The arc through three points.
        /// </summary>
        public CircularArc3d(Point3d point1, Point3d point2, Point3d point3)
        {
            Vector3d a = point1 - point3, b = point2 - point3;
            Vector3d axb = a.CrossProduct(b);
            Normal = axb.GetNormal();
            Center = point3 + (a.DotProduct(a) * b - b.DotProduct(b) * a).CrossProduct(axb) / (2 * axb.DotProduct(axb));
            Radius = point1.DistanceTo(Center);
        }

        public Point3d Center { get; }

        public Vector3d Normal { get; }

        public double Radius { get; set; }
    }
}
