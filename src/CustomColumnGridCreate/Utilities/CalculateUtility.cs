/*
 * Geometry helpers for straight lines and arcs held as CoordinateConfigureData.Line values, for
 * drawing them in a view rectangle. GetMXYFrom finds the bounding corner of one line or arc, and
 * GetMinXY and GetMaxXY fold it over a list. ReverseYForReview and AutoSizeToRect use those bounds
 * to flip, scale and centre a whole list, changing the Line objects in place through MoveXY and
 * direct point assignment. getExtendLine lengthens a segment past its end point and backs
 * GetStretchPoint, which works on AutoCAD geometry types. The rest give edge points of a segment,
 * rotations between vectors, cumulative spacings and the meeting point of two axes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Autodesk.Aec.Utility;

using AcGe = Autodesk.AutoCAD.Geometry;

using CoordinateConfigureData = Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.ConfigureData;

namespace Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.Utilities
{
	using TypeOfExtend = Autodesk.Aec.ColumnGridEx.TypeOfExtension;
	/// <summary>
	/// Every member is static and the class keeps no state. ReverseYForReview, MoveXY and
	/// AutoSizeToRect change the Line objects they are given, so callers that must keep the
	/// originals can work on the result of copyLines.
	/// </summary>
	class CalculateUtility
	{
        /// <summary>
        /// Returns false and (0, 0) for an empty list; otherwise returns true with the lowest X and
        /// lowest Y over all lines, which may come from different lines. The first line seeds the
        /// minimum and is then compared again against itself, which changes nothing.
        /// </summary>
        public static bool GetMinXY(out CoordinateConfigureData.DPoint point, List<CoordinateConfigureData.Line> lines)
        {
            bool isInit = false;
            double minX = 0;
            double minY = 0;

            foreach (CoordinateConfigureData.Line line in lines)
            {
                if (!isInit)
                {
                    CoordinateConfigureData.DPoint pmin = GetMXYFrom(line, false);
                    minX = pmin.X;
                    minY = pmin.Y;
                    isInit = true;
                }
                CoordinateConfigureData.DPoint mpoint = GetMXYFrom(line, false);
                if (mpoint.X < minX)
                {
                    minX = mpoint.X;
                }
                if (mpoint.Y < minY)
                {
                    minY = mpoint.Y;
                }
            }
            point = new CoordinateConfigureData.DPoint();
            point.X = minX;
            point.Y = minY;
            return isInit;
        }

        /// <summary>
        /// Returns the lower-left corner (isGetMax false) or upper-right corner (isGetMax true) of
        /// one line's bounding box. For an arc, MidPoint is used as the circle's centre and R as
        /// its radius, and the box is made from the two end points plus each circle extreme whose
        /// angle the arc passes through.
        /// </summary>
        public static CoordinateConfigureData.DPoint GetMXYFrom(CoordinateConfigureData.Line line, bool isGetMax)
        {
            if (!line.IsArc)
            {
                double maxX = (line.StartPoint.X > line.EndPoint.X) ? line.StartPoint.X : line.EndPoint.X;
                double maxY = (line.StartPoint.Y > line.EndPoint.Y) ? line.StartPoint.Y : line.EndPoint.Y;
                if (isGetMax)
                {
                    return new CoordinateConfigureData.DPoint(maxX, maxY);
                }
                else
                {
                    double minX = (line.StartPoint.X < line.EndPoint.X) ? line.StartPoint.X : line.EndPoint.X;
                    double minY = (line.StartPoint.Y < line.EndPoint.Y) ? line.StartPoint.Y : line.EndPoint.Y;
                    return new CoordinateConfigureData.DPoint(minX, minY);
                }
            }
            else
            {
                // C# % keeps the sign of the dividend, so start lies in (-2π, 2π) and can be
                // negative; that is why the tests below check the negative quarter angles too.
                double start = line.StartAngle % (2 * Math.PI);
                double end;
                // A clockwise arc runs toward smaller angles. For example, start 3.0 and sweep 1.0
                // give end 4.0 counterclockwise, or 2.0 clockwise.
                if (line.ExtendAttributes.IsClockWise)
                {
                    end = start - line.SweepAngle;
                }
                else
                {
                    end = start + line.SweepAngle;
                }
                // The tests below look at the covered range, whichever way the arc turns.
                double low = Math.Min(start, end);
                double high = Math.Max(start, end);

                List<double> xs = new List<double>();
                List<double> ys = new List<double>();
                // The end points always enter the candidate lists, so each list has at least two
                // values and the indexing after the sort is always in range.
                xs.Add(line.StartPoint.X);
                xs.Add(line.EndPoint.X);
                ys.Add(line.StartPoint.Y);
                ys.Add(line.EndPoint.Y);
                // When the end angle reaches a full turn or more, all four extremes of the circle
                // are added without testing the range.
                if (Math.Abs(end) >= (2 * Math.PI))
                {
                    xs.Add(line.MidPoint.X + line.R);
                    xs.Add(line.MidPoint.X - line.R);
                    ys.Add(line.MidPoint.Y + line.R);
                    ys.Add(line.MidPoint.Y - line.R);
                }
                else
                {
                    // The first three tests handle a range that covers -π/2, -π or -3π/2; the 0
                    // test among the last four serves both signs.
                    if ((high > -Math.PI / 2) && (low < -Math.PI / 2))
                    {
                        ys.Add(line.MidPoint.Y - line.R);
                    }
                    if ((high > -Math.PI) && (low < -Math.PI))
                    {
                        xs.Add(line.MidPoint.X - line.R);
                    }
                    if ((high > -3 * Math.PI / 2) && (low < -3 * Math.PI / 2))
                    {
                        ys.Add(line.MidPoint.Y + line.R);
                    }
                    // The last four tests handle a range that covers 0, π/2, π or 3π/2. For
                    // example, start 0.1 and end -0.2 cover 0, so the rightmost point
                    // MidPoint.X + R is added; start 1.0 and end 2.0 cover π/2, so the top point
                    // MidPoint.Y + R is added.
                    if ((low <= 0) && (0 <= high))
                    {
                        xs.Add(line.MidPoint.X + line.R);
                    }
                    // With start 3.0 and end 4.0, only the π test passes (3.0 ≤ 3.14 ≤ 4.0), so
                    // only the leftmost point MidPoint.X - R is added; 3π/2 ≈ 4.71 lies outside
                    // the range.
                    if ((low <= Math.PI / 2) && (Math.PI / 2 <= high))
                    {
                        ys.Add(line.MidPoint.Y + line.R);
                    }
                    if ((low <= Math.PI) && (Math.PI <= high))
                    {
                        xs.Add(line.MidPoint.X - line.R);
                    }
                    if ((low <= 3 * Math.PI / 2) && (3 * Math.PI / 2 <= high))
                    {
                        ys.Add(line.MidPoint.Y - line.R);
                    }
                }
                // After sorting, the first entry is the minimum and the last is the maximum, which
                // is all the return below needs.
                xs.Sort();
                ys.Sort();
                if (isGetMax)
                {
                    return new CoordinateConfigureData.DPoint(xs[xs.Count - 1], ys[ys.Count - 1]);
                }
                else
                {
                    return new CoordinateConfigureData.DPoint(xs[0], ys[0]);
                }
            }
        }

        /// <summary>
        /// Mirror of GetMinXY: false and (0, 0) for an empty list, otherwise the highest X and
        /// highest Y over all lines, possibly from different lines.
        /// </summary>
        public static bool GetMaxXY(out CoordinateConfigureData.DPoint point, List<CoordinateConfigureData.Line> lines)
        {
            bool isInit = false;
            double maxX = 0;
            double maxY = 0;

            foreach (CoordinateConfigureData.Line line in lines)
            {
                if (!isInit)
                {
                    CoordinateConfigureData.DPoint pmax=GetMXYFrom(line,true);
                    maxX = pmax.X;
                    maxY = pmax.Y;

                    isInit = true;
                }
                CoordinateConfigureData.DPoint mpoint = GetMXYFrom(line, true);
                if (mpoint.X > maxX)
                {
                    maxX = mpoint.X;
                }
                if (mpoint.Y > maxY)
                {
                    maxY = mpoint.Y;
                }
            }
            point = new CoordinateConfigureData.DPoint();
            point.X = maxX;
            point.Y = maxY;
            return isInit;
        }

        /// <summary>
        /// Flips every line upside down inside its own bounding box by mapping y to maxY - y; for
        /// example, with maxY 10, y 3 becomes 7 and y 10 becomes 0. An empty list is left
        /// untouched.
        /// </summary>
        public static void ReverseYForReview(List<CoordinateConfigureData.Line> lines)
        {
            CoordinateConfigureData.DPoint maxPoint;
            if (!GetMaxXY(out maxPoint, lines))
            {
                return;
            }
            foreach (CoordinateConfigureData.Line line in lines)
            {
                line.StartPoint = new CoordinateConfigureData.DPoint(line.StartPoint.X, maxPoint.Y - line.StartPoint.Y);
                if (!line.IsArc)
                {
                    line.EndPoint = new CoordinateConfigureData.DPoint(line.EndPoint.X, maxPoint.Y - line.EndPoint.Y);
                }
                else
                {
                    line.MidPoint = new CoordinateConfigureData.DPoint(line.MidPoint.X, maxPoint.Y - line.MidPoint.Y);
                    // Mirroring reverses the direction in which the arc turns, so the sweep
                    // changes sign.
                    line.SweepAngle = 0 - line.SweepAngle;
                }
            }
        }

        /// <summary>
        /// Shifts a line in place by offset. For an arc, StartPoint and MidPoint are the points
        /// shifted.
        /// </summary>
        public static void MoveXY(CoordinateConfigureData.Line line, CoordinateConfigureData.DPoint offset)
        {
            if (!line.IsArc)
            {
                line.StartPoint = new CoordinateConfigureData.DPoint(line.StartPoint.X + offset.X, line.StartPoint.Y + offset.Y);
                line.EndPoint = new CoordinateConfigureData.DPoint(line.EndPoint.X + offset.X, line.EndPoint.Y + offset.Y);
                return;
            }
            line.StartPoint = new CoordinateConfigureData.DPoint(line.StartPoint.X + offset.X, line.StartPoint.Y + offset.Y);
            line.MidPoint = new CoordinateConfigureData.DPoint(line.MidPoint.X + offset.X, line.MidPoint.Y + offset.Y);
        }

        /// <summary>
        /// Scales the lines so their bounding box fits the rectangle, then centres them in it. Both
        /// passes rewrite the lines in place, and an empty list is returned unchanged.
        /// </summary>
        public static void AutoSizeToRect(List<CoordinateConfigureData.Line> lines, System.Drawing.RectangleF viewRectangle)
        {
            CoordinateConfigureData.DPoint maxPoint;
            if (!GetMaxXY(out maxPoint, lines))
            {
                return;
            }
            CoordinateConfigureData.DPoint minPoint;
            if (!GetMinXY(out minPoint, lines))
            {
                return;
            }
            double w = maxPoint.X - minPoint.X;
            double h = maxPoint.Y - minPoint.Y;
            double zoomw = w / viewRectangle.Width;
            double zoomh = h / viewRectangle.Height;
            // The larger ratio is chosen so both dimensions fit. For example, a 200 by 100 drawing
            // in a 100 by 100 rectangle gives zoomw 2 and zoomh 1, so zoom is 2 and the drawing
            // becomes 100 by 50.
            double zoom = (zoomw > zoomh) ? zoomw : zoomh;
            foreach (CoordinateConfigureData.Line line in lines)
            {
                if (!line.IsArc)
                {
                    double x = line.StartPoint.X;
                    x /= zoom;
                    double y = line.StartPoint.Y;
                    y /= zoom;
                    // The cast to int truncates toward zero, so scaled coordinates lose their
                    // fractional part.
                    line.StartPoint = new CoordinateConfigureData.DPoint((int)x, (int)y);
                    double x1 = line.EndPoint.X;
                    x1 /= zoom;
                    double y1 = line.EndPoint.Y;
                    y1 /= zoom;
                    line.EndPoint = new CoordinateConfigureData.DPoint((int)x1, (int)y1);
                }
                else
                {
                    double x = line.StartPoint.X;
                    x /= zoom;
                    double y = line.StartPoint.Y;
                    y /= zoom;
                    line.StartPoint = new CoordinateConfigureData.DPoint((int)x, (int)y);
                    double x1 = line.MidPoint.X;
                    x1 /= zoom;
                    double y1 = line.MidPoint.Y;
                    y1 /= zoom;
                    line.MidPoint = new CoordinateConfigureData.DPoint((int)x1, (int)y1);
                }
                CalculateUtility.MoveXY(line, new CoordinateConfigureData.DPoint(viewRectangle.Left, viewRectangle.Top));
            }
            {
                // The bounds are read again after scaling, because the centring offset must be
                // based on where the lines now lie.
                CoordinateConfigureData.DPoint pmax;
                CalculateUtility.GetMaxXY(out pmax, lines);
                {
                    CoordinateConfigureData.DPoint pmin;
                    CalculateUtility.GetMinXY(out pmin, lines);
                    {
                        double midy = (pmax.Y + pmin.Y) / 2;
                        {
                            double offsety = viewRectangle.Top + viewRectangle.Height / 2 - midy;
                            {
                                double midx = (pmax.X + pmin.X) / 2;
                                {
                                    // Moving every line by the gap between the rectangle's centre
                                    // and the box's centre leaves the box centred in the
                                    // rectangle.
                                    double offsetx = viewRectangle.Left + viewRectangle.Width / 2 - midx;
                                    foreach (CoordinateConfigureData.Line line in lines)
                                    {
                                        CalculateUtility.MoveXY(line, new CoordinateConfigureData.DPoint(offsetx, offsety));
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Turns (count, spacing) pairs into running distances from zero. For example, pairs (2,
        /// 3.0) and (1, 5.0) give 3, 6 and 11; a pair with a count of zero or less adds nothing.
        /// </summary>
        public static List<double> getDistances(CoordinateConfigureData.NumberDistanceList numberDistanceList)
        {
            List<double> collection = new List<double>();
            double distance = 0;
            foreach (CoordinateConfigureData.NumberDistanceList.NumberDistancePair numberDistancePair in numberDistanceList)
            {
                for (int i = 0; i < numberDistancePair.Number; i++)
                {
                    distance += numberDistancePair.Distance;
                    collection.Add(distance);
                }
            }
            return collection;
        }

        /// <summary>
        /// Builds a new list in the same order, holding the GetCopy result of each line.
        /// </summary>
        public static List<CoordinateConfigureData.Line> copyLines(List<CoordinateConfigureData.Line> lines)
        {
            List<CoordinateConfigureData.Line> result = new List<CoordinateConfigureData.Line>();
            foreach (CoordinateConfigureData.Line line in lines)
            {
                result.Add(line.GetCopy());
            }
            return result;
        }

        /// <summary>
        /// Returns a segment that starts at to and runs length further along the direction from
        /// from to to. When from and to are equal, the first branch applies and the segment extends
        /// toward +X.
        /// </summary>
        public static CoordinateConfigureData.Line getExtendLine(CoordinateConfigureData.DPoint from, CoordinateConfigureData.DPoint to, double length)
        {
            // Horizontal and vertical cases are handled apart because the slope below would divide
            // by zero when to.X equals from.X.
            if (to.Y == from.Y)
            {
                CoordinateConfigureData.DPoint end;
                if (to.X >= from.X)
                {
                    end = new CoordinateConfigureData.DPoint(to.X + length, to.Y);
                }
                else
                {
                    end = new CoordinateConfigureData.DPoint(to.X - length, to.Y);
                }
                return new CoordinateConfigureData.Line(to, end);
            }
            if (to.X == from.X)
            {
                CoordinateConfigureData.DPoint end;
                if (to.Y >= from.Y)
                {
                    end = new CoordinateConfigureData.DPoint(to.X, to.Y + length);
                }
                else
                {
                    end = new CoordinateConfigureData.DPoint(to.X, to.Y - length);
                }
                return new CoordinateConfigureData.Line(to, end);
            }
            // Atan only returns angles in (-π/2, π/2), so when the segment points left, π is
            // added. For example, from (0, 0) to (-1, -1) gives atan(1) = π/4, plus π = 5π/4, so
            // the end moves down and left.
            double angle = Math.Atan((to.Y - from.Y) / (to.X - from.X));
            if (to.X < from.X)
            {
                angle += Math.PI;
            }
            double xEnd = length * Math.Cos(angle) + to.X;
            double yEnd = length * Math.Sin(angle) + to.Y;
            return new CoordinateConfigureData.Line(to, new CoordinateConfigureData.DPoint(xEnd, yEnd));
        }

        /// <summary>
        /// Shrinks the rectangle by offset on every side; for example, (0, 0, 100, 80) with offset
        /// 10 becomes (10, 10, 80, 60).
        /// </summary>
        public static RectangleF GetViewRect(RectangleF viewRectangle, int offset)
        {
            return new RectangleF(viewRectangle.Left + offset,
                    viewRectangle.Top + offset,
                    viewRectangle.Width - 2 * offset,
                    viewRectangle.Height - 2 * offset);
        }

        /// <summary>
        /// Takes the distances between the two start points and between the two end points and
        /// divides line2 externally in that ratio. When line1's start-to-start and end-to-end gaps
        /// scale with distance from a shared point, that point is where the two axes meet.
        /// </summary>
        internal static CoordinateConfigureData.DPoint GetAxisIntersection(CoordinateConfigureData.Line line1, CoordinateConfigureData.Line line2)
        {
            CoordinateConfigureData.Line line3 = new CoordinateConfigureData.Line(line1.StartPoint, line2.StartPoint);
            CoordinateConfigureData.Line line4 = new CoordinateConfigureData.Line(line1.EndPoint, line2.EndPoint);
            double line3Length = line3.Length;
            double line4Length = line4.Length;
            // For example, line1 (1, 1)-(2, 2) and line2 (1, 0)-(2, 0) give lengths 1 and 2, so x
            // = (1·2 - 2·1)/(1 - 2) = 0 and y = 0, the point where both lines meet. Equal lengths
            // make the denominator zero, giving an infinite or NaN coordinate.
            double x = (line3Length * line2.EndPoint.X - line4Length * line2.StartPoint.X) / (line3Length - line4Length);
            double y = (line3Length * line2.EndPoint.Y - line4Length * line2.StartPoint.Y) / (line3Length - line4Length);
            return new CoordinateConfigureData.DPoint(x, y);
        }

        /// <summary>
        /// Returns the end point with the smaller X. Arcs and lines whose extend type is Arc or
        /// Axes throw, and so does a vertical line, since neither end is further left.
        /// </summary>
        internal static CoordinateConfigureData.DPoint GetLeftEdgePoint(CoordinateConfigureData.Line line)
		{
            if ( line.ExtendAttributes.ExtendType == TypeOfExtend.Arc
            || line.ExtendAttributes.ExtendType == TypeOfExtend.Axes
            || line.IsArc )
			{
				throw new InvalidProgramException( "Line type fail, can't get the edge point" );
			}
			if ( line.StartPoint.X < line.EndPoint.X )
			{
				return line.StartPoint;
			}
			if ( line.StartPoint.X > line.EndPoint.X )
			{
				return line.EndPoint;
			}
			throw new InvalidProgramException( "Cannot define left point for vertical line." );
		}

        /// <summary>
        /// Same rules as GetLeftEdgePoint, returning the end point with the larger X.
        /// </summary>
        internal static CoordinateConfigureData.DPoint GetRightEdgePoint(CoordinateConfigureData.Line line)
		{
            if (line.ExtendAttributes.ExtendType == TypeOfExtend.Arc
            || line.ExtendAttributes.ExtendType == TypeOfExtend.Axes
            || line.IsArc)
			{
				throw new InvalidProgramException( "Line type fail, can't get the edge point." );
			}
			if ( line.StartPoint.X > line.EndPoint.X )
			{
				return line.StartPoint;
			}
			if ( line.StartPoint.X < line.EndPoint.X )
			{
				return line.EndPoint;
			}
			throw new InvalidProgramException( "Cannot define right point for vertical line." );
		}

        /// <summary>
        /// Returns the end point with the larger Y; arcs, Arc or Axes extend types, and horizontal
        /// lines throw.
        /// </summary>
        internal static CoordinateConfigureData.DPoint GetTopEdgePoint(CoordinateConfigureData.Line line)
		{
            if (line.ExtendAttributes.ExtendType == TypeOfExtend.Arc
            || line.ExtendAttributes.ExtendType == TypeOfExtend.Axes
            || line.IsArc)
			{
				throw new InvalidProgramException( "Line type fail, can't get the edge point." );
			}
			if ( line.StartPoint.Y > line.EndPoint.Y )
			{
				return line.StartPoint;
			}
			if ( line.StartPoint.Y < line.EndPoint.Y )
			{
				return line.EndPoint;
			}
			throw new InvalidProgramException( "Cannot define top point for horizontal line." );
		}

        /// <summary>
        /// Returns the end point with the smaller Y under the same rules as GetTopEdgePoint.
        /// </summary>
        internal static CoordinateConfigureData.DPoint GetBottomEdgePoint(CoordinateConfigureData.Line line)
		{
            if (line.ExtendAttributes.ExtendType == TypeOfExtend.Arc
            || line.ExtendAttributes.ExtendType == TypeOfExtend.Axes
            || line.IsArc)
			{
				throw new InvalidProgramException( "Line type fail, can't get the edge point." );
			}
			if ( line.StartPoint.Y < line.EndPoint.Y )
			{
				return line.StartPoint;
			}
			if ( line.StartPoint.Y > line.EndPoint.Y )
			{
				return line.EndPoint;
			}
			throw new InvalidProgramException( "Cannot define bottom point for horizontal line." );
		}

        /// <summary>
        /// The 2D vectors are lifted to 3D so GetAngleTo can measure about +Z, which gives the
        /// counterclockwise angle from v2d1 to v2d2; for example, (1, 0) to (0, 1) gives π/2.
        /// </summary>
        internal static double GetUnClockWiseRotationTo(AcGe.Vector2d v2d1, AcGe.Vector2d v2d2)
		{
			AcGe.Vector3d v3d1 = new AcGe.Vector3d( v2d1.X, v2d1.Y, 0 );
			AcGe.Vector3d v3d2 = new AcGe.Vector3d( v2d2.X, v2d2.Y, 0 );
			double rotation = v3d1.GetAngleTo( v3d2, new AcGe.Vector3d( 0, 0, 1 ) ) % ( 2 * Math.PI );
			// Results that FuzzyEqualAngles treats as equal to zero are snapped to exactly 0.
			if ( EqualityUtility.FuzzyEqualAngles( rotation, 0 ) )
			{
				return 0;
			}
			return rotation;
		}

        /// <summary>
        /// Measuring about -Z gives the clockwise angle instead; the same vectors (1, 0) and (0, 1)
        /// give 3π/2.
        /// </summary>
        internal static double GetClockWiseRotationTo(AcGe.Vector2d v2d1, AcGe.Vector2d v2d2)
		{
			AcGe.Vector3d v3d1 = new AcGe.Vector3d( v2d1.X, v2d1.Y, 0 );
			AcGe.Vector3d v3d2 = new AcGe.Vector3d( v2d2.X, v2d2.Y, 0 );
			double rotation = v3d1.GetAngleTo( v3d2, new AcGe.Vector3d( 0, 0, -1 ) ) % ( 2 * Math.PI );
			if ( EqualityUtility.FuzzyEqualAngles( rotation, 0 ) )
			{
				return 0;
			}
			return rotation;
		}

        /// <summary>
        /// Extends line beyond toPoint by distance, away from the line's other end. For example,
        /// line (0, 0)-(10, 0) with toPoint (10, 0) and distance 5 gives (15, 0); with toPoint (0,
        /// 0) it gives (-5, 0).
        /// </summary>
        internal static AcGe.Point2d GetStretchPoint(AcGe.Point2d toPoint, AcGe.LineSegment2d line, double distance)
		{
			AcGe.Point2d fromPoint;
			// If toPoint sits on the start point within tolerance, the end point is the other end;
			// in every other case the start point is.
			if ( EqualityUtility.FuzzyEqualDistances( ( toPoint - line.StartPoint ).Length, 0 ) )
			{
				fromPoint = line.EndPoint;
			}
			else
			{
				fromPoint = line.StartPoint;
			}

			CoordinateConfigureData.DPoint p1 = new CoordinateConfigureData.DPoint( toPoint.X, toPoint.Y );
			CoordinateConfigureData.DPoint p0 = new CoordinateConfigureData.DPoint( fromPoint.X, fromPoint.Y );
			CoordinateConfigureData.Line extendLine = getExtendLine( p0, p1, distance );
			return new AcGe.Point2d( extendLine.EndPoint.X, extendLine.EndPoint.Y );
		}
	}
}
