/*
 * Wraps a custom-type ColumnGrid so that its enhanced labelling and layout settings, and its
 * segment and node topology, can be read and edited through one object. Every property other than
 * Grid reads and writes straight through to Grid.EnhancedData, so the grid holds all the state.
 * GetCustomSettings turns those settings into a CustomConfigure and parses the start-label strings
 * along the way. The node and segment queries rebuild their answers from Grid.CustomGrid on each
 * call by scanning layout nodes and segments. CanConfigAddLabelOnNode, IsNodeStartPoint and
 * BeforeSegmentRemoved are built on these queries, and concrete grids come from CreateFrom, which
 * picks the subclass for the grid's enhanced type.
 */
using System;
using System.Collections.Generic;
using Autodesk.Aec.Structural.DatabaseServices;
using Autodesk.Aec.DatabaseServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Geometry;
using Autodesk.Aec.Utility;
namespace Autodesk.Aec.ColumnGridEx
{
    public abstract partial class GridCustomColumnEx
    {
        /// <summary>
        /// Creates a new ColumnGrid and marks it Custom before commonInitialize runs, so the
        /// Custom-only rule enforced by the other constructor also holds here.
        /// </summary>
        public GridCustomColumnEx()
        {
            m_grid = new ColumnGrid();
            m_grid.GridType = Autodesk.Aec.DatabaseServices.GridType.Custom;
            commonInitialize();
        }
        public GridCustomColumnEx(ColumnGrid grid)
        {
            // Only Custom grids are accepted; any other GridType throws InvalidProgramException
            // before m_grid is assigned.
            if (grid.GridType != Autodesk.Aec.DatabaseServices.GridType.Custom)
            {
                throw new InvalidProgramException("Create for Custom Column Grid only!");
            }
            m_grid = grid;
            commonInitialize();
        }
        /// <summary>
        /// The wrapped grid is set only by the constructors and never reassigned, so every
        /// pass-through property below acts on this one instance.
        /// </summary>
        private ColumnGrid m_grid;
        public ColumnGrid Grid
        {
            get
            {
                return m_grid;
            }
        }
        /// <summary>
        /// Like every property below, this reads and writes Grid.EnhancedData directly, with no
        /// validation or caching in this class.
        /// </summary>
        public Autodesk.Aec.Structural.DatabaseServices.GridTypeEx GridType
        {
            get
            {
                return Grid.EnhancedData.GridType;
            }
            set
            {

                Grid.EnhancedData.GridType = value;
            }
        }
        public bool IsXDirectionAscending
        {
            get
            {
                return Grid.EnhancedData.IsXDirectionAscending;
            }
            set
            {
                Grid.EnhancedData.IsXDirectionAscending = value;
            }
        }
        public bool IsYDirectionAscending
        {
            get
            {
                return Grid.EnhancedData.IsYDirectionAscending;
            }
            set
            {
                Grid.EnhancedData.IsYDirectionAscending = value;
            }
        }

        /// <summary>
        /// Maps to GenerateLabelOnTop; CanConfigAddLabelOnNode checks the four AddBubbleOn flags,
        /// one for each edge.
        /// </summary>
        public bool AddBubbleOnTop
        {
            get
            {
                return Grid.EnhancedData.GenerateLabelOnTop;
            }
            set
            {
                Grid.EnhancedData.GenerateLabelOnTop = value;
            }
        }

        public bool AddBubbleOnBottom
        {
            get
            {
                return Grid.EnhancedData.GenerateLabelOnBottom;
            }
            set
            {

                Grid.EnhancedData.GenerateLabelOnBottom = value;
            }
        }

        public bool AddBubbleOnLeft
        {
            get
            {
                return Grid.EnhancedData.GenerateLabelOnLeft;
            }
            set
            {
                Grid.EnhancedData.GenerateLabelOnLeft = value;
            }
        }

        public bool AddBubbleOnRight
        {
            get
            {
                return Grid.EnhancedData.GenerateLabelOnRight;
            }
            set
            {
                Grid.EnhancedData.GenerateLabelOnRight = value;
            }
        }

        public double GridLineExtension
        {
            get
            {
                return Grid.EnhancedData.GridLineExtension;
            }
            set
            {
                Grid.EnhancedData.GridLineExtension = value;
            }
        }
        public double GridEndExtension
        {
            get
            {
                return Grid.EnhancedData.GridEndExtension;
            }
            set
            {
                Grid.EnhancedData.GridEndExtension = value;
            }
        }

        public double LabelExtension
        {
            get
            {
                return Grid.EnhancedData.LabelExtension;
            }
            set
            {
                Grid.EnhancedData.LabelExtension = value;
            }
        }

        public string LabelStyleName
        {
            get
            {
                return Grid.EnhancedData.LabelStyleName;
            }
            set
            {
                Grid.EnhancedData.LabelStyleName = value;
            }
        }


        public bool IsMainBeforeSub
        {
            get
            {
                return Grid.EnhancedData.IsMainBeforeSub;
            }
            set
            {
                Grid.EnhancedData.IsMainBeforeSub = value;
            }
        }

        public char SplitChar
        {
            get
            {
                return Grid.EnhancedData.SplitCharacter;
            }
            set
            {
                Grid.EnhancedData.SplitCharacter = value;
            }
        }

        public Autodesk.Aec.Structural.DatabaseServices.LabelSortingStyle XLabelSortStyle
        {
            get
            {
                return Grid.EnhancedData.XLabelSortingStyle;

            }
            set
            {
                Grid.EnhancedData.XLabelSortingStyle = value;
            }
        }

        public Autodesk.Aec.Structural.DatabaseServices.LabelSortingStyle YLabelSortStyle
        {
            get
            {
                return Grid.EnhancedData.YLabelSortingStyle;

            }
            set
            {
                Grid.EnhancedData.YLabelSortingStyle = value;
            }
        }

        public string StartLabelStringX
        {
            get
            {
                return Grid.EnhancedData.StartLabelStringX;
            }
            set
            {
                Grid.EnhancedData.StartLabelStringX = value;
            }
        }

        public string StartLabelStringY
        {
            get
            {
                return Grid.EnhancedData.StartLabelStringY;
            }
            set
            {
                Grid.EnhancedData.StartLabelStringY = value;
            }
        }

        /// <summary>
        /// Exposes EnhancedData.IsEnhancedCustomGrid under a different name.
        /// </summary>
        public bool IsRecognisedGrid
        {
            get
            {
                return Grid.EnhancedData.IsEnhancedCustomGrid;
            }
            set
            {
                Grid.EnhancedData.IsEnhancedCustomGrid = value;
            }
        }

        public string SkipCharacters
        {
            get
            {
                return Grid.EnhancedData.SkipCharacters;
            }
            set
            {
                Grid.EnhancedData.SkipCharacters = value;

            }
        }
        public bool IsClockWiseArc
        {
            get
            {
                return Grid.EnhancedData.IsArcClockwise;
            }
            set
            {
                Grid.EnhancedData.IsArcClockwise = value;
            }
        }


        /// <summary>
        /// Only the exact string "0" maps to false; any other text, such as "1" or "yes", maps to
        /// true, so StrToBool(BoolToStr(b)) returns b.
        /// </summary>
        static private bool StrToBool(string str)
        {
            if (str == "0")
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Writes "1" for true and "0" for false, the inverse of StrToBool.
        /// </summary>
        static private string BoolToStr(bool b)
        {
            if (b)
            {
                return "1";
            }
            return "0";
        }

        /// <summary>
        /// The subclass is chosen from EnhancedData.GridType in GridCustomColumnExCreateFactory.
        /// </summary>
        static public GridCustomColumnEx CreateFrom(ColumnGrid grid)
        {
            return GridCustomColumnExCreateFactory.CreateFrom(grid);
        }

        /// <summary>
        /// Returns the first non-intersection node on the segment, in GetNodesOnSegment order, that
        /// is not the node GetEdgeNodeInPosition gives for exten; returns null when there is no
        /// such node.
        /// </summary>
        public GridCustomNode GetOppositeEdgeNodeInPosition(GridCustomSegmentEx segmentEx, TypeOfExtension exten)
        {
            GridCustomNode node = GetEdgeNodeInPosition(segmentEx, exten);
            List<GridCustomNode> nodes = GetNodesOnSegment(segmentEx.Segment);
            foreach (GridCustomNode tempNode in nodes)
            {
                if (tempNode.NodeLocation != NodeLocationType.Intersection && tempNode != node)
                {
                    return tempNode;
                }
            }
            return null;
        }

        /// <summary>
        /// Comparison for List.Sort that gives ascending Index order; returns -1, 0 or 1.
        /// </summary>
        private int SortSegmentByIndex(GridCustomSegmentEx segment1, GridCustomSegmentEx segment2)
        {
            if (segment1.Index < segment2.Index)
            {
                return -1;
            }
            else if (segment1.Index == segment2.Index)
            {
                return 0;
            }
            else
            {
                return 1;
            }
        }

        private void commonInitialize()
        {
            // Both constructors call this after m_grid is set; it passes the system default label
            // style name to GetHardWireGridBubble.
            AecColumnGridExUtilities.GetHardWireGridBubble(SystemDefaultGridLineSetting.LabelStyleName);
        }

        /// <summary>
        /// Builds a new CustomConfigure from the current property values on each call.
        /// </summary>
        public virtual CustomConfigure GetCustomSettings()
        {
            CustomConfigure config = new CustomConfigure();
            config.AddLabelOnTop = this.AddBubbleOnTop;
            config.AddLabelOnBottom = this.AddBubbleOnBottom;
            config.AddLabelOnLeft = this.AddBubbleOnLeft;
            config.AddLabelOnRight = this.AddBubbleOnRight;
            config.LabelStyleName = this.LabelStyleName;
            // An ascending direction maps to SortStyle.Positive and a descending one to
            // SortStyle.Negitive; the Y block below follows the same rule.
            if (IsXDirectionAscending)
            {
                config.XLabelSortKind = SortStyle.Positive;
            }
            else
            {
                config.XLabelSortKind = SortStyle.Negitive;
            }
            if (IsYDirectionAscending)
            {
                config.YLabelSortKind = SortStyle.Positive;
            }
            else
            {
                config.YLabelSortKind = SortStyle.Negitive;
            }
            config.GridLineExtension = GridLineExtension;
            config.GridEndExtension = GridEndExtension;
            config.LabelExtension = LabelExtension;
            config.LabelStyleName = LabelStyleName;
            config.IsMainBeforeSub = IsMainBeforeSub;
            config.SplitChar = SplitChar;
            config.SkipCharacters = SkipCharacters;
            string stringX = StartLabelStringX;
            // The start label may carry a comma-separated prefix. "A,1" gives PrefixString "A" and
            // a label parsed from "1", while "1" alone is parsed whole. Text after a second comma
            // is ignored, so "A,1,2" parses only "1".
            string[] splittedStringX = stringX.Split(',');
            // Parsing uses the grid's main/sub order, skip characters and split character together
            // with the X sort style; the Y collection below differs only in its sort style.
            StandardLabelInfoCollection standardInfoX = new StandardLabelInfoCollection(config.IsMainBeforeSub,
                                                                                StandardLabelInfoCollection.ToCharArray(config.SkipCharacters),
                                                                                SplitChar,
                                                                                XLabelSortStyle);
            if (splittedStringX.Length > 1)
            {
                config.StartLabelX = standardInfoX.Parse(splittedStringX[1]);
                config.StartLabelX.PrefixString = splittedStringX[0];
            }
            else if (splittedStringX.Length > 0)
            {
                config.StartLabelX = standardInfoX.Parse(splittedStringX[0]);
            }
            else
            {
                config.StartLabelX = standardInfoX.Parse(stringX);
            }
            string stringY = StartLabelStringY;

            // Follows the same prefix rule as the X start label.
            string[] splittedStringY = stringY.Split(',');
            StandardLabelInfoCollection standardInfoY = new StandardLabelInfoCollection(config.IsMainBeforeSub,
                                                                                StandardLabelInfoCollection.ToCharArray(config.SkipCharacters),
                                                                                SplitChar,
                                                                                YLabelSortStyle);
            if (splittedStringY.Length > 1)
            {
                config.StartLabelY = standardInfoY.Parse(splittedStringY[1]);
                config.StartLabelY.PrefixString = splittedStringY[0];
            }
            else if (splittedStringY.Length > 0)
            {
                config.StartLabelY = standardInfoY.Parse(splittedStringY[0]);
            }
            else
            {
                config.StartLabelY = standardInfoY.Parse(stringY);
            }
            config.XLabelSortStyle = XLabelSortStyle;
            config.YLabelSortStyle = YLabelSortStyle;
            config.IsClockWiseArc = IsClockWiseArc;
            return config;
        }

        /// <summary>
        /// Linear search over Grid.CustomGrid.Segments; returns the first segment with a matching
        /// Id, or null.
        /// </summary>
        public GridCustomSegment GetSegmentFromId(int segmentId)
        {
            foreach (GridCustomSegment segment in Grid.CustomGrid.Segments)
            {
                if (segment.Id == segmentId)
                {
                    return segment;
                }
            }
            return null;
        }

        /// <summary>
        /// A node is included when its intersection id list contains the segment's Id; its own
        /// SegmentId is not consulted. The result follows LayoutNodeIds order and is rebuilt on
        /// each call, which costs one GetIntersectionIds call per layout node.
        /// </summary>
        public List<GridCustomNode> GetNodesOnSegment(GridCustomSegment segment)
        {
            List<GridCustomNode> result = new List<GridCustomNode>();
            foreach (int i in Grid.CustomGrid.LayoutNodeIds)
            {
                GridCustomNode node = Grid.CustomGrid.CustomGridNode(i);
                // Fresh collections are created for each node and filled by GetIntersectionIds;
                // the parameter values are not used here.
                IntegerCollection interSectionIds = new IntegerCollection();
                DoubleCollection interSectionParams = new DoubleCollection();
                node.GetIntersectionIds(ref interSectionIds, ref interSectionParams);
                if (interSectionIds.Contains(segment.Id))
                {
                    result.Add(node);
                }
            }
            return result;
        }

        /// <summary>
        /// Matches NodeLocationType.Start exactly and returns the first such node, or null when
        /// none is listed for the segment.
        /// </summary>
        public GridCustomNode GetStartNodeOnSegment(GridCustomSegment segment)
        {
            List<GridCustomNode> nodesOnSegment = GetNodesOnSegment(segment);
            foreach (GridCustomNode node in nodesOnSegment)
            {
                if (node.NodeLocation == NodeLocationType.Start)
                {
                    return node;
                }
            }
            return null;
        }

        /// <summary>
        /// Performs the same search as GetStartNodeOnSegment, but for NodeLocationType.End.
        /// </summary>
        public GridCustomNode GetEndNodeOnSegment(GridCustomSegment segment)
        {
            List<GridCustomNode> nodesOnSegment = GetNodesOnSegment(segment);
            foreach (GridCustomNode node in nodesOnSegment)
            {
                if (node.NodeLocation == NodeLocationType.End)
                {
                    return node;
                }
            }
            return null;
        }

        /// <summary>
        /// Collects the world-coordinate locations of nodes that lie on the segment. Start and end
        /// nodes are tested geometrically in the grid's ECS plane, and intersection nodes are
        /// tested through their id lists. A point can be added more than once, for example once for
        /// each other segment passing through one of this segment's own end nodes.
        /// </summary>
        public List<Point3d> GetIntersectionPointsOnSegment(GridCustomSegment segment)
        {
            List<Point3d> result = new List<Point3d>();
            foreach (int i in Grid.CustomGrid.LayoutNodeIds)
            {
                GridCustomNode node = Grid.CustomGrid.CustomGridNode(i);
                if (node.NodeLocation != NodeLocationType.Intersection)
                {
                    // Segment curves are 2D in the grid's ECS, so each WCS node location is mapped
                    // back through the inverse ECS and reduced to XY before the distance tests;
                    // the untransformed WCS point is the one stored.
                    Point3d nodeLocation = Grid.CustomGrid.GetLayoutNodeLocation(node.NodeId);
                    Point3d convertedWcs = nodeLocation.TransformBy(Grid.Ecs.Inverse());
                    Point2d loc2d = new Point2d(convertedWcs.X, convertedWcs.Y);
                    // An end node of another segment counts when it lies on this segment's curve
                    // within fuzzy distance tolerance, for example where another line stops on
                    // this one.
                    if (node.SegmentId != segment.Id)
                    {
                        PointOnCurve2d pointOnCurve = segment.Curve.GetClosestPointTo(loc2d);
                        if (EqualityUtility.FuzzyEqualDistances(pointOnCurve.Point.GetDistanceTo(loc2d), 0))
                        {
                            result.Add(nodeLocation);
                        }
                    }
                    else
                    {
                        // For this segment's own end nodes, the point is added once for each other
                        // segment whose curve passes through the node.
                        foreach (GridCustomSegment tempSegment in Grid.CustomGrid.Segments)
                        {
                            if (tempSegment.Id != segment.Id)
                            {
                                PointOnCurve2d pointOnCurve = tempSegment.Curve.GetClosestPointTo(loc2d);
                                if (EqualityUtility.FuzzyEqualDistances(pointOnCurve.Point.GetDistanceTo(loc2d), 0))
                                {
                                    result.Add(nodeLocation);
                                }
                            }
                        }
                    }
                }
                // Uses a flag test rather than equality, so a location value that combines
                // Intersection with other bits matches here as well as in the branch above.
                if ((node.NodeLocation & NodeLocationType.Intersection) == NodeLocationType.Intersection)
                {
                    IntegerCollection interSectionIds = new IntegerCollection();
                    DoubleCollection interSectionParams = new DoubleCollection();
                    node.GetIntersectionIds(ref interSectionIds, ref interSectionParams);
                    if (interSectionIds.Contains(segment.Id))
                    {
                        Point3d loc = Grid.CustomGrid.GetLayoutNodeLocation(i);
                        result.Add(loc);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// When startOrEnd is true the segment's start node is used, otherwise its end node. The
        /// method returns true only when that node is the edge node for a side matching the
        /// segment's axis (Left or Right for X, Upper or Down for Y), the segment's extension type
        /// matches that side, and the bubble flag for that side is on.
        /// </summary>
        public bool CanConfigAddLabelOnNode(GridCustomSegmentEx segmentEx, bool startOrEnd)
        {
            GridCustomNode node;
            if (startOrEnd)
            {
                node = GetStartNodeOnSegment(segmentEx.Segment);
            }
            else
            {
                node = GetEndNodeOnSegment(segmentEx.Segment);
            }
            // A segment that reports neither IsXAxis nor IsYAxis falls through to false.
            if (segmentEx.IsXAxis)
            {
                if (GetEdgeNodeInPosition(segmentEx, TypeOfExtension.Left) == node)
                {
                    if (segmentEx.ExtendTypeMatched(TypeOfExtension.Left) && AddBubbleOnLeft)
                    {
                        return true;
                    }
                }
                else if (GetEdgeNodeInPosition(segmentEx, TypeOfExtension.Right) == node)
                {
                    if (segmentEx.ExtendTypeMatched(TypeOfExtension.Right) && AddBubbleOnRight)
                    {
                        return true;
                    }
                }
            }
            else if (segmentEx.IsYAxis)
            {
                if (GetEdgeNodeInPosition(segmentEx, TypeOfExtension.Upper) == node)
                {
                    if (segmentEx.ExtendTypeMatched(TypeOfExtension.Upper) && AddBubbleOnTop)
                    {
                        return true;
                    }
                }
                else if (GetEdgeNodeInPosition(segmentEx, TypeOfExtension.Down) == node)
                {
                    if (segmentEx.ExtendTypeMatched(TypeOfExtension.Down) && AddBubbleOnBottom)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true when the node sits at the segment's StartPoint within fuzzy tolerance,
        /// measured in the grid's ECS plane; an end node away from the start returns false.
        /// </summary>
        internal bool IsNodeStartPoint(GridCustomNode node, GridCustomSegmentEx segmentEx)
        {
            // Pure intersection nodes, and nodes that are neither the start node nor the end node
            // found for the segment, are both rejected with InvalidProgramException.
            if (node.NodeLocation == NodeLocationType.Intersection)
            {
                throw new InvalidProgramException("Intersection node will not be start or end point.");
            }
            if (GetStartNodeOnSegment(segmentEx.Segment).NodeId != node.NodeId && GetEndNodeOnSegment(segmentEx.Segment).NodeId != node.NodeId)
            {
                throw new InvalidProgramException("Node is not on the segment.");
            }
            Point2d start = segmentEx.Segment.StartPoint;
            Point2d end = segmentEx.Segment.EndPoint;
            // Layout locations are in WCS; the inverse ECS brings them into the plane of the 2D
            // segment points before the comparison.
            Point3d loc = Grid.GetLayoutNodeLocation(node.NodeId);
            loc = loc.TransformBy(Grid.Ecs.Inverse());
            Point2d nodeLoc = new Point2d(loc.X, loc.Y);
            if (EqualityUtility.FuzzyEqualDistances(0, (nodeLoc - start).Length))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gathers the X-axis segments after ReSortGridLines has run, orders them ascending by
        /// Index and returns them as a new array. List.Sort is not stable, so segments with equal
        /// Index have no fixed relative order.
        /// </summary>
        virtual public GridCustomSegmentEx[] GetSegmentsOfPlaneDirection()
        {
            ReSortGridLines();
            List<GridCustomSegmentEx> segmentXs = new List<GridCustomSegmentEx>();
            foreach (GridCustomSegmentEx segment in GetAllSegments())
            {
                if (segment.IsXAxis)
                {
                    segmentXs.Add(segment);
                }
            }
            segmentXs.Sort(SortSegmentByIndex);
            GridCustomSegmentEx[] retRes = new GridCustomSegmentEx[segmentXs.Count];
            for (int i = 0; i < segmentXs.Count; i++)
            {
                retRes[i] = segmentXs[i];
            }
            return retRes;
        }

        /// <summary>
        /// Counterpart of GetSegmentsOfPlaneDirection; it takes every segment whose IsXAxis is
        /// false, not only those with IsYAxis set.
        /// </summary>
        virtual public GridCustomSegmentEx[] GetSegmentsOfVerticalDirection()
        {
            ReSortGridLines();
            List<GridCustomSegmentEx> segmentYs = new List<GridCustomSegmentEx>();
            foreach (GridCustomSegmentEx segment in GetAllSegments())
            {
                if (!segment.IsXAxis)
                {
                    segmentYs.Add(segment);
                }
            }
            segmentYs.Sort(SortSegmentByIndex);
            GridCustomSegmentEx[] retRes = new GridCustomSegmentEx[segmentYs.Count];
            for (int i = 0; i < segmentYs.Count; i++)
            {
                retRes[i] = segmentYs[i];
            }
            return retRes;
        }
        /// <summary>
        /// Returns true when GetIntersectionPointsOnSegment finds at least one point on the
        /// segment, and false when it finds none.
        /// </summary>
        virtual public bool BeforeSegmentRemoved(GridCustomSegmentEx segmentEx)
        {
            List<Point3d> results = GetIntersectionPointsOnSegment(segmentEx.Segment);
            if (results.Count == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs ValidateSegments and reports only its IsEditable result, so segments with only
        /// extension errors still count as editable.
        /// </summary>
        public bool ValidateSegmentEditable()
        {
            GridValidateResult gvr = ValidateSegments();
            return gvr.IsEditable;
        }
    }
}
