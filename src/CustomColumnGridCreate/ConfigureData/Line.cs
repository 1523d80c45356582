/*
 * Holds the 2D geometry of the grid preview. DPoint is a mutable point whose equality uses a fuzzy
 * distance tolerance. Line is either a straight segment or an arc. A straight line stores its two
 * ends and works out its midpoint. An arc stores its centre (MidPoint), a start point on the
 * circle and a sweep in radians, and from these it works out its radius, start angle, end point
 * and length. The winding comes from ExtendAttributes.IsClockWise. Every Line owns an ExtendedData
 * that holds its labels and flags.
 */
using System;
using Autodesk.Aec.Utility;

namespace Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.ConfigureData;

internal class DPoint
{
    public double X;
    public double Y;

    public DPoint(double x, double y)
    {
        X = x;
        Y = y;
    }

    public DPoint()
    {
        X = 0;
        Y = 0;
    }

    public DPoint(DPoint point)
    {
        X = point.X;
        Y = point.Y;
    }

    public override string ToString()
    {
        return X + "," + Y;
    }

    /// <summary>
    /// Truncates toward zero, so (2.7, -1.7) becomes (2, -1).
    /// </summary>
    public System.Drawing.Point ToPoint()
    {
        return new System.Drawing.Point((int)X, (int)Y);
    }

    public DPoint GetCopy()
    {
        return new DPoint(X, Y);
    }

    /// <summary>
    /// Both points must be non-null. Each coordinate is compared within the tolerance of
    /// FuzzyEqualDistances.
    /// </summary>
    public static bool Equals(DPoint point1, DPoint point2)
    {
        if (EqualityUtility.FuzzyEqualDistances(point1.X, point2.X) &&
            EqualityUtility.FuzzyEqualDistances(point1.Y, point2.Y))
            return true;

        return false;
    }

    public override bool Equals(object? obj)
    {
        if (obj is DPoint otherPoint) return Equals(this, otherPoint);

        // An object that is not a DPoint falls through to reference equality, so it never matches.
        return base.Equals(obj);
    }

    public override int GetHashCode()
    {
        return (int)(X * Y);
    }

    /// <summary>
    /// The reference check comes first, so two nulls are equal. If only one side is null, the
    /// points are unequal.
    /// </summary>
    public static bool operator ==(DPoint point1, DPoint point2)
    {
        if (ReferenceEquals(point1, point2)) return true;

        if (point1 is null || point2 is null) return false;

        return EqualityUtility.FuzzyEqualDistances(point1.X, point2.X) &&
               EqualityUtility.FuzzyEqualDistances(point1.Y, point2.Y);
    }

    public static bool operator !=(DPoint point1, DPoint point2)
    {
        return !(point1 == point2);
    }

    public double GetDistanceTo(DPoint point)
    {
        return Math.Sqrt(Math.Pow(X - point.X, 2) + Math.Pow(Y - point.Y, 2));
    }
}

internal class Line
{
    public enum LineType
    {
        GridLine,
        LabelDrawing,
        OPointDrawing
    };

    private LineType m_lineType;
    private bool m_isArc;

    public LineType Type
    {
        get => m_lineType;
        set => m_lineType = value;
    }

    public bool IsArc
    {
        get => m_isArc;
        internal set => m_isArc = value;
    }

    public ExtendedData ExtendAttributes
    {
        get => m_extend;
        internal set => m_extend = value;
    }

    /// <summary>
    /// Each line starts with its own ExtendedData holding the default attributes.
    /// </summary>
    private ExtendedData m_extend = new();
    private DPoint m_start = new(0, 0);
    private DPoint m_end = new(0, 0);
    private DPoint m_midPoint = new(0, 0);

    /// <summary>
    /// Both ends are copied, so the new line shares no point with the caller.
    /// </summary>
    public Line(DPoint startPoint, DPoint endPoint)
    {
        StartPoint = startPoint.GetCopy();
        EndPoint = endPoint.GetCopy();
    }

    /// <summary>
    /// Arc constructor. The points are stored as given, not copied, and midPoint is the centre.
    /// </summary>
    public Line(DPoint midPoint, DPoint startPoint, double sweepAngle)
    {
        IsArc = true;
        MidPoint = midPoint;
        StartPoint = startPoint;
        SweepAngle = sweepAngle;
    }

    public Line()
    {
    }

    public DPoint StartPoint
    {
        get => m_start;
        set => m_start = value;
    }

    public DPoint EndPoint
    {
        get
        {
            if (!IsArc) return m_end;

            // The end point is recomputed on every read and written into m_end, so any reference
            // returned earlier moves as well. For a centre (0,0), a start (1,0) and a sweep of
            // π/2, the end is (0,1) counterclockwise and (0,-1) clockwise. For arcs, a value given
            // to the setter is overwritten on the next read.
            if (!ExtendAttributes.IsClockWise)
            {
                m_end.X = MidPoint.X + R * Math.Cos(StartAngle + SweepAngle);
                m_end.Y = MidPoint.Y + R * Math.Sin(StartAngle + SweepAngle);
            }
            else
            {
                m_end.X = MidPoint.X + R * Math.Cos(StartAngle - SweepAngle);
                m_end.Y = MidPoint.Y + R * Math.Sin(StartAngle - SweepAngle);
            }

            return m_end;
        }
        set => m_end = value;
    }

    public DPoint MidPoint
    {
        get
        {
            // A straight line's midpoint is a fresh object on each read, so changing its fields
            // does not move the line.
            if (!IsArc) return new DPoint((StartPoint.X + EndPoint.X) / 2, (StartPoint.Y + EndPoint.Y) / 2);

            return m_midPoint;
        }
        set
        {
            // On a straight line, setting the midpoint moves both ends by the same offset, which
            // keeps the length. For a midpoint (1,1) set to (3,1), both ends shift by +2 in X.
            if (!IsArc)
            {
                var midPoint = MidPoint;
                StartPoint.X += value.X - midPoint.X;
                StartPoint.Y += value.Y - midPoint.Y;
                EndPoint.X += value.X - midPoint.X;
                EndPoint.Y += value.Y - midPoint.Y;
            }
            else
            {
                m_midPoint = value;
            }
        }
    }

    public double SweepAngle { get; set; }

    public double StartAngle
    {
        get
        {
            // Uses the slope from the centre to the start. NaN means the start coincides with the
            // centre, and it gives 0. An infinite slope means the start is straight above or
            // below. Atan only covers -π/2 to π/2, so π is added when the start lies left of the
            // centre. For example, a start at (-1,0) around (0,0) gives π.
            var k = (StartPoint.Y - MidPoint.Y) / (StartPoint.X - MidPoint.X);
            if (double.IsNaN(k)) return 0;

            if (double.IsPositiveInfinity(k)) return Math.PI / 2;

            if (double.IsNegativeInfinity(k)) return -Math.PI / 2;

            if (StartPoint.X - MidPoint.X > 0)
                return Math.Atan(k);
            return Math.Atan(k) + Math.PI;
        }
    }

    public double R => Math.Sqrt(Math.Pow(StartPoint.X - MidPoint.X, 2) + Math.Pow(StartPoint.Y - MidPoint.Y, 2));

    public double Length
    {
        get
        {
            if (!IsArc) return Math.Sqrt(Math.Pow(StartPoint.X - EndPoint.X, 2) + Math.Pow(StartPoint.Y - EndPoint.Y, 2));

            // The arc length is radius times sweep in radians. A radius of 2 with a sweep of π
            // gives 2π.
            return R * SweepAngle;
        }
    }

    /// <summary>
    /// Only drops the label references. The geometry stays as it is.
    /// </summary>
    public void Clear()
    {
        ExtendAttributes.LeftTopLabel = null;
        ExtendAttributes.RightBottomLabel = null;
    }

    internal Line GetCopy()
    {
        // For an arc, the computed end point is passed in. IsArc has to be set before MidPoint, so
        // that the setter stores the centre instead of shifting the ends as it would for a
        // straight line.
        var line = new Line(new DPoint(StartPoint.X, StartPoint.Y), new DPoint(EndPoint.X, EndPoint.Y));
        line.IsArc = IsArc;
        line.MidPoint = new DPoint(MidPoint);
        line.SweepAngle = SweepAngle;
        line.Type = Type;
        line.ExtendAttributes = ExtendAttributes.GetCopy();
        return line;
    }

    public override string ToString()
    {
        return StartPoint.ToPoint() + " : " + EndPoint.ToPoint();
    }
}
