/*
 * Holds a rectangular column grid as four side entries, each a list of count-and-distance pairs,
 * and turns them into drawable lines. The entries are filled from a stored ColumnGrid or from a
 * custom rectangle grid. For the custom grid, its segments are walked in sorted order and each gap
 * from the previous line on the same side is recorded. GenerateGridLines then adds those gaps up
 * into positions and sets each editable line's endpoints. A line spans the whole rectangle or
 * stops short depending on whether the facing side has lines and whether it sits on an outer edge.
 * The getters read the lines back, drop duplicated ones, and sort or fit them for labels and
 * preview.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.ConfigureData;
using Autodesk.Aec.DatabaseServices;
using Autodesk.Aec.Utility;
using Autodesk.Aec.Structural.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;
using Line = Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.ConfigureData.Line;

namespace Autodesk.Aec.ColumnGridEx
{
    /// <summary>
    /// Base for rectangular grid configurations. Subclasses can move the zero-point marker by
    /// overriding getOriginPoint and can replace markEditingFlag.
    /// </summary>
    public abstract class GridConfigurationRectangle : GridConfiguration
    {
        //Store the Retangle Info
        List<GridConfigureInfoRectangle> m_retGridLineInfo = new List<GridConfigureInfoRectangle>();
        /// <summary>
        /// Returns the list object itself, so callers share the four side entries and can change
        /// them. Code in this class indexes the list from 0 to 3 and loops four times, so the count
        /// has to stay at four or those accesses go out of range.
        /// </summary>
        internal List<GridConfigureInfoRectangle> RetGridLineInfo
        {
            get { return m_retGridLineInfo; }
        }

        #region constructor

        //construtor the 4 kinds of distane info
        public GridConfigurationRectangle()
        {
            //Each one is a TypeOfConfigure with BigGridLine, MinorGridLine and Label
            for (int i = 0; i < 4; i++)
            {
                // Each slot's position becomes its ConfigureType a few lines down. That is what
                // lets later code find a side by casting its TypeOfConfigure to an index.
                m_retGridLineInfo.Add(new GridConfigureInfoRectangle());
                //Initize RetGridLineInfo
                m_retGridLineInfo[i] = new GridConfigureInfoRectangle();
                m_retGridLineInfo[i].ConfigureType = (GridConfigureInfoRectangle.TypeOfConfigure)i;
                // Subscribed once per side entry, so a Change raised by any of the four sides
                // reaches Config_Change on this instance.
                m_retGridLineInfo[i].Change += new GridConfigureInfo.ConfigureChangeHandle(Config_Change);
            }
            // Label setting changes raised by CustomSetting are routed to
            // CustomSetting_LabelSettingChange, one subscription per instance.
            CustomSetting.CustomSettingChange += new CustomConfigure.OnLabelSettingChange(CustomSetting_LabelSettingChange);
        }

        #endregion

        #region Override: members
        /// <summary>
        /// Collects drawable lines from the four sides in list order. Each non-duplicated grid line
        /// is followed by the leaf and circle lines of each of its labels that is non-null and
        /// Valid. A single zero-point marker is added last, and only when something was collected,
        /// so an empty configuration yields an empty list with no marker.
        /// </summary>
        internal override List<Line> GetAllLines()
        {
            List<Line> lines = new List<Line>();

            foreach(GridConfigureInfoRectangle rectangleInfo in RetGridLineInfo)
            {
                Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.
                    ConfigureData.Line[] tempLines = rectangleInfo.GetAllGridLines();
                foreach (Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.
                    ConfigureData.Line line in tempLines)
                {
                    // Duplicated lines include the Down and Right copies that GenerateGridLines
                    // flags when they coincide with a line of the facing side. Skipping them draws
                    // each such position once.
                    if (!line.ExtendAttributes.IsDuplicated)
                    {
                        lines.Add(line);
                        //Label one
                        if (
                            line.ExtendAttributes.LeftTopLabel != null &&
                            line.ExtendAttributes.LeftTopLabel.Valid
                            )
                        {
                            // A label contributes its leaf line before its circle line. Both go
                            // right after their grid line.
                            lines.Add(line.ExtendAttributes.LeftTopLabel.LeafLine);
                            lines.Add(line.ExtendAttributes.LeftTopLabel.CircleLine);
                        }
                        //Label two
                        if (
                                line.ExtendAttributes.RightBottomLabel != null &&
                                line.ExtendAttributes.RightBottomLabel.Valid
                            )
                        {
                            lines.Add(line.ExtendAttributes.RightBottomLabel.LeafLine);
                            lines.Add(line.ExtendAttributes.RightBottomLabel.CircleLine);
                        }
                    }
                }
            }

            // add zero point
            if (lines.Count > 0)
            {
                // The marker sits at getOriginPoint, which is (0, 0) unless a subclass overrides
                // it.
                lines.Add(generateZeroPointLine(getOriginPoint()));
            }

            return lines;
        }

        /// <summary>
        /// Narrows GetAllLines to entries typed GridLine that are not duplicated. The OPointDrawing
        /// zero marker, and any label line not typed GridLine, are therefore left out of what is
        /// generated.
        /// </summary>
        internal override List<Line>  GetAllLinesToGenerate()
        {
            List<Line> lines = GetAllLines();
            List<Line> linesToGenerate = new List<Line>();
          
            foreach (Line line in lines)
            {
                // The duplicate test applies to every collected entry, not only the grid lines
                // GetAllLines already screened.
                if (line.Type == Line.LineType.GridLine && !line.ExtendAttributes.IsDuplicated)
                {
                    linesToGenerate.Add(line);
                }
            }

            return linesToGenerate;
        }

        /// <summary>
        /// Builds preview lines from what copyLines returns for GetAllLines and removes duplicated
        /// ones. It then applies ReverseYForReview and AutoSizeToRect against the rectangle
        /// GetViewRect derives from viewRectangle and offset.
        /// </summary>
        internal override List<Line> GetAllLinesForPreview(RectangleF viewRectangle, int offset)
        {
            List<Line> lines = new List<Line>();
            foreach (Line line in CalculateUtility.copyLines(GetAllLines()))
            {
                // This test also sees label and marker lines, because GetAllLines only screened
                // the grid lines themselves.
                if (!line.ExtendAttributes.IsDuplicated)
                {
                    lines.Add(line);
                }
            }

            RectangleF rect = CalculateUtility.GetViewRect(viewRectangle, offset);
            CalculateUtility.ReverseYForReview(lines);
            // Runs after ReverseYForReview, so the fit to rect works on the already reversed
            // coordinates.
            CalculateUtility.AutoSizeToRect(lines, rect);
            return lines;
        }

        /// <summary>
        /// Returns a new list holding the four side entries in index order. Adding to or removing
        /// from it leaves RetGridLineInfo's membership unchanged.
        /// </summary>
        internal override List<GridConfigureInfo> GetAllConfigureInfo()
        {
            List<GridConfigureInfo> retGridLineInfo = new List<GridConfigureInfo>();
            foreach (GridConfigureInfo info in RetGridLineInfo)
            {
                retGridLineInfo.Add(info);
            }
            return retGridLineInfo;
        }

        /// <summary>
        /// Loads the sides from a stored grid according to its GridType. Custom grids go through
        /// the GridCustomColumnEx overload. 3D and Invalid grids raise an assertion and return
        /// false, and any other unlisted type returns false.
        /// </summary>
        internal override bool GetConfigurationFromGrid(Autodesk.Aec.Structural.DatabaseServices.ColumnGrid grid)
        {
            GridType gridType = grid.GridType;
            switch(gridType)
            {
                case GridType.Custom:
                    return this.GetConfigurationFromGrid(GridCustomColumnEx.CreateFrom(grid));
                case GridType.D3:
                    AecColumnGridExUtilities.AecAssert("3D grid not supported");                    
                    return false;
                case GridType.Invalid:
                    AecColumnGridExUtilities.AecAssert("Grid type in-consistent");                   
                    return false;
                case GridType.RectangularGrid:
                    // Clear runs and both extension settings are set to zero before any distances
                    // are added. GenerateGridLines later reads these settings as lineExtend and
                    // edgeExtend.
                    Clear();
                    CustomSetting.GridEndExtension = 0;
                    CustomSetting.GridLineExtension = 0;
                    NumberDistanceList numDistList;

                    // U parameters fill index 0. The first pair is always count 1 with distance 0,
                    // whatever U[0] holds, and later gaps are measured starting from U[0].
                    // Example: U = 0, 5, 10, 15, 20, 26 gives (1,0), then (1,5) growing to (4,5)
                    // as the gap 5 repeats, then (1,6).
                    if (grid.BaseGrid.UParameters.Count > 0)
                    {
                        //The X Axis
                        numDistList = RetGridLineInfo[0].NumberDistances;

                        //Check for First
                        double prevDist = grid.BaseGrid.UParameters[0];
                        numDistList.Add(new NumberDistanceList.NumberDistancePair(1, 0, true));

                        for (int i = 1; i < grid.BaseGrid.UParameters.Count; i++)
                        {
                            double dist = grid.BaseGrid.UParameters[i];
                            // A parameter equal to zero is skipped without moving prevDist, so the
                            // next gap is measured from the last parameter used.
                            if (dist != 0)
                            {
                                double iDist = dist - prevDist;
                                prevDist = dist;
                                // Exact double equality: gaps that differ only by rounding start a
                                // new pair instead of extending the current run.
                                if (iDist == numDistList[numDistList.Count - 1].Distance)
                                {
                                    numDistList[numDistList.Count - 1].Number++;
                                }
                                else
                                {
                                    numDistList.Add(new NumberDistanceList.NumberDistancePair(1, iDist, true));
                                }
                            }
                        }
                    }


                    //Setting Left at Y Axis
                    if (grid.BaseGrid.VParameters.Count > 0)
                    {
                        // V parameters fill index 2 by the same rules as the U parameters above.
                        numDistList = RetGridLineInfo[2].NumberDistances;

                        //Check for First
                        double prevDist = grid.BaseGrid.VParameters[0];
                        numDistList.Add(new NumberDistanceList.NumberDistancePair(1, 0, true));

                        for (int i = 1; i < grid.BaseGrid.VParameters.Count; i++)
                        {
                            double dist = grid.BaseGrid.VParameters[i];
                            if (dist != 0)
                            {
                                double iDist = dist - prevDist;
                                prevDist = dist;
                                if (iDist == numDistList[numDistList.Count - 1].Distance)
                                {
                                    numDistList[numDistList.Count - 1].Number++;
                                }
                                else
                                {
                                    numDistList.Add(new NumberDistanceList.NumberDistancePair(1, iDist, true));
                                }
                            }
                        }
                    }

                    // Returns true even when both parameter lists were empty and nothing was
                    // added.
                    return true;
                default :
                    return false;
            }
        }

        /// <summary>
        /// Rebuilds the four sides from a custom rectangle grid. SuspendMessage here is matched by
        /// RestoreMessage on both return paths. Any grid that is not a GridCustomColumnRectangleEx
        /// returns false before settings are copied or sides cleared, leaving the configuration
        /// untouched.
        /// </summary>
        internal override bool GetConfigurationFromGrid(GridCustomColumnEx gridEx)
        {
            SuspendMessage();
            if (!(gridEx is GridCustomColumnRectangleEx))
            {
                RestoreMessage();
                return false;
            }

            CustomSetting.CopyFrom(gridEx.GetCustomSettings());
            // The result of ValidateSegments is stored in GridValidness, but loading continues
            // whatever it returns.
            GridValidness = gridEx.ValidateSegments();
            //排序线，好的间距划线结果需要线的位置 从小到大，排好序，即使用户输入不按大小顺序
            gridEx.ReSortGridLines();
            //获取主要是矩形的四个边线
            List<GridCustomSegmentEx> yDirSegments = new List<GridCustomSegmentEx>();
            // These segments are read by their start Y. The list is reversed when
            // IsYDirectionAscending is false. The walk below takes segments in list order and
            // subtracts the previous Y on the same side, so this order decides the sign of every
            // distance.
            yDirSegments.AddRange(gridEx.GetSegmentsOfPlaneDirection());
            if (!gridEx.IsYDirectionAscending)
            {
                yDirSegments.Reverse();
            }

            double y1 = 0, y2 = 0;
            bool hasLeft = false, hasRight = false, hasLR = false;
            // First pass only records which extension kinds occur. The second pass needs hasLeft
            // and hasRight before it meets any LeftRight segment, because they decide whether that
            // segment is also entered on the Right side.
            foreach (GridCustomSegmentEx curveSeg in yDirSegments)
            {
                if (curveSeg.ExtendType == TypeOfExtension.Left)
                {
                    hasLeft = true;
                }
                if (curveSeg.ExtendType == TypeOfExtension.Right)
                {
                    hasRight = true;
                }
                if (curveSeg.ExtendType == TypeOfExtension.LeftRight)
                {
                    hasLR = true;
                }
            }

            //每个轴用于存X这个轴上线的分布,对每个轴分别处理
            for (int i = 0; i < 4; i++)
                RetGridLineInfo[i].Clear();
            // y1 tracks the last Y placed on the Left side and y2 the last on the Right side. Both
            // start at 0, so the first distance on each side equals that segment's Y.
            y1 = y2 = 0;
            // prev1 is the segment just before the current one in the walk, whichever side it went
            // to. It is handed to addNewSegmentIntoConfigure with each new pair.
            GridCustomSegmentEx prev1 = null;

            //水平弧线类型，左边一根竖线表示左边轴所在线段，右边一根竖线表示右边轴所在线段
            foreach (GridCustomSegmentEx curveSeg in yDirSegments)
            {
                NumberDistanceList.NumberDistancePair np = null;
                // Each curve must be a LineSegment2d. Any other curve leaves line null, and the
                // StartPoint read below throws.
                LineSegment2d line = curveSeg.Segment.Curve as LineSegment2d;
                //相邻的两个轴的位置坐标之差
                double d1 = line.StartPoint.Y - y1;
                //for right
                double d2 = line.StartPoint.Y - y2;

                // d1 and d2 are taken before y1 or y2 move, so each is the gap from that side's
                // previous line. Left and Right segments feed only their own side. Segments of any
                // other ExtendType add nothing but still become prev1.
                if (curveSeg.ExtendType == TypeOfExtension.Left)
                {
                    y1 = line.StartPoint.Y;
                    np = new NumberDistanceList.NumberDistancePair(1, d1, curveSeg.IsMainSegment);
                    addNewSegmentIntoConfigure(np, RetGridLineInfo[(int)GridConfigureInfoRectangle.
                        TypeOfConfigure.Left], curveSeg, prev1);
                }
                else if (curveSeg.ExtendType == TypeOfExtension.Right)
                {
                    y2 = line.StartPoint.Y;
                    np = new NumberDistanceList.NumberDistancePair(1, d2, curveSeg.IsMainSegment);
                    addNewSegmentIntoConfigure(np, RetGridLineInfo[(int)GridConfigureInfoRectangle.
                        TypeOfConfigure.Right], curveSeg, prev1);
                }
                else if (curveSeg.ExtendType == TypeOfExtension.LeftRight)
                {
                    // A LeftRight segment always feeds the Left side, and feeds the Right side too
                    // (with the extra true argument) only when one-sided segments exist. Example
                    // with a Left segment present: LeftRight at 0, Left at 4, LeftRight at 10
                    // passes Left distances 0, 4, 6 and Right distances 0, 10, since the last d2
                    // is measured from y2 = 0.
                    if (hasLR)
                    {
                        if (hasLeft || hasRight)
                        {
                            y2 = line.StartPoint.Y;
                            np = new NumberDistanceList.NumberDistancePair(1, d2, curveSeg.IsMainSegment);
                            addNewSegmentIntoConfigure(np, RetGridLineInfo[(int)GridConfigureInfoRectangle.
                                TypeOfConfigure.Right], curveSeg, prev1, true);
                        }
                        y1 = line.StartPoint.Y;
                        np = new NumberDistanceList.NumberDistancePair(1, d1, curveSeg.IsMainSegment);
                        addNewSegmentIntoConfigure(np, RetGridLineInfo[(int)GridConfigureInfoRectangle.
                        TypeOfConfigure.Left], curveSeg, prev1);
                    }
                }
                prev1 = curveSeg;
            }

            //垂直弧线类型，下边一根水平表示下边轴所在线段，上边一根水平线段表示上边轴所在线段
            List<GridCustomSegmentEx> xDirSegments = new List<GridCustomSegmentEx>();
            // Vertical-direction segments are handled the same way by start X, reversed when
            // IsXDirectionAscending is false. Upper and Down feed their own sides, with x1
            // tracking Upper and x2 tracking Down. UpperDown always feeds Upper, and feeds Down
            // with the extra true argument only when one-sided segments exist.
            xDirSegments.AddRange(gridEx.GetSegmentsOfVerticalDirection());
            if (!gridEx.IsXDirectionAscending)
            {
                xDirSegments.Reverse();
            }
            double x1 = 0, x2 = 0;
            bool hasUpper = false, hasDown = false, hasUD = false;

            foreach (GridCustomSegmentEx curveSeg in xDirSegments)
            {
                if (curveSeg.ExtendType == TypeOfExtension.Upper)
                {
                    hasUpper = true;
                }
                if (curveSeg.ExtendType == TypeOfExtension.Down)
                {
                    hasDown = true;
                }
                if (curveSeg.ExtendType == TypeOfExtension.UpperDown)
                {
                    hasUD = true;
                }
            }

            x1 = x2 = 0;
            GridCustomSegmentEx prev2 = null;

            foreach (GridCustomSegmentEx curveSeg in xDirSegments)
            {
                NumberDistanceList.NumberDistancePair np = null;
                LineSegment2d line = curveSeg.Segment.Curve as LineSegment2d;
                double d1 = line.StartPoint.X - x1;
                double d2 = line.StartPoint.X - x2;

                if (curveSeg.ExtendType == TypeOfExtension.Upper)
                {
                    x1 = line.StartPoint.X;
                    np = new NumberDistanceList.NumberDistancePair(1, d1, curveSeg.IsMainSegment);
                    addNewSegmentIntoConfigure(np, RetGridLineInfo[(int)GridConfigureInfoRectangle.
                        TypeOfConfigure.Upper], curveSeg, prev2);
                }
                else if (curveSeg.ExtendType == TypeOfExtension.Down)
                {
                    x2 = line.StartPoint.X;
                    np = new NumberDistanceList.NumberDistancePair(1, d2, curveSeg.IsMainSegment);
                    addNewSegmentIntoConfigure(np, RetGridLineInfo[(int)GridConfigureInfoRectangle.
                        TypeOfConfigure.Down], curveSeg, prev2);
                }
                else if (curveSeg.ExtendType == TypeOfExtension.UpperDown)
                {
                    if (hasUD)
                    {
                        if (hasUpper || hasDown)
                        {
                            x2 = line.StartPoint.X;
                            np = new NumberDistanceList.NumberDistancePair(1, d2, curveSeg.IsMainSegment);
                            addNewSegmentIntoConfigure(np, RetGridLineInfo[(int)GridConfigureInfoRectangle.
                                TypeOfConfigure.Down], curveSeg, prev2, true);
                        }
                        x1 = line.StartPoint.X;
                        np = new NumberDistanceList.NumberDistancePair(1, d1, curveSeg.IsMainSegment);
                        addNewSegmentIntoConfigure(np, RetGridLineInfo[(int)GridConfigureInfoRectangle.
                            TypeOfConfigure.Upper], curveSeg, prev2);
                    }
                }
                prev2 = curveSeg;
            }

            // Messages come back on only after all four sides have been rebuilt.
            RestoreMessage();
            return true;
        }

        /// <summary>
        /// Passes false for includeDuplicated.
        /// </summary>
        internal override Line[] GetGridLinesOfXDirection()
        {
            return GetGridLinesOfXDirection(false);
        }

        /// <summary>
        /// Merges the Left and Right lines and orders them with compareLine. The result is reversed
        /// when YLabelSortKind is Negitive. compareLine throws when two lines differ in
        /// IsYDirection, so all merged lines must share that flag.
        /// </summary>
        internal Line[] GetGridLinesOfXDirection(bool includeDuplicated)
        {
            List<Line> lines = new List<Line>();
            lines.AddRange(RetGridLineInfo[(int)GridConfigureInfoRectangle.TypeOfConfigure.Left].
                GetAllGridLines(includeDuplicated));
            lines.AddRange(RetGridLineInfo[(int)GridConfigureInfoRectangle.TypeOfConfigure.Right].
                GetAllGridLines(includeDuplicated));
            // Sort
            lines.Sort(compareLine);

            // Check if need reverse
            if (CustomSetting.YLabelSortKind == SortStyle.Negitive)
            {
                lines.Reverse();
            }

            return lines.ToArray();
        }

        internal override Line[] GetGridLinesOfYDirection()
        {
            return GetGridLinesOfYDirection(false);
        }

        /// <summary>
        /// Same as the X form, but over the Upper and Down lines and reversed by XLabelSortKind.
        /// </summary>
        internal Line[] GetGridLinesOfYDirection(bool includeDuplicated)
        {
            List<Line> lines = new List<Line>();
            lines.AddRange(RetGridLineInfo[(int)GridConfigureInfoRectangle.TypeOfConfigure.Upper].
                GetAllGridLines(includeDuplicated));
            lines.AddRange(RetGridLineInfo[(int)GridConfigureInfoRectangle.TypeOfConfigure.Down].
                GetAllGridLines(includeDuplicated));
            // Sort
            lines.Sort(compareLine);

            // Check if need reverse
            if (CustomSetting.XLabelSortKind == SortStyle.Negitive)
            {
                lines.Reverse();
            }

            return lines.ToArray();
        }

        /// <summary>
        /// Finds the span covered by each pair of facing sides: the x outputs come from Left and
        /// Right, the y outputs from Upper and Down. Start is the smaller First of the two sides,
        /// or the First of whichever side is non-empty. Gross is the larger End minus that start.
        /// Example: Left First 0, End 20 and Right First 5, End 26 give start 0 and gross 26.
        /// </summary>
        internal void getRectangularEdgeInfo(out double xLinesStart, out double xLinesGross,
            out double yLinesStart, out double yLinesGross)
        {
            // When both sides are empty, the Right side's First and End are used here, and the
            // Down side's for the y outputs.
            if (RetGridLineInfo[(int)GridConfigureInfoRectangle.TypeOfConfigure.Left].
                NumberDistances.Count == 0)
            {
                xLinesStart = RetGridLineInfo[(int)GridConfigureInfoRectangle.TypeOfConfigure.Right].
                NumberDistances.First;
            }
            else if (RetGridLineInfo[(int)GridConfigureInfoRectangle.TypeOfConfigure.Right].
                NumberDistances.Count == 0)
            {
                xLinesStart = RetGridLineInfo[(int)GridConfigureInfoRectangle.TypeOfConfigure.Left].
                NumberDistances.First;
            }
            else if (RetGridLineInfo[(int)GridConfigureInfoRectangle.TypeOfConfigure.Left].
                NumberDistances.First < RetGridLineInfo[(int)GridConfigureInfoRectangle.TypeOfConfigure.Right].
                NumberDistances.First)
            {
                xLinesStart = RetGridLineInfo[(int)GridConfigureInfoRectangle.TypeOfConfigure.Left].
                NumberDistances.First;
            }
            else
            {
                xLinesStart = RetGridLineInfo[(int)GridConfigureInfoRectangle.TypeOfConfigure.Right].
                NumberDistances.First;
            }

            if (RetGridLineInfo[(int)GridConfigureInfoRectangle.TypeOfConfigure.Upper].
                NumberDistances.Count == 0)
            {
                yLinesStart = RetGridLineInfo[(int)GridConfigureInfoRectangle.TypeOfConfigure.Down].
                NumberDistances.First;
            }
            else if(RetGridLineInfo[(int)GridConfigureInfoRectangle.TypeOfConfigure.Down].
                NumberDistances.Count == 0)
            {
                yLinesStart = RetGridLineInfo[(int)GridConfigureInfoRectangle.TypeOfConfigure.Upper].
                NumberDistances.First;
            }
            
            else if (RetGridLineInfo[(int)GridConfigureInfoRectangle.TypeOfConfigure.Upper].
                NumberDistances.First < RetGridLineInfo[(int)GridConfigureInfoRectangle.TypeOfConfigure.Down].
                NumberDistances.First)
            {
                yLinesStart = RetGridLineInfo[(int)GridConfigureInfoRectangle.TypeOfConfigure.Upper].
                NumberDistances.First;
            }
            else
            {
                yLinesStart = RetGridLineInfo[(int)GridConfigureInfoRectangle.TypeOfConfigure.Down].
                NumberDistances.First;
            }

            if (RetGridLineInfo[(int)GridConfigureInfoRectangle.TypeOfConfigure.Left].
                NumberDistances.Count == 0)
            {
                xLinesGross = RetGridLineInfo[(int)GridConfigureInfoRectangle.TypeOfConfigure.Right].
                NumberDistances.End - xLinesStart;
            }
            else if (RetGridLineInfo[(int)GridConfigureInfoRectangle.TypeOfConfigure.Right].
                NumberDistances.Count == 0)
            {
                xLinesGross = RetGridLineInfo[(int)GridConfigureInfoRectangle.TypeOfConfigure.Left].
                NumberDistances.End - xLinesStart;
            }
            else if (RetGridLineInfo[(int)GridConfigureInfoRectangle.TypeOfConfigure.Left].
                NumberDistances.End > RetGridLineInfo[(int)GridConfigureInfoRectangle.TypeOfConfigure.Right].
                NumberDistances.End)
            {
                xLinesGross = RetGridLineInfo[(int)GridConfigureInfoRectangle.TypeOfConfigure.Left].
                NumberDistances.End - xLinesStart;
            }
            else
            {
                xLinesGross = RetGridLineInfo[(int)GridConfigureInfoRectangle.TypeOfConfigure.Right].
                NumberDistances.End - xLinesStart;
            }

            if (RetGridLineInfo[(int)GridConfigureInfoRectangle.TypeOfConfigure.Upper].
                NumberDistances.Count == 0)
            {
                yLinesGross = RetGridLineInfo[(int)GridConfigureInfoRectangle.TypeOfConfigure.Down].
                NumberDistances.End - yLinesStart;
            }
            else if (RetGridLineInfo[(int)GridConfigureInfoRectangle.TypeOfConfigure.Down].
                NumberDistances.Count == 0)
            {
                yLinesGross = RetGridLineInfo[(int)GridConfigureInfoRectangle.TypeOfConfigure.Upper].
                NumberDistances.End - yLinesStart;
            }
            else if (RetGridLineInfo[(int)GridConfigureInfoRectangle.TypeOfConfigure.Upper].
                NumberDistances.End > RetGridLineInfo[(int)GridConfigureInfoRectangle.TypeOfConfigure.Down].
                NumberDistances.End)
            {
                yLinesGross = RetGridLineInfo[(int)GridConfigureInfoRectangle.TypeOfConfigure.Upper].
                NumberDistances.End - yLinesStart;
            }
            else
            {
                yLinesGross = RetGridLineInfo[(int)GridConfigureInfoRectangle.TypeOfConfigure.Down].
                NumberDistances.End - yLinesStart;
            }
        }

        /// <summary>
        /// Turns each side's pairs into positions by a running sum of distances, then sets the
        /// endpoints and extension flags of every editable line. GetConfigurationFromGrid must have
        /// filled the sides first.
        /// </summary>
        internal override void GenerateGridLines()
        {
            double lineExtend = CustomSetting.GridLineExtension;
            double edgeExtend = CustomSetting.GridEndExtension;

            //记录大轴线的信息的三个变量
            double xLinesStart = 0, yLinesStart = 0;
            double xLinesGross = 0, yLinesGross = 0;
            // The outputs are passed crosswise. yLinesStart and yLinesGross here come from Left
            // and Right, and xLinesStart and xLinesGross from Upper and Down. Upper and Down lines
            // therefore become vertical at X equal to their position, and Left and Right lines
            // horizontal at Y equal to theirs.
            getRectangularEdgeInfo(out yLinesStart, out yLinesGross, out xLinesStart,
                out xLinesGross);

            //记录下四个特征信息
            bool hasR1 = (RetGridLineInfo[0].NumberDistances.Count > 0);
            // The four slots are read by fixed index. The Upper branch tests index 1, Down tests
            // 0, Left tests 3 and Right tests 2, both for whether that slot has pairs and for
            // coinciding positions.
            bool hasR2 = (RetGridLineInfo[1].NumberDistances.Count > 0);
            bool hasR3 = (RetGridLineInfo[2].NumberDistances.Count > 0);
            bool hasR4 = (RetGridLineInfo[3].NumberDistances.Count > 0);
            List<double> r1Dis = CalculateUtility.getDistances(RetGridLineInfo[0].NumberDistances);
            List<double> r2Dis = CalculateUtility.getDistances(RetGridLineInfo[1].NumberDistances);
            List<double> r3Dis = CalculateUtility.getDistances(RetGridLineInfo[2].NumberDistances);
            List<double> r4Dis = CalculateUtility.getDistances(RetGridLineInfo[3].NumberDistances);

            //计算各轴线的大小
            //分别处理每个轴线的信息
            for (int i = 0; i < RetGridLineInfo.Count; i++)
            {
                //处理第一个轴
                //上面一个，下面一个是垂直的轴线
                GridConfigureInfoRectangle sideInfo = RetGridLineInfo[i];
                // x restarts at 0 for each side and grows by the pair's Distance once per line.
                // Pairs (1,0), (4,5), (1,6) place lines at 0, 5, 10, 15, 20, 26.
                double x = 0;
                for (int j = 0; j < sideInfo.NumberDistances.Count; j++)
                {
                    NumberDistanceList.NumberDistancePair np = sideInfo.NumberDistances[j];
                    for (int k = 0; k < np.Number; k++)
                    {
                        x += np.Distance;
                        // Extensions are looked up per pair. By their use below, gridLineExtendI1
                        // reaches past the start point, gridLineExtendI2 past the end point, and
                        // gridEndExtendI pulls a shortened end that far inside the rectangle.
                        double gridEndExtendI = getGridEndExtension(np, edgeExtend);
                        double gridLineExtendI1 = getGridLineExtension(np, true, lineExtend);
                        double gridLineExtendI2 = getGridLineExtension(np, false, lineExtend);
                        DPoint pt1 = new DPoint();
                        DPoint pt2 = new DPoint();
                        // np.GridLines must hold at least np.Number lines. The k-th one receives
                        // this position.
                        Line line = np.GridLines[k];
                        // Lines that are not IsEditable keep their endpoints and flags unchanged.
                        if (line.ExtendAttributes.IsEditable)
                        {
                            // An Upper line always reaches past the far Y edge. Its near end is
                            // extended as UpperDown when index 1 has no pairs, when the line lies
                            // on either X edge, or when it fuzzily matches one of index 1's
                            // distances. Otherwise it stops inside, and Upper never changes
                            // IsDuplicated.
                            if (sideInfo.ConfigureType == GridConfigureInfoRectangle.TypeOfConfigure.Upper)
                            {
                                line.ExtendAttributes.ExtendType = TypeOfExtension.Upper;
                                // The edge tests use exact equality, while the coincidence check
                                // below is fuzzy.
                                if (!hasR2 || x == xLinesStart || x == xLinesStart + xLinesGross)
                                {
                                    pt1 = new DPoint(x, yLinesStart - gridLineExtendI1);
                                    line.ExtendAttributes.ExtendType = TypeOfExtension.UpperDown;
                                }
                                else
                                {
                                    pt1 = new DPoint(x, yLinesStart + gridEndExtendI);
                                }
                                pt2 = new DPoint(x, yLinesStart + yLinesGross + gridLineExtendI2);
                                //check if duplicated
                                foreach (double y in r2Dis)
                                {
                                    if (EqualityUtility.FuzzyEqualDistances(y, x))
                                    {
                                        pt1 = new DPoint(x, yLinesStart - gridLineExtendI1);
                                        line.ExtendAttributes.ExtendType = TypeOfExtension.UpperDown;
                                    }
                                }
                            }
                            else if (sideInfo.ConfigureType == GridConfigureInfoRectangle.TypeOfConfigure.Down)
                            {
                                // Down mirrors Upper from the other end. It also sets IsDuplicated
                                // when its position matches one of index 0's distances and clears
                                // it otherwise, so of two coinciding vertical lines the Down one
                                // is the copy GetAllLines skips.
                                line.ExtendAttributes.ExtendType = TypeOfExtension.Down;
                                pt1 = new DPoint(x, yLinesStart - gridLineExtendI1);
                                if (!hasR1 || x == xLinesStart || x == xLinesStart + xLinesGross)
                                {
                                    pt2 = new DPoint(x, yLinesStart + yLinesGross + gridLineExtendI2);
                                    line.ExtendAttributes.ExtendType = TypeOfExtension.UpperDown;
                                }
                                else
                                {
                                    pt2 = new DPoint(x, yLinesStart + yLinesGross - gridEndExtendI);
                                }

                                //check if duplicated
                                bool isDup = false;
                                foreach (double y in r1Dis)
                                {
                                    if (EqualityUtility.FuzzyEqualDistances(y, x))
                                    {
                                        pt2 = new DPoint(x, yLinesStart + yLinesGross + gridLineExtendI2);
                                        line.ExtendAttributes.ExtendType = TypeOfExtension.UpperDown;
                                        line.ExtendAttributes.IsDuplicated = true;
                                        isDup = true;
                                    }
                                }
                                if (!isDup)
                                {
                                    line.ExtendAttributes.IsDuplicated = false;
                                }
                            }
                            else if (sideInfo.ConfigureType == GridConfigureInfoRectangle.TypeOfConfigure.Left)
                            {
                                // Left lines always reach past the left edge. Their right end runs
                                // full length as LeftRight when index 3 is empty, when the line
                                // lies on a Y edge, or when it matches one of index 3's distances.
                                // Like Upper, Left leaves IsDuplicated alone.
                                line.ExtendAttributes.ExtendType = TypeOfExtension.Left;
                                pt1 = new DPoint(xLinesStart - gridLineExtendI1, x);
                                if (!hasR4 || x == yLinesStart || x == yLinesStart + yLinesGross)
                                {
                                    pt2 = new DPoint(xLinesStart + xLinesGross + gridLineExtendI2, x);
                                    line.ExtendAttributes.ExtendType = TypeOfExtension.LeftRight;
                                }
                                else
                                {
                                    pt2 = new DPoint(xLinesStart + xLinesGross - gridEndExtendI, x);
                                }

                                //check if duplicated
                                foreach (double y in r4Dis)
                                {
                                    if (EqualityUtility.FuzzyEqualDistances(y, x))
                                    {
                                        pt2 = new DPoint(xLinesStart + xLinesGross + gridLineExtendI2, x);
                                        line.ExtendAttributes.ExtendType = TypeOfExtension.LeftRight;
                                    }
                                }
                            }
                            else if (sideInfo.ConfigureType == GridConfigureInfoRectangle.TypeOfConfigure.Right)
                            {
                                // Right mirrors Left. Like Down, it sets or clears IsDuplicated
                                // according to whether its position matches one of index 2's
                                // distances.
                                line.ExtendAttributes.ExtendType = TypeOfExtension.Right;
                                pt2 = new DPoint(xLinesStart + xLinesGross + gridLineExtendI2, x);
                                if (!hasR3 || x == yLinesStart || x == yLinesStart + yLinesGross)
                                {
                                    pt1 = new DPoint(xLinesStart - gridLineExtendI1, x);
                                    line.ExtendAttributes.ExtendType = TypeOfExtension.LeftRight;
                                }
                                else
                                {
                                    pt1 = new DPoint(xLinesStart + gridEndExtendI, x);
                                }

                                //check if duplicated
                                bool isDup = false;
                                foreach (double y in r3Dis)
                                {
                                    if (EqualityUtility.FuzzyEqualDistances(y, x))
                                    {
                                        pt1 = new DPoint((xLinesStart - gridLineExtendI1), x);
                                        line.ExtendAttributes.ExtendType = TypeOfExtension.LeftRight;
                                        line.ExtendAttributes.IsDuplicated = true;
                                        isDup = true;
                                    }
                                }
                                if (!isDup)
                                {
                                    line.ExtendAttributes.IsDuplicated = false;
                                }
                            }

                            line.StartPoint = pt1;
                            line.EndPoint = pt2;
                            // IsMainGrid follows the pair's IsMainSegment, which the loaders took
                            // from the source segment or set to true.
                            line.ExtendAttributes.IsMainGrid = np.IsMainSegment;
                        }
                    }
                }
            }
        }

        //x方向线从左到右生成，y方向线从上到下生成，如果正向捕捉，则不需要反转，
        //如果逆向捕捉，需要反转
        //从0开始
        internal int compareLine(Line line1, Line line2)
        {
            // Comparison for the direction getters. The same reference compares equal, and lines
            // with different IsYDirection throw. Y-direction lines are ordered by midpoint X and
            // the rest by midpoint Y, both using fuzzy equality. Only line1's ExtendType is
            // checked against Axes or Arc, and either one throws.
            if (line1 == line2)
            {
                return 0;
            }

            if (line1.ExtendAttributes.IsYDirection != line2.ExtendAttributes.IsYDirection)
            {
                throw new Exception("Can't compare these 2 lines.");
            }
            else
            {
                if (line1.ExtendAttributes.IsYDirection)
                {//横向排序
                    if (line1.ExtendAttributes.ExtendType != TypeOfExtension.Axes)
                    {
                        if (line1.MidPoint.X < line2.MidPoint.X && !EqualityUtility.FuzzyEqualDistances(line1.MidPoint.X, line2.MidPoint.X))
                        {
                            return -1;
                        }
                        else if (EqualityUtility.FuzzyEqualDistances(line1.MidPoint.X, line2.MidPoint.X))
                        {//在相同距离时，辅助轴在前面
                            if (line1.ExtendAttributes.IsDuplicated != line2.ExtendAttributes.IsDuplicated)
                            {
                                // At equal positions, a duplicated line sorts before a
                                // non-duplicated one. Example: both midpoints at X 5, line1
                                // duplicated and line2 not, returns -1, so line1 comes first.
                                return !line1.ExtendAttributes.IsDuplicated ?
                                    1 : -1;
                            }
                            return 0;
                        }
                        return 1;
                    }
                    else
                    {//axes,need sort as original user min max
                        throw new InvalidProgramException("line type error.");
                    }
                }
                else
                {// 纵向排序
                    if (line1.ExtendAttributes.ExtendType != TypeOfExtension.Arc)
                    {
                        if (line1.MidPoint.Y < line2.MidPoint.Y && !EqualityUtility.FuzzyEqualDistances(line1.MidPoint.Y, line2.MidPoint.Y))
                        {
                            return -1;
                        }

                        if (EqualityUtility.FuzzyEqualDistances(line1.MidPoint.Y, line2.MidPoint.Y))
                        {
                            if (line1.ExtendAttributes.IsDuplicated != line2.ExtendAttributes.IsDuplicated)
                            {
                                return !line1.ExtendAttributes.IsDuplicated ?
                                    1 : -1;
                            }
                            return 0;
                        }
                        return 1;
                    }
                    else
                    {//axes,need sort as original user min max
                        throw new InvalidProgramException("line type error.");
                    }
                }
            }          
        }

        private Line generateZeroPointLine(DPoint zeroPoint)
        {
            // The marker is a diagonal from upper left to lower right, centred on zeroPoint, with
            // each end length away from the centre. With GridLineExtend 3, length is 1, each
            // coordinate is offset by about 0.7071, and the segment is 2 long.
            double length = SystemDefaultGridLineSetting.GridLineExtend / 3;
            DPoint pt1 = new DPoint(zeroPoint.X - length * Math.Sin(Math.PI / 4), zeroPoint.Y +
                length * Math.Sin(Math.PI / 4));
            DPoint pt2 = new DPoint(zeroPoint.X + length * Math.Sin(Math.PI / 4), zeroPoint.Y -
                length * Math.Sin(Math.PI / 4));
            Line line = new Line(pt1, pt2);
            line.Type = Line.LineType.OPointDrawing;

            return line;
        }

        /// <summary>
        /// Origin of the zero-point marker only. GenerateGridLines here does not read it and
        /// measures positions from 0.
        /// </summary>
        internal virtual DPoint getOriginPoint()
        {
            return new DPoint(0, 0);
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Copies each side's IsEditing onto its grid lines and onto the circle and leaf lines of
        /// every non-null label, valid or not. Only a value equal to true sets the flag; anything
        /// else clears it.
        /// </summary>
        protected virtual void markEditingFlag()
        {
            for (int i = 0; i < 4; i++)
            {
                GridConfigureInfoRectangle infoLines = RetGridLineInfo[i];
                Line[] lines = infoLines.GetAllGridLines();

                bool isEditing;
                if (infoLines.IsEditing == true)
                {
                    isEditing = true;
                }
                else
                {
                    isEditing = false;
                }

                foreach (Line line in lines)
                {
                    line.ExtendAttributes.IsEditing = isEditing;
                    if (line.ExtendAttributes.LeftTopLabel != null)
                    {
                        line.ExtendAttributes.LeftTopLabel.CircleLine.ExtendAttributes.IsEditing = isEditing;
                        line.ExtendAttributes.LeftTopLabel.LeafLine.ExtendAttributes.IsEditing = isEditing;
                    }
                    if (line.ExtendAttributes.RightBottomLabel != null)
                    {
                        line.ExtendAttributes.RightBottomLabel.CircleLine.ExtendAttributes.IsEditing = isEditing;
                        line.ExtendAttributes.RightBottomLabel.LeafLine.ExtendAttributes.IsEditing = isEditing;
                    }
                }
            }
        }

        #endregion
    }
}
