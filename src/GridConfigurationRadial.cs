/*
 * Builds and reloads a radial column grid configuration from two GridConfigureInfoRadial entries.
 * Slot 0 holds the spokes as angles in degrees, and slot 1 holds the rings as radial distances
 * that start at IniIndepth. RegenerateGridLinesAndLabels places the arc and spoke Line objects
 * that those entries own, from the current numbers and CustomSetting. GetAllLines and the methods
 * built on it then collect those lines, with their label lines and an origin marker, for
 * generation or preview. The two GetConfigurationFromGrid overloads work in reverse: they rebuild
 * both number/distance lists from a stored grid's parameters or segments, then regenerate.
 */
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.Geometry;
using Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.ConfigureData;
using Point2d = Autodesk.AutoCAD.Geometry.Point2d;
using Line = Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.ConfigureData.Line;
using Autodesk.Aec.Structural.DatabaseServices;
using Autodesk.Aec.DatabaseServices;
using Autodesk.Aec.Utility;
using System.Drawing;

namespace Autodesk.Aec.ColumnGridEx
{
    /// <summary>
    /// Base for radial grids; the shared state is the two-entry ArcGridLineInfo list plus the
    /// inherited CustomSetting.
    /// </summary>
    public abstract class GridConfigurationRadial :
        GridConfiguration
    {
        #region properties

        /// <summary>
        /// Index 0 is the angular (spoke) entry and index 1 the radial (ring) entry; code
        /// throughout indexes them directly, so the list must keep exactly these two items in this
        /// order.
        /// </summary>
        internal List<GridConfigureInfoRadial> ArcGridLineInfo
        {
            get { return m_arcGridLineInfo; }
        }
        private List<GridConfigureInfoRadial> m_arcGridLineInfo = new List<GridConfigureInfoRadial>();

        #endregion

        #region constructors

        /// <summary>
        /// Each entry gets its ConfigureType from its index, so slot 0 and slot 1 take the first
        /// two values of TypeOfConfigure.
        /// </summary>
        public GridConfigurationRadial()
        {
            for (int i = 0; i < 2; ++i)
            {
                m_arcGridLineInfo.Add(new GridConfigureInfoRadial());
                m_arcGridLineInfo[i] = new GridConfigureInfoRadial();
                m_arcGridLineInfo[i].ConfigureType = (GridConfigureInfoRadial.TypeOfConfigure)i;

                m_arcGridLineInfo[i].Change += new GridConfigureInfo.ConfigureChangeHandle(Config_Change);
            }
            // Label setting changes on CustomSetting are routed to this instance's handler as well
            // as entry changes.
            CustomSetting.CustomSettingChange += new CustomConfigure.OnLabelSettingChange(CustomSetting_LabelSettingChange);
        }

        #endregion

        #region override methods

        /// <summary>
        /// Returns spokes and rings first, then the circle and leaf lines of every label whose
        /// Valid flag is set. It adds one origin marker only when at least one grid line exists. A
        /// fresh marker Line is created on each call.
        /// </summary>
        internal override List<Line> GetAllLines()
        {
            List<Line> lineList = new List<Line>();
            List<Line> allLines = new List<Line>();
            allLines.AddRange(ArcGridLineInfo[0].GetAllGridLines());
            allLines.AddRange(ArcGridLineInfo[1].GetAllGridLines());

            foreach (Line l in allLines)
            {
                lineList.Add(l);
                // Labels that are null or not Valid contribute no lines.
                if (l.ExtendAttributes.LeftTopLabel != null && l.ExtendAttributes.LeftTopLabel.Valid)
                {
                    lineList.Add(l.ExtendAttributes.LeftTopLabel.CircleLine);
                    lineList.Add(l.ExtendAttributes.LeftTopLabel.LeafLine);
                }
                if (l.ExtendAttributes.RightBottomLabel != null && l.ExtendAttributes.RightBottomLabel.Valid)
                {
                    lineList.Add(l.ExtendAttributes.RightBottomLabel.CircleLine);
                    lineList.Add(l.ExtendAttributes.RightBottomLabel.LeafLine);
                }
            }
            if(allLines.Count > 0)
            { 
              lineList.Add(generateOPointLine());
            }
            return lineList;
        }

        /// <summary>
        /// Keeps only lines typed GridLine that are not flagged duplicated, so label lines typed
        /// otherwise and the OPointDrawing marker are dropped.
        /// </summary>
        internal override List<Line> GetAllLinesToGenerate()
        {
            List<Line> allLines = GetAllLines();
            List<Line> lines = new List<Line>();
            foreach (Line l in allLines)
            {
                if (l.Type == Line.LineType.GridLine && l.ExtendAttributes.IsDuplicated == false)
                {
                    lines.Add(l);
                }
            }
            return lines;
        }

        /// <summary>
        /// Regenerates the geometry and refreshes the editing flags first, so the preview reflects
        /// current settings. It then drops duplicates and maps the result into the view rectangle
        /// shrunk by offset.
        /// </summary>
        internal override List<Line> GetAllLinesForPreview(RectangleF viewRectangle, int offset)
        {
            RegenerateGridLinesAndLabels();
            markEditingFlag();


            List<Line> lines = new List<Line>();
            // The Y flip and fit below act on the list returned by copyLines, not on GetAllLines
            // itself.
            List<Line> copylines = CalculateUtility.copyLines(GetAllLines());
            foreach (Line l in copylines)
            {
                if (l.ExtendAttributes.IsDuplicated == false)
                {
                    lines.Add(l);
                }
            }
            RectangleF rect = CalculateUtility.GetViewRect(viewRectangle, offset);
            CalculateUtility.ReverseYForReview(lines);
            CalculateUtility.AutoSizeToRect(lines, rect);
            return lines;
        }

        /// <summary>
        /// Returns the angular entry then the radial entry, in that order.
        /// </summary>
        internal override List<GridConfigureInfo> GetAllConfigureInfo()
        {
            List<GridConfigureInfo> info = new List<GridConfigureInfo>();
            foreach (GridConfigureInfo i in ArcGridLineInfo)
            {
                info.Add(i);
            }
            return info;
        }

        #region public methods

        /// <summary>
        /// Arcs are placed before spokes, and both before labels are regenerated.
        /// </summary>
        public override void RegenerateGridLinesAndLabels()
        {
            GenerateGridLines();
            GenerateLabels();
        }

        internal override void GenerateGridLines()
        {
            generateArcLines();
            generateAxisLines();
        }

        public override void UpdateGridAttributes(GridCustomColumnEx gridEx)
        {
            base.UpdateGridAttributes(gridEx);
            // The grid's arc direction follows the angular entry's ClockWise flag; the radial
            // entry's flag is not consulted here.
            gridEx.IsClockWiseArc = ArcGridLineInfo[0].ClockWise;
        }

        /// <summary>
        /// Pushes each entry's IsEditing onto all of its grid lines and onto both lines of every
        /// non-null label, whether or not the label is Valid.
        /// </summary>
        internal void markEditingFlag()
        {
            foreach (GridConfigureInfoRadial info in ArcGridLineInfo)
            {
                Line[] allLines = info.GetAllGridLines();
                bool isEditing;
                if (info.IsEditing)
                    isEditing = true;
                else
                    isEditing = false;
                foreach(Line l in allLines)
                { 
                    l.ExtendAttributes.IsEditing = isEditing;
                    if (l.ExtendAttributes.LeftTopLabel != null)
                    {
                        l.ExtendAttributes.LeftTopLabel.CircleLine.ExtendAttributes.IsEditing = isEditing;
                        l.ExtendAttributes.LeftTopLabel.LeafLine.ExtendAttributes.IsEditing = isEditing;
                    }
                    if (l.ExtendAttributes.RightBottomLabel != null)
                    {
                        l.ExtendAttributes.RightBottomLabel.CircleLine.ExtendAttributes.IsEditing = isEditing;
                        l.ExtendAttributes.RightBottomLabel.LeafLine.ExtendAttributes.IsEditing = isEditing;
                    }
                }
            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// Finds the minimum X/Y over all lines and shifts every line by it. Straight lines move
        /// both ends; arcs move StartPoint and MidPoint, which generateArcLines uses as the arc
        /// centre.
        /// </summary>
        private void UpdateTheZeroPoint()
        {
            DPoint ZeroPoint;
            if (CalculateUtility.GetMinXY(out ZeroPoint, GetAllLines()))
            {
                foreach (Line l in GetAllLines())
                {
                    l.StartPoint = new DPoint(l.StartPoint.X - ZeroPoint.X, l.StartPoint.Y - ZeroPoint.Y);
                    if (l.IsArc == false)
                    {
                        l.EndPoint = new DPoint(l.EndPoint.X - ZeroPoint.X, l.EndPoint.Y - ZeroPoint.Y);
                    }
                    else
                    {
                        l.MidPoint = new DPoint(l.MidPoint.X - ZeroPoint.X, l.MidPoint.Y - ZeroPoint.Y);
                    }
                }
            }
        }

        /// <summary>
        /// Angle in degrees of the first spoke: the first angular distance, negated when clockwise,
        /// or 0 when there are no spoke entries. For example, a first distance of 30 gives 30
        /// counterclockwise and -30 clockwise.
        /// </summary>
        internal double startAngle
        {
            get
            {
                if (ArcGridLineInfo[0].NumberDistances.Count == 0)
                    return (0.0);
                if (ArcGridLineInfo[0].ClockWise)
                    return (-ArcGridLineInfo[0].NumberDistances[0].Distance);
                return (ArcGridLineInfo[0].NumberDistances[0].Distance);
            }
        }

        /// <summary>
        /// Gross total of the angular list, with no sign applied for clockwise grids.
        /// </summary>
        internal double endAngle
        {
            get
            {
                return (ArcGridLineInfo[0].NumberDistances.Gross);
            }
        }

        /// <summary>
        /// Places every editable spoke at its running angle from the X axis, in the accumulated
        /// direction. It runs from the inner radius to the outer radius that the ring list implies.
        /// </summary>
        internal void generateAxisLines()
        {
            if (ArcGridLineInfo[0].NumberDistances.Count == 0)
                return;
            double additionalLineLength = CustomSetting.GridLineExtension;

            double nLineExtend = SystemDefaultGridLineSetting.DefaultNewLineLength;
            double inidepth = ArcGridLineInfo[1].IniIndepth;
            double lineLength;
            // Spoke length is the radial gross; with no ring spacing the system default new-line
            // length is used instead.
            if (ArcGridLineInfo[1].NumberDistances.Gross > 0)
                lineLength = ArcGridLineInfo[1].NumberDistances.Gross;
            else
                lineLength = nLineExtend;

            GridConfigureInfoRadial info = ArcGridLineInfo[0];
            double roottotal = 0.0;
            for (int i = 0; i < info.NumberDistances.Count; ++i)
            {
                NumberDistanceList.NumberDistancePair nd = info.NumberDistances[i];
                for (int j = 0; j < nd.Number; ++j)
                {
                    Line gridline = nd.GridLines[j];
                    // roottotal is signed: clockwise grids walk to negative angles, so the first
                    // spoke lands on startAngle.
                    if (info.ClockWise == true)
                        roottotal = roottotal - nd.Distance;
                    else
                        roottotal = roottotal + nd.Distance;
                    // Non-editable lines are skipped after the angle is accumulated, so they still
                    // advance the running angle of later spokes.
                    if (gridline.ExtendAttributes.IsEditable == false)
                        continue;
                    double roottemp = ((System.Math.PI * roottotal) / 180.0);
                    double roottempex1 = getGridLineExtension(nd, true, additionalLineLength);
                    double roottempex2 = getGridLineExtension(nd, false, additionalLineLength);
                    // The start radius pulls in by the inner extension, and ex1 cancels in the end
                    // radius. For example, inidepth 10, lineLength 20, ex1 2 and ex2 3 give a
                    // start at 8 and an end at 8+20+2+3 = 33.
                    double tempinidepth = inidepth - roottempex1;
                    gridline.StartPoint = new DPoint((System.Math.Cos(roottemp) * tempinidepth),
                                                     (System.Math.Sin(roottemp) * tempinidepth));
                    gridline.EndPoint = new DPoint((System.Math.Cos(roottemp) * ((tempinidepth + lineLength) + roottempex1 + roottempex2)),
                                                   (System.Math.Sin(roottemp) * ((tempinidepth + lineLength) + roottempex1 + roottempex2)));
                    gridline.ExtendAttributes.ExtendType = TypeOfExtension.Axes;
                    gridline.ExtendAttributes.IsMainGrid = nd.IsMainSegment;
                    // The flag is cleared on each pass before the wrap test. Lines of the first
                    // pair can still be set duplicated later in the loop, and that later setting
                    // stays.
                    gridline.ExtendAttributes.IsDuplicated = false;
                    // A spoke a full turn from the first one coincides with it. For example,
                    // counterclockwise pairs (1,0),(12,30) give a last spoke at 360 against a
                    // startAngle of 0.
                    if (EqualityUtility.FuzzyEqualAngles(System.Math.Abs(roottotal - startAngle), 360.0))
                    { 
                        // For counterclockwise grids with positive X label sorting, the closing
                        // spoke is hidden. Otherwise every line of the first pair is hidden and
                        // the closing spoke stays.
                        if (info.ClockWise == false && CustomSetting.XLabelSortKind == SortStyle.Positive)
                            gridline.ExtendAttributes.IsDuplicated = true;
                        else if (info.NumberDistances.Count > 0)
                        {
                            foreach (Line l in info.NumberDistances[0].GridLines)
                            {
                                l.ExtendAttributes.IsDuplicated = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Places each editable ring as an arc centred at the origin, starting on the first spoke's
        /// angle and sweeping the angular gross.
        /// </summary>
        internal void generateArcLines()
        {
            double total = 0.0;
            double totalarc = this.ArcGridLineInfo[0].NumberDistances.Gross;
            // With no angular spacing, rings still get a 30-degree sweep so they remain visible.
            if (totalarc == 0)
                totalarc = 30;
            double additionalLineLength = CustomSetting.GridLineExtension;
            // Rings are placed if there is any angular spacing or any ring entry; otherwise
            // nothing is touched.
            if (ArcGridLineInfo[0].NumberDistances.Gross > 0 || ArcGridLineInfo[1].NumberDistances.Count > 0)
            {
                // Radii accumulate from IniIndepth. For example, IniIndepth 5 with pairs
                // (1,0),(2,4) gives rings at 5, 9 and 13.
                total += ArcGridLineInfo[1].IniIndepth;
                foreach (NumberDistanceList.NumberDistancePair nd in ArcGridLineInfo[1].NumberDistances)
                {
                    for (int i = 0; i < nd.Number; ++i)
                    {
                        total += nd.Distance;
                        double roottemp = (this.startAngle * System.Math.PI) / 180.0;
                        DPoint p = new DPoint(total * System.Math.Cos(roottemp), total * System.Math.Sin(roottemp));
                        Line gridline = nd.GridLines[i];
                        // As with spokes, a non-editable ring is skipped after its radius is
                        // added, so later rings keep their spacing.
                        if (gridline.ExtendAttributes.IsEditable == false)
                            continue;
                        gridline.IsArc = true;
                        gridline.MidPoint = new DPoint(0.0, 0.0);
                        gridline.StartPoint = p;
                        gridline.SweepAngle = (totalarc * System.Math.PI) / 180.0;
                        gridline.ExtendAttributes.ExtendType = TypeOfExtension.Arc;
                        gridline.ExtendAttributes.IsClockWise = ArcGridLineInfo[0].ClockWise;
                        gridline.ExtendAttributes.IsMainGrid = nd.IsMainSegment;
                    }
                }
            }
        }

        /// <summary>
        /// Builds a short diagonal marker through the origin, typed OPointDrawing so it is not
        /// generated as a grid line.
        /// </summary>
        internal Line generateOPointLine()
        {
            DPoint oPoint = new DPoint(0.0, 0.0);
            double OPointLength = SystemDefaultGridLineSetting.GridLineExtend / 3;
            // Each end lies OPointLength from the origin at 45 degrees. For example,
            // GridLineExtend 30 gives OPointLength 10 and ends near (-7.07, 7.07) and (7.07,
            // -7.07).
            DPoint topPoint = new DPoint(oPoint.X - OPointLength * System.Math.Sin(System.Math.PI / 4), oPoint.Y + OPointLength * System.Math.Sin(System.Math.PI / 4));
            DPoint bottomPoint = new DPoint(oPoint.X + OPointLength * System.Math.Sin(System.Math.PI / 4), oPoint.Y - OPointLength*System.Math.Sin(System.Math.PI / 4));
            Line l = new Line(topPoint, bottomPoint);
            l.Type = Line.LineType.OPointDrawing;
            return l;
        }

        /// <summary>
        /// Returns the spokes from slot 0, sorted by compareLine and reversed when the X label sort
        /// is negative.
        /// </summary>
        internal override Line[] GetGridLinesOfYDirection()
        {
            List<Line> lines = new List<Line>();
            lines.AddRange(ArcGridLineInfo[0].GetAllGridLines());
            lines.Sort(compareLine);
            if (CustomSetting.XLabelSortKind == SortStyle.Negitive)
            {
                lines.Reverse();
            }
            return (lines.ToArray());
        }

        /// <summary>
        /// Returns the rings from slot 1, sorted outermost first by compareLine and reversed when
        /// the Y label sort is negative.
        /// </summary>
        internal override Line[] GetGridLinesOfXDirection()
        {
            List<Line> lines = new List<Line>();
            lines.AddRange(ArcGridLineInfo[1].GetAllGridLines());
            lines.Sort(compareLine);
            if (CustomSetting.YLabelSortKind == SortStyle.Negitive)
            {
                lines.Reverse();
            }
            return (lines.ToArray());
        }

        /// <summary>
        /// Takes the start direction from the first ring in X-direction order, or the X axis when
        /// there are no rings. Because compareLine calls this for every spoke comparison, each such
        /// comparison sorts the rings again.
        /// </summary>
        private Vector2d getStartAxisDirection()
        {
            Line[] lines = GetGridLinesOfXDirection();
            if (lines.Length == 0)
                return (Vector2d.XAxis);
            Line l = lines[0];
            double ang;
            // A clockwise arc's visible start is StartAngle minus SweepAngle; a counterclockwise
            // arc starts at StartAngle. Both are in radians.
            if (l.ExtendAttributes.IsClockWise)
            {
                ang = l.StartAngle - l.SweepAngle;
            }
            else
            {
                ang = l.StartAngle;
            }
            return (new Vector2d(System.Math.Cos(ang), System.Math.Sin(ang)));
        }

        /// <summary>
        /// Comparer for List.Sort. It throws when the two lines differ in IsYDirection, and it
        /// checks only line1's ExtendType against the branch it takes.
        /// </summary>
        internal int compareLine(Line line1, Line line2)
        {
            if (line1 == line2)
            {
                return (0);
            }
            if (line1.ExtendAttributes.IsYDirection != line2.ExtendAttributes.IsYDirection)
            {
                throw (new System.Exception("Can't compare these 2 lines."));
            }

            if (line1.ExtendAttributes.IsYDirection == true)
            {
                if (line1.ExtendAttributes.ExtendType != TypeOfExtension.Axes)
                {
                    throw (new InvalidProgramException("Line type error."));
                }

                // Spokes are ordered by the clockwise rotation CalculateUtility reports between
                // each MidPoint vector and the start axis direction; angles that are fuzzy-equal
                // compare as equal.
                Point2d center = Point2d.Origin;
                Vector2d v1 = new Point2d(line1.MidPoint.X, line1.MidPoint.Y) - center;
                Vector2d v2 = new Point2d(line2.MidPoint.X, line2.MidPoint.Y) - center;
                Vector2d dir = getStartAxisDirection();

                double rot1 = CalculateUtility.GetClockWiseRotationTo(v1, dir);
                double rot2 = CalculateUtility.GetClockWiseRotationTo(v2, dir);

                if (EqualityUtility.FuzzyEqualAngles(rot1, rot2))
                    return (0);
                if (rot1 < rot2)
                    return (-1);
                return (1);
            }
            else
            {
                if (line1.ExtendAttributes.ExtendType != TypeOfExtension.Arc)
                {
                    throw (new InvalidProgramException("Line type error."));
                }
                // Rings sort by descending radius, so a larger R returns -1 and comes first; radii
                // that are fuzzy-equal compare as equal.
                if (EqualityUtility.FuzzyEqualDistances(line1.R, line2.R))
                    return (0);
                if (line1.R > line2.R)
                    return (-1);
                return (1);
            }
        }

        #endregion

        #region load grid functions

        /// <summary>
        /// Loads from a stored column grid. Invalid and 3D grids assert and return false, custom
        /// grids are converted and handed to the other overload, and any other unlisted type
        /// returns false.
        /// </summary>
        internal override bool GetConfigurationFromGrid(Autodesk.Aec.Structural.DatabaseServices.ColumnGrid grid)
        {
            GridType t = grid.GridType;
            switch(t)
            {
                case GridType.Invalid :
                    AecColumnGridExUtilities.AecAssert("Grid type in-consistant");
                    return (false);
                case GridType.D3 :
                    AecColumnGridExUtilities.AecAssert("3D grid not supported");
                    return (false);
                case GridType.Custom :
                    return (GetConfigurationFromGrid(GridCustomColumnEx.CreateFrom(grid)));
                case GridType.Radial :
                    {
                        // A radial grid carries no extension or direction data, so extensions are
                        // zeroed and the arc is taken as counterclockwise.
                        Clear();
                        CustomSetting.GridEndExtension = 0;
                        CustomSetting.GridLineExtension = 0;
                        CustomSetting.IsClockWiseArc = false;
                        // get the arc first
                        NumberDistanceList nds = ArcGridLineInfo[0].NumberDistances;
                        // V parameters are spoke angles in radians; the first becomes the first
                        // distance and each later one the gap, both in degrees; zero parameters
                        // are skipped.
                        if (grid.BaseGrid.VParameters.Count > 0)
                        {
                            double pre = grid.BaseGrid.VParameters[0];
                            nds.Add(new NumberDistanceList.NumberDistancePair(1, pre * 180.0 / System.Math.PI, true));
                            for (int i = 1; i < grid.BaseGrid.VParameters.Count; ++i)
                            {
                                double t2 = grid.BaseGrid.VParameters[i];
                                if (t2 != 0.0)
                                {
                                    double v = (t2 - pre) * 180.0 / System.Math.PI;
                                    pre = t2;
                                    // Equal consecutive gaps are merged only on exact equality.
                                    // For example, parameters 0, pi/6, pi/3, pi/2 give pairs (1,0)
                                    // and (3,30).
                                    if (v == nds[nds.Count - 1].Distance)
                                        nds[nds.Count - 1].Number++;
                                    else
                                        nds.Add(new NumberDistanceList.NumberDistancePair(1, v, true));
                                }
                            }
                        }
                        // get the independ
                        nds = ArcGridLineInfo[1].NumberDistances;
                        // One zero-distance entry: the first ring lies at the start depth.
                        nds.Add(new NumberDistanceList.NumberDistancePair(1, 0, true));
                        // The first U parameter becomes both entries' start depth, and later ones
                        // become ring gaps. For example, 5, 9, 13 gives IniIndepth 5 and pairs
                        // (1,0),(2,4); with no U parameters IniIndepth is not set here.
                        if (grid.BaseGrid.UParameters.Count > 0)
                        {
                            double pre = grid.BaseGrid.UParameters[0];
                            ArcGridLineInfo[0].IniIndepth = pre;
                            ArcGridLineInfo[1].IniIndepth = pre;
                            for (int i = 1; i < grid.BaseGrid.UParameters.Count; ++i)
                            {
                                double t2 = grid.BaseGrid.UParameters[i];
                                if (t2 != 0.0)
                                {
                                    double v = t2 - pre;
                                    pre = t2;
                                    if (v == nds[nds.Count - 1].Distance)
                                        nds[nds.Count - 1].Number++;
                                    else
                                        nds.Add(new NumberDistanceList.NumberDistancePair(1, v, true));
                                }
                            }
                        }
                        return (true);
                    }
                default :
                    return (false);
            }
        }


        /// <summary>
        /// Rebuilds both lists from a radial custom grid's segments and returns false for any other
        /// kind. Messages are suspended until the regeneration at the end is done.
        /// </summary>
        internal override bool GetConfigurationFromGrid(GridCustomColumnEx gridEx)
        {
            if (gridEx is GridCustomColumnRadialEx == false)
                return (false);
            SuspendMessage();
            ArcGridLineInfo[0].Clear();
            ArcGridLineInfo[1].Clear();
            GridCustomColumnRadialEx grid = gridEx as GridCustomColumnRadialEx;
            // The validation results are kept in GridValidness; they decide the start depth and
            // whether a closing spoke is added below.
            GridValidness = grid.ValidateSegments();
            CustomSetting.CopyFrom(grid.GetCustomSettings());
            ArcGridLineInfo[0].ClockWise = CustomSetting.IsClockWiseArc;
            ArcGridLineInfo[1].ClockWise = CustomSetting.IsClockWiseArc;
            grid.ReSortGridLines();
            List<GridCustomSegmentEx> tempCurveSegments = new List<GridCustomSegmentEx>();
            tempCurveSegments.AddRange(grid.GetSegmentsOfPlaneDirection());
            // Ring segments are reversed when the Y direction is ascending.
            if (grid.IsYDirectionAscending)
            {
                tempCurveSegments.Reverse();
            }
            ArcGridLineInfo[0].ClockWise = CustomSetting.IsClockWiseArc;
            ArcGridLineInfo[1].ClockWise = CustomSetting.IsClockWiseArc;
            if (tempCurveSegments.Count > 0)
            {
                GridCustomSegmentEx tempSeg = tempCurveSegments[0];
                // The start depth comes from the first ring's radius, or is -1 for both entries
                // when that ring failed validation.
                if (GridValidness.HasKey(tempSeg.Segment) && !GridValidness.GridValidResults[tempSeg.Segment].Valid)
                {
                    ArcGridLineInfo[1].IniIndepth = -1;
                    ArcGridLineInfo[0].IniIndepth = -1;
                }
                else
                {
                    Autodesk.AutoCAD.Geometry.CircularArc2d arc = tempSeg.Segment.Curve as Autodesk.AutoCAD.Geometry.CircularArc2d;
                    ArcGridLineInfo[1].IniIndepth = arc.Radius;
                    ArcGridLineInfo[0].IniIndepth = arc.Radius;
                }
            }
            GridCustomSegmentEx lastSeg = null;
            double distancesGross = 0;
            double AngleGross = 0;
            GridCustomSegmentEx preSeg = null;
            // Each arc's gap is its radius minus the previous arc's radius; the first entry gets
            // 0. For example, radii 5, 9, 13 give 0, 4, 4. If the first entry is not an arc, the
            // first arc's gap is its full radius. AngleGross keeps the span of the last arc.
            for(int i = 0; i < tempCurveSegments.Count; ++i)
            {
                GridCustomSegmentEx seg = tempCurveSegments[i];
                if (seg.ExtendType == TypeOfExtension.Arc)
                {
                    Autodesk.AutoCAD.Geometry.CircularArc2d ca = seg.Segment.Curve as Autodesk.AutoCAD.Geometry.CircularArc2d;
                    AngleGross = System.Math.Abs(ca.EndAngle - ca.StartAngle);
                    double distance = 0;
                    if (i > 0)
                        distance = System.Math.Abs(ca.Radius - distancesGross);
                    else
                        distance = 0;
                    distancesGross = ca.Radius;
                    NumberDistanceList.NumberDistancePair x = new NumberDistanceList.NumberDistancePair(1, distance, seg.IsMainSegment);
                    
                    addNewSegmentIntoConfigure(x, ArcGridLineInfo[1], seg, preSeg);
                    lastSeg = seg;
                }
                preSeg = seg;
            }
            // Spoke segments are reversed for an ascending X direction and again for
            // counterclockwise grids.
            List<GridCustomSegmentEx> tempCurveSegments2 = new List<GridCustomSegmentEx>();
            tempCurveSegments2.AddRange(grid.GetSegmentsOfVerticalDirection());
            if (grid.IsXDirectionAscending)
            {
                tempCurveSegments2.Reverse();
            }
            if (ArcGridLineInfo[1].ClockWise == false)
                tempCurveSegments2.Reverse();
            lastSeg = null;
            Vector2d startAxle = Vector2d.XAxis;
            double gross = 0;
            preSeg = null;
            foreach (GridCustomSegmentEx seg in tempCurveSegments2)
            {
                if (seg.ExtendType == TypeOfExtension.Axes)
                {
                    LineSegment2d ls = seg.Segment.Curve as LineSegment2d;
                    // Each spoke's angle in degrees is measured from the previous spoke's end
                    // direction, starting at the X axis, so the first value is an absolute angle
                    // and later ones are gaps; gross sums them.
                    Vector2d ed = ls.EndPoint - new Point2d(grid.CenterPoint.X, grid.CenterPoint.Y);
                    double ang;
                    if (ArcGridLineInfo[0].ClockWise)
                        ang = CalculateUtility.GetClockWiseRotationTo(startAxle, ed) * 180.0 / System.Math.PI;
                    else
                        ang = CalculateUtility.GetCounterClockWiseRotationTo(startAxle, ed) * 180.0 / System.Math.PI;
                    NumberDistanceList.NumberDistancePair x = new NumberDistanceList.NumberDistancePair(1, ang, seg.IsMainSegment);
                    addNewSegmentIntoConfigure(x, ArcGridLineInfo[0], seg, preSeg);
                    lastSeg = seg;
                    startAxle = ed;
                    gross += ang;
                }
                preSeg = seg;
                // With no ring segments, the start depth is rebuilt from each valid spoke, and the
                // last one processed wins.
                if (tempCurveSegments.Count == 0)
                {
                    if (GridValidness.HasKey(seg.Segment) == false || GridValidness.GridValidResults[seg.Segment].Valid == true)
                    {
                        LineSegment2d line = seg.Segment.Curve as LineSegment2d;
                        double r1 = line.StartPoint.GetDistanceTo(grid.CenterPoint);
                        double r2 = line.EndPoint.GetDistanceTo(grid.CenterPoint);
                        double inir = r1 < r2 ? r1 : r2;
                        double outr = r1 > r2 ? r1 : r2;
                        Point2d nearPt = line.GetClosestPointTo(grid.CenterPoint).Point;
                        bool hasl = false;
                        // A spoke passing through the centre subtracts its inner radius from the
                        // extension; otherwise it adds it. For example, ends at 2 and 10 with
                        // extension 1 give 3, or -1 through the centre.
                        if (EqualityUtility.FuzzyEqualDistances(nearPt.GetDistanceTo(grid.CenterPoint), 0) == true)
                        {
                            hasl = true;
                        }
                        double e = CustomSetting.GridLineExtension;
                        double iniDepth;
                        if (!hasl)
                        {
                            iniDepth = e + inir;
                        }
                        else
                        {
                            iniDepth = e - inir;
                        }
                        ArcGridLineInfo[1].IniIndepth = iniDepth;
                        ArcGridLineInfo[0].IniIndepth = iniDepth;
                    }
                }
            }
            if (GridValidness.IsEditable)
            {
                // When the last ring spans a full circle, a closing gap of 360 minus gross is
                // added so the spokes wrap around. For example, twelve spokes from 0 at 30 apart
                // give gross 330 and a gap of 30. It copies the main flag of the first angular
                // entry.
                if (EqualityUtility.FuzzyEqualAngles(AngleGross, 2 * System.Math.PI))
                {
                    NumberDistanceList.NumberDistancePair newPar = new NumberDistanceList.NumberDistancePair(1,
                         360 - gross, ArcGridLineInfo[0].NumberDistances[0].IsMainSegment);
                    // Counterclockwise grids append the gap at the end; clockwise grids insert it
                    // before the first entry.
                    if (ArcGridLineInfo[0].ClockWise == false)
                        ArcGridLineInfo[0].NumberDistances.Add(newPar);
                    else
                        ArcGridLineInfo[0].NumberDistances.Insert(0, newPar);
                }
            }
            // Line geometry is rebuilt from the new lists before messages are restored.
            RegenerateGridLinesAndLabels();
            RestoreMessage();
            return (true);
        }

        #endregion

        #endregion
    }
}
