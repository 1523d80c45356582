/*
 * Keeps a rectangular column grid consistent: horizontal and vertical axis lines get an index by
 * position, and when an outermost line is added or removed, the lines crossing it are lengthened
 * or shortened to the new outer edge. OnSegmentAdded and OnSegmentRemoved re-index through
 * ReSortGridLines, test whether the changed line is at an edge, and pick the stretch direction
 * from its index and the axis ascending flags. They then move each crossing line's edge node with
 * StretchNode and update the grid's parameters. ValidateSegments measures the outer bounds from
 * line midpoints and reports, per line, bad curve types, slanted lines and ends whose overhang
 * differs from the configured extensions.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Autodesk.Aec.DatabaseServices;
using Autodesk.Aec.Structural.DatabaseServices;
using Autodesk.Aec.Utility;

using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.Aec.ColumnGridEx
{
	/// <summary>
	/// Rectangular variant of GridCustomColumnEx: axis lines are expected to be straight, either
	/// horizontal (Left, Right or LeftRight extension) or vertical (Upper, Down or UpperDown
	/// extension).
	/// </summary>
	public class GridCustomColumnRectangleEx : GridCustomColumnEx
	{
		/// <summary>
		/// Set once StretchNode has shown the zero-length warning; nothing in this class clears it,
		/// so the dialog appears at most once per instance.
		/// </summary>
		private bool m_bWarningDialogHasShown = false;
		/// <summary>
		/// The user's answer to that warning: while true, later stretches that would leave a
		/// zero-length line are still applied, and while false they leave the line unchanged.
		/// </summary>
		private bool m_bZeroMinorLengthContinue = false;
		public override Autodesk.Aec.Structural.DatabaseServices.GridTypeEx GetGridType()
		{
			return Autodesk.Aec.Structural.DatabaseServices.GridTypeEx.Rectangular;
		}
        /// <summary>
        /// Wraps each custom-grid segment in a new GridCustomSegmentEx, keeping the grid's segment
        /// order; an empty grid gives an empty array.
        /// </summary>
        public override GridCustomSegmentEx[] GetAllSegments()
        {
            GridCustomSegmentEx[] segmentsEx = new GridCustomSegmentEx[Grid.CustomGrid.Segments.Count];

            for (int i = 0; i < Grid.CustomGrid.Segments.Count; i++)
            {
                DatabaseServices.GridCustomSegment gridSegment = Grid.CustomGrid.Segments[i];
                GridCustomSegmentEx gridSegmentEx = new GridCustomSegmentEx(gridSegment);
                segmentsEx[i] = gridSegmentEx;
            }
            return segmentsEx;
        }
		/// <summary>
		/// Returns the start or end node of the segment, whichever lies furthest in the requested
		/// direction. Only the four single directions are accepted, and Left/Right need a
		/// horizontal segment while Upper/Down need a vertical one; other pairs throw. Example:
		/// start (0,5), end (10,5) with Left gives the start node because 0 &lt;= 10, and Right
		/// gives the end node.
		/// </summary>
		public override GridCustomNode GetEdgeNodeInPosition(GridCustomSegmentEx segmentEx, TypeOfExtension extend)
		{
			if(extend == TypeOfExtension.Axes || extend == TypeOfExtension.Arc
				|| extend == TypeOfExtension.LeftRight || extend == TypeOfExtension.UpperDown)
				throw new System.InvalidOperationException("Can't get edge point of this type.");

			// Nodes lying on the segment are scanned for the ones flagged as its start and end; if
			// either flag is absent, the matching result stays null.
			List<GridCustomNode> nodes = GetNodesOnSegment(segmentEx.Segment);
			GridCustomNode nodeStart = null;
			GridCustomNode nodeEnd = null;
			foreach(GridCustomNode node in nodes)
			{
				if(node.NodeLocation == NodeLocationType.Start)
				{
					nodeStart = node;
					Point3d ptStart = Grid.CustomGrid.GetLayoutNodeLocation(nodeStart.NodeId);
				}
				else if(node.NodeLocation == NodeLocationType.End)
				{
					nodeEnd = node;
					Point3d ptEnd = Grid.CustomGrid.GetLayoutNodeLocation(nodeEnd.NodeId);
				}
			}
			// Only X and Y of the end points are compared, and a tie (equal X for Left/Right,
			// equal Y for Upper/Down) resolves to the start node.
			Point3d ptStart2 = new Point3d(segmentEx.Segment.StartPoint.X, segmentEx.Segment.StartPoint.Y, 0.0);
			Point3d ptEnd2 = new Point3d(segmentEx.Segment.EndPoint.X, segmentEx.Segment.EndPoint.Y, 0.0);
			if(extend == TypeOfExtension.Left)
			{
				if(segmentEx.ExtendType == TypeOfExtension.Left || segmentEx.ExtendType == TypeOfExtension.Right
					|| segmentEx.ExtendType == TypeOfExtension.LeftRight)
				{
					if(ptStart2.X <= ptEnd2.X)
						return nodeStart;
					else
						return nodeEnd;
				}
				else
					throw new System.InvalidOperationException("Can't get edge point of this type.");
			}
			else if(extend == TypeOfExtension.Right)
			{
				if(segmentEx.ExtendType == TypeOfExtension.Left || segmentEx.ExtendType == TypeOfExtension.Right
					|| segmentEx.ExtendType == TypeOfExtension.LeftRight)
				{
					if(ptStart2.X >= ptEnd2.X)
						return nodeStart;
					else
						return nodeEnd;
				}
				else
					throw new System.InvalidOperationException("Can't get edge point of this type.");
			}
			else if(extend == TypeOfExtension.Upper)
			{
				if(segmentEx.ExtendType == TypeOfExtension.Upper || segmentEx.ExtendType == TypeOfExtension.Down
					|| segmentEx.ExtendType == TypeOfExtension.UpperDown)
				{
					if(ptStart2.Y >= ptEnd2.Y)
						return nodeStart;
					else
						return nodeEnd;
				}
				else
					throw new System.InvalidOperationException("Can't get edge point of this type.");
			}
			else if(extend == TypeOfExtension.Down)
			{
				if(segmentEx.ExtendType == TypeOfExtension.Upper || segmentEx.ExtendType == TypeOfExtension.Down
					|| segmentEx.ExtendType == TypeOfExtension.UpperDown)
				{
					if(ptStart2.Y <= ptEnd2.Y)
						return nodeStart;
					else
						return nodeEnd;
				}
				else
					throw new System.InvalidOperationException("Can't get edge point of this type.");
			}
			// Reached only when extend is none of the values tested above.
			return null;
		}
		/// <summary>
		/// Gives each horizontal (X-axis) line an Index by its start Y and each vertical (Y-axis)
		/// line an Index by its start X, numbering from 0 in the direction the grid counts.
		/// Example: X-axis lines starting at Y = 0, 6000, 12000 get 0, 1, 2 when Y ascends, and 2,
		/// 1, 0 when it does not.
		/// </summary>
		public override void ReSortGridLines()
		{
			List<GridCustomSegmentEx> xSegs = new List<GridCustomSegmentEx>();
			// Index values are written onto the wrappers returned here; lines with fuzzily equal
			// start coordinates compare equal, and List.Sort does not keep their input order.
			GridCustomSegmentEx[] segmentsEx = this.GetAllSegments();
			foreach(GridCustomSegmentEx segEx in segmentsEx)
			{
				if(segEx.IsXAxis)
				{
					xSegs.Add(segEx);
				}
			}
			xSegs.Sort(SortSegmentByStartY);
			if(!this.IsYDirectionAscending)
			{
				xSegs.Reverse();
			}
			for(int i=0; i<xSegs.Count; i++)
			{
				xSegs[i].Index = i;
			}

			List<GridCustomSegmentEx> ySegs = new List<GridCustomSegmentEx>();
			foreach(GridCustomSegmentEx segEx in segmentsEx)
			{
				if(segEx.IsYAxis)
				{
					ySegs.Add(segEx);
				}
			}
			ySegs.Sort(SortSegmentByStartX);
			if(!this.IsXDirectionAscending)
			{
				ySegs.Reverse();
			}
			for(int i=0; i<ySegs.Count; i++)
			{
				ySegs[i].Index = i;
			}
		}
		/// <summary>
		/// Only removing an outermost line changes the grid outline: crossing lines that reached it
		/// are shortened back to the new outermost parallel, by the spacing between the two.
		/// </summary>
		public override void OnSegmentRemoved(GridCustomSegmentEx segmentRemoved)
		{
			//Do reorder at the beginning to avoid the removed line remains in process
			this.ReSortGridLines();

			if(IsEdgeSegmentAfterRemove(segmentRemoved))
			{
				TypeOfExtension extend = GetStretchNodeExtend(segmentRemoved);
				// The crossing lines collected are those meeting the removed line's infinite
				// extension or, failing that, the new edge parallel's.
				GridCustomSegmentEx[] segmentsToShorten = GetSegmentsToShorten(segmentRemoved);
				foreach(GridCustomSegmentEx segEx in segmentsToShorten)
				{
					GridCustomNode node = GetEdgeNodeInPosition(segEx, extend);
					//由于框格线没有更新，找提取数据的基准线应该在此时找到。
					this.StretchNode(node, segEx, segmentRemoved, true);
				}
				// Called once after every crossing line has been moved, and only when the removed
				// line was an edge.
				Grid.CustomGrid.UpdateParameters();
			}
		}
		/// <summary>
		/// Mirror of OnSegmentRemoved: when the new line lands at an edge, crossing lines that
		/// reached the former edge line are lengthened out to it.
		/// </summary>
		public override void OnSegmentAdded(GridCustomSegmentEx segmentAdded)
		{
			//Do reorder at the beginning so the added line is included in process
			this.ReSortGridLines();

			if(IsEdgeSegmentAfterAdded(segmentAdded))
			{
				TypeOfExtension extend = GetStretchNodeExtend(segmentAdded);
				// Crossing lines are picked by meeting the added line's inner neighbour; if the
				// added line has no parallel, the list is empty and nothing is stretched.
				GridCustomSegmentEx[] segmentsToStretch = GetSegmentsToStretch(segmentAdded);

				foreach(GridCustomSegmentEx segEx in segmentsToStretch)
				{
					GridCustomNode node = GetEdgeNodeInPosition(segEx, extend);
					// isShorten false makes StretchNode measure with GetLengthenDistance and move
					// the node outward.
					this.StretchNode(node, segEx, segmentAdded, false);
				}
				Grid.CustomGrid.UpdateParameters();
			}
		}
		/// <summary>
		/// A segment is usable here only when its extension type is neither Arc nor Axes and its
		/// curve is a 2D line segment.
		/// </summary>
		public override bool IsSegmentValid(GridCustomSegmentEx segmentex)
		{
			if(segmentex.ExtendType == TypeOfExtension.Arc
				|| segmentex.ExtendType == TypeOfExtension.Axes)
				return false;
			LineSegment2d lineSeg = segmentex.Segment.Curve as LineSegment2d;
			if(lineSeg == null)
				return false;
			return true;
		}
		/// <summary>
		/// Works in two passes. The first finds the outer bounds, xLeft/xRight from the mid X of
		/// vertical lines and yBottom/yTop from the mid Y of horizontal ones, recording
		/// LineTypeError, NotVerticalOrPlaneError or OK per line. The second hands each line to
		/// checkSegmentExtension against the other direction's bounds. Example: verticals at X = 0
		/// and 8000 and horizontals at Y = 0 and 6000 give xLeft 0, grossVertical 8000, yBottom 0,
		/// grossPlane 6000.
		/// </summary>
		public override GridValidateResult ValidateSegments()
		{
			GridValidateResult validResult = new GridValidateResult();
			GridCustomSegmentEx[] segmentsVertical = GetSegmentsOfVerticalDirection();
			GridCustomSegmentEx[] segmentsPlane = GetSegmentsOfPlaneDirection();

			//记录纵横两方向线的合理扩展距离
			double grossVertical = 0.0;
			double grossPlane = 0.0;

			//计算框格的外边界
			//用于判断纵线的基准线。最左和最右. (垂直方向线段的左右面)
			double xLeft = double.MaxValue;
			double xRight = double.MinValue;
			//用于判断横线的基准线。最上和最下. （水平方向线段的上下面）
			double yTop = double.MinValue;
			double yBottom = double.MaxValue;

			double gridLineExtension = this.GridLineExtension;
			double gridLineEndExtension = this.GridEndExtension;

			//整理每根竖直线的虚线扩展部分。
			foreach(GridCustomSegmentEx segex in segmentsVertical)
			{
				LineSegment2d lineSeg = segex.Segment.Curve as LineSegment2d;
				if(lineSeg == null)
				{
					validResult.WriteRecord(segex.Segment, GridValidateResult.ValidType.LineTypeError);
					continue;
				}

				//设置该线段能及的边界内外
				if(!EqualityUtility.FuzzyEqualDistances(lineSeg.StartPoint.X - lineSeg.EndPoint.X, 0.0))
				{
					// A vertical line must have fuzzily equal end X values; a slanted one is
					// reported and left out of the bounds.
					validResult.WriteRecord(segex.Segment, GridValidateResult.ValidType.NotVerticalOrPlaneError);
					continue;
				}
				else
				{
					//设置平面直线的左右边界
					if(xLeft > lineSeg.MidPoint.X)
						xLeft = lineSeg.MidPoint.X;
					if(xRight < lineSeg.MidPoint.X)
						xRight = lineSeg.MidPoint.X;

					//设置该直线的上下边界。
					//根据轴号线的实虚线扩展情况设置上下边界（以保证合理的虚线扩展部分的原则）
					if(segmentsPlane.Length == 0)
					{
						// With no horizontal lines to give top and bottom, they come from the
						// vertical lines' own ends pulled in by the grid-line extension; e.g. a
						// line from Y = -1000 to 7000 with extension 1000 gives yBottom 0 and yTop
						// 6000.
						double yDown = lineSeg.StartPoint.Y < lineSeg.EndPoint.Y ? lineSeg.StartPoint.Y : lineSeg.EndPoint.Y;
						double yUp = lineSeg.StartPoint.Y > lineSeg.EndPoint.Y ? lineSeg.StartPoint.Y : lineSeg.EndPoint.Y;
						if(yBottom > yDown + gridLineExtension)
							yBottom = yDown + gridLineExtension;
						if(yTop < yUp - gridLineExtension)
							yTop = yUp - gridLineExtension;
					}

					//以上剩余情况均为正常情况
					validResult.WriteRecord(segex.Segment, GridValidateResult.ValidType.OK);
					
				}
			}
			//确定纵横两方向线的合理扩展距离
			if(segmentsVertical.Length != 0)
				grossVertical = xRight - xLeft;

			// Horizontal lines get the same checks with X and Y swapped: their mid Y sets
			// yBottom/yTop, and only when there are no vertical lines do their ends, pulled in by
			// the extension, set xLeft/xRight.
			foreach(GridCustomSegmentEx segex in segmentsPlane)
			{
				LineSegment2d lineSeg = segex.Segment.Curve as LineSegment2d;
				if(lineSeg == null)
				{
					validResult.WriteRecord(segex.Segment, GridValidateResult.ValidType.LineTypeError);
					continue;
				}

				//设置该线段能及的边界内外
				if(!EqualityUtility.FuzzyEqualDistances(lineSeg.StartPoint.Y - lineSeg.EndPoint.Y, 0.0))
				{
					validResult.WriteRecord(segex.Segment, GridValidateResult.ValidType.NotVerticalOrPlaneError);
					continue;
				}
				else
				{
					//设置平面直线的上下边界
					if(yBottom > lineSeg.MidPoint.Y)
						yBottom = lineSeg.MidPoint.Y;
					if(yTop < lineSeg.MidPoint.Y)
						yTop = lineSeg.MidPoint.Y;

					//设置该直线的左右边界。
					//根据轴号线的实虚线扩展情况设置左右边界（以保证合理的虚线扩展部分的原则）
					if(segmentsVertical.Length == 0)
					{
						double xLeft2 = lineSeg.StartPoint.X < lineSeg.EndPoint.X ? lineSeg.StartPoint.X : lineSeg.EndPoint.X;
						double xRight2 = lineSeg.StartPoint.X > lineSeg.EndPoint.X ? lineSeg.StartPoint.X : lineSeg.EndPoint.X;
						if(xLeft > xLeft2 + gridLineExtension)
							xLeft = xLeft2 + gridLineExtension;
						if(xRight < xRight2 - gridLineExtension)
							xRight = xRight2 - gridLineExtension;
					}

					//以上剩余情况均为正常情况
					validResult.WriteRecord(segex.Segment, GridValidateResult.ValidType.OK);
					
				}
			}

			//确定纵横两方向线的合理扩展距离
			if(segmentsPlane.Length != 0)
				grossPlane = yTop - yBottom;



			//检查每根纵向线段的实虚线情况
			foreach(GridCustomSegmentEx segex in segmentsVertical)
			{
				// Vertical lines are measured along Y from yBottom across the horizontal span;
				// each returned entry becomes an extra record for the segment, after its
				// first-pass record.
				GridValidateResult.SegmentValidInfo[] infoExtensions 
					= checkSegmentExtension(segex, gridLineExtension, gridLineEndExtension, yBottom, grossPlane);
				foreach(GridValidateResult.SegmentValidInfo infoEx in infoExtensions)
				{
					validResult.WriteRecord(segex.Segment, infoEx);
				}
			}
			foreach(GridCustomSegmentEx segex in segmentsPlane)
			{
				// Horizontal lines are measured along X from xLeft across the vertical span.
				GridValidateResult.SegmentValidInfo[] infoExtensions 
					= checkSegmentExtension(segex, gridLineExtension, gridLineEndExtension, xLeft, grossVertical);
				foreach(GridValidateResult.SegmentValidInfo infoEx in infoExtensions)
				{
					validResult.WriteRecord(segex.Segment, infoEx);
				}
			}

			return validResult;
		}

		/// <summary>
		/// Only the base class is initialised; both warning flags start false.
		/// </summary>
		internal GridCustomColumnRectangleEx(ColumnGrid grid)
			: base(grid)
		{

		}

		/// <summary>
		/// Sort by segment start point y
		/// </summary>
		/// <param name="segment1"></param>
		/// <param name="segment2"></param>
		/// <returns></returns>
		internal static int SortSegmentByStartY(GridCustomSegmentEx segment1, GridCustomSegmentEx segment2)
		{
			// Comparison for List.Sort: the same object, or start Y values within the fuzzy
			// distance tolerance, count as equal; otherwise the lower start Y sorts first.
			if(segment1 == segment2)
				return 0;
			if(EqualityUtility.FuzzyEqualDistances(segment1.Segment.StartPoint.Y, segment2.Segment.StartPoint.Y))
				return 0;	
			if( segment1.Segment.StartPoint.Y < segment2.Segment.StartPoint.Y)
				return -1;
			else
				return 1;
		}

		/// <summary>
		/// Sort by segment start point x
		/// </summary>
		/// <param name="segment1"></param>
		/// <param name="segment2"></param>
		/// <returns></returns>
		internal static int SortSegmentByStartX(GridCustomSegmentEx segment1, GridCustomSegmentEx segment2)
		{
			// Same rule as SortSegmentByStartY, applied to start X.
			if(segment1 == segment2)
				return 0;
			if(EqualityUtility.FuzzyEqualDistances(segment1.Segment.StartPoint.X, segment2.Segment.StartPoint.X))
				return 0;	

			if( segment1.Segment.StartPoint.X < segment2.Segment.StartPoint.X)
				return -1;
			else
				return 1;
		}

		/// <summary>
		/// 删除线段之后原来的编辑点是否成为了边线。
		/// </summary>
		/// <param name="segmentRemoved"></param>
		/// <returns></returns>
		private bool IsEdgeSegmentAfterRemove(GridCustomSegmentEx segmentRemoved)
		{
			// Re-indexes the remaining lines, then treats the removed line as an edge when its
			// Index was 0 or at least the remaining count of its parallels. Example: four
			// parallels indexed 0 to 3; removing Index 3 leaves three and 3 >= 3 gives true, while
			// removing Index 1 gives false. With no parallels left it returns false, so nothing is
			// shortened.
			ReSortGridLines();
			GridCustomSegmentEx[] segments;
			if(IsVerticalDirection(segmentRemoved.ExtendType))
			{
				segments = GetSegmentsOfVerticalDirection();
			}
			else
			{
				segments = GetSegmentsOfPlaneDirection();
			}
			if(segments.Length == 0)
				return false;
			if(segmentRemoved.Index == 0 || segmentRemoved.Index >= segments.Length)
				//remained segments.length should Removed - 1
				return true;
			return false;
		}

		/// <summary>
		/// 得到该线段的编辑点应该向哪个方向延伸
		/// </summary>
		/// <param name="segmentRemoved"></param>
		/// <returns></returns>
		private TypeOfExtension GetStretchNodeExtend(GridCustomSegmentEx segmentRemoved)
		{
			// Index 0 is the low end of an ascending axis, so a vertical line at Index 0 sends
			// crossing lines' nodes Left and any other Index sends them Right; a non-ascending X
			// axis swaps the two. Horizontal lines choose Down or Upper the same way from the Y
			// axis. Callers pass only edge lines, so a non-zero Index means the last one.
			if(IsVerticalDirection(segmentRemoved.ExtendType))
			{
				if(segmentRemoved.Index == 0)
				{
					//Stretch to left
					if(IsXDirectionAscending)
						return TypeOfExtension.Left;
					else
						return TypeOfExtension.Right;
				}
				else
				{
					//Stretch to right
					if(IsXDirectionAscending)
						return TypeOfExtension.Right;
					else
						return TypeOfExtension.Left;
				}
			}
			else
			{
				if(segmentRemoved.Index == 0)
				{
					//Stretch to down
					if(IsYDirectionAscending)
						return TypeOfExtension.Down;
					else
						return TypeOfExtension.Upper;
				}
				else
				{
					//Stretch to up
					if(IsYDirectionAscending)
						return TypeOfExtension.Upper;
					else
						return TypeOfExtension.Down;
				}
			}
		}

		/// <summary>
		/// Find segments that direction is not same with removed segment.
		/// </summary>
		/// <param name="segmentRemoved"></param>
		/// <returns></returns>
		private GridCustomSegmentEx[] GetSegmentsToShorten(GridCustomSegmentEx segmentRemoved)
		{
			// segments1 holds the lines crossing the removed one and segments2 its remaining
			// parallels.
			GridCustomSegmentEx[] segments1; 
			GridCustomSegmentEx[] segments2; 
			if(IsVerticalDirection(segmentRemoved.ExtendType))
			{
				segments1 = GetSegmentsOfPlaneDirection();
				segments2 = GetSegmentsOfVerticalDirection();
			}
			else
			{
				segments1 = GetSegmentsOfVerticalDirection();
				segments2 = GetSegmentsOfPlaneDirection();
			}
			// end is the new outermost parallel; it is non-null here because OnSegmentRemoved
			// reaches this only after IsEdgeSegmentAfterRemove found at least one parallel left.
			GridCustomSegmentEx end = GetNearestSegmentAfterRemoved(segmentRemoved, segments2);
			List<GridCustomSegmentEx> segmentsIntersect = new List<GridCustomSegmentEx>();
			foreach(GridCustomSegmentEx seg in segments1)
			{
				if(IsSegmentIntersectLine(seg, segmentRemoved))
				{
					segmentsIntersect.Add(seg);
				}
				else if(IsSegmentIntersectLine(seg, end))
				{
					segmentsIntersect.Add(seg);
				}
			}
			return segmentsIntersect.ToArray();

		}

		/// <summary>
		/// Segment and lineSegment are same space.
		/// </summary>
		/// <param name="segment"></param>
		/// <param name="lineSegment"></param>
		/// <returns></returns>
		private static bool IsSegmentIntersectLine(GridCustomSegmentEx segment, GridCustomSegmentEx lineSegment)
		{
			// lineSegment is extended to an infinite Line2d before intersecting, so a crossing
			// line counts even when the two drawn extents do not touch; segment keeps its bounded
			// extent. Both curves must be LineSegment2d.
			LineSegment2d seg = segment.Segment.Curve as LineSegment2d;
			LineSegment2d segLine = lineSegment.Segment.Curve as LineSegment2d;
			Line2d line = segLine.GetLine();
			Point2d[] intersect = line.IntersectWith(seg);
			if(intersect == null || intersect.Length == 0)
				return false;
			return true;
		}

		/// <summary>
		/// Find parallel line of segmentRemoved.
		/// </summary>
		/// <param name="segmentRemoved"></param>
		/// <param name="segments"></param>
		/// <returns></returns>
		private GridCustomSegmentEx GetNearestSegmentAfterRemoved(GridCustomSegmentEx segmentRemoved, GridCustomSegmentEx[] segments)
		{
			// segments already excludes the removed line, so Index 0 maps to the new first
			// parallel and an Index at or past the count maps to the new last one; e.g. removing
			// Index 3 of four leaves three and returns segments[2]. Any other Index throws.
			if(segments.Length < 1)
				return null;
			if(segmentRemoved.Index == 0)
			{
				return segments[0];
			}
			else if (segmentRemoved.Index >= segments.Length)
			{
				return segments[segments.Length - 1];
			}
			else
			{
				throw new System.InvalidProgramException("Removed segment is not edge segment");
			}
		}

		/// <summary>
		/// Perpendicular distance from the removed line's start point to the infinite line through
		/// the new outermost parallel; e.g. removing a vertical at X = -6000 whose new edge is at X
		/// = 0 gives 6000. It is 0 when no parallels remain.
		/// </summary>
		private double GetShortenDistance(GridCustomSegmentEx segmentToRemove)
		{
			GridCustomSegmentEx[] segments;
			if(IsVerticalDirection(segmentToRemove.ExtendType))
			{
				segments = GetSegmentsOfVerticalDirection();
			}
			else
			{
				segments = GetSegmentsOfPlaneDirection();
			}
			if(segments.Length == 0)
				return 0.0;
			GridCustomSegmentEx segmentEnd;
			if(segmentToRemove.Index == 0)
			{
				segmentEnd = segments[0];
			}
			else
			{
				segmentEnd = segments[segments.Length - 1];
			}
			LineSegment2d seg = segmentEnd.Segment.Curve as LineSegment2d;
			return seg.GetLine().GetDistanceTo(segmentToRemove.Segment.StartPoint);
		}

		/// <summary>
		/// 得到线段方向是否和给定的方向一致
		/// </summary>
		/// <param name="extend"></param>
		/// <returns></returns>
		private bool IsVerticalDirection(TypeOfExtension extend)
		{
			// Left, Right and LeftRight mark horizontal lines (false); Upper, Down and UpperDown
			// mark vertical ones (true); Arc, Axes and any other value throw.
			if(extend == TypeOfExtension.LeftRight || extend == TypeOfExtension.Left || extend == TypeOfExtension.Right)
				return false;
			else if(extend == TypeOfExtension.Upper || extend == TypeOfExtension.Down || extend == TypeOfExtension.UpperDown)
				return true;

			throw new System.InvalidProgramException("Invalid extend type.");
		}

		/// <summary>
		/// 增加线段之后原来的编辑点是否成为了中部节点。
		/// </summary>
		/// <param name="segmentAdded"></param>
		/// <returns></returns>
		private bool IsEdgeSegmentAfterAdded(GridCustomSegmentEx segmentAdded)
		{
			// After re-indexing, the added line is an edge when its Index is 0 or one less than
			// the count of segments in its direction.
			ReSortGridLines();
			GridCustomSegmentEx[] segments;
			if(IsVerticalDirection(segmentAdded.ExtendType))
			{
				segments = GetSegmentsOfVerticalDirection();
				if(segmentAdded.Index == 0 || segmentAdded.Index == segments.Length - 1)
					return true;
				return false;
			}
			else
			{
                segments = GetSegmentsOfPlaneDirection();
				if(segmentAdded.Index == 0 || segmentAdded.Index == segments.Length - 1)
					return true;
				return false;
			}
		}

		/// <summary>
		/// Get arrays should be Streched
		/// </summary>
		/// <param name="segmentAdded"></param>
		/// <returns></returns>
		private GridCustomSegmentEx[] GetSegmentsToStretch(GridCustomSegmentEx segmentAdded)
		{
			// Unlike shortening, only the inner neighbour's line is tested, since crossing lines
			// still end at the former edge; end is null when the added line has no parallel, and
			// then nothing is collected.
			GridCustomSegmentEx[] segments1; 
			GridCustomSegmentEx[] segments2; 
			if(IsVerticalDirection(segmentAdded.ExtendType))
			{
				segments1 = GetSegmentsOfPlaneDirection();
				segments2 = GetSegmentsOfVerticalDirection();
			}
			else
			{
				segments1 = GetSegmentsOfVerticalDirection();
				segments2 = GetSegmentsOfPlaneDirection();
			}
			GridCustomSegmentEx end = GetNearestSegmentAfterAdded(segmentAdded, segments2);
			List<GridCustomSegmentEx> segmentsIntersect = new List<GridCustomSegmentEx>();
			foreach(GridCustomSegmentEx seg in segments1)
			{
				if(end != null && IsSegmentIntersectLine(seg, end))
				{
					segmentsIntersect.Add(seg);
				}
			}
			return segmentsIntersect.ToArray();
		}

		private GridCustomSegmentEx GetNearestSegmentAfterAdded(GridCustomSegmentEx segmentAdded, GridCustomSegmentEx[] segmentsIncludeAdded)
		{
			// The added line must be one of two or more parallels; otherwise there is no inner
			// neighbour and the result is null, and no crossing line is stretched.
			if(segmentsIncludeAdded.Length <= 1)
				return null;
			// The inner neighbour is the second line for an added first line and the
			// second-to-last for an added last line; e.g. four parallels with the new one at Index
			// 3 return segmentsIncludeAdded[2]. Other indexes throw.
			if(segmentAdded.Index == 0)
			{
				return segmentsIncludeAdded[1];
			}
			else if (segmentAdded.Index == segmentsIncludeAdded.Length - 1)
			{
				return segmentsIncludeAdded[segmentsIncludeAdded.Length - 2];
			}
			else
			{
				throw new System.InvalidProgramException("Removed segment is not edge segment");
			}
		}

		/// <summary>
		/// Moves one end of segmentToStretch along its own axis by the spacing between
		/// referenceSegment and its nearest parallel, then replaces the segment's curve. Shortening
		/// moves the end against the direction from GetStretchNodeExtend, and lengthening moves it
		/// along that direction. Example: line (0,0)-(10000,0), and a vertical added at X = -6000
		/// as Index 0 on an ascending X axis gives Left with distance 6000, so the start becomes
		/// (-6000,0).
		/// </summary>
		private void StretchNode(GridCustomNode node, GridCustomSegmentEx segmentToStretch, GridCustomSegmentEx referenceSegment, bool isShorten)
		{
			LineSegment2d lineSeg = segmentToStretch.Segment.Curve as LineSegment2d;
			if(lineSeg == null)
				throw new System.InvalidOperationException("The segment as grid axis is not line segment.");
			Point2d ptEndDest;
			// isStartPoint is true when the node is the start point, so ptEndDest
			// begins at the segment start and the new segment keeps the original end.
			bool isStartPoint = this.IsNodeStartPoint(node, segmentToStretch);
			if(isStartPoint)
				ptEndDest = segmentToStretch.Segment.StartPoint;
			else
				ptEndDest = segmentToStretch.Segment.EndPoint;
			double stretchDistance;
			// isShorten picks which helper measures the spacing: the new edge for a removal, the
			// former edge for an addition.
			if(isShorten)
				stretchDistance = this.GetShortenDistance(referenceSegment);
			else
				stretchDistance = this.GetLengthenDistance(referenceSegment);
			// The branch follows the stretched line's own direction: a vertical crossing line
			// moves only in Y and a horizontal one only in X, and a direction not matching it
			// throws.
			if(IsVerticalDirection(segmentToStretch.ExtendType))
			{
				if(GetStretchNodeExtend(referenceSegment) == TypeOfExtension.Upper)
				{
					if(isShorten)
						ptEndDest = new Point2d(ptEndDest.X, ptEndDest.Y - stretchDistance);
					else
						ptEndDest = new Point2d(ptEndDest.X, ptEndDest.Y + stretchDistance);
				}
				else if (GetStretchNodeExtend(referenceSegment) == TypeOfExtension.Down)
				{
					if(isShorten)
						ptEndDest = new Point2d(ptEndDest.X, ptEndDest.Y + stretchDistance);
					else
						ptEndDest = new Point2d(ptEndDest.X, ptEndDest.Y - stretchDistance);
				}
				else
					throw new System.InvalidProgramException("Invalid stretch direction.");
			}
			else
			{
				if(GetStretchNodeExtend(referenceSegment) == TypeOfExtension.Left)
				{
					if(isShorten)
						ptEndDest = new Point2d(ptEndDest.X + stretchDistance, ptEndDest.Y);
					else
						ptEndDest = new Point2d(ptEndDest.X - stretchDistance, ptEndDest.Y);
				}
				else if (GetStretchNodeExtend(referenceSegment) == TypeOfExtension.Right)
				{
					if(isShorten)
						ptEndDest = new Point2d(ptEndDest.X - stretchDistance, ptEndDest.Y);
					else
						ptEndDest = new Point2d(ptEndDest.X + stretchDistance, ptEndDest.Y);
				}
				else
					throw new System.InvalidProgramException("Invalid stretch direction.");
			}
            LineSegment2d tempLineSeg;
			if(isStartPoint)
                tempLineSeg = new LineSegment2d(ptEndDest, segmentToStretch.Segment.Curve.EndPoint);
			else
                tempLineSeg = new LineSegment2d(segmentToStretch.Segment.Curve.StartPoint, ptEndDest);
            // A move that collapses the line to fuzzily zero length asks the user only the first
            // time; the answer is kept in the two fields and applied to every later collapse
            // without asking again.
            if (EqualityUtility.FuzzyEqualDistances(tempLineSeg.Length, 0.0))
            {
                if (!this.m_bWarningDialogHasShown)
                {
                    bool bContinue = AecColumnGridExUtilities.ShowWarningDialogForRemoveMinusGridLine();
                    if(bContinue)
                        segmentToStretch.Segment.Curve = tempLineSeg;
                    m_bZeroMinorLengthContinue = bContinue;
                    m_bWarningDialogHasShown = true;
                }
                else
                {
                    if(m_bZeroMinorLengthContinue)
                        segmentToStretch.Segment.Curve = tempLineSeg;
                }
            }
            else
                segmentToStretch.Segment.Curve = tempLineSeg;

		}

		/// <summary>
		/// Perpendicular distance from the added line's start point to the infinite line through
		/// its inner neighbour; 0 when the added line has no parallel. Example: an added vertical
		/// at X = -6000 with its neighbour at X = 0 gives 6000.
		/// </summary>
		private double GetLengthenDistance(GridCustomSegmentEx segmentAdded)
		{
			GridCustomSegmentEx[] segments;
			if(IsVerticalDirection(segmentAdded.ExtendType))
			{
				segments = GetSegmentsOfVerticalDirection();
			}
			else
			{
				segments = GetSegmentsOfPlaneDirection();
			}
			if(segments.Length <= 1)
				return 0.0;
			GridCustomSegmentEx segmentEnd = GetNearestSegmentAfterAdded(segmentAdded, segments);
			LineSegment2d seg = segmentEnd.Segment.Curve as LineSegment2d;
			return seg.GetLine().GetDistanceTo(segmentAdded.Segment.StartPoint);
		}

		/// <summary>
		/// Check segment extension is right. Return OK if right.
		/// </summary>
		/// <param name="segment"></param>
		/// <param name="gridLineExtension"></param>
		/// <param name="gridEndExtension"></param>
		/// <param name="startPosition"></param>
		/// <param name="gross"></param>
		/// <returns></returns>
		private GridValidateResult.SegmentValidInfo[] checkSegmentExtension(
			GridCustomSegmentEx segment, 
			double gridLineExtension, double gridEndExtension,
			double startPosition, double gross)
		{
			// Compares each end of the line with where its extension type puts it, relative to
			// startPosition (low bound) and startPosition + gross (high bound). Extended ends
			// should overhang the bound by gridLineExtension, and the other end should stop
			// gridEndExtension inside it. Each mismatch adds one entry with the measured distance:
			// P fields hold the low-side overhang, N fields the high-side one.
			List<GridValidateResult.SegmentValidInfo> infos = new List<GridValidateResult.SegmentValidInfo>();
			LineSegment2d lineSeg = segment.Segment.Curve as LineSegment2d;
			if(segment.IsXAxis)
			{
				Point2d ptStart;
				Point2d ptEnd;
				// ptStart is the left end and ptEnd the right end, whatever the drawing direction.
				if(lineSeg.StartPoint.X < lineSeg.EndPoint.X)
				{
					ptStart = lineSeg.StartPoint;
					ptEnd = lineSeg.EndPoint;
				}
				else
				{
					ptStart = lineSeg.EndPoint;
					ptEnd = lineSeg.StartPoint;
				}

				// Example with startPosition 0, gross 8000, extension 1000 and end extension 500:
				// the line should run from -1000 to 7500, and a left end at -1200 records P =
				// 1200.
				if(segment.ExtendType == TypeOfExtension.Left)
				{
					if(!EqualityUtility.FuzzyEqualDistances(startPosition - gridLineExtension - ptStart.X, 0.0))
					{
						GridValidateResult.SegmentValidInfo info = new GridValidateResult.SegmentValidInfo(GridValidateResult.ValidType.OK);
						info.SegmentValidType = GridValidateResult.ValidType.GridLineExtensionError;
						info.GridLineExtensionOverrideP = true;
						info.GridLineExtensionP = (startPosition - ptStart.X);
						infos.Add(info);
					}
					if(!EqualityUtility.FuzzyEqualDistances(startPosition + gross - gridEndExtension - ptEnd.X, 0.0))
					{
						GridValidateResult.SegmentValidInfo info = new GridValidateResult.SegmentValidInfo(GridValidateResult.ValidType.OK);
						info.SegmentValidType = GridValidateResult.ValidType.GridLineEndExtensionError;
						info.GridEndExtensionOverride = true;
						info.GridEndExtension = (startPosition + gross - ptEnd.X);
						infos.Add(info);
					}
				}
				else if(segment.ExtendType == TypeOfExtension.Right)
				{
					// Right mirrors Left: the right end should overhang the high bound, and the
					// recorded end value is how far the left end sits past the low bound.
					if(!EqualityUtility.FuzzyEqualDistances(startPosition + gross + gridLineExtension - ptEnd.X, 0.0))
					{
						GridValidateResult.SegmentValidInfo info = new GridValidateResult.SegmentValidInfo(GridValidateResult.ValidType.OK);
						info.SegmentValidType = GridValidateResult.ValidType.GridLineExtensionError;
						info.GridLineExtensionOverrideN = true;
						info.GridLineExtensionN = (ptEnd.X - startPosition - gross);
						infos.Add(info);
					}
					if(!EqualityUtility.FuzzyEqualDistances(startPosition + gridEndExtension - ptStart.X, 0.0))
					{
						GridValidateResult.SegmentValidInfo info = new GridValidateResult.SegmentValidInfo(GridValidateResult.ValidType.OK);
						info.SegmentValidType = GridValidateResult.ValidType.GridLineEndExtensionError;
						info.GridEndExtensionOverride = true;
						info.GridEndExtension = (ptStart.X - startPosition);
						infos.Add(info);
					}
				}
				else if(segment.ExtendType == TypeOfExtension.LeftRight)
				{
					// LeftRight checks both overhangs and no end extension.
					if(!EqualityUtility.FuzzyEqualDistances(startPosition - gridLineExtension - ptStart.X, 0.0))
					{
						GridValidateResult.SegmentValidInfo info = new GridValidateResult.SegmentValidInfo(GridValidateResult.ValidType.OK);
						info.SegmentValidType = GridValidateResult.ValidType.GridLineExtensionError;
						info.GridLineExtensionOverrideP = true;
						info.GridLineExtensionP = (startPosition - ptStart.X);
						infos.Add(info);
					}
					if(!EqualityUtility.FuzzyEqualDistances(startPosition + gross + gridLineExtension - ptEnd.X, 0.0))
					{
						GridValidateResult.SegmentValidInfo info = new GridValidateResult.SegmentValidInfo(GridValidateResult.ValidType.OK);
						info.SegmentValidType = GridValidateResult.ValidType.GridLineExtensionError;
						info.GridLineExtensionOverrideN = true;
						info.GridLineExtensionN = (ptEnd.X - startPosition - gross);
						infos.Add(info);
					}
				}
				else
				{
					// Any non-horizontal extension type on an X-axis line is reported as
					// LineTypeError.
					GridValidateResult.SegmentValidInfo info = new GridValidateResult.SegmentValidInfo(GridValidateResult.ValidType.OK);
					info.SegmentValidType = GridValidateResult.ValidType.LineTypeError;
					infos.Add(info);
				}
			}
			else
			{
				Point2d ptStart;
				Point2d ptEnd;
				// Here ptStart is the upper end and ptEnd the lower one, the reverse of the X-axis
				// ordering.
				if(lineSeg.StartPoint.Y < lineSeg.EndPoint.Y)
				{
					ptStart = lineSeg.EndPoint;
					ptEnd = lineSeg.StartPoint;
				}
				else
				{
					ptStart = lineSeg.StartPoint;
					ptEnd = lineSeg.EndPoint;
				}

				// Upper: the top should overhang startPosition + gross by the extension and the
				// bottom stop gridEndExtension above startPosition; e.g. yBottom 0, gross 6000,
				// extension 1000, end extension 500 expect 7000 and 500.
				if(segment.ExtendType == TypeOfExtension.Upper)
				{
					if(!EqualityUtility.FuzzyEqualDistances(startPosition + gross + gridLineExtension - ptStart.Y, 0.0))
					{
						GridValidateResult.SegmentValidInfo info = new GridValidateResult.SegmentValidInfo(GridValidateResult.ValidType.OK);
						info.SegmentValidType = GridValidateResult.ValidType.GridLineExtensionError;
						info.GridLineExtensionOverrideN = true;
						info.GridLineExtensionN = (ptStart.Y - startPosition - gross);
						infos.Add(info);
					}
					if(!EqualityUtility.FuzzyEqualDistances(startPosition + gridEndExtension - ptEnd.Y, 0.0))
					{
						GridValidateResult.SegmentValidInfo info = new GridValidateResult.SegmentValidInfo(GridValidateResult.ValidType.OK);
						info.SegmentValidType = GridValidateResult.ValidType.GridLineEndExtensionError;
						info.GridEndExtensionOverride = true;
						info.GridEndExtension = (ptEnd.Y - startPosition);
						infos.Add(info);
					}
				}
				else if(segment.ExtendType == TypeOfExtension.Down)
				{
					// Down checks the top against the end extension below the high bound and the
					// bottom against the overhang under the low bound.
					if(!EqualityUtility.FuzzyEqualDistances(startPosition + gross - gridEndExtension - ptStart.Y, 0.0))
					{
						GridValidateResult.SegmentValidInfo info = new GridValidateResult.SegmentValidInfo(GridValidateResult.ValidType.OK);
						info.SegmentValidType = GridValidateResult.ValidType.GridLineEndExtensionError;
						info.GridEndExtensionOverride = true;
						info.GridEndExtension = (startPosition + gross - ptStart.Y);
						infos.Add(info);
					}
					if(!EqualityUtility.FuzzyEqualDistances(startPosition - gridLineExtension - ptEnd.Y, 0.0))
					{
						GridValidateResult.SegmentValidInfo info = new GridValidateResult.SegmentValidInfo(GridValidateResult.ValidType.OK);
						info.SegmentValidType = GridValidateResult.ValidType.GridLineExtensionError;
						info.GridLineExtensionOverrideP = true;
						info.GridLineExtensionP = (startPosition - ptEnd.Y);
						infos.Add(info);
					}
				}
				else if(segment.ExtendType == TypeOfExtension.UpperDown)
				{
					// UpperDown checks only the two overhangs.
					if(!EqualityUtility.FuzzyEqualDistances(startPosition - gridLineExtension - ptEnd.Y, 0.0))
					{
						GridValidateResult.SegmentValidInfo info = new GridValidateResult.SegmentValidInfo(GridValidateResult.ValidType.OK);
						info.SegmentValidType = GridValidateResult.ValidType.GridLineExtensionError;
						info.GridLineExtensionOverrideP = true;
						info.GridLineExtensionP = (startPosition - ptEnd.Y);
						infos.Add(info);
					}
					if(!EqualityUtility.FuzzyEqualDistances(startPosition+ gross + gridLineExtension - ptStart.Y, 0.0))
					{
						GridValidateResult.SegmentValidInfo info = new GridValidateResult.SegmentValidInfo(GridValidateResult.ValidType.OK);
						info.SegmentValidType = GridValidateResult.ValidType.GridLineExtensionError;
						info.GridLineExtensionOverrideN = true;
						info.GridLineExtensionN = (ptStart.Y - startPosition - gross);
						infos.Add(info);
					}
				}
				else
				{
					// Any non-vertical extension type on a Y-axis line is reported as
					// LineTypeError.
					GridValidateResult.SegmentValidInfo info = new GridValidateResult.SegmentValidInfo(GridValidateResult.ValidType.OK);
					info.SegmentValidType = GridValidateResult.ValidType.LineTypeError;
					infos.Add(info);
				}
			}

			// When every checked end matches, the array is empty and ValidateSegments adds nothing
			// beyond the first-pass record.
			return infos.ToArray();
		}

	}
}
