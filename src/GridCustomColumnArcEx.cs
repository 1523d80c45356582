/*
 * Keeps a radial custom column grid consistent when grid lines are added or removed. Rings are
 * circular arcs around CenterPoint, the origin of the grid's own coordinate system, and spokes are
 * lines whose extension passes through that point. OnSegmentAdded and OnSegmentRemoved reindex
 * both families with ReSortGridLines and use the IsEdge helpers to check whether the changed line
 * is the outermost one of its family. If it is, they move one end node of each line of the other
 * family: spokes are shortened or lengthened by the radius gap between rings, and ring arcs get
 * one angle reset to the bordering spoke's angle. The end node to move is chosen by
 * GetEdgeNodeInPosition, which measures angles from getStartVector, the start of the first valid
 * ring. The first time a line would collapse to zero length a warning dialog is shown, its answer
 * is kept in two fields for later collapses, and each change ends with UpdateParameters on the
 * custom grid.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;

using Application = Autodesk.AutoCAD.ApplicationServices.Application;
using AcExceptionStatus = Autodesk.AutoCAD.Runtime.ErrorStatus;
using AcException = Autodesk.AutoCAD.Runtime.Exception;

using Autodesk.Aec.Geometry;
using Autodesk.Aec.Runtime;
using Autodesk.Aec.DatabaseServices;
using Autodesk.Aec.Structural.DatabaseServices;

using Autodesk.Aec.ColumnGridEx;
using Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate;
using Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.Utilities;

using Autodesk.Aec.Utility;

namespace Autodesk.Aec.ColumnGridEx
{
    /// <summary>
    /// Radial variant of the custom column grid helper: rings are arcs (ExtendType Arc, the plane
    /// direction) and spokes are lines (ExtendType Axes, the vertical direction).
    /// </summary>
    public class GridCustomColumnArcEx : GridCustomColumnEx
    {
        internal GridCustomColumnArcEx(ColumnGrid grid)
            : base(grid)
        {

        }

        /// <summary>
        /// Tells the base class and its callers that this helper handles the radial grid layout.
        /// </summary>
        public override GridTypeEx GetGridType()
        {
            return GridTypeEx.RadialGrid;
        }

        /// <summary>
        /// Set by StrechArcNode or StrechAxisNode the first time a stretch would leave a
        /// zero-length line and the warning dialog is shown. Once set, the dialog is not shown
        /// again on this instance.
        /// </summary>
        private bool m_bWarningDialogHasShown;
        /// <summary>
        /// Answer from that one warning dialog. Later zero-length stretches on this instance reuse
        /// it: true lets the line collapse, false leaves the line unchanged.
        /// </summary>
        private bool m_bZeroMinorLengthContinue;

        /// <summary>
        /// Picks which end node of a ring or spoke lies in the requested direction. Node locations
        /// are read from the layout and moved into grid coordinates with the inverse of Grid.Ecs,
        /// so they can be measured against CenterPoint. If the segment has no start or end node,
        /// that location stays at the origin and the matching node stays null, so the result can be
        /// null.
        /// </summary>
        public GridCustomNode GetEdgeNodeInPosition(GridCustomSegmentEx segmentEx, TypeOfExtend extend, bool allow2pi)
        {
            List<GridCustomNode> nodesOfSegment = GetNodesOnSegment(segmentEx.Segment);
            GridCustomNode nodeForStart = null;
            GridCustomNode nodeForEnd = null;
            Point3d layoutNodeStartLocaiton = new Point3d(0, 0, 0);
            Point3d layoutNodeEndLocation = new Point3d(0, 0, 0);

            foreach (GridCustomNode node in nodesOfSegment)
            {
                if (node.NodeLocation == NodeLocationType.StartPoint)
                {
                    nodeForStart = node;
                    // Layout locations are in world coordinates; the inverse transform puts them
                    // in the same frame as CenterPoint and the segment curves.
                    layoutNodeStartLocaiton = ((LayoutGrid2d)Grid).CustomGrid.GetLayoutNodeLocation(nodeForStart.NodeId);
                    layoutNodeStartLocaiton = layoutNodeStartLocaiton.TransformBy(Grid.Ecs.Inverse());
                }
                else if (node.NodeLocation == NodeLocationType.EndPoint)
                {
                    nodeForEnd = node;
                    layoutNodeEndLocation = ((LayoutGrid2d)Grid).CustomGrid.GetLayoutNodeLocation(nodeForEnd.NodeId);
                    layoutNodeEndLocation = layoutNodeEndLocation.TransformBy(Grid.Ecs.Inverse());
                }
            }

            Point2d temp = this.CenterPoint;
            Point3d centerPoint = new Point3d(temp.X, this.CenterPoint.Y, 0);

            // For a spoke, Down means the end nearer the center and Upper the end farther away.
            // Example: start node at distance 4 and end node at 9 gives start for Down and end for
            // Upper. When the two distances are equal, both directions return the end node.
            if (segmentEx.ExtendType == TypeOfExtend.Axes)
            {
                double distanceForStart = layoutNodeStartLocaiton.DistanceTo(centerPoint);
                double distanceForEnd = layoutNodeEndLocation.DistanceTo(centerPoint);
                GridCustomNode nodeOnLeft = distanceForStart < distanceForEnd ? nodeForStart : nodeForEnd;
                GridCustomNode nodeOnRight = distanceForStart > distanceForEnd ? nodeForStart : nodeForEnd;

                if (extend == TypeOfExtend.Down)
                {
                    return nodeOnLeft;
                }

                if (extend == TypeOfExtend.Upper)
                {
                    return nodeOnRight;
                }
                throw new InvalidProgramException("Can't get the extend type node in axes.");
            }
            else if (segmentEx.ExtendType == TypeOfExtend.Arc)
            {
                // For a ring, each node gets a clockwise rotation from the start vector. Left
                // returns the node with the larger angle and Right the one with the smaller angle;
                // on a tie both return the end node. Example: start at 0.5 and end at 1.2 gives
                // end for Left and start for Right.
                CircularArc2d arc = segmentEx.Segment.Curve as CircularArc2d;
                if (arc == null)
                {
                    throw new InvalidProgramException("Extend type error. The segment is an Arc.");
                }

                //calculate angle
                
                Vector3d startVector = layoutNodeStartLocaiton - centerPoint;
                Vector3d endVector = layoutNodeEndLocation - centerPoint;

                Vector2d centerLine = getStartVector();
                double angleForStart = CalculateUtility.GetClockWiseRotationTo(new Vector2d(startVector.X,startVector.Y), centerLine);
                double angleForEnd = CalculateUtility.GetClockWiseRotationTo(new Vector2d(endVector.X,endVector.Y), centerLine);

                // Snaps tiny rotations to exactly 0 so a node lying on the start vector compares
                // as the smallest angle.
                if (EqualityUtility.FuzzyEqualAngles(angleForStart, 0))
                {
                    angleForStart = 0;
                }

                if (EqualityUtility.FuzzyEqualAngles(angleForEnd, 0))
                {
                    angleForEnd = 0;
                }

                // A node on the start vector can also come back as a full turn. With allow2pi it
                // is kept as 2π, so it counts as the largest angle; without it, it is folded to 0
                // and counts as the smallest. The stretch handlers pass false so that such a node
                // ranks at the start of the sweep.
                if (EqualityUtility.FuzzyEqualAngles(Math.Abs(angleForStart), 2*Math.PI))
                {
                    if (allow2pi)
                    {
                        angleForStart = 2*Math.PI;
                    }
                    else
                    {
                        angleForStart = 0;
                    }
                }

                if (EqualityUtility.FuzzyEqualAngles(Math.Abs(angleForEnd), 2*Math.PI))
                {
                    if (allow2pi)
                    {
                        angleForEnd = 2 * Math.PI;
                    }
                    else
                    {
                        angleForEnd = 0;
                    }
                }
                
                if (extend == TypeOfExtend.Left)
                {
                    if (angleForStart > angleForEnd)
                    {
                        return nodeForStart;
                    }
                    return nodeForEnd;
                }
                if (extend == TypeOfExtend.Right)
                {
                    if (angleForStart < angleForEnd)
                    {
                        return nodeForStart;
                    }
                    else
                    {
                        return nodeForEnd;
                    }
                }
                throw new InvalidOperationException("Can't get the extend type node in axes.");

            }
            else
            {
                throw new InvalidOperationException("Can't get the extend type node in axes.");
            }
        }

        /// <summary>
        /// Get the node on the required line segment.
        /// </summary>
        public override GridCustomNode GetEdgeNodeInPosition(GridCustomSegmentEx segmentEx, TypeOfExtend extends)
        {
            // Uses allow2pi true, so a node that comes back as a full turn ranks as the largest
            // angle.
            return GetEdgeNodeInPosition(segmentEx, extends, true);
        }

        /// <summary>
        /// Wraps every segment of the custom grid in a new GridCustomSegmentEx, in the same order
        /// as CustomGrid.Segments. It does not filter by type or validity.
        /// </summary>
        public override GridCustomSegmentEx[] GetAllSegments()
        {
            GridCustomSegmentEx[] segments = new GridCustomSegmentEx[((LayoutGrid2d)Grid).CustomGrid.Segments.Count];
            for (int i = 0; i < ((LayoutGrid2d)Grid).CustomGrid.Segments.Count; i++)
            {
                GridCustomSegment segment = ((LayoutGrid2d)Grid).CustomGrid.Segments[i];
                segments[i] = new GridCustomSegmentEx(segment);
            }
            return segments;
        }

        /// <summary>
        /// Gives each family contiguous indexes 0..n-1, which the edge tests and border lookups
        /// below depend on. Rings are ordered by radius: the ascending sort is reversed, so with
        /// IsYDirectionAscending index 0 is the largest radius. Otherwise the second reverse
        /// restores smallest first. Example: radii 5, 10, 20 with Y ascending get indexes 0→20,
        /// 1→10, 2→5.
        /// </summary>
        public override void ReSortGridLines()
        {
            {
                List<GridCustomSegmentEx> arcSegmentsEx = new List<GridCustomSegmentEx>();
                arcSegmentsEx.AddRange(this.GetSegmentsOfPlaneDirection());
                if (arcSegmentsEx.Count > 0)
                {
                    arcSegmentsEx.Sort(SortRadiusSegmentsByRadius);
                    arcSegmentsEx.Reverse();
                    if (!IsYDirectionAscending)
                    {
                        arcSegmentsEx.Reverse();
                    }
                    for (int i = 0; i < arcSegmentsEx.Count; i++)
                    {
                        arcSegmentsEx[i].Index = i;
                    }
                }
            }

            {
                // Spokes are ordered by clockwise angle from the start vector, smallest first, and
                // reversed when the X direction is not ascending.
                List<GridCustomSegmentEx> lineSegmentsEx = new List<GridCustomSegmentEx>();
                lineSegmentsEx.AddRange(this.GetSegmentsOfVerticalDirection());
                if (lineSegmentsEx.Count > 0)
                {
                    lineSegmentsEx.Sort(SortArcSegmentsByAngle);
                    if (!IsXDirectionAscending)
                    {
                        lineSegmentsEx.Reverse();
                    }
                    for (int i = 0; i < lineSegmentsEx.Count; i++)
                    {
                        lineSegmentsEx[i].Index = i;
                    }
                }
            }
        }

        //get the total angle to x-line.
        public double TotalAngle
        {
            // Takes the first plane-direction segment whose curve is an arc and returns the
            // absolute difference of its end and start angles. Example: start 0.5 and end 2.0 give
            // 1.5. It throws if none of them is an arc, and falls back to the spoke-based angles
            // only when there are no plane-direction segments at all; with neither family it
            // returns 0.
            get
            {
                GridCustomSegmentEx[] arcs = this.GetSegmentsOfPlaneDirection();
                if (0 < arcs.Length)
                {
                    foreach (GridCustomSegmentEx arcSegment in arcs)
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
                    GridCustomSegmentEx[] lines = this.GetSegmentsOfVerticalDirection();
                    if (lines.Length > 0)
                    {
                        return Math.Abs(this.AntiClockWiseEndAngle - this.AntiClockWiseStartAngle);
                    }
                    return 0;
                }
            }
        }

        /// <summary>
        /// from axisX to node
        /// </summary>
        public double AntiClockWiseStartAngle
        {
            // Returns at the first arc found among all segments. The angle is the arc's
            // counterclockwise start: EndAngle for a clockwise arc, otherwise StartAngle.
            get
            {
                GridCustomSegmentEx[] segments = GetAllSegments();
                GridCustomSegmentEx endSegment = null;
                int start = int.MaxValue;
                foreach (GridCustomSegmentEx segmentEx in segments)
                {
                    CircularArc2d arcSegment = segmentEx.Segment.Curve as CircularArc2d;
                    if (arcSegment != null)
                    {
                        if (arcSegment.IsClockWise)
                            return arcSegment.EndAngle;
                        return arcSegment.StartAngle;
                    }
                    // Until an arc is met, keeps the line segment with the smallest Index. That
                    // segment only decides the result when there is no arc at all.
                    double temp = endSegment != null ? endSegment.Index : int.MaxValue;
                    endSegment = segmentEx.Index < temp ? segmentEx : endSegment;
                    start = segmentEx.Index < start ? segmentEx.Index : start;
                }
                if (endSegment != null)
                {
                    // The angle of the vector from the center to that segment's start point. With
                    // no segments the property yields 0.
                    return (endSegment.Segment.StartPoint - new Point2d(this.CenterPoint.X, this.CenterPoint.Y)).Angle;
                }
                return 0;
            }
        }

        /// <summary>
        /// Mirror of AntiClockWiseStartAngle: the first arc gives its counterclockwise end angle.
        /// Otherwise the line segment with the largest Index gives the angle of its start point,
        /// and with no segments the result is 0.
        /// </summary>
        public double AntiClockWiseEndAngle
        {
            get
            {
                GridCustomSegmentEx[] segments = GetAllSegments();
                GridCustomSegmentEx endSegment = null;
                int end = int.MinValue;
                foreach (GridCustomSegmentEx segmentEx in segments)
                {
                    CircularArc2d arcSegment = segmentEx.Segment.Curve as CircularArc2d;
                    if (arcSegment != null)
                    {
                        if (arcSegment.IsClockWise)
                            return arcSegment.StartAngle;
                        return arcSegment.EndAngle;
                    }
                    double temp = endSegment != null ? endSegment.Index : int.MinValue;
                    // The comparison is strict, so among segments with the same Index the first
                    // one seen is kept.
                    endSegment = segmentEx.Index > temp ? segmentEx : endSegment;
                    end = segmentEx.Index > temp ? segmentEx.Index : end;
                }
                if (endSegment != null)
                {
                    return (endSegment.Segment.StartPoint - new Point2d(this.CenterPoint.X, this.CenterPoint.Y)).Angle;
                }
                return 0;
            }
        }        

        /// <summary>
        /// The grid's center is always the origin of the grid coordinate system. Node locations are
        /// transformed into that frame before they are measured against it, and IsSegmentValid
        /// requires rings to be centered on it.
        /// </summary>
        public Point2d CenterPoint
        {
            get
            {
                return new Point2d(0, 0);
            }
        }

        //sort segments by radius from small to large.
        int SortRadiusSegmentsByRadius(GridCustomSegmentEx segment1, GridCustomSegmentEx segment2)
        {
            // Comparer for List.Sort. The same underlying segment, or the same wrapper, compares
            // as equal before any cast is tried. A non-arc curve throws, and radii are compared
            // exactly, without tolerance.
            if (segment1.Segment == segment2.Segment)
            {
                return 0;
            }
            if (object.ReferenceEquals(segment1, segment2))
            {
                return 0;
            }
            CircularArc2d arcSegment1 = segment1.Segment.Curve as CircularArc2d;
            CircularArc2d arcSegment2 = segment2.Segment.Curve as CircularArc2d;

            if (arcSegment1 == null || arcSegment2 == null)
            {
                throw new InvalidCastException("Not an arc, can't sort.");
            }

            if (arcSegment1.Radius < arcSegment2.Radius)
            {
                return -1;
            }
            else if (arcSegment1.Radius == arcSegment2.Radius)
            {
                return 0;
            }
            else
            {
                return 1;
            }

        }
        //angle should also be small to large.
        int SortArcSegmentsByAngle(GridCustomSegmentEx segment1, GridCustomSegmentEx segment2)
        {
            // Comparer for spokes. It measures each line's end point from the center as a
            // clockwise rotation from the start vector. An angle fuzzy-equal to a full turn is
            // folded to 0 so that a spoke lying on the start vector sorts first. Both curves are
            // expected to be LineSegment2d.
            if (segment1.Segment == segment2.Segment)
            {
                return 0;
            }
            if (object.ReferenceEquals(segment1, segment2))
            {
                return 0;
            }
            LineSegment2d line1 = segment1.Segment.Curve as LineSegment2d;
            LineSegment2d line2 = segment2.Segment.Curve as LineSegment2d;

            Vector2d v1 = line1.EndPoint - this.CenterPoint;
            Vector2d v2 = line2.EndPoint - this.CenterPoint;
            Vector2d centerLine = getStartVector();
            double angle1 = CalculateUtility.GetClockWiseRotationTo(v1, centerLine);
            double angle2 = CalculateUtility.GetClockWiseRotationTo(v2, centerLine);
            if (EqualityUtility.FuzzyEqualAngles(angle1, 2 * Math.PI))
            {
                angle1 = 0;
            }
            if (EqualityUtility.FuzzyEqualAngles(angle2, 2 * Math.PI))
            {
                angle2 = 0;
            }
            // Fuzzy-equal angles are treated as equal after the 2π fold. Example: 0.0 and 6.2831
            // are first folded to 0 and 0, and then compare as equal.
            if (EqualityUtility.FuzzyEqualAngles(angle1, angle2))
            {
                return 0;
            }
            if (angle1 < angle2)
            {
                return -1;
            }
            else
            {
                return 1;
            }

        }

        /// <summary>
        /// start in x axis and rotate, if x axis is not a line. start in row with max radius.
        /// </summary>
        Vector2d getStartVector()
        {
            // Uses the first valid ring and returns the vector from the center to its
            // counterclockwise start point: EndPoint for a clockwise arc, otherwise StartPoint.
            // With no valid ring it returns the X axis. Many angle measurements in this class use
            // this as their zero direction, so changing the first ring's angles moves that zero.
            this.GetSegmentsOfPlaneDirection();
            GridCustomSegmentEx[] segmentExes = this.GetValidArcs();
            if (segmentExes.Length == 0)
            {
                return Vector2d.XAxis;
            }
            CircularArc2d arc = (CircularArc2d)segmentExes[0].Segment.Curve;
            Vector2d centerLine;
            if (arc.IsClockWise)
                centerLine = arc.EndPoint - CenterPoint;
            else
                centerLine = arc.StartPoint - CenterPoint;
            return centerLine;
        }

        /// <summary>
        /// start in x axis and rotate, if x axis is not a line. start in row with max radius.
        /// </summary>
        Vector2d getEndVector()
        {
            // Same as getStartVector but returns the vector to the first valid ring's
            // counterclockwise end point, which marks where the ring's sweep finishes. It also
            // falls back to the X axis when there is no valid ring.
            this.GetSegmentsOfPlaneDirection();
            GridCustomSegmentEx[] segmentExes = this.GetValidArcs();
            if (segmentExes.Length == 0)
            {
                return Vector2d.XAxis;
            }
            CircularArc2d arc = (CircularArc2d)segmentExes[0].Segment.Curve;
            Vector2d centerLine;
            if (!arc.IsClockWise)
                centerLine = arc.EndPoint - CenterPoint;
            else
                centerLine = arc.StartPoint - CenterPoint;
            return centerLine;
        }

        /// <summary>
        /// Decides whether a removed line was first or last in its family. Its Index is compared
        /// with the count of the lines that remain. Example: 4 rings remain and the removed ring
        /// had Index 4, so 4 &gt;= 4 gives true; Index 2 gives false. An empty family gives false,
        /// and a type other than Arc or Axes throws.
        /// </summary>
        private bool IsEdgeSegmentAfterRemove(GridCustomSegmentEx segmentEx)
        {
            GridCustomSegmentEx[] raws;
            if (segmentEx.ExtendType == TypeOfExtend.Arc)
            {
                raws = this.GetSegmentsOfPlaneDirection();
            }
            else if (segmentEx.ExtendType == TypeOfExtend.Axes)
            {
                raws = this.GetSegmentsOfVerticalDirection();
            }
            else
            {
                throw new InvalidProgramException("Invalid grid line type.");
            }
            if (raws.Length == 0)
            {
                return false;
            }
            if (segmentEx.Index == 0 || segmentEx.Index >= raws.Length)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Handles a removed spoke that was at an edge of the ring sweep: every valid ring gets the
        /// end next to the removed spoke pulled back to the new border spoke.
        /// </summary>
        private void OnAxisRemoved(GridCustomSegmentEx axisSegmentRemoved)
        {
            if (IsSegmentValid(axisSegmentRemoved) && IsEdgeSegmentAfterRemove(axisSegmentRemoved))
            {
                TypeOfExtend nodeExtendType = GetStretchNodeExtendAfterAxisRemoved(axisSegmentRemoved);
                GridCustomSegmentEx[] segments = GetSegmentsToStrech(axisSegmentRemoved);
                // All edge nodes are found before any ring changes. GetEdgeNodeInPosition measures
                // from getStartVector, which reads the first valid ring, and StrechArcNode
                // rewrites ring angles. Collecting first keeps every node choice based on the same
                // start vector.
                Dictionary<GridCustomSegmentEx, GridCustomNode> addDics = new Dictionary<GridCustomSegmentEx, GridCustomNode>();
                foreach (GridCustomSegmentEx segment in segments)
                {
                    GridCustomNode node = GetEdgeNodeInPosition(segment, nodeExtendType, false);
                    addDics.Add(segment, node);
                }
                foreach (GridCustomSegmentEx segment in segments)
                {
                    if (addDics.ContainsKey(segment))
                    {
                        GridCustomNode node = addDics[segment];
                        StrechArcNode(node, segment, axisSegmentRemoved, true);
                    }
                }
                ((LayoutGrid2d)Grid).CustomGrid.UpdateParameters();
            }
        }

        /// <summary>
        /// Moves one end of a ring arc to a new angle. When shortening, the angle comes from the
        /// remaining border spoke; when lengthening, it comes from the added spoke. The other end
        /// keeps its angle reduced modulo 2π. Example: an arc from 0.2 to 1.5 whose start node
        /// moves to 0.6 becomes SetAngles(0.6, 1.5).
        /// </summary>
        private void StrechArcNode(GridCustomNode node, GridCustomSegmentEx arcSegmentToStretch, GridCustomSegmentEx refAxisSegment, bool isShorten)
        {
            CircularArc2d arcSegment = arcSegmentToStretch.Segment.Curve as CircularArc2d;
            if (arcSegment == null)
            {
                throw new InvalidOperationException("The segment as grid arc is not arc segment.");
            }

            // Decides which arc angle the node controls; the opposite angle is left in place.
            bool bNodeIsStart = IsNodeStartPoint(node, arcSegmentToStretch);

            //calculate the new angle, shorten or lengthen
            double tempAngle;
            if (isShorten)
            {
                tempAngle = GetArcEndingAngleAfterRemoved(refAxisSegment);
            }
            else
            {
                tempAngle = GetArcEndingAngleAfterAdd(refAxisSegment);
                
            }
            
            if (IsClockWiseArc)
            {
                CalculateUtility.GetUnClockWiseRotationTo(refAxisSegment.Segment.EndPoint - CenterPoint, Vector2d.XAxis);
            }
            else
            {
                CalculateUtility.GetClockWiseRotationTo(refAxisSegment.Segment.EndPoint - CenterPoint, Vector2d.XAxis);
            }

            // The target equals the opposite end's angle, so the arc would shrink to zero length.
            // Example: an arc from 0.2 to 1.5 whose start node should move to 1.5.
            if ((bNodeIsStart && EqualityUtility.FuzzyEqualAngles(tempAngle, arcSegment.EndAngle%(2*Math.PI))) ||
                (!bNodeIsStart && EqualityUtility.FuzzyEqualAngles(tempAngle, arcSegment.StartAngle%(2*Math.PI))))
            {
                bool bOK;
                // The dialog is shown only for the first collapse on this instance; later
                // collapses reuse the stored answer. If it is declined the arc stays unchanged; if
                // accepted both angles become the target.
                if (!m_bWarningDialogHasShown)
                {
                    bOK = AecColumnGridExUtilities.ShowWarningDialogForRemoveMinusGridLine();
                    m_bZeroMinorLengthContinue = bOK;
                    m_bWarningDialogHasShown = true;
                }
                else
                {
                    bOK = m_bZeroMinorLengthContinue;
                }
                if (bOK)
                {
                    arcSegment.SetAngles(tempAngle, tempAngle);
                }
            }
            else
            {
                if (bNodeIsStart)
                {
                    arcSegment.SetAngles(tempAngle, arcSegment.EndAngle%(2*Math.PI));
                }
                else
                {
                    arcSegment.SetAngles(arcSegment.StartAngle%(2*Math.PI), tempAngle);
                }
            }
        }

        /// <summary>
        /// Target angle for lengthening rings: the rotation from the X axis of the vector from the
        /// center to the added spoke's midpoint. The rotation sense follows IsClockWiseArc so that
        /// it matches the arcs' direction. The added segment's curve is expected to be a line.
        /// </summary>
        private double GetArcEndingAngleAfterAdd(GridCustomSegmentEx axisSegmentAdded)
        {
            LineSegment2d line = axisSegmentAdded.Segment.Curve as LineSegment2d;
            if (IsClockWiseArc)
            {
                return CalculateUtility.GetUnClockWiseRotationTo(line.MidPoint - CenterPoint, Vector2d.XAxis);
            }
            else
            {
                return CalculateUtility.GetClockWiseRotationTo(line.MidPoint - CenterPoint, Vector2d.XAxis);
            }
        }
        /// <summary>
        /// Target angle for shortening rings after a spoke is removed: the angle of the new border
        /// spoke's midpoint, measured like GetArcEndingAngleAfterAdd. A removed Index of 0 means
        /// the border is the first remaining spoke; any other Index means the last one. With no
        /// spokes left it returns 0.
        /// </summary>
        private double GetArcEndingAngleAfterRemoved(GridCustomSegmentEx axisSegmentRemoved)
        {
            GridCustomSegmentEx[] lines = this.GetSegmentsOfVerticalDirection();
            if (lines.Length < 1)
            {
                return 0;
            }
            GridCustomSegmentEx borderSegmentEx;
            if (axisSegmentRemoved.Index == 0)
            {
                borderSegmentEx = lines[0];
            }
            else
            {
                borderSegmentEx = lines[lines.Length - 1];
            }
            LineSegment2d borderLine = borderSegmentEx.Segment.Curve as LineSegment2d;
            LineSegment2d removedLine = axisSegmentRemoved.Segment.Curve as LineSegment2d;

            // Both the border and the removed segment must be straight lines, otherwise it throws.
            if (borderLine == null || removedLine == null)
            {
                throw new InvalidProgramException("Invalid grid line type.");
            }
            if (IsClockWiseArc)
            {
                return CalculateUtility.GetUnClockWiseRotationTo(borderLine.MidPoint - CenterPoint, Vector2d.XAxis);
            }
            return CalculateUtility.GetClockWiseRotationTo(borderLine.MidPoint - CenterPoint, Vector2d.XAxis);
        }

        /// <summary>
        /// Handles a removed ring that was the innermost or outermost: each spoke has the node on
        /// that side shortened by the radius gap to the new border ring. Stretching spokes does not
        /// change any arc, so nodes can be found and moved in one pass.
        /// </summary>
        private void OnArcRemoved(GridCustomSegmentEx arcSegmentRemoved)
        {
            if (IsSegmentValid(arcSegmentRemoved) && IsEdgeSegmentAfterRemove(arcSegmentRemoved))
            {
                TypeOfExtend nodeExtendType = GetStretchNodeExtend(arcSegmentRemoved);
                GridCustomSegmentEx[] segments = GetSegmentsToStrech(arcSegmentRemoved);
                foreach (GridCustomSegmentEx segment in segments)
                {
                    GridCustomNode node = GetEdgeNodeInPosition(segment, nodeExtendType);
                    StrechAxisNode(node, segment, arcSegmentRemoved, true);
                }
                ((LayoutGrid2d)Grid).CustomGrid.UpdateParameters();
            }
        }

        /// <summary>
        /// Moves the given end of a spoke along its own line and keeps the other end. The distance
        /// is the radius gap from GetAxesShortenDistance or GetAxesLengthenDistance, negated when
        /// shortening. Example: rings at radii 10, 20, 30 with 30 removed give a distance of 10, so
        /// the outer end moves back by 10.
        /// </summary>
        private void StrechAxisNode(GridCustomNode node, GridCustomSegmentEx segmentToStretch, GridCustomSegmentEx referenceSegment, bool isShorten)
        {
            LineSegment2d axisLine = segmentToStretch.Segment.Curve as LineSegment2d;
            if (axisLine == null)
            {
                throw new InvalidOperationException("The segment as grid axis is not line segment.");
            }

            Point2d outPoint;
            bool bNodeIsStart = IsNodeStartPoint(node, segmentToStretch);
            if (bNodeIsStart)
            {
                outPoint = segmentToStretch.Segment.StartPoint;
            }
            else
            {
                outPoint = segmentToStretch.Segment.EndPoint;
            }
            double distance;
            if (isShorten)
            {
                distance = GetAxesShortenDistance(referenceSegment);
            }
            else
            {
                distance = GetAxesLengthenDistance(referenceSegment);
            }
            CalculateUtility.GetClockWiseRotationTo(new Vector2d(outPoint.X, outPoint.Y), Vector2d.XAxis);

            if (isShorten)
            {
                // The negative distance makes GetStretchPoint move the end the opposite way from a
                // lengthen.
                outPoint = CalculateUtility.GetStretchPoint(outPoint, axisLine, -distance);
            }
            else
            {
                outPoint = CalculateUtility.GetStretchPoint(outPoint, axisLine, distance);
            }

            LineSegment2d tempLine;
            if (bNodeIsStart)
            {
                tempLine = new LineSegment2d(outPoint, segmentToStretch.Segment.Curve.EndPoint);
            }
            else
            {
                tempLine = new LineSegment2d(segmentToStretch.Segment.Curve.StartPoint, outPoint);
            }
            // A spoke that would end with zero length follows the same rule as rings: the dialog
            // appears once per instance, and its stored answer decides whether the curve is
            // replaced.
            if (EqualityUtility.FuzzyEqualDistances(0, tempLine.Length))
            {
                if (!this.m_bWarningDialogHasShown)
                {
                    bool bOK = AecColumnGridExUtilities.ShowWarningDialogForRemoveMinusGridLine();
                    if (bOK)
                    {
                        segmentToStretch.Segment.Curve = tempLine;
                    }
                    m_bZeroMinorLengthContinue = bOK;
                    this.m_bWarningDialogHasShown = true;
                }
                else if (this.m_bZeroMinorLengthContinue)
                {
                    segmentToStretch.Segment.Curve = tempLine;
                }
            }
            else
            {
                segmentToStretch.Segment.Curve = tempLine;
            }
        }

        /// <summary>
        /// get the distance of the grid axis segment should calculate length to point with the arc segment.
        /// </summary>
        private double GetAxesLengthenDistance(GridCustomSegmentEx segmentAdded)
        {
            GridCustomSegmentEx[] arcSegmentExes = GetSegmentsOfPlaneDirection();
            if (arcSegmentExes.Length <= 1)
            {
                return 0;
            }
            GridCustomSegmentEx borderSegmentEx;
            if (segmentAdded.Index == 0)
            {
                borderSegmentEx = arcSegmentExes[1];
            }
            else
            {
                borderSegmentEx = arcSegmentExes[arcSegmentExes.Length - 2];
            }
            CircularArc2d borderArc = borderSegmentEx.Segment.Curve as CircularArc2d;
            CircularArc2d addedArc = segmentAdded.Segment.Curve as CircularArc2d;
            if (borderArc == null || addedArc == null)
            {
                throw new InvalidProgramException("Invalid grid line type.");
            }
            return Math.Abs(borderArc.Radius - addedArc.Radius);
        }

        /// <summary>
        /// After a removal the remaining rings' first or last entry is the new border, chosen by
        /// whether the removed ring had Index 0. The result is the absolute radius gap between that
        /// border and the removed ring. With no rings left it returns 0.
        /// </summary>
        private double GetAxesShortenDistance(GridCustomSegmentEx segmentRemoved)
        {
            GridCustomSegmentEx[] arcSegmentExes = GetSegmentsOfPlaneDirection();
            if (arcSegmentExes.Length <= 0)
            {
                return 0;
            }
            GridCustomSegmentEx borderSegmentEx;
            if (segmentRemoved.Index == 0)
            {
                borderSegmentEx = arcSegmentExes[0];
            }
            else
            {
                borderSegmentEx = arcSegmentExes[arcSegmentExes.Length - 1];
            }
            CircularArc2d borderArc = borderSegmentEx.Segment.Curve as CircularArc2d;
            CircularArc2d removedArc = segmentRemoved.Segment.Curve as CircularArc2d;
            if (borderArc == null || removedArc == null)
            {
                throw new InvalidProgramException("Invalid grid line type.");
            }
            return Math.Abs(borderArc.Radius - removedArc.Radius);
        }

        /// <summary>
        /// A changed ring stretches all spokes from GetSegmentsOfVerticalDirection, unfiltered; a
        /// changed spoke stretches only the valid rings.
        /// </summary>
        private GridCustomSegmentEx[] GetSegmentsToStrech(GridCustomSegmentEx refSegment)
        {
            if (refSegment.ExtendType == TypeOfExtend.Arc)
            {
                return GetSegmentsOfVerticalDirection();
            }
            else if (refSegment.ExtendType == TypeOfExtend.Axes)
            {
                return GetValidArcs();
            }
            throw new InvalidProgramException("Invalide grid line type.");
        }

        /// <summary>
        /// Turns the removed spoke's position into the side of the rings to pull back. Index 0
        /// gives Right when X is ascending and Left otherwise; any other Index gives the opposite.
        /// Right selects the node with the smaller clockwise angle from the start vector.
        /// </summary>
        private TypeOfExtend GetStretchNodeExtendAfterAxisRemoved(GridCustomSegmentEx axisSegment)
        {
            if (axisSegment.Index == 0)//first raw
            {
                if (IsXDirectionAscending)
                {
                    return TypeOfExtend.Right;
                }
                else
                {
                    return TypeOfExtend.Left;
                }
            }
            else//end raw with index 1
            {
                if (IsXDirectionAscending)
                {
                    return TypeOfExtend.Left;
                }
                else
                {
                    return TypeOfExtend.Right;
                }
            }
        }

        /// <summary>
        /// Direction of the nodes to move when a ring, or an added spoke, is at an edge.
        /// </summary>
        private TypeOfExtend GetStretchNodeExtend(GridCustomSegmentEx refSegment)
        {
            if (refSegment.ExtendType == TypeOfExtend.Arc)
            {
                // With Y ascending, ReSortGridLines gives Index 0 to the largest radius. So a
                // change at Index 0 selects Upper, the spoke end farther from the center, and any
                // other Index selects Down, the nearer end; the choice is flipped when Y is
                // descending.
                if (refSegment.Index == 0)//first raw
                {
                    if (IsYDirectionAscending)
                    {
                        return TypeOfExtend.Upper;
                    }
                    else
                    {
                        return TypeOfExtend.Down;
                    }
                }
                else//end raw with index 1
                {
                    if (IsYDirectionAscending)
                    {
                        return TypeOfExtend.Down;
                    }
                    else
                    {
                        return TypeOfExtend.Upper;
                    }
                }
            }
            else if (refSegment.ExtendType == TypeOfExtend.Axes)
            {
                // Collects the other valid spokes; when there are none the side defaults to Left.
                List<GridCustomSegmentEx> listSorted = new List<GridCustomSegmentEx>();
                foreach (GridCustomSegmentEx otherSegment in this.GetSegmentsOfVerticalDirection())
                {
                    if (IsSegmentValid(otherSegment) && otherSegment.Segment != refSegment.Segment)
                    {
                        listSorted.Add(otherSegment);
                    }
                }
                listSorted.Sort(SortArcSegmentsByAngle);
                if (!IsXDirectionAscending)
                {
                    listSorted.Reverse();
                }
                if (listSorted.Count == 0)
                {
                    return TypeOfExtend.Left;
                }
                else
                {
                    Vector2d startVector = this.getStartVector();
                    Vector2d endVector = this.getEndVector();
                    CalculateUtility.GetClockWiseRotationTo(endVector, startVector);

                    // Compares how far the spoke's midpoint lies counterclockwise from the sweep
                    // start with how far it lies clockwise from the sweep end. If it is closer to
                    // the start it returns Right, otherwise Left.
                    double angleFromStart = CalculateUtility.GetUnClockWiseRotationTo(refSegment.Segment.MidPoint - CenterPoint, startVector);
                    double angleFromEnd = CalculateUtility.GetClockWiseRotationTo(refSegment.Segment.MidPoint - CenterPoint, endVector);
                    if (angleFromStart < angleFromEnd)
                    {
                        return TypeOfExtend.Right;
                    }
                    else
                    {
                        return TypeOfExtend.Left;
                    }
                }
            }
            
            throw new InvalidProgramException("Invalid grid line type.");
        }

        /// <summary>
        /// Returns the smaller of the clockwise and counterclockwise rotations between the
        /// directions of two spokes' end points from the center. Example: 0.5 one way and about
        /// 5.78 the other gives 0.5.
        /// </summary>
        private double GetNearRotationAngle(GridCustomSegmentEx axisSegment1, GridCustomSegmentEx axisSegment2)
        {
            Vector2d vect1 = CenterPoint - axisSegment1.Segment.EndPoint;
            Vector2d vect2 = CenterPoint - axisSegment2.Segment.EndPoint;
            double value1 = CalculateUtility.GetClockWiseRotationTo(vect1, vect2);
            double value2 = CalculateUtility.GetUnClockWiseRotationTo(vect1, vect2);
            return value1 > value2 ? value2 : value1;
        }

        /// <summary>
        /// Finds the first spoke whose midpoint lies on the positive X axis from the center. The
        /// test is exact, with no tolerance, and the result is null when no spoke matches.
        /// </summary>
        private GridCustomSegmentEx getZeroAxisSegment()
        {
            foreach (GridCustomSegmentEx segmentEx in GetSegmentsOfVerticalDirection())
            {
                LineSegment2d line = segmentEx.Segment.Curve as LineSegment2d;
                Vector2d v = line.MidPoint - CenterPoint;
                if (v.Y == 0 && v.X > 0)
                {
                    return segmentEx;
                }
            }
            return null;
        }

		/// <summary>
		/// Handles an added spoke outside the current ring sweep: each valid ring is lengthened so
		/// that its end nearest the new spoke reaches it. Nodes are collected first for the same
		/// reason as in OnAxisRemoved. Null nodes, from rings missing an end node, are skipped.
		/// </summary>
		private void OnAxisAdded(GridCustomSegmentEx axisSegmentAdded)
		{
            if (IsSegmentValid(axisSegmentAdded) && IsEdgeSegmentAfterAdded(axisSegmentAdded))
            {
                TypeOfExtend nodeExtendType = GetStretchNodeExtend(axisSegmentAdded);
                GridCustomSegmentEx[] segments = GetSegmentsToStrech(axisSegmentAdded);
                Dictionary<GridCustomSegmentEx, GridCustomNode> addDics = new Dictionary<GridCustomSegmentEx, GridCustomNode>();
                foreach (GridCustomSegmentEx segment in segments)
                {
                    GridCustomNode node = GetEdgeNodeInPosition(segment, nodeExtendType, false);
                    addDics.Add(segment, node);
                }

				foreach (GridCustomSegmentEx segment in segments)
				{
                    if (addDics.ContainsKey(segment) && addDics[segment] != null)
                    {
                        StrechArcNode(addDics[segment], segment, axisSegmentAdded, false);
                    }
				}
                ((LayoutGrid2d)Grid).CustomGrid.UpdateParameters();
            }
		}

        /// <summary>
        /// Handles an added ring outside the current radius range by lengthening every spoke on
        /// that side. OnSegmentAdded reindexes before calling this, so GetStretchNodeExtend and
        /// GetAxesLengthenDistance see the new ring's position.
        /// </summary>
        private void OnArcAdded(GridCustomSegmentEx arcSegmentAdded)
        {
            if (IsSegmentValid(arcSegmentAdded) && IsEdgeSegmentAfterAdded(arcSegmentAdded))
            {
                TypeOfExtend nodeExtendType = GetStretchNodeExtend(arcSegmentAdded);
                GridCustomSegmentEx[] segments = GetSegmentsToStrech(arcSegmentAdded);
                foreach (GridCustomSegmentEx segment in segments)
                {
                    GridCustomNode node = GetEdgeNodeInPosition(segment, nodeExtendType);
                    StrechAxisNode(node, segment, arcSegmentAdded, false);
                }
                ((LayoutGrid2d)Grid).CustomGrid.UpdateParameters();
            }
        }

        /// <summary>
        /// Decides whether an added line lies outside its family's current extent; lines inside
        /// need no stretching.
        /// </summary>
        private bool IsEdgeSegmentAfterAdded(GridCustomSegmentEx segmentEx)
        {
            if (segmentEx.ExtendType == TypeOfExtend.Arc)
            {
                GridCustomSegmentEx[] raws = GetValidArcs();
                if (raws.Length == 0)
                {
                    return false;
                }
                // The minimum and maximum start at the opposite extremes. So when the added ring
                // is the only valid one, any radius falls outside them and the result is true.
                // Example: other rings at radii 10 and 20 make 25 an edge and 15 not.
                double minDis = Double.MaxValue;
                double maxDis = Double.MinValue;

                foreach (GridCustomSegmentEx raw in raws)
                {
                    if (raw.Segment != segmentEx.Segment)
                    {
                        CircularArc2d arc = raw.Segment.Curve as CircularArc2d;
                        if (minDis > arc.Radius)
                        {
                            minDis = arc.Radius;
                        }
                        if (maxDis < arc.Radius)
                        {
                            maxDis = arc.Radius;
                        }
                    }
                }

                CircularArc2d addedArc = segmentEx.Segment.Curve as CircularArc2d;
                if (addedArc.Radius < minDis || addedArc.Radius > maxDis)
                {
                    return true;
                }
                return false;
            }
            else if (segmentEx.ExtendType == TypeOfExtend.Axes)
            {
                GridCustomSegmentEx[] lines = this.GetValidAxis();
                if (lines.Length == 0)
                {
                    return false;
                }
                GridCustomSegmentEx[] arcs = this.GetValidArcs();
                if (arcs.Length == 0)
                {
                    return false;
                }
                // For a spoke, both its midpoint and the sweep end are measured clockwise from the
                // start vector. A spoke at or inside the end of the sweep is not an edge. Example:
                // sweep end at 1.5 and added spoke at 2.0 gives true. With no valid spokes or no
                // valid rings the result is false.
                Vector2d line1 = this.getStartVector();
                Vector2d vAdd = segmentEx.Segment.MidPoint - CenterPoint;
                double angleForaddLine = CalculateUtility.GetClockWiseRotationTo(vAdd, line1);
                double angleForEndLine = CalculateUtility.GetClockWiseRotationTo(this.getEndVector(), line1);
                if (angleForaddLine < angleForEndLine || EqualityUtility.FuzzyEqualAngles(angleForaddLine, angleForEndLine))
                {
                    //bad line
                    return false;
                }
                return true;
            }
            else
            {
                throw new InvalidProgramException("Invalid grid line type.");
            }
        }

        /// <summary>
        /// Keeps only the plane-direction segments that pass IsSegmentValid, in the order they were
        /// returned.
        /// </summary>
        internal GridCustomSegmentEx[] GetValidArcs()
        {
            List<GridCustomSegmentEx> result = new List<GridCustomSegmentEx>();
            GridCustomSegmentEx[] raws = this.GetSegmentsOfPlaneDirection();
            foreach (GridCustomSegmentEx raw in raws)
            {
                if (IsSegmentValid(raw))
                {
                    result.Add(raw);
                }
            }
            return result.ToArray();
        }
        /// <summary>
        /// Keeps only the vertical-direction segments that pass IsSegmentValid, in the order they
        /// were returned.
        /// </summary>
        internal GridCustomSegmentEx[] GetValidAxis()
        {
            List<GridCustomSegmentEx> result = new List<GridCustomSegmentEx>();
            GridCustomSegmentEx[] lines = this.GetSegmentsOfVerticalDirection();
            foreach (GridCustomSegmentEx line in lines)
            {
                if (IsSegmentValid(line))
                {
                    result.Add(line);
                }
            }
            return result.ToArray();
        }
        #region Verify

        /// <summary>
        /// Return true if the segment is valid for this style.
        /// </summary>
        public override bool IsSegmentValid(GridCustomSegmentEx segmentex)
        {
            // Only rings and spokes belong to this grid style; any other extend type is invalid.
            if (segmentex.ExtendType != TypeOfExtend.Axes && segmentex.ExtendType != TypeOfExtend.Arc)
            {
                return false;
            }
            if (segmentex.ExtendType == TypeOfExtend.Arc)
            {
                CircularArc2d arc = segmentex.Segment.Curve as CircularArc2d;
                if (null == arc)
                {
                    return false;
                }
                // A ring must be a circular arc centered on CenterPoint.
                if (arc.Center != this.CenterPoint)
                {
                    return false;
                }
                return true;
            }
            else
            {
                LineSegment2d line = segmentex.Segment.Curve as LineSegment2d;
                if (null == line)
                {
                    return false;
                }
                // A spoke is tested through its infinite line, so it only has to point at the
                // center within distance tolerance. Example: a line from (5,0) to (10,0) is valid
                // even though it does not reach the origin.
                PointOnCurve2d point = (line.GetLine() as Curve2d).GetClosestPointTo(this.CenterPoint);
                double distance = point.Point.GetDistanceTo(this.CenterPoint);
                if (!EqualityUtility.FuzzyEqualDistances(distance, 0))
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Actions after a segment is removed.
        /// </summary>
        public override void OnSegmentRemoved(GridCustomSegmentEx segmentEx)
        {
            // Reindexing runs first so that the remaining lines have contiguous indexes. The edge
            // test then compares the removed line's Index with the new count.
            ReSortGridLines();
            {
                if (segmentEx.ExtendType == TypeOfExtend.Arc)
                {
                    OnArcRemoved(segmentEx);
                }
                else if (segmentEx.ExtendType == TypeOfExtend.Axes)
                {
                    OnAxisRemoved(segmentEx);
                }
                else
                {
                    throw new InvalidProgramException("Invalid grid line type.");
                }
            }
        }

        /// <summary>
        /// On a segment has been added, stretch nodes of other segments.
        /// </summary>
        public override void OnSegmentAdded(GridCustomSegmentEx segmentEx)
        {
            // Rings are reindexed before stretching, because the ring handlers read Index. Spokes
            // are stretched first and reindexed afterwards, so OnAxisAdded runs on the indexes
            // from before the addition.
            if (segmentEx.ExtendType == TypeOfExtend.Arc)
            {
                ReSortGridLines();
                OnArcAdded(segmentEx);
            }
            else if (segmentEx.ExtendType == TypeOfExtend.Axes)
            {

                OnAxisAdded(segmentEx);
                ReSortGridLines();
            }
            else
            {
                throw new InvalidProgramException("Invalid grid line type.");
            }

        }

        #endregion

    }
}
