/*
 * Serves as the abstract base for grid configurations that turn configured lines into custom
 * column grid segments and read segments back. Subclasses supply the line lists and configure-info
 * objects through the abstract members. This base converts between Line and GridCustomSegmentEx,
 * builds a new ColumnGrid or updates an existing one by matching lines to segments by position,
 * and copies label settings onto the grid. Changes to CustomSetting raise Change directly.
 * SendMessage and Config_Change regenerate lines and labels before raising Change. Suspend and
 * restore calls are passed on to every configure-info object.
 */
using System;
using System.Collections.Generic;

using Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.ConfigureData;
using static Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.ConfigureData.NumberDistanceList;
using Autodesk.AutoCAD.Geometry;
using Autodesk.Aec.DatabaseServices;
using Autodesk.Aec.Structural.DatabaseServices;

using Math = System.Math;

namespace Autodesk.Aec.ColumnGridEx
{
    public abstract class GridConfiguration : SuspendableMessageSender
    {
        //data
        protected CustomConfigure m_customConfig = new CustomConfigure();

        //properties
        public CustomConfigure CustomSetting
        {
            get
            {
                return m_customConfig;
            }
        }
        /// <summary>
        /// Validation results consulted by addNewSegmentIntoConfigure; it is null after
        /// construction and must be set before that method runs.
        /// </summary>
        internal GridValidateResult GridValidness { get; set; }
        internal bool Dirty { get; set; }
        /// <summary>
        /// Any configuration that is not GridConfigurationRadial is treated as rectangular.
        /// </summary>
        internal CreateType GetCreateType() { return this is GridConfigurationRadial ? CreateType.RadialGridCreate : CreateType.RectGridCreate; }

        /// <summary>
        /// Passes the suspension on to each configure-info object, so their own notices stop along
        /// with this one's.
        /// </summary>
        public override void SuspendMessage()
        {
            base.SuspendMessage();

            foreach (GridConfigureInfo config in GetAllConfigureInfo())
            {
                config.SuspendMessage();
            }
        }
        public override void RestoreMessage()
        {
            base.RestoreMessage();
            foreach (GridConfigureInfo config in GetAllConfigureInfo())
            {
                config.RestoreMessage();
            }
        }

        /// <summary>
        /// Regenerates lines and labels before notifying, unlike changes to CustomSetting.
        /// </summary>
        public override void SendMessage()
        {
            Config_Change();
        }

        /// <summary>
        /// Copies the label settings onto the grid object. The start labels are stored as the
        /// prefix, a comma and the sort string, so a label with an empty prefix yields a string
        /// that begins with a comma. A direction counts as ascending only when its sort kind is
        /// SortStyle.Positive.
        /// </summary>
        public virtual void UpdateGridAttributes(GridCustomColumnEx gridEx)
        {
            gridEx.AddBubbleOnTop = CustomSetting.AddLabelOnTop && CustomSetting.ShowLabels;
            gridEx.AddBubbleOnBottom = CustomSetting.AddLabelOnBottom && CustomSetting.ShowLabels;
            gridEx.AddBubbleOnLeft = CustomSetting.AddLabelOnLeft && CustomSetting.ShowLabels;
            gridEx.AddBubbleOnRight = CustomSetting.AddLabelOnRight && CustomSetting.ShowLabels;

            gridEx.IsXDirectionAscending = (CustomSetting.XLabelSortKind == SortStyle.Positive);
            gridEx.IsYDirectionAscending = (CustomSetting.YLabelSortKind == SortStyle.Positive);

            gridEx.GridLineExtension = CustomSetting.GridLineExtension;
            gridEx.GridEndExtension = CustomSetting.GridEndExtension;

            gridEx.LabelExtension = CustomSetting.LabelExtension;
            gridEx.LabelStyleName = CustomSetting.LabelStyleName;
            gridEx.StartLabelStringX = CustomSetting.StartLabelX.PrefixString + "," + CustomSetting.StartLabelX.LabelStringForSorting;
            gridEx.StartLabelStringY = CustomSetting.StartLabelY.PrefixString + "," + CustomSetting.StartLabelY.LabelStringForSorting;

            gridEx.XLabelSortStyle = CustomSetting.XLabelSortStyle;
            gridEx.YLabelSortStyle = CustomSetting.YLabelSortStyle;

            gridEx.SkipCharacters = CustomSetting.SkipCharacters;
            gridEx.IsMainBeforeSub = CustomSetting.IsMainBeforeSub;
            gridEx.SplitChar = CustomSetting.SplitChar;

        }

        public GridConfiguration()
        {
            // Subscribes in the constructor, so every instance forwards custom-setting changes
            // through its own Change event.
            CustomSetting.CustomSettingChange += new CustomConfigure.OnLabelSettingChange(CustomSetting_LabelSettingChange);
            GridValidness = null;
        }

        /// <summary>
        /// Ignores which setting changed and raises Change without regenerating lines. The check on
        /// IsMessageActive keeps suspended configurations quiet.
        /// </summary>
        internal void CustomSetting_LabelSettingChange(CustomSettingsChangeArgs arg)
        {
            if (Change != null)
            {
                if (!IsMessageActive) return;
                Change();
            }
        }

        internal void Config_Change()
        {
            Config_Change(false);
        }

        /// <summary>
        /// The updateObject argument has no effect here; both overloads regenerate, then raise
        /// Change only when a handler exists and messages are active.
        /// </summary>
        internal void Config_Change(bool updateObject)
        {
            RegenerateGridLinesAndLabels();
            if (Change != null && IsMessageActive)
            {
                Change();
            }
        }


        internal abstract List<Line> GetAllLines();

        internal abstract List<Line> GetAllLinesToGenerate();

        internal abstract List<Line> GetAllLinesForPreview(System.Drawing.RectangleF viewRectangle, int offset);

        internal abstract List<GridConfigureInfo> GetAllConfigureInfo();

        /// <summary>
        /// Called before any line set is read in Config_Change and UpdateGridLines, so the abstract
        /// line getters see current data.
        /// </summary>
        public abstract void RegenerateGridLinesAndLabels();

        internal abstract bool GetConfigurationFromGrid(ColumnGrid grid);

        internal abstract bool GetConfigurationFromGrid(GridCustomColumnEx gridEx);

        internal abstract Line[] GetGridLinesOfYDirection();
        internal abstract Line[] GetGridLinesOfXDirection();
        internal abstract void GenerateGridLines();
        internal abstract void GenerateLabels();
        internal delegate void ConfigureChangeHandle();

        internal event ConfigureChangeHandle Change;

        /// <summary>
        /// Arcs become CircularArc2d with the X axis as reference. For a clockwise line the start
        /// angle is negated and the sweep is added. Example: StartAngle 0.5 and SweepAngle 1.0 give
        /// start 0.5 and end 1.5 for a counter-clockwise line, and -0.5 and 0.5 for a clockwise
        /// one. Straight lines become a LineSegment2d between their end points.
        /// </summary>
        static internal GridCustomSegmentEx ConvertLineToSegment(Line line)
        {
            GridCustomSegmentEx curSeg;
            if (line.IsArc)
            {
                double startAngle;
                if (line.ExtendAttributes.IsClockWise)
                    startAngle = -line.StartAngle;
                else
                    startAngle = line.StartAngle;
                double endAngle = startAngle + line.SweepAngle;
                CircularArc2d arcLine = new CircularArc2d(new Point2d(line.MidPoint.X, line.MidPoint.Y),
                    line.R, startAngle, endAngle,
                    new Vector2d(1, 0),
                    line.ExtendAttributes.IsClockWise);
                GridCustomSegment segment = new GridCustomSegment(arcLine);
                curSeg = new GridCustomSegmentEx(segment);
            }
            else
            {
                GridCustomSegment segment = new GridCustomSegment(new LineSegment2d(
                    new Point2d(line.StartPoint.X, line.StartPoint.Y),
                    new Point2d(line.EndPoint.X, line.EndPoint.Y)
                ));
                curSeg = new GridCustomSegmentEx(segment);
            }

            curSeg.IsMainSegment = line.ExtendAttributes.IsMainGrid;
            // Group is always 0; the main-grid flag, extend type, direction and index come from
            // the line's extend attributes.
            curSeg.GroupId = 0;
            curSeg.ExtendType = line.ExtendAttributes.ExtendType;
            curSeg.IsXAxis = line.ExtendAttributes.IsXDirection;
            curSeg.Index = line.ExtendAttributes.LineIndex;

            return curSeg;
        }

        /// <summary>
        /// Only the extend type is carried back, not the main-grid flag, direction or index. A
        /// segment that is neither a line segment nor a circular arc yields a default Line with
        /// only ExtendType set.
        /// </summary>
        static internal Line ConvertSegmentToLine(GridCustomSegmentEx segment)
        {
            Line line = new Line();
            if (segment.Segment.IsCurveLineSegment2d)
            {
                line.StartPoint = new DPoint(segment.Segment.StartPoint.X, segment.Segment.StartPoint.Y);
                line.EndPoint = new DPoint(segment.Segment.EndPoint.X, segment.Segment.EndPoint.Y);
            }
            else if (segment.Segment.IsCurveCircularArc2d)
            {
                CircularArc2d arcLine = segment.Segment.Curve as CircularArc2d;
                // Either way the line starts at the arc's start point, with the sweep taken as the
                // absolute angle difference; a clockwise line keeps the arc's flag and sweeps back
                // from there.
                line = new Line(new DPoint(arcLine.Center.X, arcLine.Center.Y), new DPoint(arcLine.StartPoint.X, arcLine.StartPoint.Y), Math.Abs(arcLine.EndAngle - arcLine.StartAngle));
                line.IsArc = true;
                line.ExtendAttributes.IsClockWise = arcLine.IsClockWise;
            }

            line.ExtendAttributes.ExtendType = segment.ExtendType;
            return line;
        }

        /// <summary>
        /// Returns the first override found in ValidResults order. A true topLeft_downRight selects
        /// the P override and false selects the N override; with no matching override the default
        /// is returned.
        /// </summary>
        internal double getGridLineExtension(NumberDistancePair pair, bool topLeft_downRight, double defaultValue)
        {
            foreach (GridValidateResult.SegmentValidInfo info in pair.SegmentValidInformation.ValidResults)
            {
                if (info.GridLineExtensionOverrideP == true && topLeft_downRight == true)
                {
                    return info.GridLineExtensionP;
                }

                if (info.GridLineExtensionOverrideN == true && topLeft_downRight == false)
                {
                    return info.GridLineExtensionN;
                }
            }
            return defaultValue;
        }

        /// <summary>
        /// Returns the first end-extension override found, otherwise the default.
        /// </summary>
        internal double getGridEndExtension(NumberDistancePair pair, double defaultValue)
        {
            foreach (GridValidateResult.SegmentValidInfo info in pair.SegmentValidInformation.ValidResults)
            {
                if (info.GridEndExtensionOverride == true)
                    return info.GridEndExtension;
            }
            return defaultValue;
        }

        internal void addNewSegmentIntoConfigure(NumberDistancePair newItem, GridConfigureInfo config,
            GridCustomSegmentEx currentSegment, GridCustomSegmentEx previousSegment)
        {
            addNewSegmentIntoConfigure(newItem, config, currentSegment, previousSegment, false);
        }

        /// <summary>
        /// The item is added to the list before validation, so the list keeps its position even
        /// when its distance is marked -1. A distance of -1 is set when the current segment is
        /// invalid, or when the previous one has a result that is invalid. Nothing is checked when
        /// the current segment has no validation entry. When the grid is not editable, the item's
        /// lines are replaced by a single line converted from the segment and flagged as
        /// non-editable.
        /// </summary>
        internal void addNewSegmentIntoConfigure(NumberDistancePair newItem, GridConfigureInfo config,
            GridCustomSegmentEx currentSegment, GridCustomSegmentEx previousSegment,
            bool isDuplicated)
        {
            config.NumberDistances.Add(newItem);
            //has invalid segment, need to set distance to -1
            if (newItem != null)
            {
                if (GridValidness.HasKey(currentSegment.Segment) == true)
                {
                    GridValidateResult.SegmentValidResult validResult = GridValidness.GridValidResults[currentSegment.Segment];
                    GridValidateResult.SegmentValidResult previousValidResult = new GridValidateResult.SegmentValidResult();
                    if (previousSegment != null && GridValidness.HasKey(previousSegment.Segment) == true)
                        previousValidResult = GridValidness.GridValidResults[previousSegment.Segment];

                    if (validResult.Valid == false || previousValidResult.Valid == false)
                        newItem.Distance = -1;
                    newItem.SegmentValidInformation = validResult;
                }
            }

            if (GridValidness.IsEditable == false)
            {
                Line line = ConvertSegmentToLine(currentSegment);
                line.ExtendAttributes.IsDuplicated = isDuplicated;
                line.ExtendAttributes.IsEditable = false;
                newItem.GridLines.Clear();
                newItem.GridLines.Add(line);
            }
        }

        void updateGridLines(GridCustomColumnEx gridEx, Line[] lines, GridCustomSegmentEx[] segments)
        {
            //delete segments in excess
            if (segments.Length > lines.Length)
            {
                for (int i = lines.Length; i < segments.Length; ++i)
                {
                    for (int k = 0; k < gridEx.Grid.CustomGrid.Segments.Count; ++k)
                    {
                        if (gridEx.Grid.CustomGrid.Segments[k].Id == segments[i].Segment.Id)
                        {
                            gridEx.Grid.CustomGrid.Segments.RemoveAt(k);
                            break;
                        }
                    }

                }
            }

            //modify or add segments
            for (int i = 0; i < lines.Length; ++i)
            {
                Line line = lines[i];
                if (line.ExtendAttributes.IsDuplicated)
                    continue;

                if (i < segments.Length)
                {
                    for (int k = 0; k < gridEx.Grid.CustomGrid.Segments.Count; ++k)
                    {
                        GridCustomSegmentEx newSegment = ConvertLineToSegment(line);
                        segments[i].Segment.Curve = newSegment.Segment.Curve;
                        segments[i].CopyAttributesFrom(newSegment);
                    }
                }
                else
                {
                    GridCustomSegmentEx newSegment = ConvertLineToSegment(line);
                    gridEx.Grid.CustomGrid.Segments.Add(newSegment.Segment);
                }

            }
        }

        /// <summary>
        /// Builds a new enhanced custom grid from GetAllLinesToGenerate, leaving out duplicated
        /// lines, then calls UpdateParameters once all segments are added.
        /// </summary>
        public ColumnGrid CreateColumnGridByConfiguration()
        {
            ColumnGrid grid = new ColumnGrid();
            grid.GridType = GridType.Custom;
            grid.EnhancedData.IsEnhancedCustomGrid = true;
            List<Line> lines = GetAllLinesToGenerate();
            for (int i = 0; i < lines.Count; ++i)
            {
                Line line = lines[i];
                if (line.ExtendAttributes.IsDuplicated)
                    continue;
                GridCustomSegmentEx newSegment = ConvertLineToSegment(line);
                grid.CustomGrid.Segments.Add(newSegment.Segment);
            }
            grid.CustomGrid.UpdateParameters();

            return grid;
        }
        /// <summary>
        /// Regenerates first so the line arrays are current. X lines are matched against
        /// plane-direction segments and Y lines against vertical-direction segments. Both segment
        /// arrays are read before either update runs.
        /// </summary>
        public void UpdateGridLines(GridCustomColumnEx gridEx)
        {
            RegenerateGridLinesAndLabels();
            Line[] xLines = GetGridLinesOfXDirection();
            Line[] yLines = GetGridLinesOfYDirection();
            GridCustomSegmentEx[] xSegments = gridEx.GetSegmentsOfPlaneDirection();
            GridCustomSegmentEx[] ySegments = gridEx.GetSegmentsOfVerticalDirection();

            updateGridLines(gridEx, xLines, xSegments);
            updateGridLines(gridEx, yLines, ySegments);

            gridEx.Grid.CustomGrid.UpdateParameters();
        }

        /// <summary>
        /// Clears each configure-info object; CustomSetting is left as it is.
        /// </summary>
        internal virtual void Clear()
        {
            foreach (GridConfigureInfo config in GetAllConfigureInfo())
            {
                config.Clear();
            }
        }
    }

}
