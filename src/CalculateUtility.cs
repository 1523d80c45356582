/*
 * Geometry helpers for column-grid lines and arcs. GetMXYFrom finds one element's bounding corner,
 * and GetMinXY and GetMaxXY fold it over a list. AutoSizeToRect and ReverseYForReview use those
 * extents to scale, centre or mirror a list of lines in place for drawing inside a rectangle.
 * Other helpers turn count/distance pairs into running offsets, extend a segment past its end,
 * shrink a view rectangle, find where two axes meet, pick edge endpoints of straight lines and
 * normalise rotation angles. The list-transforming methods change the Line objects they are given,
 * while copyLines builds a new list from each element's GetCopy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.ApplicationServices;

namespace Autodesk.Aec.ColumnGridEx
{
    using System.Drawing;

    /// <summary>
    /// Static helpers with no fields; every method works only on its arguments.
    /// </summary>
    class CalculateUtility
    {
        /// <summary>
        /// Returns false and (0,0) for an empty list. Otherwise it seeds the minimum from the first
        /// element and lowers it with each element's own minimum corner, so the result is the
        /// bottom-left of the union of all bounding boxes, possibly taking X and Y from different
        /// elements.
        /// </summary>
        public static bool GetMinXY(out CustomColumnGridCreate.ConfigureData.DPoint point, List<CustomColumnGridCreate.ConfigureData.Line> lines)
        {
            bool first = false;
            double minX = 0, minY = 0;
            foreach (var line in lines)
            {
                // The first element sets the starting values so the result does not depend on the
                // 0 seeds; it is then compared again below, which changes nothing.
                if (!first)
                {
                    CustomColumnGridCreate.ConfigureData.DPoint p = GetMXYFrom(line, false);
                    minX = p.X;
                    minY = p.Y;
                    first = true;
                }
                var mp = GetMXYFrom(line, false);
                if (mp.X < minX)
                    minX = mp.X;
                if (mp.Y < minY)
                    minY = mp.Y;
            }

            point = new CustomColumnGridCreate.ConfigureData.DPoint();
            point.X = minX;
            point.Y = minY;
            return first;
        }

        /// <summary>
        /// Returns the top-right (isGetMax) or bottom-left corner of one element's axis-aligned
        /// bounding box. For a straight line it takes the component-wise extremes of the two
        /// endpoints. For an arc it collects the endpoints plus every circle extreme the arc passes
        /// through, then takes the smallest or largest of them.
        /// </summary>
        public static CustomColumnGridCreate.ConfigureData.DPoint GetMXYFrom(CustomColumnGridCreate.ConfigureData.Line line, bool isGetMax)
        {
            if (!line.IsArc)
            {
                double maxX = line.StartPoint.X > line.EndPoint.X ? line.StartPoint.X : line.EndPoint.X;
                double maxY = line.StartPoint.Y > line.EndPoint.Y ? line.StartPoint.Y : line.EndPoint.Y;
                if (isGetMax)
                    return new CustomColumnGridCreate.ConfigureData.DPoint(maxX, maxY);
                double minX = line.StartPoint.X < line.EndPoint.X ? line.StartPoint.X : line.EndPoint.X;
                double minY = line.StartPoint.Y < line.EndPoint.Y ? line.StartPoint.Y : line.EndPoint.Y;
                return new CustomColumnGridCreate.ConfigureData.DPoint(minX, minY);
            }

            // C#'s % keeps the sign, so startangle lies strictly between -2π and 2π and negative
            // start angles stay negative; that is why the crossing tests below include -π/2, -π
            // and -3π/2.
            double startangle = line.StartAngle % (2 * Math.PI);
            double endangle;
            // The sweep is subtracted for clockwise arcs and added otherwise, so endangle may fall
            // below startangle or go past 2π.
            if (line.ExtendAttributes.IsClockWise)
            {
                endangle = startangle - line.SweepAngle;
            }
            else
            {
                endangle = startangle + line.SweepAngle;
            }

            // The endpoints are always candidates; circle extremes are added only where the arc
            // reaches them.
            List<double> pxs = new List<double>();
            List<double> pys = new List<double>();
            pxs.Add(line.StartPoint.X);
            pxs.Add(line.EndPoint.X);
            pys.Add(line.StartPoint.Y);
            pys.Add(line.EndPoint.Y);

            // When the end angle reaches a full turn in magnitude, all four extremes at MidPoint ±
            // R are added. MidPoint serves as the centre here, as in every test below.
            if (Math.Abs(endangle) >= (2 * Math.PI))
            {
                pxs.Add(line.MidPoint.X + line.R);
                pxs.Add(line.MidPoint.X - line.R);

                pys.Add(line.MidPoint.Y + line.R);
                pys.Add(line.MidPoint.Y - line.R);
            }
            else
            {
                // Clockwise sweeps go toward lower angles: each test checks whether the arc
                // crosses π, π/2, 0, -π/2, -π or -3π/2 on its way down.
                if (startangle >= (Math.PI) && endangle <= (Math.PI))
                    pxs.Add(line.MidPoint.X - line.R);
                if (startangle >= (Math.PI / 2) && endangle <= (Math.PI / 2))
                    pys.Add(line.MidPoint.Y + line.R);
                if (startangle >= 0 && endangle <= 0)
                    pxs.Add(line.MidPoint.X + line.R);
                if (startangle > (-Math.PI / 2) && endangle < (-Math.PI / 2))
                    pys.Add(line.MidPoint.Y - line.R);
                if (startangle > (-Math.PI) && endangle < (-Math.PI))
                    pxs.Add(line.MidPoint.X - line.R);
                if (startangle > (-3 * Math.PI / 2) && endangle < (-3 * Math.PI / 2))
                    pys.Add(line.MidPoint.Y + line.R);

                // Counter-clockwise sweeps go toward higher angles. Example: start π/4 with sweep
                // π/2 gives end 3π/4, and only the π/2 test holds, so MidPoint.Y + R is added and
                // becomes the largest Y, while X stays between the endpoints.
                if (startangle <= 0 && 0 <= endangle)
                    pxs.Add(line.MidPoint.X + line.R);
                if (startangle <= (Math.PI / 2) && (Math.PI / 2) <= endangle)
                    pys.Add(line.MidPoint.Y + line.R);
                if (startangle <= (Math.PI) && (Math.PI) <= endangle)
                    pxs.Add(line.MidPoint.X - line.R);
                if (startangle <= (3 * Math.PI / 2) && (3 * Math.PI / 2) <= endangle)
                    pys.Add(line.MidPoint.Y - line.R);
            }

            // After sorting, the first entry is the minimum and the last the maximum; each list
            // holds at least the two endpoints, so both indexes exist.
            pxs.Sort();
            pys.Sort();

            if (isGetMax)
                return new CustomColumnGridCreate.ConfigureData.DPoint(pxs[pxs.Count - 1], pys[pys.Count - 1]);
            else
                return new CustomColumnGridCreate.ConfigureData.DPoint(pxs[0], pys[0]);
        }

        /// <summary>
        /// Mirror of GetMinXY: false and (0,0) for an empty list, otherwise the top-right of the
        /// union of the bounding boxes.
        /// </summary>
        public static bool GetMaxXY(out CustomColumnGridCreate.ConfigureData.DPoint point, List<CustomColumnGridCreate.ConfigureData.Line> lines)
        {
            bool first = false;
            double maxX = 0, maxY = 0;
            foreach (var line in lines)
            {
                if (!first)
                {
                    CustomColumnGridCreate.ConfigureData.DPoint p = GetMXYFrom(line, true);
                    maxX = p.X;
                    maxY = p.Y;
                    first = true;
                }
                var mp = GetMXYFrom(line, true);
                if (mp.X > maxX)
                    maxX = mp.X;
                if (mp.Y > maxY)
                    maxY = mp.Y;
            }

            point = new CustomColumnGridCreate.ConfigureData.DPoint();
            point.X = maxX;
            point.Y = maxY;
            return first;
        }

        /// <summary>
        /// Mirrors every element vertically about the list's largest Y, so y becomes maxY - y.
        /// Example: with maxY 10, a point at y 3 moves to 7 and the point at 10 moves to 0. An
        /// empty list is left as is.
        /// </summary>
        public static void ReverseYForReview(List<CustomColumnGridCreate.ConfigureData.Line> lines)
        {
            CustomColumnGridCreate.ConfigureData.DPoint mxy;
            if (!GetMaxXY(out mxy, lines)) return;                //get the origin
            foreach (var line in lines)
            {
                //reverse the sweepangle and get the new created line
                line.StartPoint = new CustomColumnGridCreate.ConfigureData.DPoint(line.StartPoint.X, mxy.Y - line.StartPoint.Y);
                // For arcs only StartPoint and MidPoint are flipped. A vertical mirror turns the
                // arc the other way round, which is why the sweep sign is negated.
                if (line.IsArc)
                {
                    line.MidPoint = new CustomColumnGridCreate.ConfigureData.DPoint(line.MidPoint.X, mxy.Y - line.MidPoint.Y);
                    line.SweepAngle = -line.SweepAngle;
                }
                else
                {
                    line.EndPoint = new CustomColumnGridCreate.ConfigureData.DPoint(line.EndPoint.X, mxy.Y - line.EndPoint.Y);
                }
            }
        }

        /// <summary>
        /// let the line move for an offset
        /// </summary>
        public static void MoveXY(CustomColumnGridCreate.ConfigureData.Line line, CustomColumnGridCreate.ConfigureData.DPoint offset)
        {
            // Adds the offset to StartPoint and EndPoint of a straight line, or to StartPoint and
            // MidPoint of an arc, changing the line in place.
            if (!line.IsArc)
            {
                line.StartPoint = new CustomColumnGridCreate.ConfigureData.DPoint(line.StartPoint.X + offset.X, line.StartPoint.Y + offset.Y);
                line.EndPoint = new CustomColumnGridCreate.ConfigureData.DPoint(line.EndPoint.X + offset.X, line.EndPoint.Y + offset.Y);
            }
            else
            {
                line.StartPoint = new CustomColumnGridCreate.ConfigureData.DPoint(line.StartPoint.X + offset.X, line.StartPoint.Y + offset.Y);
                line.MidPoint = new CustomColumnGridCreate.ConfigureData.DPoint(line.MidPoint.X + offset.X, line.MidPoint.Y + offset.Y);
            }
        }

        /// <summary>
        /// min-x,min-y is the origin of coordinate system
        /// pix = 1:1
        /// </summary>
        public static void AutoSizeToRect(List<CustomColumnGridCreate.ConfigureData.Line> lines, RectangleF viewRectangle)
        {
            //auto resize
            CustomColumnGridCreate.ConfigureData.DPoint MXY;
            // Both extents are taken before scaling; an empty list returns here unchanged.
            if (!GetMaxXY(out MXY, lines)) return;
            CustomColumnGridCreate.ConfigureData.DPoint MIN;
            if (!GetMinXY(out MIN, lines)) return;
            double deltaX = MXY.X - MIN.X;
            double deltaY = MXY.Y - MIN.Y;
            // The larger of the two ratios becomes the common divisor, so the drawing fits the
            // rectangle with its aspect kept. Example: extents 200 by 100 in a 100 by 100
            // rectangle give rates 2 and 1, so every coordinate is halved. Coordinates are divided
            // as they stand, not relative to the minimum corner, and the centring step below then
            // puts the result in place.
            double deltaXrate = deltaX / viewRectangle.Width;
            double deltaYrate = deltaY / viewRectangle.Height;
            double adjustRate = deltaXrate > deltaYrate ? deltaXrate : deltaYrate;
            foreach (var line in lines)
            {
                if (!line.IsArc)
                {
                    //StartPoint
                    double sx = line.StartPoint.X;
                    sx /= adjustRate;
                    double sy = line.StartPoint.Y;
                    sy /= adjustRate;
                    // The (int) casts drop the fractional part, so scaled points land on whole
                    // units.
                    line.StartPoint = new CustomColumnGridCreate.ConfigureData.DPoint((int)sx, (int)sy);

                    //EndPoint
                    double ex = line.EndPoint.X;
                    ex /= adjustRate;
                    double ey = line.EndPoint.Y;
                    ey /= adjustRate;
                    line.EndPoint = new CustomColumnGridCreate.ConfigureData.DPoint((int)ex, (int)ey);
                }
                else
                {
                    //StartPoint
                    double sx = line.StartPoint.X;
                    sx /= adjustRate;
                    double sy = line.StartPoint.Y;
                    sy /= adjustRate;
                    line.StartPoint = new CustomColumnGridCreate.ConfigureData.DPoint((int)sx, (int)sy);

                    //MidPoint
                    double mx = line.MidPoint.X;
                    mx /= adjustRate;
                    double my = line.MidPoint.Y;
                    my /= adjustRate;
                    line.MidPoint = new CustomColumnGridCreate.ConfigureData.DPoint((int)mx, (int)my);
                }

                // Each element is then shifted by the rectangle's top-left corner.
                MoveXY(line, new CustomColumnGridCreate.ConfigureData.DPoint(viewRectangle.Left, viewRectangle.Top));
            }

            //move the lines into rectangle center
            CustomColumnGridCreate.ConfigureData.DPoint MXY1, MIN1;
            // Extents are taken again after scaling. The list is known to be non-empty here, so
            // the return values are ignored.
            GetMaxXY(out MXY1, lines);
            GetMinXY(out MIN1, lines);
            // The offsets move the centre of the scaled bounding box onto the rectangle's centre.
            // Example: a box from y 0 to 50 in a rectangle with Top 0 and Height 100 gets offsetY
            // 50 - 25 = 25.
            double deltaY2 = (MXY1.Y + MIN1.Y) / 2;
            double offsetY = viewRectangle.Top + viewRectangle.Height / 2 - deltaY2;
            double deltaX2 = (MXY1.X + MIN1.X) / 2;
            double offsetX = viewRectangle.Left + viewRectangle.Width / 2 - deltaX2;
            foreach (var line in lines)
            {
                MoveXY(line, new CustomColumnGridCreate.ConfigureData.DPoint(offsetX, offsetY));
            }
        }

        /// <summary>
        /// change the pair_list to distance_list
        /// </summary>
        public static List<double> getDistances(CustomColumnGridCreate.ConfigureData.NumberDistanceList numberDistanceList)
        {
            // Expands each pair into Number equal steps of Distance and records the running total
            // after each step. Example: pairs (2, 3.0) and (1, 5.0) give 3, 6, 11. A pair whose
            // Number is zero or negative adds nothing.
            List<double> list = new List<double>();
            double distance = 0;
            foreach (var pair in numberDistanceList)
            {
                for (int i = 0; i < pair.Number; i++)
                {
                    distance += pair.Distance;
                    list.Add(distance);
                }
            }
            return list;
        }

        /// <summary>
        /// copy a list
        /// </summary>
        public static List<CustomColumnGridCreate.ConfigureData.Line> copyLines(List<CustomColumnGridCreate.ConfigureData.Line> lines)
        {
            List<CustomColumnGridCreate.ConfigureData.Line> retLines = new List<CustomColumnGridCreate.ConfigureData.Line>();
            foreach (var line in lines)
            {
                // The returned list holds what GetCopy returns for each element, in the input
                // order.
                retLines.Add(line.GetCopy());
            }
            return retLines;
        }

        /// <summary>
        /// get the extended line
        /// </summary>
        public static CustomColumnGridCreate.ConfigureData.Line getExtendLine(CustomColumnGridCreate.ConfigureData.DPoint from, CustomColumnGridCreate.ConfigureData.DPoint to, double length)
        {
            // Returns a new line that starts at to and runs length further along the direction
            // from from to to. Horizontal and vertical cases are handled first, so the slope below
            // never divides by zero. When from equals to, this branch extends toward +X.
            if (to.Y == from.Y)
            {
                CustomColumnGridCreate.ConfigureData.DPoint newEP;
                if (to.X >= from.X)
                    newEP = new CustomColumnGridCreate.ConfigureData.DPoint(to.X + length, to.Y);
                else
                    newEP = new CustomColumnGridCreate.ConfigureData.DPoint(to.X - length, to.Y);
                return new CustomColumnGridCreate.ConfigureData.Line(to, newEP);
            }
            if (to.X == from.X)
            {
                CustomColumnGridCreate.ConfigureData.DPoint newEP;
                if (to.Y >= from.Y)
                    newEP = new CustomColumnGridCreate.ConfigureData.DPoint(to.X, to.Y + length);
                else
                    newEP = new CustomColumnGridCreate.ConfigureData.DPoint(to.X, to.Y - length);
                return new CustomColumnGridCreate.ConfigureData.Line(to, newEP);
            }
            // Atan only covers -π/2 to π/2, so π is added when the line points toward negative X.
            // Example: from (0,0) to (-1,-1) gives atan(1) = π/4, plus π = 5π/4, whose cosine and
            // sine are both negative, so the new end lies further down-left.
            double angle = Math.Atan((to.Y - from.Y) / (to.X - from.X));
            if (to.X < from.X)
                angle = Math.PI + angle;
            double ex = length * Math.Cos(angle) + to.X;
            double ey = length * Math.Sin(angle) + to.Y;
            return new CustomColumnGridCreate.ConfigureData.Line(to, new CustomColumnGridCreate.ConfigureData.DPoint(ex, ey));
        }

        /// <summary>
        /// get a certain offset rect from view rect
        /// </summary>
        public static RectangleF GetViewRect(RectangleF viewRectangle, int offset)
        {
            // Shrinks the rectangle by offset on every side, so (0,0,100,80) with offset 10
            // becomes (10,10,80,60). A negative offset grows it.
            return new RectangleF(viewRectangle.Left + offset, viewRectangle.Top + offset, viewRectangle.Width - (2 * offset), viewRectangle.Height - (2 * offset));
        }

        /// <summary>
        /// Returns the point P on the line through line2's endpoints whose distances to line2's
        /// start and end are in the ratio L to R. Here L is the start-to-start distance and R the
        /// end-to-end distance between the two lines. Where the start pair and the end pair are
        /// joined by parallel segments, similar triangles make P the point where both lines meet.
        /// </summary>
        internal static CustomColumnGridCreate.ConfigureData.DPoint GetAxisIntersection(CustomColumnGridCreate.ConfigureData.Line line1, CustomColumnGridCreate.ConfigureData.Line line2)
        {
            CustomColumnGridCreate.ConfigureData.Line ep_left = new CustomColumnGridCreate.ConfigureData.Line(line1.StartPoint, line2.StartPoint);
            CustomColumnGridCreate.ConfigureData.Line ep_right = new CustomColumnGridCreate.ConfigureData.Line(line1.EndPoint, line2.EndPoint);
            double leftDistance = ep_left.Length;
            double rightDistance = ep_right.Length;
            // Example: line2 from (0,0) to (2,0) with L = 2 and R = 1 gives x = (2·2 - 1·0)/(2 -
            // 1) = 4, which is 4 from the start and 2 from the end. Equal distances make the
            // denominator zero, and the double division then yields infinity or NaN.
            double x_intersection = (leftDistance * line2.EndPoint.X - rightDistance * line2.StartPoint.X) / (leftDistance - rightDistance);
            double y_intersection = (leftDistance * line2.EndPoint.Y - rightDistance * line2.StartPoint.Y) / (leftDistance - rightDistance);
            return new CustomColumnGridCreate.ConfigureData.DPoint(x_intersection, y_intersection);
        }
        /// <summary>
        /// Returns the endpoint with the smaller X, or EndPoint on a tie. Arcs, and lines whose
        /// extension type is Arc or Axes, raise InvalidProgramException instead.
        /// </summary>
        internal static CustomColumnGridCreate.ConfigureData.DPoint GetLeftEdgePoint(CustomColumnGridCreate.ConfigureData.Line line)
        {
            if (line.ExtendAttributes.ExtendType == TypeOfExtension.Arc || line.ExtendAttributes.ExtendType == TypeOfExtension.Axes || line.IsArc)
                throw new System.InvalidProgramException("Line type fail, can't get the edge point");
            return line.StartPoint.X < line.EndPoint.X ? line.StartPoint : line.EndPoint;
        }
        /// <summary>
        /// Same type checks as GetLeftEdgePoint; returns the endpoint with the larger X, or
        /// EndPoint on a tie.
        /// </summary>
        internal static CustomColumnGridCreate.ConfigureData.DPoint GetRightEdgePoint(CustomColumnGridCreate.ConfigureData.Line line)
        {
            if (line.ExtendAttributes.ExtendType == TypeOfExtension.Arc || line.ExtendAttributes.ExtendType == TypeOfExtension.Axes || line.IsArc)
                throw new System.InvalidProgramException("Line type fail, can't get the edge point.");
            return line.StartPoint.X > line.EndPoint.X ? line.StartPoint : line.EndPoint;
        }
        /// <summary>
        /// Returns the endpoint with the larger Y, or EndPoint on a tie, after the same type
        /// checks.
        /// </summary>
        internal static CustomColumnGridCreate.ConfigureData.DPoint GetTopEdgePoint(CustomColumnGridCreate.ConfigureData.Line line)
        {
            if (line.ExtendAttributes.ExtendType == TypeOfExtension.Arc || line.ExtendAttributes.ExtendType == TypeOfExtension.Axes || line.IsArc)
                throw new System.InvalidProgramException("Line type fail, can't get the edge point.");
            return line.StartPoint.Y > line.EndPoint.Y ? line.StartPoint : line.EndPoint;
        }
        /// <summary>
        /// Returns the endpoint with the smaller Y, or EndPoint on a tie, after the same type
        /// checks.
        /// </summary>
        internal static CustomColumnGridCreate.ConfigureData.DPoint GetBottomEdgePoint(CustomColumnGridCreate.ConfigureData.Line line)
        {
            if (line.ExtendAttributes.ExtendType == TypeOfExtension.Arc || line.ExtendAttributes.ExtendType == TypeOfExtension.Axes || line.IsArc)
                throw new InvalidProgramException("Line type fail, can't get the edge point.");
            return line.StartPoint.Y < line.EndPoint.Y ? line.StartPoint : line.EndPoint;
        }

        /// <summary>
        /// Lifts both 2D vectors into the XY plane and measures the angle from the first to the
        /// second about the +Z reference, which is the counter-clockwise turn. The result is then
        /// normalised by regulateAngle.
        /// </summary>
        internal static double GetCounterClockWiseRotationTo(Vector2d v2d1, Vector2d v2d2)
        {
            Vector3d v1 = new Vector3d(v2d1.X, v2d1.Y, 0);
            Vector3d v2 = new Vector3d(v2d2.X, v2d2.Y, 0);
            double angle = v1.GetAngleTo(v2, new Vector3d(0, 0, 1));
            return regulateAngle(angle);
        }

        /// <summary>
        /// Uses -Z as the reference, so the angle is the clockwise turn from the first vector to
        /// the second.
        /// </summary>
        internal static double GetClockWiseRotationTo(Vector2d v2d1, Vector2d v2d2)
        {
            Vector3d v1 = new Vector3d(v2d1.X, v2d1.Y, 0);
            Vector3d v2 = new Vector3d(v2d2.X, v2d2.Y, 0);
            double angle = v1.GetAngleTo(v2, new Vector3d(0, 0, -1));
            return regulateAngle(angle);
        }

        /// <summary>
        /// Adds full turns until the angle is non-negative, reduces it below 2π, and maps any value
        /// fuzzily equal to 2π to 0. Example: -π/2 becomes 3π/2.
        /// </summary>
        internal static double regulateAngle(double angle)
        {
            while (angle < 0)
                angle += 2 * Math.PI;
            angle = angle % (Math.PI * 2);
            return Aec.Utility.EqualityUtility.FuzzyEqualAngles(angle, Math.PI*2) ? 0 : angle;
        }

        /// <summary>
        /// Note:把线段视为射线来进行特殊处理
        /// </summary>
        internal static Point2d GetStretchPoint(Point2d toPoint, LineSegment2d line, double distance)
        {
            // The segment end that coincides with toPoint is skipped, so the other end becomes the
            // tail of the direction; if toPoint matches neither end, StartPoint is used. Example:
            // segment (0,0)-(10,0) with toPoint (10,0) and distance 5 gives (15,0); toPoint (0,0)
            // gives (-5,0).
            Point2d firstPoint;
            if (Aec.Utility.EqualityUtility.FuzzyEqualDistances((toPoint - line.StartPoint).Length, 0))
                firstPoint = line.EndPoint;
            else
                firstPoint = line.StartPoint;
            CustomColumnGridCreate.ConfigureData.DPoint toNewPoint = new CustomColumnGridCreate.ConfigureData.DPoint(toPoint.X, toPoint.Y);
            CustomColumnGridCreate.ConfigureData.DPoint fromNewPoint = new CustomColumnGridCreate.ConfigureData.DPoint(firstPoint.X, firstPoint.Y);
            // getExtendLine returns a line starting at toPoint, so its EndPoint is the stretched
            // point.
            var line2 = CalculateUtility.getExtendLine(fromNewPoint, toNewPoint, distance);
            return new Point2d(line2.EndPoint.X, line2.EndPoint.Y);
        }
    }
}
