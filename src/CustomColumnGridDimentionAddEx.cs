/*
 * Builds AutoCAD dimension entities between neighbouring segments of a custom column grid and
 * passes each one to JigUtilities.AddDimension. AddAllDimension re-sorts the grid lines and then
 * calls AddDimension for the combined left/right and upper/down types, which recurse into the four
 * single sides. For each side, AddDimension collects the matching plane-direction or
 * vertical-direction segments and orders them by the grid's ascending flags. It then asks
 * AddDimensionBetween for one dimension per neighbouring pair, plus an overall first-to-last
 * dimension when double lines are requested. AddDimensionBetween returns a rotated dimension for
 * parallel straight segments, a three-point angular dimension for two axes segments and a rotated
 * dimension for two arc segments.
 */
namespace Autodesk.Aec.ColumnGridEx
{
    using System;
    using System.Collections.Generic;
    using Autodesk.AutoCAD.DatabaseServices;
    using Autodesk.AutoCAD.Geometry;
    using Autodesk.Aec.DatabaseServices;
    using Autodesk.Aec.Utility;

    using Dimension = Autodesk.AutoCAD.DatabaseServices.Dimension;
    using Entity = Autodesk.AutoCAD.DatabaseServices.Entity;
    using Point2d = Autodesk.AutoCAD.Geometry.Point2d;
    using Database = Autodesk.AutoCAD.DatabaseServices.Database;
    using ObjectId = Autodesk.AutoCAD.DatabaseServices.ObjectId;
    using Editor = Autodesk.AutoCAD.EditorInput.Editor;
    using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;
    using Document = Autodesk.AutoCAD.ApplicationServices.Document;
    using Curve2d = Autodesk.AutoCAD.Geometry.Curve2d;
    using LineSegment2d = Autodesk.AutoCAD.Geometry.LineSegment2d;
    using Line2d = Autodesk.AutoCAD.Geometry.Line2d;
    using CircularArc2d = Autodesk.AutoCAD.Geometry.CircularArc2d;
    using Tolerance = Autodesk.AutoCAD.Geometry.Tolerance;
    using Utilities = Autodesk.Aec.ColumnGridEx.CalculateUtility;
    using GridSegmentUtility = Autodesk.Aec.ColumnGridEx.GridCustomSegmentEx;

    /// <summary>
    /// Add Dimension to all segments in a grid system
    /// </summary>
    public class CustomColumnGridDimentionAddEx
    {
        /// <summary>
        /// Grid whose segments, nodes, layout locations, ECS, normal and rotation drive every
        /// dimension built here; it is set only by the constructor.
        /// </summary>
        private GridCustomColumnEx m_gridEx;

        /// <summary>
        /// create the dimension adder for the given grid
        /// </summary>
        public CustomColumnGridDimentionAddEx(GridCustomColumnEx gridEx)
        {
            m_gridEx = gridEx;
        }

        /// <summary>
        /// add all dimensions
        /// </summary>
        public void AddAllDimension(double offset, bool isDoubleLine)
        {
            // Sorting must come first, because AddDimension pairs segments by their order in the
            // arrays the grid returns.
            Grid.ReSortGridLines();

            // This second offset is added to the caller's offset, so the overall first-to-last
            // dimension sits beyond the row of per-pair dimensions.
            double offset2 = SystemDefaultGridLineSetting.DimDistanceToSecondDim;

            AddDimension(TypeOfExtension.LeftRight, offset, offset2, isDoubleLine);

            AddDimension(TypeOfExtension.UpperDown, offset, offset2, isDoubleLine);
        }

        public GridCustomColumnEx Grid
        {
            get { return m_gridEx; }
        }

        /// <summary>
        /// add dimension based on extension type
        /// </summary>
        public void AddDimension(TypeOfExtension extend, double offset1, double offset2, bool isDoubleLine)
        {
            GridCustomSegmentEx[] planeSegments = Grid.GetSegmentsOfPlaneDirection();
            GridCustomSegmentEx[] verticalSegments = Grid.GetSegmentsOfVerticalDirection();

            // add dimensions to between plane direction segments
            if (extend == TypeOfExtension.Left || extend == TypeOfExtension.Right)
            {
                List<GridCustomSegmentEx> listSegments = new List<GridCustomSegmentEx>();

                foreach (GridCustomSegmentEx seg in planeSegments)
                {
                    if (seg.ExtendTypeMatched(extend))
                    {
                        listSegments.Add(seg);
                    }
                }

                // When Y is not ascending the list is reversed, which flips the pairing order and
                // swaps which segments count as first and last for the overall dimension.
                if (!Grid.IsYDirectionAscending)
                {
                    listSegments.Reverse();
                }

                // With zero or one matching segment there is no pair, so neither per-pair nor
                // overall dimensions are made.
                if (listSegments.Count <= 1)
                {
                    return;
                }

                // One dimension per neighbouring pair at offset1; for example, segments A, B, C
                // and D yield A-B, B-C and C-D.
                for (int i = 0; i < listSegments.Count - 1; ++i)
                {
                    // A failure on one pair is written to the active editor's command line, and
                    // the loop goes on with the next pair.
                    try
                    {
                        GridCustomSegmentEx seg1 = listSegments[i];
                        GridCustomSegmentEx seg2 = listSegments[i + 1];
                        Dimension dim = AddDimensionBetween(seg1, seg2, extend, offset1);
                        if (null != dim)
                        {
                            JigUtilities.AddDimension(dim, false);
                        }
                    }
                    catch (System.Exception ex)
                    {
                        Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage(ex.Message + "\n");
                    }
                }

                // double lines within dimension is treated different from dimension of left right extend type
                if (isDoubleLine)
                {
                    try
                    {
                        // Overall dimension from the first to the last collected segment; with
                        // offset1 = 10 and offset2 = 5 it is placed at 15.
                        Dimension dim = AddDimensionBetween(listSegments[0], listSegments[listSegments.Count - 1], extend, offset1 + offset2);
                        if (null != dim)
                        {
                            JigUtilities.AddDimension(dim, false);
                        }
                    }
                    catch (System.Exception ex)
                    {
                        Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage(ex.Message + "\n");
                    }
                }
            }
            else if (extend == TypeOfExtension.Upper || extend == TypeOfExtension.Down)
            {
                List<GridCustomSegmentEx> listSegments = new List<GridCustomSegmentEx>();

                foreach (GridCustomSegmentEx seg in verticalSegments)
                {
                    if (seg.ExtendTypeMatched(extend))
                    {
                        listSegments.Add(seg);
                    }
                }

                // For a radial grid whose total angle is a full 360 degrees, the first vertical
                // segment is appended again so the last and first entries are also paired and the
                // ring closes. For example, S0, S1, S2 give S0-S1, S1-S2 and S2-S0. This happens
                // before any reversal.
                GridCustomColumnRadialEx gridRadial = Grid as GridCustomColumnRadialEx;
                if (gridRadial != null && EqualityUtility.FuzzyEqualAngles(gridRadial.TotalAngle, AngleConstants.Rad360))
                {
                    listSegments.Add(verticalSegments[0]);
                }

                if (!Grid.IsXDirectionAscending)
                {
                    listSegments.Reverse();
                }

                if (listSegments.Count <= 1)
                {
                    return;
                }

                for (int i = 0; i < listSegments.Count - 1; ++i)
                {
                    try
                    {
                        GridCustomSegmentEx seg1 = listSegments[i];
                        GridCustomSegmentEx seg2 = listSegments[i + 1];
                        Dimension dim = AddDimensionBetween(seg1, seg2, extend, offset1);
                        if (null != dim)
                        {
                            JigUtilities.AddDimension(dim, false);
                        }
                    }
                    catch (System.Exception ex)
                    {
                        Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage(ex.Message + "\n");
                    }
                }

                // double lines within dimension is treated different from dimension of left right extend type
                if (isDoubleLine)
                {
                    // On a full-circle radial grid the list was closed into a ring above, so no
                    // overall first-to-last dimension is made.
                    if (gridRadial != null && EqualityUtility.FuzzyEqualAngles(gridRadial.TotalAngle, AngleConstants.Rad360))
                    {
                        return;
                    }
                    try
                    {
                        Dimension dim = AddDimensionBetween(listSegments[0], listSegments[listSegments.Count - 1], extend, offset1 + offset2);
                        if (null != dim)
                        {
                            JigUtilities.AddDimension(dim, false);
                        }
                    }
                    catch (System.Exception ex)
                    {
                        Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage(ex.Message + "\n");
                    }
                }
            }
            else if (extend == TypeOfExtension.LeftRight)
            {
                // Combined types recurse into each single side with the same offsets: Left then
                // Right, or Upper then Down.
                AddDimension(TypeOfExtension.Left, offset1, offset2, isDoubleLine);
                AddDimension(TypeOfExtension.Right, offset1, offset2, isDoubleLine);
            }
            else if (extend == TypeOfExtension.UpperDown)
            {
                AddDimension(TypeOfExtension.Upper, offset1, offset2, isDoubleLine);
                AddDimension(TypeOfExtension.Down, offset1, offset2, isDoubleLine);
            }
            else
            {
                // Any other type, such as Arc or Axes, is rejected here.
                throw new InvalidOperationException("Extend type not supported.");
            }
        }

        /// <summary>
        /// Returns a new dimension for the caller to add, or null when no branch applies or an
        /// inward angular arc point would not fit. It finds each segment's edge node on the
        /// requested side and the opposite edge node, then searches for nearby nodes. The branch is
        /// chosen by the two segments' extension types.
        /// </summary>
        public Dimension AddDimensionBetween(GridCustomSegmentEx segmentEx1, GridCustomSegmentEx segmentEx2, TypeOfExtension extend, double offset)
        {
            // Together with the next check, both segments must agree on IsXAxis, or
            // InvalidProgramException is thrown.
            if (segmentEx1.IsXAxis && !segmentEx2.IsXAxis)
            {
                throw new InvalidProgramException();
            }

            if (!segmentEx1.IsXAxis && segmentEx2.IsXAxis)
            {
                throw new InvalidProgramException();
            }

            Document document = Application.DocumentManager.MdiActiveDocument;
            Database database = document.Database;
            Editor editor = document.Editor;

            // The edge nodes on the requested side anchor the extension lines. The opposite edge
            // nodes give the outward direction used for offsets.
            GridCustomNode node1 = Grid.GetEdgeNodeInPosition(segmentEx1, extend);
            GridCustomNode node2 = Grid.GetEdgeNodeInPosition(segmentEx2, extend);
            GridCustomNode nodeOpp1 = Grid.GetOppositeEdgeNodeInPosition(segmentEx1, extend);
            GridCustomNode nodeOpp2 = Grid.GetOppositeEdgeNodeInPosition(segmentEx2, extend);

            Point3d node1Location = Grid.Grid.GetLayoutNodeLocation(node1.NodeId);
            Point3d node2Location = Grid.Grid.GetLayoutNodeLocation(node2.NodeId);
            Point3d nodeOpp1Location = Grid.Grid.GetLayoutNodeLocation(nodeOpp1.NodeId);
            Point3d nodeOpp2Location = Grid.Grid.GetLayoutNodeLocation(nodeOpp2.NodeId);

            List<GridCustomNode> listNodesOn1 = Grid.GetNodesOnSegment(segmentEx1.Segment);
            List<GridCustomNode> listNodesOn2 = Grid.GetNodesOnSegment(segmentEx2.Segment);

            List<Point3d> listNodesLocation1 = new List<Point3d>();
            List<Point3d> listNodesLocation2 = new List<Point3d>();

            // Nearest other node on segment 1 to node1. Intersection nodes always qualify, while
            // Start and End nodes qualify only when the segment is a circular arc. If nothing
            // qualifies, node1 itself is used.
            double minDistance1 = double.MaxValue;
            GridCustomNode closestNode1 = null;
            Point3d closestNode1Location = node1Location;

            foreach (var item in listNodesOn1)
            {
                if (item != node1)
                {
                    Point3d pt = Grid.Grid.GetLayoutNodeLocation(item.NodeId);

                    if (segmentEx1.Segment.IsCurveCircularArc2d
                        && (item.NodeLocation == NodeLocationType.Start || item.NodeLocation == NodeLocationType.End)
                        )
                    {
                        if (pt.DistanceTo(node1Location) < minDistance1)
                        {
                            minDistance1 = pt.DistanceTo(node1Location);
                            closestNode1 = item;
                            closestNode1Location = pt;
                        }
                    }

                    if (item.NodeLocation == NodeLocationType.Intersection && pt.DistanceTo(node1Location) < minDistance1)
                    {
                        minDistance1 = pt.DistanceTo(node1Location);
                        closestNode1 = item;
                        closestNode1Location = pt;
                    }

                }
            }

            if (closestNode1 == null)
            {
                closestNode1 = node1;
            }

            // Same nearest-node search for segment 2 around node2.
            double minDistance2 = double.MaxValue;
            GridCustomNode closestNode2 = null;
            Point3d closestNode2Location = node2Location;

            foreach (var item in listNodesOn2)
            {
                if (item != node2)
                {
                    Point3d pt = Grid.Grid.GetLayoutNodeLocation(item.NodeId);

                    if (segmentEx2.Segment.IsCurveCircularArc2d
                        && (item.NodeLocation == NodeLocationType.Start || item.NodeLocation == NodeLocationType.End)
                        )
                    {
                        if (pt.DistanceTo(node2Location) < minDistance2)
                        {
                            minDistance2 = pt.DistanceTo(node2Location);
                            closestNode2 = item;
                            closestNode2Location = pt;
                        }
                    }

                    if (item.NodeLocation == NodeLocationType.Intersection && pt.DistanceTo(node2Location) < minDistance2)
                    {
                        minDistance2 = pt.DistanceTo(node2Location);
                        closestNode2 = item;
                        closestNode2Location = pt;
                    }

                }
            }

            if (closestNode2 == null)
            {
                closestNode2 = node1;
            }


            // handle parallel case

            if (segmentEx1.ExtendType != TypeOfExtension.Arc
              && segmentEx1.ExtendType != TypeOfExtension.Axes
              && segmentEx2.ExtendType != TypeOfExtension.Arc
              && segmentEx2.ExtendType != TypeOfExtension.Axes)
            {
                // Straight branch, taken when neither segment is Arc or Axes. Both curves must be
                // line segments and parallel to each other. An X-axis segment must run along
                // (1,0), and a Y-axis segment along (0,1).
                LineSegment2d seg1 = segmentEx1.Segment.Curve as LineSegment2d;
                LineSegment2d seg2 = segmentEx2.Segment.Curve as LineSegment2d;
                if (null == seg1 || null == seg2)
                {
                    throw new InvalidOperationException("The segment as grid axis is not line segment.");
                }

                if (!seg1.IsParallelTo(seg2))
                {
                    throw new InvalidOperationException("These 2 segments shoule be parallel.");
                }

                if (segmentEx1.IsXAxis)
                {
                    if (!seg1.Direction.IsParallelTo(new Vector2d(1, 0)))
                    {
                        throw new InvalidProgramException();
                    }
                }

                if (segmentEx2.IsXAxis)
                {
                    if (!seg2.Direction.IsParallelTo(new Vector2d(1, 0)))
                    {
                        throw new InvalidProgramException();
                    }
                }

                if (segmentEx1.IsYAxis)
                {
                    if (!seg1.Direction.IsParallelTo(new Vector2d(0, 1)))
                    {
                        throw new InvalidProgramException();
                    }
                }

                if (segmentEx2.IsYAxis)
                {
                    if (!seg2.Direction.IsParallelTo(new Vector2d(0, 1)))
                    {
                        throw new InvalidProgramException();
                    }
                }

                Point2d bottomRectPoint1 = new Point2d(closestNode1Location.X,
                    closestNode1Location.Y);
                Point2d bottomRectPoint2 = new Point2d(closestNode2Location.X,
                    closestNode2Location.Y);
                Line2d bottomRectLine = new Line2d(bottomRectPoint1, bottomRectPoint2);

                // vec1 points from the opposite edge node to the edge node, so once normalised it
                // pushes the dimension line past the dimensioned side. For example, an edge node
                // at (0,10), an opposite node at (0,0) and offset 5 give a dimension line point at
                // (0,15).
                Vector3d vec1 = node1Location - nodeOpp1Location;
                Vector3d vec2 = node2Location - nodeOpp2Location;
                vec1 /= vec1.Length;

                // A copy of the first segment rotated 90 degrees about its start gives the
                // direction across the parallel segments, along which their spacing is measured.
                // It is lifted to z = 0 and moved into world space by the grid ECS.
                LineSegment2d seg2d1 = seg1.Clone() as LineSegment2d;
                seg2d1.RotateBy(Math.PI / 2, seg2d1.StartPoint);
                LineSegment3d seg3d1 =
                    new LineSegment3d(new Point3d(seg2d1.StartPoint.X, seg2d1.StartPoint.Y, 0),
                        new Point3d(seg2d1.EndPoint.X, seg2d1.EndPoint.Y, 0));
                seg3d1.TransformBy(Grid.Grid.Ecs);

                RotatedDimension rotatedDim = new RotatedDimension();
                rotatedDim.SetDatabaseDefaults();
                // Transforming by the grid ECS places the new dimension in the grid's plane before
                // its points are set.
                rotatedDim.TransformBy(Grid.Grid.Ecs);

                // the rotation radian of this rotated Dimension is decided by the grid north direction || angle for dimension line to text

                Vector3d northDirection = new Vector3d(Math.Cos(Grid.Grid.Rotation), -Math.Sin(Grid.Grid.Rotation), 0);
                northDirection = northDirection.TransformBy(Grid.Grid.Ecs);
                rotatedDim.Rotation = northDirection.GetAngleTo(seg3d1.Direction, Grid.Grid.Normal);

                // The extension lines start at the two edge nodes, so the dimension reports their
                // distance projected along Rotation.
                rotatedDim.XLine1Point = node1Location;
                rotatedDim.XLine2Point = node2Location;
                rotatedDim.DimLinePoint = node1Location + vec1 * offset;
                rotatedDim.Normal = Grid.Grid.Normal;

                // The style is applied after the geometry is set, for both this branch and the
                // other two.
                JigUtilities.initializeDimensionStyle(rotatedDim);
                return rotatedDim;
            }

            // handle angular dimension

            if (segmentEx1.ExtendType == TypeOfExtension.Axes
                && segmentEx2.ExtendType == TypeOfExtension.Axes
                )
            {
                // Angular branch for two axes segments. The centre is where their infinite lines
                // meet, or, if no intersection is returned, the midpoint of their start points.
                Point3AngularDimension angularDim = new Point3AngularDimension();
                angularDim.TransformBy(Grid.Grid.Ecs);

                LineSegment2d seg1 = segmentEx1.Segment.Curve as LineSegment2d;
                LineSegment2d seg2 = segmentEx2.Segment.Curve as LineSegment2d;
                if (null == seg1 || null == seg2)
                {
                    throw new InvalidProgramException("The segment as grid axis is not line segment.");
                }

                Point2d[] intersectPoint = seg1.GetLine().IntersectWith(seg2.GetLine());
                Point2d intersect;

                if (null != intersectPoint && intersectPoint.Length > 0)
                {
                    intersect = intersectPoint[0];
                }
                else
                {
                    // Fallback midpoint; for example, starts at (0,0) and (4,2) give (2,1).
                    intersect = new Point2d((seg1.StartPoint.X + seg2.StartPoint.X) / 2.0,
                        (seg1.StartPoint.Y + seg2.StartPoint.Y) / 2.0);
                }


                // The intersection is in grid-local 2D coordinates, so it is lifted to z = 0 and
                // moved by the ECS into world space to match the node locations.
                angularDim.CenterPoint = new Point3d(intersect.X, intersect.Y, 0).TransformBy(Grid.Grid.Ecs);
                angularDim.XLine1Point = node1Location;
                angularDim.XLine2Point = node2Location;

                // The centre-to-node vectors are taken back into local coordinates, so their 2D
                // angles are measured in the grid plane.
                Vector3d fromCenterToPoint1 = node1Location.TransformBy(Grid.Grid.Ecs.Inverse()) -
                                              angularDim.CenterPoint.TransformBy(Grid.Grid.Ecs.Inverse());
                Vector2d fromCenterToPoint12d = new Vector2d(fromCenterToPoint1.X, fromCenterToPoint1.Y);
                Vector3d fromCenterToPoint2 = node2Location.TransformBy(Grid.Grid.Ecs.Inverse()) -
                                              angularDim.CenterPoint.TransformBy(Grid.Grid.Ecs.Inverse());
                Vector2d fromCenterToPoint22d = new Vector2d(fromCenterToPoint2.X, fromCenterToPoint2.Y);
                double ccwRotation = 0;
                // Half the rotation that Utilities.GetCounterClockWiseRotationTo returns from the
                // first vector to the second. Added to the first vector's angle, it gives the
                // direction of the arc point; a returned value of π/2 puts the arc point at the
                // first angle plus π/4.
                ccwRotation = Utilities.GetCounterClockWiseRotationTo(fromCenterToPoint12d, fromCenterToPoint22d) / 2.0;

                Vector2d arcPointUnitVec = new Vector2d(Math.Cos(fromCenterToPoint12d.Angle + ccwRotation),
                    Math.Sin(fromCenterToPoint12d.Angle + ccwRotation));
                Vector3d arcPointUnitVec3d = new Vector3d(arcPointUnitVec.X, arcPointUnitVec.Y, 0).TransformBy(Grid.Grid.Ecs);

                // If the opposite node is nearer the centre than node1, the arc point moves
                // outward to radius + offset. Otherwise it moves inward to radius - offset, but
                // only when radius exceeds offset + 1. For example, radius 10 and offset 5 give 5,
                // while radius 5.5 and offset 5 return null.
                double radius = node1Location.DistanceTo(angularDim.CenterPoint);
                if (nodeOpp1Location.DistanceTo(angularDim.CenterPoint) < node1Location.DistanceTo(angularDim.CenterPoint))
                {
                    angularDim.ArcPoint = angularDim.CenterPoint + arcPointUnitVec3d * (radius + offset);
                }
                else if (radius > offset + 1)
                {
                    angularDim.ArcPoint = angularDim.CenterPoint + arcPointUnitVec3d * (radius - offset);
                }
                else
                {
                    return null;
                }

                angularDim.Normal = Grid.Grid.Normal;

                JigUtilities.initializeDimensionStyle(angularDim);
                return angularDim;
            }

            // handle circular arc dimension
            if (segmentEx1.ExtendType == TypeOfExtension.Arc
                && segmentEx2.ExtendType == TypeOfExtension.Arc
                )
            {
                // Arc branch for two arc segments; both curves must be circular arcs.
                CircularArc2d seg1 = segmentEx1.Segment.Curve as CircularArc2d;
                CircularArc2d seg2 = segmentEx2.Segment.Curve as CircularArc2d;
                if (null == seg1 || null == seg2)
                {
                    throw new InvalidProgramException("The segment as grid axis is not line segment.");
                }

                Vector2d unitVec;
                double mediumAngle;

                // The first arc's middle angle is the average of its start and end angles, negated
                // when the arc is clockwise. For example, a counterclockwise arc from 0 to π/2
                // gives π/4.
                if (seg1.IsClockWise)
                {
                    mediumAngle = -(seg1.StartAngle + seg1.EndAngle) / 2.0;
                }
                else
                {
                    mediumAngle = (seg1.StartAngle + seg1.EndAngle) / 2.0;
                }

                // For a full circle the average is not used. A fixed angle is chosen by direction
                // and by whether node1 is the Start node: clockwise Start gives -π/2, clockwise
                // otherwise π/2, counterclockwise Start π/2 and counterclockwise otherwise 3π/2.
                if (EqualityUtility.FuzzyEqualAngles(seg1.EndAngle - seg1.StartAngle, AngleConstants.Rad360))
                {
                    if (seg1.IsClockWise)
                    {
                        if (node1.NodeLocation == NodeLocationType.Start)
                        {
                            mediumAngle = -Math.PI / 2.0;
                        }
                        else
                        {
                            mediumAngle = Math.PI / 2.0;
                        }
                    }
                    else
                    {
                        if (node1.NodeLocation == NodeLocationType.Start)
                        {
                            mediumAngle = Math.PI / 2.0;
                        }
                        else
                        {
                            mediumAngle = 3.0 * Math.PI / 2.0;
                        }
                    }
                }

                unitVec = new Vector2d(Math.Cos(mediumAngle), Math.Sin(mediumAngle));

                // Point on the first arc at the middle angle, then moved into world space.
                Point2d outsidePoint2d = seg1.Center + unitVec * (seg1.Radius);

                Point3d outsidePoint3d = new Point3d(outsidePoint2d.X, outsidePoint2d.Y, 0).TransformBy(Grid.Grid.Ecs);

                // jigPoint reflects the arc's middle point through node1. Its offset from the
                // nearest point on the node1-node2 line is the unit vector perpendicular to that
                // line, pointing away from the side where the arc's middle point lies; the
                // dimension line is pushed along it.
                Vector3d outSideToPoint1 = node1Location - outsidePoint3d;
                Line3d dimensionLine = new Line3d(node1Location, node2Location);
                Point3d jigPoint = node1Location + outSideToPoint1;
                Point3d closestPoint = dimensionLine.GetClosestPointTo(jigPoint).Point;
                Vector3d closestOutSideVec = jigPoint - closestPoint;

                closestOutSideVec /= closestOutSideVec.Length;

                RotatedDimension rotatedDim = new RotatedDimension();
                rotatedDim.TransformBy(Grid.Grid.Ecs);


                // Rotation is measured from the north vector to the node2-to-node1 vector, so the
                // dimension measures the straight distance between the two edge nodes.
                var vectorDimension = node1Location - node2Location;
                Vector3d northDirection = new Vector3d(Math.Cos(Grid.Grid.Rotation), -Math.Sin(Grid.Grid.Rotation), 0);
                northDirection = northDirection.TransformBy(Grid.Grid.Ecs);
                rotatedDim.Rotation = northDirection.GetAngleTo(vectorDimension, Grid.Grid.Normal);

                rotatedDim.DimLinePoint = node1Location + closestOutSideVec * offset;
                rotatedDim.XLine1Point = node1Location;
                rotatedDim.XLine2Point = node2Location;
                rotatedDim.Normal = Grid.Grid.Normal;

                JigUtilities.initializeDimensionStyle(rotatedDim);
                return rotatedDim;

            }

            // Reached only when the two segments mix types, for example one Arc with one Axes, or
            // either of them with a straight segment.
            return null;
        }
    }
}
