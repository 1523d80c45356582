/*
 * Keeps a radial column grid consistent as grid lines are added or removed: arcs are centered on
 * the grid origin and axes run through it. ReSortGridLines gives every arc an Index by radius and
 * every axis an Index by clockwise angle. The add and remove handlers use those indices to decide
 * whether the changed line is at an edge of its family. If it is, they stretch or shorten the
 * lines of the other family to meet the new edge and then call UpdateParameters on the custom
 * grid. ValidateSegments checks every line against the first arc and the grid line extension, and
 * two fields remember the user's answer to a zero-length warning.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.Aec.DatabaseServices;
using Autodesk.Aec.Utility;
using Autodesk.Aec.Structural.DatabaseServices;

namespace Autodesk.Aec.ColumnGridEx
{
    /// <summary>
    /// Custom radial column grid object, inherits from GridCustomColumnEx.
    /// </summary>
    public class GridCustomColumnRadialEx : GridCustomColumnEx
    {
        /// <summary>
        /// Set the first time either stretch method shows the zero-length warning dialog. Nothing
        /// in this class resets it, so the dialog appears at most once for each instance.
        /// </summary>
        bool m_bWarningDialogHasShown = false;
        /// <summary>
        /// Holds the answer from that dialog. Later zero-length stretches reuse it instead of
        /// asking again, and collapse the line only when it is true.
        /// </summary>
        bool m_bZeroMinorLengthContinue = false;

        /// <summary>
        /// Can only be created from inside the assembly. All geometry is read from the custom grid
        /// of the grid held by the base class.
        /// </summary>
        internal GridCustomColumnRadialEx(ColumnGrid grid)
            : base(grid)
        { }

        /// <summary>
        /// Returns grid type.
        /// </summary>
        /// <returns></returns>
        public override Autodesk.Aec.Structural.DatabaseServices.GridTypeEx GetGridType()
        {
            return Autodesk.Aec.Structural.DatabaseServices.GridTypeEx.Radial;
        }

        /// <summary>
        /// Get the node for the specified segment which in a specified position.
        /// </summary>
        /// <param name="segmentEx"> The segment to be looked up. </param>
        /// <param name="extend">The position where the node is aimed for.</param>
        /// <returns></returns>
        /// <exception cref="System.InvalidProgramException"></exception>
        /// <exception cref="System.InvalidOperationException"></exception>
        public GridCustomNode GetEdgeNodeInPosition(GridCustomSegmentEx segmentEx, TypeOfExtension extend, bool allow2pi)
        {
            // Only nodes marked Start or End are kept. If the segment has several of one kind, the
            // last one wins. A missing kind leaves its node null and its position at the origin.
            List<GridCustomNode> nodes = base.GetNodesOnSegment(segmentEx.Segment);
            GridCustomNode startNode = null;
            GridCustomNode endNode = null;
            Point3d startPosition = new Point3d(0.0, 0.0, 0.0);
            Point3d endPosition = new Point3d(0.0, 0.0, 0.0);

            foreach (GridCustomNode node in nodes)
            {
                if (node.NodeLocation == NodeLocationType.Start)
                {
                    startNode = node;
                    // We need to get the column grid position, but the NodeLocation will give us    
                    // the grid position
                    startPosition = base.Grid.CustomGrid.GetLayoutNodeLocation(startNode.NodeId);
                    //Projects the layout grid node location into model space.
                    startPosition = startPosition.TransformBy(base.Grid.Ecs.Inverse());
                }
                else if (node.NodeLocation == NodeLocationType.End)
                {
                    endNode = node;
                    // We need to get the column grid position, but the NodeLocation will give us    
                    // the grid position
                    endPosition = base.Grid.CustomGrid.GetLayoutNodeLocation(endNode.NodeId);
                    //Projects the layout grid node location into model space.
                    endPosition = endPosition.TransformBy(base.Grid.Ecs.Inverse());
                }
            }

            // Node positions are compared with the grid center lifted to Z = 0. Because
            // CenterPoint is fixed at (0, 0), this is the origin of the grid's own coordinates,
            // which the Ecs inverse transform above maps the layout locations into.
            Point3d c = new Point3d(this.CenterPoint.X, this.CenterPoint.Y, 0.0);
            if (segmentEx.ExtendType == TypeOfExtension.Axes)
            {
                // For an axis, the node nearer the center is named upperNode and the farther one
                // downNode. Example: start at distance 4 and end at distance 20 give upperNode =
                // start and downNode = end, so Down returns the start and Upper returns the end.
                // With equal distances both comparisons fail and both names resolve to endNode.
                double startLength = startPosition.DistanceTo(c);
                double endLength = endPosition.DistanceTo(c);
                GridCustomNode upperNode = startLength < endLength ? startNode : endNode;
                GridCustomNode downNode = startLength > endLength ? startNode : endNode;
                if (extend == TypeOfExtension.Down)
                {
                    return upperNode;
                }
                else if (extend == TypeOfExtension.Upper)
                {
                    return downNode;
                }
                else
                {
                    throw new InvalidProgramException("Can't get the extend type node in axes.");
                }
            }
            else if (segmentEx.ExtendType == TypeOfExtension.Arc)
            {
                // For an arc, Left and Right depend on its direction. A clockwise arc gives Left =
                // start node and Right = end node; a counterclockwise arc gives the reverse. Any
                // other requested side throws.
                CircularArc2d ar = segmentEx.Segment.Curve as CircularArc2d;
                if (ar == null)
                {
                    throw new InvalidProgramException("Extend type error. The segment is an Arc.");
                }

                Vector3d startVector = startPosition - c;
                Vector3d endVector = endPosition - c;
                Vector2d referenceVector = this.getStartVector();
                if (ar.IsClockWise)
                {
                    if (extend == TypeOfExtension.Left)
                    {
                        return startNode;
                    }
                    else if (extend == TypeOfExtension.Right)
                    {
                        return endNode;
                    }
                    else
                    {
                        throw new InvalidOperationException("Can't get the extend type node in arcs.");
                    }
                }
                else
                {
                    if (extend == TypeOfExtension.Left)
                    {
                        return endNode;
                    }
                    else if (extend == TypeOfExtension.Right)
                    {
                        return startNode;
                    }
                    else
                    {
                        throw new InvalidOperationException("Can't get the extend type node in arcs.");
                    }
                }
            }

            // Reached for any ExtendType other than Axes or Arc.
            throw new InvalidOperationException("Can't get the extend type node in radial grid.");
        }

        /// <summary>
        /// Get the node for the specified segment which in a specified position.
        /// </summary>
        /// <param name="segmentEx"></param>
        /// <param name="extends"></param>
        /// <returns></returns>
        public override GridCustomNode GetEdgeNodeInPosition(GridCustomSegmentEx segmentEx, TypeOfExtension extends)
        {
            // This override always passes true. The arc stretch handlers call the three-argument
            // form directly with false.
            return GetEdgeNodeInPosition(segmentEx, extends, true);
        }

        /// <summary>
        /// Retrieve all the grid segments in the drawing.
        /// </summary>
        /// <returns></returns>
        public override GridCustomSegmentEx[] GetAllSegments()
        {
            // Builds a new wrapper for each segment, in the custom grid's collection order, so
            // every call returns fresh objects.
            GridCustomSegmentEx[] resultArray = new GridCustomSegmentEx[Grid.CustomGrid.Segments.Count];
            for (int i = 0; i < Grid.CustomGrid.Segments.Count; i++)
            {
                GridCustomSegment segment = Grid.CustomGrid.Segments[i];
                resultArray[i] = new GridCustomSegmentEx(segment);
            }
            return resultArray;
        }

        /// <summary>
        /// Re-sort all the grid lines.
        /// </summary>
        public override void ReSortGridLines()
        {
            // In this grid, IsXAxis segments are the arcs and IsYAxis segments are the radial
            // axes, matching the comparers used for each list below.
            List<GridCustomSegmentEx> radiusSegments = new List<GridCustomSegmentEx>();

            foreach (GridCustomSegmentEx segment in this.GetAllSegments())
            {
                if (segment.IsXAxis)    
                {
                    radiusSegments.Add(segment);
                }
            }

            if (radiusSegments.Count > 0)
            {
                // Sorting by radius and then reversing puts the largest radius at Index 0; when Y
                // is not ascending, the second reverse restores smallest-first. Example: with
                // radii 5, 10 and 15 and ascending Y, the 15 arc gets Index 0, the 10 arc Index 1
                // and the 5 arc Index 2.
                radiusSegments.Sort(SortRadiusSegmentsByRadius);
                radiusSegments.Reverse();
                if (!IsYDirectionAscending)
                {
                    radiusSegments.Reverse();
                }
                for (int i = 0; i < radiusSegments.Count; i++)
                {
                    radiusSegments[i].Index = i;
                }
            }

            // GetAllSegments is called again, so the axis list holds different wrapper objects
            // from the arc list above.
            List<GridCustomSegmentEx> axisSegments = new List<GridCustomSegmentEx>();
            foreach (GridCustomSegmentEx segment in this.GetAllSegments())
            {

                if (segment.IsYAxis)
                {
                    axisSegments.Add(segment);
                }
            }

            if (axisSegments.Count > 0)
            {
                // Axes are ordered by clockwise rotation of their end point from the start vector
                // of the first valid arc, or from the X axis when there is none. The order is
                // reversed when X is not ascending.
                axisSegments.Sort(SortArcSegmentsByAngle);
                
                if (!IsXDirectionAscending)
                {
                    axisSegments.Reverse();
                }
                for (int i = 0; i < axisSegments.Count; i++)
                {
                    axisSegments[i].Index = i;
                }
            }
        }

        /// <summary>
        /// Handle the on segment removed event.
        /// </summary>
        /// <param name="segmentEx"></param>
        public override void OnSegmentRemoved(GridCustomSegmentEx segmentEx)
        {
            // Indices are refreshed before the handler runs, so the edge test compares the removed
            // segment's Index with the count of the lines that remain. An unsupported line type
            // throws only after this re-sort.
            ReSortGridLines();

            if (segmentEx.ExtendType == TypeOfExtension.Arc)
            {
                OnArcRemoved(segmentEx);
            }
            else if (segmentEx.ExtendType == TypeOfExtension.Axes)
            {
                OnAxisRemoved(segmentEx);
            }
            else
            {
                throw new InvalidProgramException("Invalid grid line type.");
            }
        }

        /// <summary>
        /// Handle on segment added event.
        /// </summary>
        /// <param name="segmentEx"></param>
        /// <exception cref="System.InvalidProgramException"></exception>
        public override void OnSegmentAdded(GridCustomSegmentEx segmentEx)
        {
            // Arcs are re-sorted before the stretch and axes after it. The stretch helpers read
            // Index and the ordered segment arrays, so moving these calls changes which edge the
            // helpers see.
            if (segmentEx.ExtendType == TypeOfExtension.Arc)
            {
                ReSortGridLines();
                OnArcAdded(segmentEx);
            }
            else if (segmentEx.ExtendType == TypeOfExtension.Axes)
            {
                OnAxisAdded(segmentEx);
                ReSortGridLines();
            }
            else
            {
                throw new InvalidProgramException("Invalid grid line type.");
            }
        }

        /// <summary>
        /// Validates if the given segment is valid and can be displayed.
        /// </summary>
        /// <param name="segmentex"></param>
        /// <returns></returns>
        public override bool IsSegmentValid(GridCustomSegmentEx segmentex)
        {
            // Only Axes and Arc lines can be valid in a radial grid.
            if (segmentex.ExtendType != TypeOfExtension.Axes && segmentex.ExtendType != TypeOfExtension.Arc)
            {
                return false;
            }
            if (segmentex.ExtendType == TypeOfExtension.Arc)
            {
                CircularArc2d arc = segmentex.Segment.Curve as CircularArc2d;
                if (null == arc)
                {
                    return false;
                }
                //the arc center must be the grid center point.
                if (arc.Center != this.CenterPoint)
                {
                    return false;
                }
            }
            else
            {
                //the axis line must pass through center
                LineSegment2d axis = segmentex.Segment.Curve as LineSegment2d;
                if (null == axis)
                {
                    return false;
                }
                // The distance is measured to the infinite line through the segment. An axis is
                // therefore valid when its direction passes through the center, even if the
                // segment itself stops short of the center.
                PointOnCurve2d pc2d = axis.GetLine().GetClosestPointTo(this.CenterPoint);
                double distance = pc2d.Point.GetDistanceTo(this.CenterPoint);
                if (!EqualityUtility.FuzzyEqualDistances(distance, 0))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Validates all the grid segments. Check for potential problems.
        /// </summary>
        /// <returns></returns>
        public override GridValidateResult ValidateSegments()
        {
            // Every segment gets one record. The arc loop records the arcs and sets the radius
            // range, then the axis loop checks each axis against that range widened by the grid
            // line extension.
            GridValidateResult result = new GridValidateResult();
            //1.Validates the plane direction segments.
            GridCustomSegmentEx[] axisSegments = this.GetSegmentsOfVerticalDirection();
            GridCustomSegmentEx[] arcSegments = this.GetSegmentsOfPlaneDirection();
            double startAngle = 0;
            double endAngle = 0;
            // A negative minorRadius means "not yet set". The first arc that passes the type check
            // replaces it with the standard arc's radius before the minimum test.
            double minorRadius = -1;
            double mainRadius = 0;
            double gridLineExtension = this.GridLineExtension;
            for (int i = 0; i < arcSegments.Length; i++)
            {
                // The first arc is the standard that every other arc must match for direction and
                // start and end angles. A segment here that is not a CircularArc2d is not taken as
                // the standard; it gets a line type error below.
                GridCustomSegmentEx standardArc = arcSegments.FirstOrDefault(s => s.Segment.IsCurveCircularArc2d);
                GridCustomSegmentEx arcSegment = arcSegments[i];
                //Must be of CircularArc2d type.
                if (!arcSegment.Segment.IsCurveCircularArc2d)
                {
                    result.WriteRecord(arcSegment.Segment, GridValidateResult.ValidType.LineTypeError);
                }
                else
                {
                    // standardArc cannot be null in this branch, because the current segment is
                    // itself a CircularArc2d and FirstOrDefault therefore found one.
                    CircularArc2d standardCurve = standardArc.Segment.Curve as CircularArc2d;
                    if (minorRadius < 0)
                    {
                        minorRadius = standardCurve.Radius;
                    }
                    CircularArc2d curve = arcSegment.Segment.Curve as CircularArc2d;
                    // The radius range is built from every arc that is a CircularArc2d, including
                    // arcs that then fail the center or angle checks.
                    if (curve.Radius < minorRadius)
                    {
                        minorRadius = curve.Radius;
                    }
                    if (curve.Radius > mainRadius)
                    {
                        mainRadius = curve.Radius;
                    }
                    // The checks run in a fixed order and only the first failure is recorded:
                    // center first, then direction, then start angle, then end angle, each
                    // compared with the standard arc.
                    if (!EqualityUtility.FuzzyEqualDistances(curve.Center.GetDistanceTo(this.CenterPoint), 0))
                    {
                        result.WriteRecord(arcSegment.Segment, GridValidateResult.ValidType.NotToCenterError);
                    }
                    else if (standardCurve.IsClockWise != curve.IsClockWise)
                    {
                        result.WriteRecord(arcSegment.Segment, GridValidateResult.ValidType.StartEndAngleError);
                    }
                    else if (!EqualityUtility.FuzzyEqualAngles(standardCurve.StartAngle, curve.StartAngle))
                    {
                        result.WriteRecord(arcSegment.Segment, GridValidateResult.ValidType.StartEndAngleError);
                    }
                    else if (!EqualityUtility.FuzzyEqualAngles(standardCurve.EndAngle, curve.EndAngle))
                    {
                        result.WriteRecord(arcSegment.Segment, GridValidateResult.ValidType.StartEndAngleError);
                    }
                    else
                    {
                        startAngle = curve.StartAngle;
                        endAngle = curve.EndAngle;
                        result.WriteRecord(arcSegment.Segment, GridValidateResult.ValidType.OK);
                    }
                }
            }

            // With no arcs, the expected range is derived from the first axis instead: minorRadius
            // is its near-end distance plus the extension, and mainRadius is its far-end distance
            // minus the extension. Example: extension 2 and an axis from distance 8 to distance 30
            // give minorRadius 10 and mainRadius 28, so that axis then matches itself in the loop
            // below.
            if (arcSegments.Length == 0 && axisSegments.Length != 0)
            {
                LineSegment2d axis = axisSegments[0].Segment.Curve as LineSegment2d;
                double sdistance = axis.StartPoint.GetDistanceTo(this.CenterPoint);
                double edistance = axis.EndPoint.GetDistanceTo(this.CenterPoint);
                double smallerDistance = sdistance < edistance ? sdistance : edistance;
                double biggerDistance = sdistance > edistance ? sdistance : edistance;
                Point2d pointOnLine = axis.GetClosestPointTo(this.CenterPoint).Point;
                bool innerline = false;
                // innerline is true when the segment itself contains the center, meaning it
                // crosses the center rather than starting beyond it.
                if (EqualityUtility.FuzzyEqualDistances(pointOnLine.GetDistanceTo(this.CenterPoint), 0))
                {
                    innerline = true;
                }

                if (!innerline)
                {
                    minorRadius = gridLineExtension + smallerDistance;
                }
                else
                {
                    // For a line through the center, the near-end distance is subtracted from the
                    // extension instead of added to it.
                    minorRadius = gridLineExtension - smallerDistance;
                }
                mainRadius = biggerDistance - gridLineExtension;
            }
            //2.Validates the vertical direction axes.
            for (int i = 0; i < axisSegments.Length; i++)
            {
                GridCustomSegmentEx axisSegment = axisSegments[i];
                //Must be of LineSegment2d type.
                if (!axisSegment.Segment.IsCurveLineSegment2d)
                {
                    result.WriteRecord(axisSegment.Segment, GridValidateResult.ValidType.LineTypeError);
                }
                else
                {
                    LineSegment2d segment = axisSegment.Segment.Curve as LineSegment2d;
                    Line2d baseline = new Line2d(segment.StartPoint, segment.EndPoint);
                    // Line2d is the infinite line, so this tests whether the axis points through
                    // the center, not whether it reaches it.
                    double distance = baseline.GetDistanceTo(this.CenterPoint);
                    //Must pass the center node.
                    if (!EqualityUtility.FuzzyEqualDistances(distance, 0))
                    {
                        result.WriteRecord(axisSegment.Segment, GridValidateResult.ValidType.NotToCenterError);
                    }
                    else
                    {
                        Point2d pointOnLine = segment.GetClosestPointTo(this.CenterPoint).Point;
                        bool innerline = false;
                        if (EqualityUtility.FuzzyEqualDistances(pointOnLine.GetDistanceTo(this.CenterPoint), 0))
                        {
                            innerline = true;
                        }

                        double sdistance = segment.StartPoint.GetDistanceTo(this.CenterPoint);
                        double edistance = segment.EndPoint.GetDistanceTo(this.CenterPoint);
                        double smallerDistance = sdistance < edistance ? sdistance : edistance;
                        double biggerDistance = sdistance > edistance ? sdistance : edistance;

                        // The near end must sit one extension inside the innermost arc, and the
                        // far end one extension beyond the outermost arc. Example: arcs of radius
                        // 10 and 28 with extension 2 accept an axis running from distance 8 to
                        // distance 30.
                        double currentMinorRadius = gridLineExtension + smallerDistance;
                        if (innerline)
                        {
                            currentMinorRadius = gridLineExtension - smallerDistance;
                        }
                        if (!EqualityUtility.FuzzyEqualDistances(currentMinorRadius, minorRadius))
                        {
                            // A start-side mismatch records an override equal to minorRadius minus
                            // the near distance. Example: an axis from 6 to 30 gives
                            // currentMinorRadius 8, which is not 10, so the override is 10 - 6 =
                            // 4.
                            GridValidateResult.SegmentValidInfo gridLineResult
                                = new GridValidateResult.SegmentValidInfo(GridValidateResult.ValidType.GridLineExtensionError);
                            gridLineResult.GridLineExtensionOverrideP = true;
                            gridLineResult.GridLineExtensionP = minorRadius - smallerDistance;
                            result.WriteRecord(axisSegment.Segment, gridLineResult);
                        }
                        else if (!EqualityUtility.FuzzyEqualDistances(biggerDistance, mainRadius + gridLineExtension))
                        {
                            // The far end is only checked when the near end fits. A mismatch
                            // records the far distance minus mainRadius. Example: an axis from 8
                            // to 33 against mainRadius 28 gives 5.
                            GridValidateResult.SegmentValidInfo gridLineResult2
                                = new GridValidateResult.SegmentValidInfo(GridValidateResult.ValidType.GridLineExtensionError);
                            gridLineResult2.GridLineExtensionOverrideN = true;
                            gridLineResult2.GridLineExtensionN = biggerDistance - mainRadius;
                            result.WriteRecord(axisSegment.Segment, gridLineResult2);
                        }
                        else
                        {
                            result.WriteRecord(axisSegment.Segment, GridValidateResult.ValidType.OK);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Grid center point in WCS. Each of the grid axes will start at or end at this
        /// point. This is the center point of any arc grid lines on the plane.
        /// </summary>
        public Point2d CenterPoint
        {
            // The center is fixed at the origin of the grid's own coordinate system. Every
            // arc-center test, through-center test and angle calculation in this class measures
            // against this point.
            get
            {
                return new Point2d(0.0, 0.0);
            }
        }

        /// <summary>
        /// Returns the angle between the starting point and ending point of all the arcs in counter clockwise direction.
        /// </summary>
        /// <value></value>
        public double TotalAngle
        {
            get
            {
                // Only the first plane-direction segment that is a CircularArc2d is used, and its
                // sweep is the absolute difference between its end angle and start angle. Example:
                // start 0 and end π/2 give π/2. If plane-direction segments exist but none is an
                // arc, the getter throws.
                GridCustomSegmentEx[] arcSegments = this.GetSegmentsOfPlaneDirection();
                if (arcSegments.Length > 0)
                {
                    foreach (GridCustomSegmentEx arcSegment in arcSegments)
                    {
                        CircularArc2d arc = arcSegment.Segment.Curve as CircularArc2d;
                        if (arc != null)
                        {
                            return Math.Abs(arc.EndAngle - arc.StartAngle);
                        }
                    }
                    throw new InvalidProgramException("not recognized grid line");
                }
                else
                {
                    // Without arcs, the span is taken from the counterclockwise start and end
                    // angles, which then fall back to the lowest-Index and highest-Index segments.
                    GridCustomSegmentEx[] axisSegments = this.GetSegmentsOfVerticalDirection();
                    if (axisSegments.Length > 0)
                    {
                        return Math.Abs(this.CounterClockWiseEndAngle - this.CounterClockWiseStartAngle);
                    }
                }
                // A grid with neither arcs nor axes reports 0.
                return 0;
            }
        }

        /// <summary>
        /// Returns the start angle of the grid(the reference angle is clockwise casual x axis direction).
        /// </summary>
        /// <value></value>
        public double CounterClockWiseStartAngle
        {
            get
            {
                //calcualte in startPoint counter clockwise direction.
                GridCustomSegmentEx[] segments = this.GetAllSegments();
                // The first arc found in the collection decides the result at once. The
                // lowest-Index search only determines the answer when no segment is a
                // CircularArc2d.
                GridCustomSegmentEx currentStartSegment = null;
                Int32 startIndex = Int32.MaxValue;
                foreach (GridCustomSegmentEx segment in segments)
                {
                    CircularArc2d arc = segment.Segment.Curve as CircularArc2d;
                    if (arc != null)
                    {
                        // For a clockwise arc, the counterclockwise beginning of the sweep is its
                        // end, so the reference vector is rotated by minus EndAngle; a
                        // counterclockwise arc is rotated by StartAngle. The result is the
                        // counterclockwise rotation from the X axis to that direction.
                        if (arc.IsClockWise)
                        {
                            Vector2d endVector = arc.ReferenceVector.RotateBy(-arc.EndAngle);
                            double rotation
                                = CalculateUtility.GetCounterClockWiseRotationTo(
                                    Vector2d.XAxis, endVector);
                            return rotation;
                        }
                        else
                        {
                            Vector2d startVector = arc.ReferenceVector.RotateBy(arc.StartAngle);
                            double rotation
                                = CalculateUtility.GetCounterClockWiseRotationTo(
                                    Vector2d.XAxis, startVector);
                            return rotation;                            
                        }
                    }
                    
                    //find the start node segment.
                    currentStartSegment = segment.Index < startIndex ? segment : currentStartSegment;
                    // The strict less-than keeps the earliest segment in collection order when two
                    // indices tie.
                    startIndex = segment.Index < startIndex ? segment.Index : startIndex;                    
                }

                if (currentStartSegment != null)
                {
                    // Returns the angle, seen from the center, of the start point of the
                    // lowest-Index segment, as given by the Vector2d Angle property.
                    double startAngle =
                        (currentStartSegment.Segment.StartPoint
                        - new Point2d(this.CenterPoint.X, this.CenterPoint.Y)).Angle;

                    return startAngle;
                }

                // Returns 0 when the grid has no segments at all.
                return 0;
            }
        }

        /// <summary>
        /// Returns the end angle of the grid(the reference angle is clockwise casual x axis direction).
        /// </summary>
        /// <value></value>
        public double CounterClockWiseEndAngle
        {
            get
            {
                //calcualte in startPoint counter clockwise direction.
                GridCustomSegmentEx[] segments = this.GetAllSegments();
                GridCustomSegmentEx currentEndSegment = null;
                // Mirrors CounterClockWiseStartAngle. An arc decides the result immediately;
                // otherwise the highest-Index segment is used.
                Int32 endIndex = Int32.MinValue;
                foreach (GridCustomSegmentEx segment in segments)
                {
                    CircularArc2d arc = segment.Segment.Curve as CircularArc2d;
                    if (arc != null)
                    {
                        // For a clockwise arc, the counterclockwise end of the sweep is its start,
                        // so the reference vector is rotated by minus StartAngle; a
                        // counterclockwise arc is rotated by EndAngle.
                        if (arc.IsClockWise)
                        {
                            Vector2d startVector = arc.ReferenceVector.RotateBy(-arc.StartAngle);
                            double rotation
                                = CalculateUtility.GetCounterClockWiseRotationTo(
                                    Vector2d.XAxis, startVector);
                            return rotation;
                        }
                        else
                        {
                            Vector2d endVector = arc.ReferenceVector.RotateBy(arc.EndAngle);
                            double rotation
                                = CalculateUtility.GetCounterClockWiseRotationTo(
                                    Vector2d.XAxis, endVector);
                            return rotation;
                        }
                    }

                    //find the end node segment.
                    currentEndSegment = segment.Index > endIndex ? segment : currentEndSegment;
                    // The strict greater-than keeps the earliest segment in collection order when
                    // two indices tie.
                    endIndex = segment.Index > endIndex ? segment.Index : endIndex;
                }

                if (currentEndSegment != null)
                {
                    // Uses the start point of that segment, as the start-angle property does.
                    double endAngle =
                        (currentEndSegment.Segment.StartPoint
                        - new Point2d(this.CenterPoint.X, this.CenterPoint.Y)).Angle;
                    return endAngle;
                }

                return 0;
            }
        }

        /// <summary>
        /// The compare function used by the list sort method to sort the arcs by radius.
        /// </summary>
        /// <param name="segment1"></param>
        /// <param name="segment2"></param>
        /// <returns></returns>
        private int SortRadiusSegmentsByRadius(GridCustomSegmentEx segment1, GridCustomSegmentEx segment2)
        {
            // The same underlying segment, or the same wrapper, compares equal without reading the
            // curves.
            if (segment1.Segment == segment2.Segment)
            {
                return 0;
            }
            if (ReferenceEquals(segment1, segment2))
            {
                return 0;
            }
            CircularArc2d arc1 = segment1.Segment.Curve as CircularArc2d;
            CircularArc2d arc2 = segment2.Segment.Curve as CircularArc2d;
            // Throws when either segment is not an arc, so ReSortGridLines fails if any IsXAxis
            // segment holds another curve type.
            if (arc1 == null || arc2 == null)
            {
                throw new InvalidCastException("Not an arc, can't sort.");
            }
            // Radii are compared exactly rather than with a tolerance, so only identical radii
            // compare equal.
            if (arc1.Radius < arc2.Radius)
            {
                return -1;
            }
            else if (arc1.Radius == arc2.Radius)
            {
                return 0;
            }
            return 1;
        }

        /// <summary>
        /// The compare function used by the list sort method to sort the axes by angle.
        /// </summary>
        /// <param name="segment1"></param>
        /// <param name="segment2"></param>
        /// <returns></returns>
        private int SortArcSegmentsByAngle(GridCustomSegmentEx segment1, GridCustomSegmentEx segment2)
        {
            //Catch weird case: segments shouldn't be comparing against itself.
            if (segment1.Segment == segment2.Segment)
            {
                return 0;
            }

            if (ReferenceEquals(segment1, segment2))
            {
                return 0;
            }

            LineSegment2d axis1 = segment1.Segment.Curve as LineSegment2d;
            LineSegment2d axis2 = segment2.Segment.Curve as LineSegment2d;

            // Each axis is placed by the direction from the center to its end point, measured
            // clockwise from the start vector.
            Vector2d vector1 = axis1.EndPoint - this.CenterPoint;
            Vector2d vector2 = axis2.EndPoint - this.CenterPoint;
            Vector2d referenceVector = this.getStartVector();
            double angle1 = CalculateUtility.GetClockWiseRotationTo(vector1, referenceVector);
            double angle2 = CalculateUtility.GetClockWiseRotationTo(vector2, referenceVector);
            // A rotation that is effectively a full turn is folded to 0, so an axis lying along
            // the reference direction sorts first instead of last. Example: rotations of just
            // under 2π and π/2 become 0 and π/2.
            if (EqualityUtility.FuzzyEqualAngles(angle1, 2 * Math.PI)) 
            {
                angle1 = 0;
            }
            if (EqualityUtility.FuzzyEqualAngles(angle2, 2 * Math.PI))
            {
                angle2 = 0;
            }
            // Axes within angle tolerance of each other compare equal. List.Sort is not stable, so
            // their relative order is not fixed.
            if (EqualityUtility.FuzzyEqualAngles(angle1, angle2))
            {
                return 0;
            }
            if (angle1 < angle2)
            {
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// Returns the start vector of the columngrid(must invoke the ReSortGridLines method before this method).
        /// </summary>
        /// <returns></returns>
        private Vector2d getStartVector()
        {
            // Uses the first valid arc in collection order, not in sorted order.
            GridCustomSegmentEx[] arcSegments = this.GetValidArcs();
            if (arcSegments.Length == 0)
            {
                return Vector2d.XAxis;
            }

            CircularArc2d curve = arcSegments[0].Segment.Curve as CircularArc2d;
            Vector2d v2d;
            // Picks the arc end that comes first counterclockwise: the end point of a clockwise
            // arc, otherwise the start point, taken as a vector from the center. Example: a
            // counterclockwise arc from (10, 0) to (0, 10) gives (10, 0).
            if (curve.IsClockWise)
            {
                v2d = curve.EndPoint - this.CenterPoint;
            }
            else
            {
                v2d = curve.StartPoint - this.CenterPoint;
            }

            return v2d;
        }

        /// <summary>
        /// Returns the end vector of the columngrid(must invoke the ReSortGridLines method before this method).
        /// </summary>
        /// <returns></returns>
        private Vector2d getEndVector()
        {
            // Uses the opposite end from getStartVector; the same example gives (0, 10). With no
            // valid arc, both methods return the X axis.
            GridCustomSegmentEx[] arcSegments = this.GetValidArcs();
            if (arcSegments.Length == 0)
            {
                return Vector2d.XAxis;
            }

            CircularArc2d curve = arcSegments[0].Segment.Curve as CircularArc2d;
            Vector2d v2d;
            if (!curve.IsClockWise)
            {
                v2d = curve.EndPoint - this.CenterPoint;
            }
            else
            {
                v2d = curve.StartPoint - this.CenterPoint;
            }

            return v2d;
        }

        /// <summary>
        /// Tests if the grid of the specified direction(vertical or plane) is in displayable state after removing the specified segment.
        /// </summary>
        /// <param name="segmentEx"></param>
        /// <returns></returns>
        /// <exception cref="System.InvalidProgramException"></exception>
        private bool IsEdgeSegmentAfterRemove(GridCustomSegmentEx segmentEx)
        {
            GridCustomSegmentEx[] segments;
            // Picks the family of the removed line: plane-direction segments for an arc,
            // vertical-direction segments for an axis.
            if (segmentEx.ExtendType == TypeOfExtension.Arc)
            {
                segments = this.GetSegmentsOfPlaneDirection();
            }
            else if (segmentEx.ExtendType == TypeOfExtension.Axes)
            {
                segments = this.GetSegmentsOfVerticalDirection();
            }
            else
            {
                throw new InvalidProgramException("Invalid grid line type.");
            }

            // If no lines of that family remain, nothing counts as an edge.
            if (segments.Length == 0)
            {
                return false;
            }

            // The removed line was at an edge if it was first, or if its Index now lies past the
            // end of the shorter array. Example: four arcs indexed 0 to 3 with index 3 removed
            // leave 3 arcs, and 3 >= 3 gives true; removing index 1 gives false.
            if (segmentEx.Index == 0 || segmentEx.Index >= segments.Length)
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// Handles the event when the second last axis grid line has been removed, then the last one can be displayed.
        /// </summary>
        /// <param name="axisSegmentRemoved"></param>
        private void OnAxisRemoved(GridCustomSegmentEx axisSegmentRemoved)
        {
            // Only a valid axis at an edge triggers a change. The arcs are then trimmed so that
            // they end at the new outermost axis.
            if (IsSegmentValid(axisSegmentRemoved) && this.IsEdgeSegmentAfterRemove(axisSegmentRemoved))
            {
                // The arc end to move, Left or Right, is chosen from whether the removed axis had
                // Index 0 and from the X direction.
                TypeOfExtension nodeExtend = this.GetStretchNodeExtendAfterAxisRemoved(axisSegmentRemoved);
                GridCustomSegmentEx[] arcSegmentsToStretch = this.GetSegmentsToStrech(axisSegmentRemoved);
                Dictionary<GridCustomSegmentEx, GridCustomNode> arcNodes = new Dictionary<GridCustomSegmentEx, GridCustomNode>();
                // All nodes are looked up before any arc is edited, so every lookup sees the arcs
                // as they were before this removal.
                foreach (GridCustomSegmentEx arc in arcSegmentsToStretch)
                {
                    GridCustomNode node = this.GetEdgeNodeInPosition(arc, nodeExtend, false);
                    arcNodes.Add(arc, node);
                }
                foreach (GridCustomSegmentEx arc in arcSegmentsToStretch)
                {
                    if (arcNodes.ContainsKey(arc))
                    {
                        GridCustomNode node = arcNodes[arc];
                        this.StrechArcNode(node, arc, axisSegmentRemoved, true);
                    }
                }
                // The grid parameters are refreshed once, after every arc has been stretched.
                Grid.CustomGrid.UpdateParameters();
            }
        }

        /// <summary>
        /// Stretch the specified arc by its referenced axis line segment.
        /// </summary>
        /// <param name="node"></param>
        /// <param name="arcSegmentToStretch"></param>
        /// <param name="refAxisSegment"></param>
        private void StrechArcNode(GridCustomNode node, GridCustomSegmentEx arcSegmentToStretch,
            GridCustomSegmentEx refAxisSegment, bool isShorten)
        {
            // Throws for a non-arc curve, so callers must pass plane-direction segments only.
            CircularArc2d arc = arcSegmentToStretch.Segment.Curve as CircularArc2d;
            if (arc == null)
            {
                throw new InvalidOperationException("The segment as grid arc is not arc segment.");
            }
            Point2d pointToStretch;
            // IsNodeStartPoint decides which end of the arc moves. The other end keeps its angle,
            // reduced modulo 2π.
            bool isStart = IsNodeStartPoint(node, arcSegmentToStretch);
            if (isStart)
            {
                pointToStretch = arcSegmentToStretch.Segment.StartPoint;
            }
            else
            {
                pointToStretch = arcSegmentToStretch.Segment.EndPoint;
            }
            double endingAngle;
            if (isShorten)
            {
                endingAngle = this.GetArcEndingAngleAfterRemoved(refAxisSegment);
            }
            else
            {
                endingAngle = this.GetArcEndingAngleAfterAdd(refAxisSegment);
            }
            //prehandle of 0 to 2*PI boundary.
            if (((isStart && EqualityUtility.FuzzyEqualAngles(endingAngle, (arc.EndAngle % (2 * Math.PI))))
                 || (!isStart && EqualityUtility.FuzzyEqualAngles(endingAngle, (arc.StartAngle % (2 * Math.PI))))))
            {
                // Reaching this point means the new angle meets the kept end (both taken modulo
                // 2π), so the arc would collapse to no sweep. Example: EndAngle 5π/2 and a start
                // moving to π/2 match. The user is asked only once; with consent both angles
                // become endingAngle, otherwise the arc is left unchanged.
                bool proceed;
                if (!m_bWarningDialogHasShown)
                {
                    proceed = AecColumnGridExUtilities.ShowWarningDialogForRemoveMinusGridLine();
                    m_bZeroMinorLengthContinue = proceed;
                    m_bWarningDialogHasShown = true;
                }
                else
                {
                    proceed = m_bZeroMinorLengthContinue;
                }
                if (proceed)
                {
                    arc.SetAngles(endingAngle, endingAngle);
                }
            }
            else
            {
                // In the ordinary case only the moving end changes angle.
                if (isStart)
                {
                    arc.SetAngles(endingAngle, (arc.EndAngle % (2 * Math.PI)));
                }
                else
                {
                    arc.SetAngles((arc.StartAngle % (2 * Math.PI)), endingAngle);
                }
            }
        }

        /// <summary>
        /// Returns the angle of the second arc's end angle after the specified axis added.
        /// </summary>
        /// <param name="axisSegmentAdded"></param>
        /// <returns></returns>
        private double GetArcEndingAngleAfterAdd(GridCustomSegmentEx axisSegmentAdded)
        {
            // The new end angle is the rotation between the direction of the added axis's midpoint
            // and the X axis. It is measured counterclockwise when IsClockWiseArc is set and
            // clockwise otherwise.
            LineSegment2d axis = axisSegmentAdded.Segment.Curve as LineSegment2d;
            if (this.IsClockWiseArc)
            {
                return CalculateUtility.GetCounterClockWiseRotationTo(axis.MidPoint - this.CenterPoint, Vector2d.XAxis);
            }
            else
            {
                return CalculateUtility.GetClockWiseRotationTo(axis.MidPoint - this.CenterPoint, Vector2d.XAxis);
            }
        }

        /// <summary>
        /// Returns the angle of the second arc's end angle after the specified axis removed.
        /// </summary>
        /// <param name="axisSegmentRemoved"></param>
        /// <returns></returns>
        private double GetArcEndingAngleAfterRemoved(GridCustomSegmentEx axisSegmentRemoved)
        {
            // After a removal, the new edge axis is the first vertical-direction segment when
            // Index 0 was removed, and the last one otherwise. With no axes left, the angle is 0.
            GridCustomSegmentEx[] axisSegments =
                GetSegmentsOfVerticalDirection();
            if (axisSegments.Length < 1)
            {
                return 0;
            }
            GridCustomSegmentEx lastSegment;
            if (axisSegmentRemoved.Index == 0)
            {
                lastSegment = axisSegments[0];
            }
            else
            {
                lastSegment = axisSegments[axisSegments.Length - 1];
            }
            // Both the remaining edge axis and the removed segment must be line segments, or the
            // method throws.
            LineSegment2d curve = lastSegment.Segment.Curve as LineSegment2d;
            LineSegment2d removedCurve =
                        axisSegmentRemoved.Segment.Curve as LineSegment2d;
            if (curve == null || removedCurve == null)
            {
                throw new InvalidProgramException("Invalid grid line type.");
            }
            // Uses the same rotation rule as GetArcEndingAngleAfterAdd, applied to the midpoint of
            // the remaining edge axis.
            if (this.IsClockWiseArc)
            {
                return CalculateUtility.GetCounterClockWiseRotationTo(curve.MidPoint - this.CenterPoint, Vector2d.XAxis);
            }
            else
            {
                return CalculateUtility.GetClockWiseRotationTo(curve.MidPoint - this.CenterPoint, Vector2d.XAxis);
            }
        }

        /// <summary>
        /// Handles the event when the second last arc grid line has been removed, then the last one can be displayed.
        /// </summary>
        /// <param name="arcSegmentRemoved"></param>
        private void OnArcRemoved(GridCustomSegmentEx arcSegmentRemoved)
        {
            // A valid arc at an edge causes every vertical-direction segment to be shortened back
            // to the new outermost arc.
            if (IsSegmentValid(arcSegmentRemoved) && this.IsEdgeSegmentAfterRemove(arcSegmentRemoved))
            {
                // The axis end to move, Upper or Down, is chosen from whether the removed arc had
                // Index 0 and from the Y direction.
                TypeOfExtension nodeExtend = this.GetStretchNodeExtend(arcSegmentRemoved);
                GridCustomSegmentEx[] axisSegmentsToStretch = this.GetSegmentsToStrech(arcSegmentRemoved);
                foreach (GridCustomSegmentEx axis in axisSegmentsToStretch)
                {
                    // Unlike the arc handlers, each axis node is looked up and stretched in the
                    // same loop, through the two-argument lookup.
                    GridCustomNode node = this.GetEdgeNodeInPosition(axis, nodeExtend);
                    StrechAxisNode(node, axis, arcSegmentRemoved, true);
                }
                Grid.CustomGrid.UpdateParameters();
            }
        }

        /// <summary>
        /// Stretch the specified axis by its referenced arc line segment.
        /// </summary>
        /// <param name="node"></param>
        /// <param name="segmentToStretch"></param>
        /// <param name="referenceSegment"></param>
        private void StrechAxisNode(GridCustomNode node, GridCustomSegmentEx segmentToStretch,
            GridCustomSegmentEx referenceSegment, bool isShorten)
        {
            LineSegment2d baseline = segmentToStretch.Segment.Curve as LineSegment2d;
            if (baseline == null)
            {
                throw new InvalidOperationException("The segment as grid axis is not line segment.");
            }
            Point2d pointToStretch;
            // Decides which end of the axis moves; the other end is kept as it is.
            bool isStart = IsNodeStartPoint(node, segmentToStretch);
            if (isStart)
            {
                pointToStretch = segmentToStretch.Segment.StartPoint;
            }
            else
            {
                pointToStretch = segmentToStretch.Segment.EndPoint;
            }
            double distanceToStretch;
            if (isShorten)
            {
                distanceToStretch = GetAxesShortenDistance(referenceSegment);
            }
            else
            {
                distanceToStretch = this.GetAxesLengthenDistance(referenceSegment);
            }
            double angle = CalculateUtility.GetClockWiseRotationTo(new Vector2d(pointToStretch.X, pointToStretch.Y), Vector2d.XAxis);
            // Shortening passes a negative distance so that GetStretchPoint moves the end back
            // along the baseline; lengthening passes a positive one. Example: removing an outer
            // arc of radius 20 when the remaining outer arc has radius 15 gives distance 5, and
            // the end is pulled in by 5.
            if (isShorten)
            {
                pointToStretch = CalculateUtility.GetStretchPoint(pointToStretch, baseline, -distanceToStretch);
            }
            else
            {
                pointToStretch = CalculateUtility.GetStretchPoint(pointToStretch, baseline, distanceToStretch);
            }
            LineSegment2d newBaseline;
            // A new segment is built with the fixed end taken from the current curve and the moved
            // end in its new place.
            if (isStart)
            {
                newBaseline = new LineSegment2d(pointToStretch, segmentToStretch.Segment.Curve.EndPoint);
            }
            else
            {
                newBaseline = new LineSegment2d(segmentToStretch.Segment.Curve.StartPoint, pointToStretch);
            }
            // A zero-length result triggers the once-per-instance warning. If the user refuses,
            // now or in the remembered answer, the axis keeps its old curve.
            if (EqualityUtility.FuzzyEqualDistances(0, newBaseline.Length))
            {
                if (!m_bWarningDialogHasShown)
                {
                    bool proceed = AecColumnGridExUtilities.ShowWarningDialogForRemoveMinusGridLine();
                    if (proceed)
                    {
                        segmentToStretch.Segment.Curve = newBaseline;
                    }
                    m_bZeroMinorLengthContinue = proceed;
                    m_bWarningDialogHasShown = true;
                }
                else
                {
                    if (m_bZeroMinorLengthContinue)
                    {
                        segmentToStretch.Segment.Curve = newBaseline;
                    }
                }
            }
            else
            {
                // In the ordinary case the new baseline replaces the axis curve directly.
                segmentToStretch.Segment.Curve = newBaseline;
            }
        }

        /// <summary>
        /// Returns the width of the second axis outer side after the specified axis added.
        /// </summary>
        /// <param name="segmentAdded"></param>
        /// <returns></returns>
        private double GetAxesLengthenDistance(GridCustomSegmentEx segmentAdded)
        {
            GridCustomSegmentEx[] arcSegments =
                GetSegmentsOfPlaneDirection();
            // At least two arcs are needed. The neighbour of the added arc is arcSegments[1] when
            // the added arc has Index 0, and the second-last arc otherwise. Example: a neighbour
            // of radius 15 and an added arc of radius 20 give 5.
            if (arcSegments.Length <= 1)
            {
                return 0;
            }
            GridCustomSegmentEx secondLast;
            if (segmentAdded.Index == 0)
            {
                secondLast = arcSegments[1];
            }
            else
            {
                secondLast = arcSegments[arcSegments.Length - 2];
            }
            CircularArc2d curve = secondLast.Segment.Curve as CircularArc2d;
            CircularArc2d addedCurve =
                        segmentAdded.Segment.Curve as CircularArc2d;
            if (curve == null || addedCurve == null)
            {
                throw new InvalidProgramException("Invalid grid line type.");
            }
            return Math.Abs(curve.Radius - addedCurve.Radius);
        }

        /// <summary>
        /// Returns the azis shorten distance after specified axis removed.
        /// </summary>
        /// <param name="segmentRemoved"></param>
        /// <returns></returns>
        private double GetAxesShortenDistance(GridCustomSegmentEx segmentRemoved)
        {
            GridCustomSegmentEx[] arcSegments =
                GetSegmentsOfPlaneDirection();
            // After a removal, the neighbour is the first remaining arc when Index 0 was removed,
            // and the last one otherwise. With no arcs left, the distance is 0.
            if (arcSegments.Length == 0)
            {
                return 0;
            }
            GridCustomSegmentEx secondLast;
            if (segmentRemoved.Index == 0)
            {
                secondLast = arcSegments[0];
            }
            else
            {
                secondLast = arcSegments[arcSegments.Length - 1];
            }
            CircularArc2d curve = secondLast.Segment.Curve as CircularArc2d;
            CircularArc2d removedCurve =
                        segmentRemoved.Segment.Curve as CircularArc2d;
            if (curve == null || removedCurve == null)
            {
                throw new InvalidProgramException("Invalid grid line type.");
            }
            return Math.Abs(curve.Radius - removedCurve.Radius);
        }

        /// <summary>
        /// Returns the grid segments to stretch inversly according to the specified segment(if input is axis, then output is arc and vice vasa).
        /// </summary>
        /// <param name="refSegment"></param>
        /// <returns></returns>
        private GridCustomSegmentEx[] GetSegmentsToStrech(GridCustomSegmentEx refSegment)
        {
            // Returns the other family: every vertical-direction segment for an arc, but only the
            // valid arcs for an axis.
            if (refSegment.ExtendType == TypeOfExtension.Arc)
            {
                return this.GetSegmentsOfVerticalDirection();
            }
            else if (refSegment.ExtendType == TypeOfExtension.Axes)
            {
                return this.GetValidArcs();
            }
            throw new InvalidProgramException("Invalide grid line type.");
        }

        /// <summary>
        /// Returns the next extend type of the node belonging to the specified arc segment.
        /// </summary>
        /// <param name="axisSegment"></param>
        /// <returns></returns>
        private TypeOfExtension GetStretchNodeExtendAfterAxisRemoved(GridCustomSegmentEx axisSegment)
        {
            // A removed axis with Index 0 gives Right when X is ascending; any other index gives
            // Left. Both results swap when X is descending.
            if (axisSegment.Index == 0) //is first.
            {
                if (IsXDirectionAscending)
                {
                    return TypeOfExtension.Right;
                }
                else
                {
                    return TypeOfExtension.Left;
                }
            }
            else
            {
                if (IsXDirectionAscending)
                {
                    return TypeOfExtension.Left;
                }
                else
                {
                    return TypeOfExtension.Right;
                }
            }
        }

        /// <summary>
        /// Returns the next extend type of the node belonging to the specified segment.
        /// </summary>
        /// <param name="refSegment"></param>
        /// <returns></returns>
        private TypeOfExtension GetStretchNodeExtend(GridCustomSegmentEx refSegment)
        {
            if (refSegment.ExtendType == TypeOfExtension.Arc)
            {
                // For an arc, Index 0 gives Upper when Y is ascending and any other index gives
                // Down. Both results swap when Y is descending.
                if (refSegment.Index == 0) //is first.
                {
                    if (IsYDirectionAscending)
                    {
                        return TypeOfExtension.Upper;
                    }
                    else
                    {
                        return TypeOfExtension.Down;
                    }
                }
                else
                {
                    if (IsYDirectionAscending)
                    {
                        return TypeOfExtension.Down;
                    }
                    else
                    {
                        return TypeOfExtension.Upper;
                    }
                }
            }
            else if (refSegment.ExtendType == TypeOfExtension.Axes)
            {
                List<GridCustomSegmentEx> axes = new List<GridCustomSegmentEx>();
                GridCustomSegmentEx[] axisSegments =
                    GetSegmentsOfVerticalDirection();
                foreach (GridCustomSegmentEx axis in axisSegments)
                {
                    // Collects the other valid axes, excluding the reference by its underlying
                    // segment rather than by its wrapper.
                    if (IsSegmentValid(axis) && axis.Segment != refSegment.Segment)
                    {
                        axes.Add(axis);
                    }
                }
                axes.Sort(SortArcSegmentsByAngle);
                if (!IsXDirectionAscending)
                {
                    axes.Reverse();
                }
                // When no other valid axis exists, the method falls back to Left.
                if (axes.Count == 0)
                {
                    return TypeOfExtension.Left;
                }
                Vector2d startVector = this.getStartVector();
                Vector2d endVector = this.getEndVector();
                double totalRotation = CalculateUtility.GetClockWiseRotationTo(endVector, startVector);
                // The reference midpoint's counterclockwise rotation from the start vector is
                // compared with its clockwise rotation to the end vector. If it lies nearer the
                // start side the result is Right, otherwise Left.
                double startRotation = CalculateUtility.GetCounterClockWiseRotationTo(refSegment.Segment.MidPoint - this.CenterPoint, startVector);
                double endRotation = CalculateUtility.GetClockWiseRotationTo(refSegment.Segment.MidPoint - this.CenterPoint, endVector);
                if (startRotation < endRotation)
                {
                    return TypeOfExtension.Right;
                }
                else
                {
                    return TypeOfExtension.Left;
                }
            }
            throw new InvalidProgramException("Invalid grid line type.");
        }

        /// <summary>
        /// Returns the smaller of the clockwise and counterclockwise rotations between the
        /// directions from each axis end point toward the center, so the result is the shorter way
        /// round.
        /// </summary>
        private double GetNearRotationAngle(GridCustomSegmentEx axisSegment1, GridCustomSegmentEx axisSegment2)
        {
            LineSegment2d axis1 = axisSegment1.Segment.Curve as LineSegment2d;
            LineSegment2d axis2 = axisSegment2.Segment.Curve as LineSegment2d;

            Vector2d vector1 = this.CenterPoint - axisSegment1.Segment.EndPoint;
            Vector2d vector2 = this.CenterPoint - axisSegment2.Segment.EndPoint;
            double clockWiseAngle = CalculateUtility.GetClockWiseRotationTo(vector1, vector2);
            double counterClockWiseAngle = CalculateUtility.GetCounterClockWiseRotationTo(vector1, vector2);
            if (clockWiseAngle > counterClockWiseAngle)
            {
                return counterClockWiseAngle;
            }
            return clockWiseAngle;
        }

        /// <summary>
        /// Get the axis segment of zero degree, or null if none degree axis can be found.
        /// </summary>
        /// <returns></returns>
        private GridCustomSegmentEx getZeroAxisSegment()
        {
            GridCustomSegmentEx[] axisSegments = this.GetSegmentsOfVerticalDirection();
            foreach (GridCustomSegmentEx axis in axisSegments)
            {
                LineSegment2d curve = axis.Segment.Curve as LineSegment2d;
                Vector2d tempVector = curve.MidPoint - this.CenterPoint;
                // Compares exactly, without a tolerance: only an axis whose midpoint has Y exactly
                // 0 and a positive X is taken as the zero-degree axis.
                if (tempVector.Y == 0 && tempVector.X > 0)
                {
                    return axis;
                }
            }
            return null;
        }

        /// <summary>
        /// Handles the event when the first axis grid line has been add, then the last one can be displayed.
        /// </summary>
        /// <param name="axisSegmentAdded"></param>
        private void OnAxisAdded(GridCustomSegmentEx axisSegmentAdded)
        {
            // A valid axis added outside the arcs' current sweep extends each valid arc. All nodes
            // are gathered first, and arcs whose node lookup returned null are skipped.
            if (IsSegmentValid(axisSegmentAdded) && this.IsEdgeSegmentAfterAdded(axisSegmentAdded))
            {
                TypeOfExtension nodeExtend = this.GetStretchNodeExtend(axisSegmentAdded);
                GridCustomSegmentEx[] arcSegmentsToStretch = this.GetSegmentsToStrech(axisSegmentAdded);
                Dictionary<GridCustomSegmentEx, GridCustomNode> arcNodes = new Dictionary<GridCustomSegmentEx, GridCustomNode>();
                foreach (GridCustomSegmentEx arc in arcSegmentsToStretch)
                {
                    GridCustomNode node = this.GetEdgeNodeInPosition(arc, nodeExtend, false);
                    arcNodes.Add(arc, node);
                }
                foreach (GridCustomSegmentEx arc in arcSegmentsToStretch)
                {
                    if (arcNodes.ContainsKey(arc) && arcNodes[arc] != null)
                    {
                        this.StrechArcNode(arcNodes[arc], arc, axisSegmentAdded, false);
                    }
                }
                Grid.CustomGrid.UpdateParameters();
            }
        }

        /// <summary>
        /// Handles the event when the second arc grid line has been add, then the last one can be displayed.
        /// </summary>
        /// <param name="arcSegmentAdded"></param>
        private void OnArcAdded(GridCustomSegmentEx arcSegmentAdded)
        {
            // A valid arc added outside the current radius range lengthens every axis by the
            // radius gap to its neighbouring arc.
            if (IsSegmentValid(arcSegmentAdded) && this.IsEdgeSegmentAfterAdded(arcSegmentAdded))
            {
                TypeOfExtension nodeExtend = this.GetStretchNodeExtend(arcSegmentAdded);
                GridCustomSegmentEx[] axisSegmentsToStretch = this.GetSegmentsToStrech(arcSegmentAdded);
                foreach (GridCustomSegmentEx axis in axisSegmentsToStretch)
                {
                    GridCustomNode node = this.GetEdgeNodeInPosition(axis, nodeExtend);
                    this.StrechAxisNode(node, axis, arcSegmentAdded, false);
                }
                Grid.CustomGrid.UpdateParameters();
            }
        }

        /// <summary>
        /// Tests if the grid of the specified direction(vertical or plane) is in displayable state after adding the specified segment.
        /// </summary>
        /// <param name="segmentEx"></param>
        /// <returns></returns>
        /// <exception cref="System.InvalidProgramException"></exception>
        private bool IsEdgeSegmentAfterAdded(GridCustomSegmentEx segmentEx)
        {
            if (segmentEx.ExtendType == TypeOfExtension.Arc)
            {
                // An added arc is at an edge when its radius lies outside the range of the other
                // valid arcs. Example: with others at 10 and 20, a new arc of 25 gives true and
                // one of 15 gives false.
                GridCustomSegmentEx[] validArcs = GetValidArcs();
                if (validArcs.Length == 0)
                {
                    return false;
                }
                // If the added arc is the only valid arc, the range stays at these extremes and
                // any radius counts as an edge.
                double minRadius = double.MaxValue;
                double maxRadius = double.MinValue;
                foreach (GridCustomSegmentEx arc in validArcs)
                {
                    if (arc.Segment != segmentEx.Segment)
                    {
                        CircularArc2d curve = arc.Segment.Curve as CircularArc2d;
                        if (minRadius > curve.Radius)
                        {
                            minRadius = curve.Radius;
                        }
                        if (maxRadius < curve.Radius)
                        {
                            maxRadius = curve.Radius;
                        }
                    }
                }
                CircularArc2d referenceArc = segmentEx.Segment.Curve as CircularArc2d;
                // A radius equal to the current minimum or maximum does not count as an edge.
                if (referenceArc.Radius < minRadius || referenceArc.Radius > maxRadius)
                {
                    return true;
                }

                return false;
            }
            else if (segmentEx.ExtendType == TypeOfExtension.Axes)
            {
                GridCustomSegmentEx[] validAxes = GetValidAxis();
                if (validAxes.Length == 0)
                {
                    return false;
                }
                GridCustomSegmentEx[] referenceArcs = GetValidArcs();
                if (referenceArcs.Length == 0)
                {
                    return false;
                }
                CircularArc2d arc = referenceArcs[0].Segment.Curve as CircularArc2d;
                Vector2d referenceVector = this.getStartVector();
                Vector2d compareVector = segmentEx.Segment.MidPoint - this.CenterPoint;
                // An added axis is at an edge when its midpoint direction lies clockwise from the
                // start vector beyond the arcs' sweep. An angle equal to the sweep still counts as
                // inside.
                double angle = CalculateUtility.GetClockWiseRotationTo(compareVector, referenceVector);
                double arcAngle = CalculateUtility.GetClockWiseRotationTo(this.getEndVector(), referenceVector);
                if (angle < arcAngle || EqualityUtility.FuzzyEqualAngles(angle, arcAngle))
                {
                    return false;
                }

                return true;
            }
            throw new InvalidProgramException("Invalid grid line type.");
        }

        /// <summary>
        /// Returns valid radial arcs in the drawing.
        /// </summary>
        /// <returns></returns>
        internal GridCustomSegmentEx[] GetValidArcs()
        {
            // Keeps IsXAxis segments that pass IsSegmentValid, in collection order.
            List<GridCustomSegmentEx> arcs = new List<GridCustomSegmentEx>();
            foreach (GridCustomSegmentEx segment in this.GetAllSegments())
            {
                if (segment.IsXAxis && IsSegmentValid(segment))
                {
                    arcs.Add(segment);
                }
            }
            return arcs.ToArray();
        }

        /// <summary>
        /// Returns valid radial axis in the drawing.
        /// </summary>
        /// <returns></returns>
        internal GridCustomSegmentEx[] GetValidAxis()
        {
            // Keeps IsYAxis segments that pass IsSegmentValid, in collection order.
            List<GridCustomSegmentEx> axis = new List<GridCustomSegmentEx>();
            foreach (GridCustomSegmentEx segment in this.GetAllSegments())
            {
                if (segment.IsYAxis && IsSegmentValid(segment))
                {
                    axis.Add(segment);
                }
            }
            return axis.ToArray();
        }
    }
}
