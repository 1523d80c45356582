/*
 * Builds and labels a radial column grid from two ArcGridLineConfigureInfo entries: entry 0 holds
 * angular steps in degrees that become straight axis lines out from the origin, and entry 1 holds
 * radial steps that become concentric arcs. ValidateAll rebuilds everything in a fixed order
 * (clear, axes, arcs, indexes, labels). GetAllLines flattens the result together with label
 * geometry and an origin marker, and GetAllLinesToGenerate and GetAllLinesForPreview filter that
 * list. GetAllLines and GetAllLinesToGenerate do not regenerate, so they show the state left by
 * the last ValidateAll. Edits to either distance list or to the label settings mark the
 * configuration dirty and raise Change.
 */
using System;
using System.Collections.Generic;
using Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.Utilities;
using System.Drawing;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using System.Windows.Forms.Design;

namespace Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.ConfigureData
{
    public class ArcGridLineCreateConfiguration : GridLineCreateConfiguration
    {
        #region private members
        /// <summary>
        /// Holds exactly two entries after construction: index 0 is the angular list and index 1
        /// the radial list. Every method below indexes them directly.
        /// </summary>
        private List<ArcGridLineConfigureInfo> m_arcGridLineInfo = new List<ArcGridLineConfigureInfo>(); 
        #endregion

        #region public members
        //delegate function and event for the whole configure change
        public delegate void ConfigureChangeHandle();
        /// <summary>
        /// Declared with new, so it hides the base class event: handlers attached through a
        /// base-typed reference go to the base event, which the handlers here never raise.
        /// </summary>
        public new event ConfigureChangeHandle Change;

        /// <summary>
        /// ArcGridLineInfo
        /// </summary>
        public List<ArcGridLineConfigureInfo> ArcGridLineInfo
        {
            get { return m_arcGridLineInfo; }
        } 
        #endregion

        #region .ctor
        public ArcGridLineCreateConfiguration():base()
        {
            // Entry i gets its ConfigureType cast from i, so the order of the TypeOfConfigure
            // values decides which entry is angular and which is radial.
            for (int i = 0; i < 2; i++)
            {
                m_arcGridLineInfo.Add(new ArcGridLineConfigureInfo());
                m_arcGridLineInfo[i] = new ArcGridLineConfigureInfo();
                m_arcGridLineInfo[i].ConfigureType = (ArcGridLineConfigureInfo.TypeOfConfigure)i;
                // Subscribing after the replacement on the line above ties the handler to the
                // instance that stays in the list.
                m_arcGridLineInfo[i].NumberDistances.Change += new NumberDistanceList.ConfigureChangeHandle(NumberDistances_Change);
            }
            // Label setting changes also dirty the configuration, since labels are rebuilt only by
            // ValidateAll.
            CustomSetting.LabelSettingChange += new CustomConfigure.OnLabelSettingChange(CustomSetting_LabelSettingChange);
        }
        #endregion

        #region Event Response
        void CustomSetting_LabelSettingChange()
        {
            dirty = true;
            if (Change != null)
                Change();
        }

        /// <summary>
        /// Shared by both distance lists; Change is raised only when it has subscribers, so a null
        /// delegate is never invoked.
        /// </summary>
        public void NumberDistances_Change()
        {
            dirty = true;
            if (Change != null)
                Change();
        }

        #endregion

        #region Override
        /// <summary>
        /// Result order: the axis lines of entry 0, each followed by its top then bottom label
        /// lines, then the arcs of entry 1 in the same way. One origin marker is added last, only
        /// when at least one grid line exists, so an empty grid gives an empty list.
        /// </summary>
        public override List<Line> GetAllLines()
        {
            List<Line> allLines = new List<Line>();
            foreach (Line l in ArcGridLineInfo[0].GridLines)
            {
                allLines.Add(l);
                if (l.ExtendAttributes.LeftTopLabel != null)
                {
                    allLines.Add(l.ExtendAttributes.LeftTopLabel.CircleLine);
                    allLines.Add(l.ExtendAttributes.LeftTopLabel.LeafLine);
                }
                if (l.ExtendAttributes.RightBottomLabel != null)
                {
                    allLines.Add(l.ExtendAttributes.RightBottomLabel.CircleLine);
                    allLines.Add(l.ExtendAttributes.RightBottomLabel.LeafLine);
                }
            }
            foreach (Line l in ArcGridLineInfo[1].GridLines)
            {
                allLines.Add(l);
                if (l.ExtendAttributes.LeftTopLabel != null)
                {
                    allLines.Add(l.ExtendAttributes.LeftTopLabel.CircleLine);
                    allLines.Add(l.ExtendAttributes.LeftTopLabel.LeafLine);
                }
                if (l.ExtendAttributes.RightBottomLabel != null)
                {
                    allLines.Add(l.ExtendAttributes.RightBottomLabel.CircleLine);
                    allLines.Add(l.ExtendAttributes.RightBottomLabel.LeafLine);
                }
            }
            if (ArcGridLineInfo[0].GridLines.Count != 0 || ArcGridLineInfo[1].GridLines.Count != 0)
            {
                Line l = generateOPointLine();
                allLines.Add(l);
            }
            return allLines;
        }

        public override List<Line> GetAllLinesToGenerate()
        {
            List<Line> allLines = GetAllLines();
            List<Line> toGenerateLines = new List<Line>();
            foreach (Line l in allLines)
            {
                // Only Normal lines that are not duplicates are built; the origin marker is typed
                // OPointDrawing and so never passes.
                if (l.Type == Line.LineType.Normal && !l.ExtendAttributes.IsDuplicated)
                    toGenerateLines.Add(l);
            }
            return toGenerateLines;
        }

        /// <summary>
        /// Get the non-duplicated lines, transformed to fit the view rectangle for preview.
        /// </summary>
        public override List<Line> GetAllLinesForPreview(RectangleF viewRectangle, int offset)
        {
            // ValidateAll runs first so the preview matches the current lists. MarkEditingFlag
            // follows it because the rebuild creates the line objects the flags are set on.
            ValidateAll();
            MarkEditingFlag();
            List<Line> newList = new List<Line>();
            // Duplicate filtering and the view transforms work on the list from copyLines rather
            // than on the entries' own GridLines.
            List<Line> lines = CalculateUtility.copyLines(GetAllLines());
            foreach (Line l in lines)
            {
                if (!l.ExtendAttributes.IsDuplicated)
                {
                    newList.Add(l);
                }
            }
            RectangleF viewRect = CalculateUtility.GetViewRect(viewRectangle, offset);
            CalculateUtility.ReverseYForReview(newList);
            CalculateUtility.AutoSizeToRect(newList, viewRect);
            return newList;
        }

        public override void ValidateAll()
        {
            // Clearing first keeps repeated calls from piling up lines; indexes are set once both
            // lists are filled, and labels come last because they attach to the finished lines.
            clearAllLines();
            generateAxisLines();
            generateArcLines();
            updateIndexes();
            generateLabels();
        }

        public override CreateType GetCreateType()
        {
            return CreateType.RadiusGridCreate;
        }

        #endregion

        #region Helper function
        /// <summary>
        /// Each entry's IsEditing is pushed onto every grid line in that entry and onto those
        /// lines' label circle and leaf lines, so a line takes the flag of the list it came from.
        /// </summary>
        private void MarkEditingFlag()
        {
            bool flag;
            foreach (ArcGridLineConfigureInfo ginfo in ArcGridLineInfo)
            {
                if (ginfo.IsEditing)
                {
                    flag = true;
                }
                else
                {
                    flag = false;
                }
                foreach (Line l in ginfo.GridLines)
                {
                    l.ExtendAttributes.IsEditing = flag;
                    if (l.ExtendAttributes.LeftTopLabel != null)
                    {
                        l.ExtendAttributes.LeftTopLabel.CircleLine.ExtendAttributes.IsEditing = flag;
                        l.ExtendAttributes.LeftTopLabel.LeafLine.ExtendAttributes.IsEditing = flag;
                    }
                    if (l.ExtendAttributes.RightBottomLabel != null)
                    {
                        l.ExtendAttributes.RightBottomLabel.CircleLine.ExtendAttributes.IsEditing = flag;
                        l.ExtendAttributes.RightBottomLabel.LeafLine.ExtendAttributes.IsEditing = flag;
                    }
                }
            }
        }
        /// <summary>
        /// Set all lines in this configure to be based on the left-bottom corner of the view.
        /// </summary>
        private void UpdateTheZeroPoint()
        {
            // Shifts every line by minus the minimum X and Y over all lines: a minimum of (-5, -2)
            // moves (0, 0) to (5, 2). If GetMinXY reports failure, nothing moves. Arcs shift their
            // start and mid points, straight lines their start and end points.
            DPoint minPoint;
            if (!CalculateUtility.GetMinXY(out minPoint, GetAllLines()))
            {
                return;
            }
            foreach (Line l in GetAllLines())
            {
                DPoint startPoint = new DPoint(l.StartPoint.X - minPoint.X, l.StartPoint.Y - minPoint.Y);
                l.StartPoint = startPoint;
                if (!l.IsArc)
                {
                    DPoint endPoint = new DPoint(l.EndPoint.X - minPoint.X, l.EndPoint.Y - minPoint.Y);
                    l.EndPoint = endPoint;
                }
                else
                {
                    DPoint midPoint = new DPoint(l.MidPoint.X - minPoint.X, l.MidPoint.Y - minPoint.Y);
                    l.MidPoint = midPoint;
                }
            }
        }
        /// <summary>
        /// Clear Lines.
        /// </summary>
        private void clearAllLines()
        {
            foreach (Line l in ArcGridLineInfo[0].GridLines)
            {
                l.Clear();
            }
            foreach (Line l in ArcGridLineInfo[1].GridLines)
            {
                l.Clear();
            }
            ArcGridLineInfo[0].GridLines.Clear();
            ArcGridLineInfo[1].GridLines.Clear();
        }
        /// <summary>
        /// Generate lines on the distance bounday.
        /// </summary>
        private void generateAxisLines()
        {
            // With no angular entries, no axis lines are made.
            if (ArcGridLineInfo[0].NumberDistances.Count == 0)
            {
                return;
            }
            double currentFactor = AecColumnGridExUtilities.GetCurrentFactor();
            // The extension and the default length are scaled by the same current factor.
            double extendLength = CustomSetting.GridLineExtension * currentFactor;
            double defaultLength = SystemDefaultGridLineSetting.DefaultNewLineLength * currentFactor;
            double depth = ArcGridLineInfo[1].IniIndepth;

            double distance;
            // Axis length follows the total radial distance; when that total is zero or negative,
            // the scaled default length is used instead.
            if (ArcGridLineInfo[1].NumberDistances.Gross <= 0)
            {
                distance = defaultLength;
            }
            else
            {
                distance = ArcGridLineInfo[1].NumberDistances.Gross;
            }
            // Axes start one extension inside the first ring radius IniIndepth and end one
            // extension past the outermost ring. With IniIndepth 10, extension 1 and radial total
            // 20, they run from r 9 to r 9 + 20 + 2 = 31.
            double baseR = depth - extendLength;

            ArcGridLineConfigureInfo ginfo = ArcGridLineInfo[0];
            double angle = 0;
            for (int i = 0; i < ginfo.NumberDistances.Count; i++)
            {
                NumberDistanceList.NumberDistancePair np = ginfo.NumberDistances[i];
                // The angle advances before each line, so the first axis sits at the first step,
                // not at 0. A pair (Number 3, Distance 30) gives 30, 60 and 90 degrees
                // counterclockwise, or -30, -60 and -90 clockwise; the angle keeps accumulating
                // across pairs.
                for (int j = 0; j < np.Number; j++)
                {
                    if (ginfo.ClockWise)
                    {
                        angle -= np.Distance;
                    }
                    else
                    {
                        angle += np.Distance;
                    }
                    double angleArc = Math.PI * angle / 180;
                    Line l = new Line(new DPoint(Math.Cos(angleArc) * baseR, Math.Sin(angleArc) * baseR), new DPoint(Math.Cos(angleArc) * (baseR + distance + 2 * extendLength), Math.Sin(angleArc) * (baseR + distance + 2 * extendLength)));
                    l.ExtendAttributes.ExtendType = TypeOfExtend.Axes;
                    // The inner and outer end points are kept separately because generateLabels
                    // anchors the axis labels on them.
                    l.ExtendAttributes.AxisInnerPoint = l.StartPoint.GetCopy();
                    l.ExtendAttributes.AxisOuterPoint = l.EndPoint.GetCopy();
                    l.ExtendAttributes.IsMainGrid = np.IsMainSegment;
                    // An axis landing exactly on plus or minus 360 degrees is dropped: twelve
                    // steps of 30 give eleven axes.
                    if (Math.Abs(angle) != 360)
                    {
                        ArcGridLineInfo[0].GridLines.Add(l);
                    }
                }
            }
        }
        /// <summary>
        /// Generate lines on the arc bounday.
        /// </summary>
        private void generateArcLines()
        {
            double r = 0;
            // Every arc sweeps the total angular step, or 30 degrees when that total is zero; the
            // sweep is converted to radians when each arc is made.
            double angle = ArcGridLineInfo[0].NumberDistances.Gross;
            double currentFactor = AecColumnGridExUtilities.GetCurrentFactor();
            if (angle == 0)
            {
                angle = 30;
            }
            double extendLength = CustomSetting.GridLineExtension;
            // Arcs are built when the angular total is positive or any radial entry exists.
            if (ArcGridLineInfo[0].NumberDistances.Gross > 0 || ArcGridLineInfo[1].NumberDistances.Count > 0)
            {
                double currentAngel = 0;
                DPoint startPoint = new DPoint(ArcGridLineInfo[1].IniIndepth * Math.Cos(currentAngel), ArcGridLineInfo[1].IniIndepth * Math.Sin(currentAngel));
                Line line = new Line(new DPoint(0, 0), startPoint, angle*Math.PI/180);
                line.ExtendAttributes.ExtendType = TypeOfExtend.Arc;
                line.ExtendAttributes.IsClockWise = ArcGridLineInfo[0].ClockWise;
                // Radii are cumulative from IniIndepth: IniIndepth 10 with pair (Number 2,
                // Distance 5) gives arcs at r 15 and r 20.
                r += ArcGridLineInfo[1].IniIndepth;
                if (ArcGridLineInfo[1].IniIndepth == 0)
                {
                    line.ExtendAttributes.IsDuplicated = true;
                }
                foreach(NumberDistanceList.NumberDistancePair pair in ArcGridLineInfo[1].NumberDistances)
                {
                    for (int i = 0; i < pair.Number; i++)
                    {
                        r += pair.Distance;
                        currentAngel = 0;
                        DPoint innerPoint = new DPoint(r * Math.Cos(currentAngel), r * Math.Sin(currentAngel));
                        Line lineInfo = new Line(new DPoint(0, 0), innerPoint, angle*Math.PI/180);
                        lineInfo.ExtendAttributes.ExtendType = TypeOfExtend.Arc;
                        // Each arc records the angular entry's ClockWise flag; generateLabels uses
                        // it to choose which end gets which label.
                        lineInfo.ExtendAttributes.IsClockWise = ArcGridLineInfo[0].ClockWise;
                        lineInfo.ExtendAttributes.IsMainGrid = pair.IsMainSegment;
                        ArcGridLineInfo[1].GridLines.Add(lineInfo);
                    }
                }
            }
        }
        /// <summary>
        /// Each list is numbered from 0 on its own, in generation order.
        /// </summary>
        private void updateIndexes()
        {
            int index = 0;
            foreach (Line l in ArcGridLineInfo[0].GridLines)
            {
                l.ExtendAttributes.LineIndex = index;
                index++;
            }
            index = 0;
            foreach (Line l in ArcGridLineInfo[1].GridLines)
            {
                l.ExtendAttributes.LineIndex = index;
                index++;
            }
        }
        private void generateLabels()
        {
            List<Line> lines = new List<Line>();
            lines.AddRange(ArcGridLineInfo[0].GridLines);
            // These are two independent reversals. Descending order reverses once and
            // counterclockwise reverses again, so descending with counterclockwise keeps the
            // generated order, as does ascending with clockwise; the other two combinations label
            // from the last axis.
            if (CustomSetting.XLabelSortKind == LabelSortKind.K2_Descending)
            {
                lines.Reverse();
            }
            if (!ArcGridLineInfo[0].ClockWise)
            {
                lines.Reverse();
            }
            LabelInfo iniLabelInfo = CustomSetting.LabelSettingX.StartLabel;
            StandardLabelInfoCollection labelGenerator = new StandardLabelInfoCollection(
                     CustomSetting.IsMainBeforeSub, StandardLabelInfoCollection.ToCharArray(CustomSetting.SkipCharacters),
                    CustomSetting.SplitChar, CustomSetting.XLabelSortStyle);
            double thickness = CustomSetting.LabelExtension * AecColumnGridExUtilities.GetCurrentFactor();
            // The start label is fitted to the first line. A sub-grid first line gets sub label
            // "1" and a main label prefixed with "0" (for example "A" becomes "0A"); a main first
            // line clears the sub label and strips leading zeros.
            if (lines.Count > 0)
            {
                if (!lines[0].ExtendAttributes.IsMainGrid)
                {
                    iniLabelInfo.SubLabelString = "1";
                    if (!iniLabelInfo.MainLabelString.StartsWith("0"))
                    {
                        iniLabelInfo.MainLabelString = "0" + iniLabelInfo.MainLabelString;
                    }
                }
                else
                {
                    iniLabelInfo.SubLabelString = "";
                    iniLabelInfo.MainLabelString = iniLabelInfo.MainLabelString.TrimStart('0');
                }
            }
            labelGenerator.SetInitialLabel(iniLabelInfo);
            //Begin generate labels.
            for (int i = 0; i < lines.Count; i++)
            {
                Line l = lines[i];
                // The current label is the newest in the generator. It advances only after a line
                // received a label, and then according to whether the next line is main or sub, so
                // a line left without a label passes its label on to the next line.
                LabelInfo currLabelInfo = labelGenerator[labelGenerator.Count - 1];
                bool addLabel = false;
                bool isNegLabel = false;
                if (CustomSetting.AddLabelOnTop)
                {
                    addLabel = true;
                    // Both labels on an axis carry the same text; they differ only in the order of
                    // the inner and outer points passed in.
                    l.ExtendAttributes.LeftTopLabel = new LabelInfomation(l.ExtendAttributes.AxisInnerPoint, l.ExtendAttributes.AxisOuterPoint, currLabelInfo.LabelString, thickness);
                }
                else
                {
                    l.ExtendAttributes.LeftTopLabel = null;
                }
                if (CustomSetting.AddLabelOnBottom)
                {
                    addLabel = true;
                    l.ExtendAttributes.RightBottomLabel = new LabelInfomation(l.ExtendAttributes.AxisOuterPoint, l.ExtendAttributes.AxisInnerPoint, currLabelInfo.LabelString, thickness);
                }
                else
                {
                    l.ExtendAttributes.RightBottomLabel = null;
                }
                if (addLabel || isNegLabel)
                {
                    if (i + 1 < lines.Count)
                    {
                        Line nextLine = lines[i + 1];
                        labelGenerator.Append(nextLine.ExtendAttributes.IsMainGrid);
                    }
                }
            }
            //Then take care of the lines built by the distance.
            List<Line> linesDistance = new List<Line>();
            linesDistance.AddRange(ArcGridLineInfo[1].GridLines);
            if (CustomSetting.YLabelSortKind == LabelSortKind.K2_Descending)
            {
                linesDistance.Reverse();
            }
            StandardLabelInfoCollection labelGenerator2 = new StandardLabelInfoCollection(
                     CustomSetting.IsMainBeforeSub, StandardLabelInfoCollection.ToCharArray(CustomSetting.SkipCharacters),
                    CustomSetting.SplitChar, CustomSetting.YLabelSortStyle);
            LabelInfo iniLabelInfo2 = CustomSetting.LabelSettingY.StartLabel;
            if (linesDistance.Count > 0)
            {
                if (!linesDistance[0].ExtendAttributes.IsMainGrid)
                {
                    iniLabelInfo2.SubLabelString = "1";
                    if (!iniLabelInfo2.MainLabelString.StartsWith("0"))
                    {
                        iniLabelInfo2.MainLabelString = "0" + iniLabelInfo2.MainLabelString;
                    }
                }
                else
                {
                    iniLabelInfo2.SubLabelString = "";
                    iniLabelInfo2.MainLabelString = iniLabelInfo2.MainLabelString.TrimStart('0');
                }
            }
            labelGenerator2.SetInitialLabel(iniLabelInfo2);
            //Begin generate labels.
            for (int i = 0; i < linesDistance.Count; i++)
            {
                Line l = linesDistance[i];
                // Arcs flagged as duplicates get no label and do not advance the generator.
                if (l.ExtendAttributes.IsDuplicated)
                {
                    continue;
                }
                LabelInfo currLabelInfo = labelGenerator2[labelGenerator2.Count - 1];
                bool addLabel = false;
                bool isNegLabel = false;
                // The anchor is the arc's start, R from MidPoint along StartAngle. innerPoint lies
                // 0.001 away along the tangent, giving the label a direction at that end. For
                // MidPoint (0, 0), R 15 and StartAngle 0, the anchor is (15, 0).
                DPoint outerPoint = new DPoint(l.MidPoint.X + l.R * Math.Cos(l.StartAngle), l.MidPoint.Y + l.R * Math.Sin(l.StartAngle));
                double offLenth = 0.001;
                DPoint innerPoint;
                // Clockwise arcs take the left label at the start and the right label at
                // StartAngle - SweepAngle. Counterclockwise arcs take the right label at the start
                // and the left label at StartAngle + SweepAngle: with R 15 and a 30-degree sweep,
                // that end is about (12.99, 7.5).
                if (l.ExtendAttributes.IsClockWise)
                {
                    innerPoint = new DPoint(outerPoint.X + offLenth * Math.Cos(l.StartAngle + Math.PI / 2), outerPoint.Y + offLenth * Math.Sin(l.StartAngle + Math.PI / 2));
                    if (CustomSetting.AddLabelOnLeft)
                    {
                        l.ExtendAttributes.LeftTopLabel = new LabelInfomation(outerPoint, innerPoint, currLabelInfo.LabelString, thickness);
                        addLabel = true;
                    }
                    else
                    {
                        l.ExtendAttributes.LeftTopLabel = null;
                    }
                }
                else
                {
                    innerPoint = new DPoint(outerPoint.X + offLenth * Math.Cos(l.StartAngle - Math.PI / 2), outerPoint.Y + offLenth * Math.Sin(l.StartAngle - Math.PI / 2));
                    if (CustomSetting.AddLabelOnRight)
                    {
                        l.ExtendAttributes.RightBottomLabel = new LabelInfomation(outerPoint, innerPoint, currLabelInfo.LabelString, thickness);
                        isNegLabel = true;
                    }
                    else
                    {
                        l.ExtendAttributes.RightBottomLabel = null;
                    }
                }
                if (l.ExtendAttributes.IsClockWise)
                {
                    outerPoint = new DPoint(l.MidPoint.X + l.R * Math.Cos(l.StartAngle - l.SweepAngle), l.MidPoint.Y + l.R * Math.Sin(l.StartAngle - l.SweepAngle));
                    innerPoint = new DPoint(outerPoint.X + offLenth * Math.Cos(l.StartAngle - l.SweepAngle - Math.PI / 2), outerPoint.Y + offLenth * Math.Sin(l.StartAngle - l.SweepAngle - Math.PI / 2));
                    if (CustomSetting.AddLabelOnRight)
                    {
                        l.ExtendAttributes.RightBottomLabel = new LabelInfomation(outerPoint, innerPoint, currLabelInfo.LabelString, thickness);
                        isNegLabel = true;
                    }
                    else
                    {
                        l.ExtendAttributes.RightBottomLabel = null;
                    }
                }
                else
                {
                    outerPoint = new DPoint(l.MidPoint.X + l.R * Math.Cos(l.StartAngle + l.SweepAngle), l.MidPoint.Y + l.R * Math.Sin(l.StartAngle + l.SweepAngle));
                    innerPoint = new DPoint(outerPoint.X + offLenth * Math.Cos(l.StartAngle + l.SweepAngle + Math.PI / 2), outerPoint.Y + offLenth * Math.Sin(l.StartAngle + l.SweepAngle + Math.PI / 2));
                    if (CustomSetting.AddLabelOnLeft)
                    {
                        l.ExtendAttributes.LeftTopLabel = new LabelInfomation(outerPoint, innerPoint, currLabelInfo.LabelString, thickness);
                        addLabel = true;
                    }
                    else
                    {
                        l.ExtendAttributes.LeftTopLabel = null;
                    }
                }
                // A label at either end advances the generator for the next arc.
                if (addLabel || isNegLabel)
                {
                    if (i + 1 < linesDistance.Count)
                    {
                        Line nextLine = linesDistance[i + 1];
                        labelGenerator2.Append(nextLine.ExtendAttributes.IsMainGrid);
                    }
                }
            }
            // Writes label texts back onto each pair by walking GridLines with one running index
            // across an entry's pairs. A pair with Number 3 takes the next three lines' texts, top
            // or left label preferred, and a line with neither label adds nothing. The index guard
            // covers entry 0, where a dropped 360-degree axis leaves fewer lines than the pairs
            // count.
            for (int j = 0; j < 2; j++)
            {
                int index = 0;
                for (int i = 0; i < ArcGridLineInfo[j].NumberDistances.Count; i++)
                {
                    NumberDistanceList.NumberDistancePair pair = ArcGridLineInfo[j].NumberDistances[i];
                    pair.Labels.Clear();
                    for (int index2 = 0; index2 < pair.Number; index2++)
                    {
                        if (index < ArcGridLineInfo[j].GridLines.Count)
                        {
                            Line line = ArcGridLineInfo[j].GridLines[index];
                            if (line.ExtendAttributes.LeftTopLabel != null)
                            {
                                pair.Labels.Add(line.ExtendAttributes.LeftTopLabel.Text);
                            }
                            else if (line.ExtendAttributes.RightBottomLabel != null)
                            {
                                pair.Labels.Add(line.ExtendAttributes.RightBottomLabel.Text);
                            }
                            index++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The origin marker is a short diagonal through (0, 0) from upper left to lower right. Its
        /// half-length GridLineExtend times factor / 3 is split equally on X and Y by sin 45
        /// degrees, so a half-length of 3 puts its ends at about (-2.12, 2.12) and (2.12, -2.12).
        /// </summary>
        private Line generateOPointLine()
        {
            DPoint point1 = new DPoint(0, 0);
            double currentFactor = AecColumnGridExUtilities.GetCurrentFactor();
            double length = SystemDefaultGridLineSetting.GridLineExtend * currentFactor / 3;
            DPoint startPoint = new DPoint(point1.X - length * Math.Sin(Math.PI / 4), point1.Y + length * Math.Sin(Math.PI / 4));
            DPoint endPoint = new DPoint(point1.X + length * Math.Sin(Math.PI / 4), point1.Y - length * Math.Sin(Math.PI / 4));
            Line line = new Line(startPoint, endPoint);
            // The OPointDrawing type keeps the marker out of GetAllLinesToGenerate.
            line.Type = Line.LineType.OPointDrawing;
            return line;
        }

        #endregion
    }
}
