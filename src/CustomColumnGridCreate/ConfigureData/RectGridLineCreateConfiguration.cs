/*
 * Builds a rectangular column grid from four per-side spacing lists and turns it into drawable
 * lines. ValidateAll rebuilds everything in a fixed order: it lays out lines from each side's
 * number/distance pairs, merges positions shared by opposite sides, stretches lines across the
 * other axis, numbers them and labels them. Slots 0 and 1 of RetGridLineInfo are handled as the
 * vertical (up/down) pair and slots 2 and 3 as the horizontal (left/right) pair. Any edit to a
 * side's distances or to the label settings sets Dirty and raises Change. GetAllLinesForPreview
 * rebuilds before collecting, while GetAllLines and GetAllLinesToGenerate read whatever the last
 * rebuild left.
 */
using System;

using System.Collections.Generic;

using System.Drawing;

using Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.Utilities;



namespace Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.ConfigureData

{

    /// <summary>
    /// Rectangular-grid configuration whose whole state is the four RectGridLineConfigureInfo
    /// slots. Every line is regenerated from their NumberDistances on each ValidateAll, so edits
    /// made directly to GridLines are lost on the next rebuild.
    /// </summary>
    public class RectGridLineCreateConfiguration : GridLineCreateConfiguration
    {
        /// <summary>
        /// Parameterless notification used by Change; subscribers must re-read the configuration
        /// themselves.
        /// </summary>
        public delegate void ConfigureChangeHandle();

        /// <summary>
        /// Raised after Dirty is set, by both the distance-list handler and the label-setting
        /// handler; nothing is raised while no handler is attached.
        /// </summary>
        public event ConfigureChangeHandle Change;

        /// <summary>
        /// Holds exactly four slots once the constructor has run; every other method picks slots by
        /// position 0 to 3.
        /// </summary>
        private List<RectGridLineConfigureInfo> m_retGridLineInfo = new List<RectGridLineConfigureInfo>();

        /// <summary>
        /// Returns the backing list itself, not a copy. Replacing an element drops the Change
        /// subscription that the constructor made for that slot.
        /// </summary>
        public List<RectGridLineConfigureInfo> RetGridLineInfo
        {
            get
            {
                return m_retGridLineInfo;
            }
        }

        public RectGridLineCreateConfiguration()
        {
            for (int i = 0; i < 4; i++)
            {
                m_retGridLineInfo.Add(new RectGridLineConfigureInfo());
                m_retGridLineInfo[i] = new RectGridLineConfigureInfo();
                // The cast ties list position to configure type: slot i gets enum value i, which
                // is why other methods can pick the vertical and horizontal pairs by index alone.
                m_retGridLineInfo[i].ConfigureType = (RectGridLineConfigureInfo.TypeOfConfigure)i;
                // Any change to this slot's spacing list marks the configuration dirty and
                // re-raises Change.
                m_retGridLineInfo[i].NumberDistances.Change += new NumberDistanceList.ConfigureChangeHandle(NumberDistances_Change);
            }
            // Label setting edits dirty the configuration as well, since labels are rebuilt from
            // CustomSetting on the next ValidateAll.
            CustomSetting.LabelSettingChange += new CustomConfigure.OnLabelSettingChange(CustomSetting_LabelSettingChange);
        }

        private void CustomSetting_LabelSettingChange()
        {
            Dirty = true;
            if (Change != null)
            {
                Change();
            }
        }

        private void NumberDistances_Change()
        {
            Dirty = true;
            if (Change != null)
            {
                Change();
            }
        }

        /// <summary>
        /// Numbers the vertical lines (slots 0 and 1) and the horizontal lines (slots 2 and 3)
        /// separately, from 0 upwards in CompareLine order, reversed when the matching sort kind is
        /// Negitive. Example: vertical lines at X 6000, 12000 and 18000 get indexes 0, 1 and 2, or
        /// 2, 1 and 0 when reversed. Duplicated lines are still in GridLines, so both copies of a
        /// shared position take an index of their own.
        /// </summary>
        private void updateLineIndexes()
        {
            List<Line> verticalLines = new List<Line>();
            foreach (Line line in RetGridLineInfo[0].GridLines)
            {
                verticalLines.Add(line);
            }
            foreach (Line line in RetGridLineInfo[1].GridLines)
            {
                verticalLines.Add(line);
            }
            // Lines at the same X compare as equal, and List.Sort is not stable, so the relative
            // order of such a pair is not fixed.
            verticalLines.Sort(new Comparison<Line>(CompareLine));
            if (CustomSetting.XLabelSortKind == SortStyle.Negitive)
            {
                verticalLines.Reverse();
            }
            for (int i = 0; i < verticalLines.Count; i++)
            {
                verticalLines[i].ExtendAttributes.LineIndex = i;
            }

            List<Line> horizontalLines = new List<Line>();
            foreach (Line line in RetGridLineInfo[2].GridLines)
            {
                horizontalLines.Add(line);
            }
            foreach (Line line in RetGridLineInfo[3].GridLines)
            {
                horizontalLines.Add(line);
            }
            horizontalLines.Sort(new Comparison<Line>(CompareLine));
            if (CustomSetting.YLabelSortKind == SortStyle.Negitive)
            {
                horizontalLines.Reverse();
            }
            for (int i = 0; i < horizontalLines.Count; i++)
            {
                horizontalLines[i].ExtendAttributes.LineIndex = i;
            }
        }

        /// <summary>
        /// Lets each line run its own Clear before the lists are emptied, so no line from the
        /// previous build carries into the next.
        /// </summary>
        private void clearAllLines()
        {
            foreach (RectGridLineConfigureInfo info in m_retGridLineInfo)
            {
                foreach (Line line in info.GridLines)
                {
                    line.Clear();
                }
                info.GridLines.Clear();
            }
        }

        /// <summary>
        /// Stretches each line to span the grid in the other direction. Its far end goes to the
        /// larger Gross of the opposite axis plus the scaled line extension. Single-sided types
        /// stop short by the end extension at the side they do not own. When the relevant maximum
        /// is 0 or less, the line keeps the default length from generateBasicLines.
        /// </summary>
        private void allignAllRectLines()
        {
            // Vertical length comes from the horizontal slots and the other way round. Example:
            // left Gross 9000 and right Gross 12000 give maxVertical 12000, and with a scaled
            // extension of 600 an UpperDown line ends at Y 12600.
            double maxVertical = getMaxDistance(true);
            double maxHorizontal = getMaxDistance(false);
            double lineExtension = CustomSetting.GridLineExtension * AecColumnGridExUtilities.GetCurrentFactor();
            double endExtension = CustomSetting.GridEndExtension * AecColumnGridExUtilities.GetCurrentFactor();
            foreach (RectGridLineConfigureInfo info in RetGridLineInfo)
            {
                foreach (Line line in info.GridLines)
                {
                    if (line.ExtendAttributes.ExtendType == TypeOfExtend.UpperDown)
                    {
                        if (maxVertical <= 0)
                            continue;
                        // Only the end moves. The start stays at Y = -lineExtension from
                        // generateBasicLines, so the line overshoots at both ends.
                        line.EndPoint = new DPoint(line.StartPoint.X, maxVertical + lineExtension);
                    }
                    if (line.ExtendAttributes.ExtendType == TypeOfExtend.LeftRight)
                    {
                        if (maxHorizontal <= 0)
                            continue;
                        line.EndPoint = new DPoint(maxHorizontal + lineExtension, line.EndPoint.Y);
                    }
                    if (line.ExtendAttributes.ExtendType == TypeOfExtend.Upper)
                    {
                        if (maxVertical <= 0)
                            continue;
                        // Upper lines start endExtension above zero instead of below it, which
                        // leaves their bottom end short.
                        line.StartPoint = new DPoint(line.StartPoint.X, endExtension);
                        line.EndPoint = new DPoint(line.StartPoint.X, maxVertical + lineExtension);
                    }
                    if (line.ExtendAttributes.ExtendType == TypeOfExtend.Down)
                    {
                        if (maxVertical <= 0)
                            continue;
                        // Down lines keep their start below zero but end endExtension short of the
                        // far edge. Example: maxVertical 12000 and endExtension 600 end the line
                        // at Y 11400.
                        line.EndPoint = new DPoint(line.StartPoint.X, maxVertical - endExtension);
                    }
                    if (line.ExtendAttributes.ExtendType == TypeOfExtend.Left)
                    {
                        if (maxHorizontal <= 0)
                            continue;
                        line.EndPoint = new DPoint(maxHorizontal - endExtension, line.EndPoint.Y);
                    }
                    // Same rule as the cases above, with the positive-maximum check folded into
                    // the condition instead of a continue.
                    if (line.ExtendAttributes.ExtendType == TypeOfExtend.Right && maxHorizontal > 0)
                    {
                        line.StartPoint = new DPoint(endExtension, line.StartPoint.Y);
                        line.EndPoint = new DPoint(maxHorizontal + lineExtension, line.EndPoint.Y);
                    }
                }
            }
        }

        /// <summary>
        /// Lays out each slot's lines from its number/distance pairs, measured from 0 for every
        /// slot so that matching positions on opposite sides coincide. Example: pairs (3, 6000) and
        /// (2, 4000) put lines at 6000, 12000, 18000, 22000 and 26000; the first line sits one
        /// distance from the origin, not at it. Lines are added in pair order, exactly Number lines
        /// per pair, which generateLabels and updateLinesAttributes rely on when they walk
        /// GridLines by index.
        /// </summary>
        private void generateBasicLines()
        {
            double factor = AecColumnGridExUtilities.GetCurrentFactor();
            double lineExtension = CustomSetting.GridLineExtension * factor;
            double endExtension = CustomSetting.GridEndExtension * factor;
            double newLineLength = SystemDefaultGridLineSetting.DefaultNewLineLength * factor;
            foreach (RectGridLineConfigureInfo info in RetGridLineInfo)
            {
                info.GridLines.Clear();
                if (info.NumberDistances.Count == 0)
                    continue;
                double position = 0;
                foreach (NumberDistanceList.NumberDistancePair pair in info.NumberDistances)
                {
                    for (int i = 0; i < pair.Number; i++)
                    {
                        position += pair.Distance;
                        if (info.ConfigureType == RectGridLineConfigureInfo.TypeOfConfigure.Upper
                            || info.ConfigureType == RectGridLineConfigureInfo.TypeOfConfigure.Down)
                        {
                            // Default extent before alignment runs from -lineExtension to
                            // newLineLength - endExtension across the other axis.
                            // allignAllRectLines replaces the far end whenever the other direction
                            // has any spacing.
                            Line verticalLine = new Line(new DPoint(position, -lineExtension), new DPoint(position, newLineLength - endExtension));
                            if (info.ConfigureType == RectGridLineConfigureInfo.TypeOfConfigure.Upper)
                            {
                                verticalLine.ExtendAttributes.ExtendType = TypeOfExtend.Upper;
                            }
                            else if (info.ConfigureType == RectGridLineConfigureInfo.TypeOfConfigure.Down)
                            {
                                verticalLine.ExtendAttributes.ExtendType = TypeOfExtend.Down;
                            }
                            verticalLine.ExtendAttributes.IsMainGrid = pair.IsMainSegment;
                            info.GridLines.Add(verticalLine);
                        }
                        else
                        {
                            Line horizontalLine = new Line(new DPoint(-lineExtension, position), new DPoint(newLineLength - endExtension, position));
                            // Only Left is tested, so every other horizontal slot gets Right.
                            if (info.ConfigureType == RectGridLineConfigureInfo.TypeOfConfigure.Left)
                            {
                                horizontalLine.ExtendAttributes.ExtendType = TypeOfExtend.Left;
                            }
                            else
                            {
                                horizontalLine.ExtendAttributes.ExtendType = TypeOfExtend.Right;
                            }
                            horizontalLine.ExtendAttributes.IsMainGrid = pair.IsMainSegment;
                            info.GridLines.Add(horizontalLine);
                        }
                    }
                }
            }
            // When one side of a pair has no spacing, every line of the opposite side is made
            // double-ended, so extents and labels treat it as covering both sides. If both sides
            // are empty there are no lines to change.
            if (RetGridLineInfo[0].NumberDistances.Count == 0)
            {
                foreach (Line line in RetGridLineInfo[1].GridLines)
                {
                    line.ExtendAttributes.ExtendType = TypeOfExtend.UpperDown;
                }
            }
            if (RetGridLineInfo[1].NumberDistances.Count == 0)
            {
                foreach (Line line in RetGridLineInfo[0].GridLines)
                {
                    line.ExtendAttributes.ExtendType = TypeOfExtend.UpperDown;
                }
            }
            if (RetGridLineInfo[2].NumberDistances.Count == 0)
            {
                foreach (Line line in RetGridLineInfo[3].GridLines)
                {
                    line.ExtendAttributes.ExtendType = TypeOfExtend.LeftRight;
                }
            }
            if (RetGridLineInfo[3].NumberDistances.Count == 0)
            {
                foreach (Line line in RetGridLineInfo[2].GridLines)
                {
                    line.ExtendAttributes.ExtendType = TypeOfExtend.LeftRight;
                }
            }
        }

        /// <summary>
        /// Sort order used for indexing and labelling. Both lines must agree on IsYDirection or an
        /// exception is thrown. IsYDirection lines go by start X. IsXDirection lines go by start Y,
        /// or by start angle when the line is an arc. Otherwise Axes lines go by start angle and
        /// Arc lines by radius, and only line1's ExtendType is consulted. Any other pair compares
        /// equal.
        /// </summary>
        private int CompareLine(Line line1, Line Line2)
        {
            if (line1.ExtendAttributes.IsYDirection != Line2.ExtendAttributes.IsYDirection)
            {
                throw new Exception("Can't compare these 2 lines.");
            }
            if (line1.ExtendAttributes.IsYDirection)
            {
                if (line1.StartPoint.X < Line2.StartPoint.X)
                    return -1;
                if (line1.StartPoint.X == Line2.StartPoint.X)
                    return 0;
                return 1;
            }
            if (line1.ExtendAttributes.IsXDirection)
            {
                if (!line1.IsArc)
                {
                    if (line1.StartPoint.Y < Line2.StartPoint.Y)
                        return -1;
                    if (line1.StartPoint.Y == Line2.StartPoint.Y)
                        return 0;
                    return 1;
                }
                if (line1.StartAngle < Line2.StartAngle)
                    return -1;
                if (line1.StartAngle == Line2.StartAngle)
                    return 0;
                return 1;
            }
            if (line1.ExtendAttributes.ExtendType == TypeOfExtend.Axes)
            {
                if (line1.StartAngle < Line2.StartAngle)
                    return -1;
                if (line1.StartAngle == Line2.StartAngle)
                    return 0;
                return 1;
            }
            if (line1.ExtendAttributes.ExtendType == TypeOfExtend.Arc)
            {
                if (line1.R < Line2.R)
                    return -1;
                if (line1.R == Line2.R)
                    return 0;
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Labels the vertical and horizontal sets in sorted order through the overload. It then
        /// copies the resulting text back into each pair's Labels, so each spacing list carries the
        /// labels of its own lines.
        /// </summary>
        private void generateLabels()
        {
            List<Line> verticalLines = new List<Line>();
            foreach (Line line in RetGridLineInfo[0].GridLines)
            {
                verticalLines.Add(line);
            }
            foreach (Line line in RetGridLineInfo[1].GridLines)
            {
                verticalLines.Add(line);
            }
            verticalLines.Sort(new Comparison<Line>(CompareLine));
            generateLabels(verticalLines, true, CustomSetting);

            List<Line> horizontalLines = new List<Line>();
            foreach (Line line in RetGridLineInfo[2].GridLines)
            {
                horizontalLines.Add(line);
            }
            foreach (Line line in RetGridLineInfo[3].GridLines)
            {
                horizontalLines.Add(line);
            }
            horizontalLines.Sort(new Comparison<Line>(CompareLine));
            generateLabels(horizontalLines, false, CustomSetting);

            // Walks GridLines in step with the pairs, which works because generateBasicLines added
            // exactly Number lines per pair in pair order. A line with neither label adds nothing,
            // so Labels can end up shorter than Number; the left/top text wins when both labels
            // exist.
            for (int side = 0; side < 4; side++)
            {
                int lineIndex = 0;
                foreach (NumberDistanceList.NumberDistancePair pair in RetGridLineInfo[side].NumberDistances)
                {
                    pair.Labels.Clear();
                    for (int i = 0; i < pair.Number; i++)
                    {
                        Line line = RetGridLineInfo[side].GridLines[lineIndex];
                        if (line.ExtendAttributes.LeftTopLabel != null)
                        {
                            pair.Labels.Add(line.ExtendAttributes.LeftTopLabel.Text);
                        }
                        else if (line.ExtendAttributes.RightBottomLabel != null)
                        {
                            pair.Labels.Add(line.ExtendAttributes.RightBottomLabel.Text);
                        }
                        lineIndex++;
                    }
                }
            }
        }

        /// <summary>
        /// Assigns label text and bubble geometry to an already sorted list of lines on one axis.
        /// IsUpDown selects the vertical extend types and the top/bottom flags; otherwise the
        /// horizontal types and the left/right flags are used. For a Negitive sort kind the list is
        /// reversed in place before numbering.
        /// </summary>
        private void generateLabels(List<Line> lines, bool IsUpDown, CustomConfigure labelConfig)
        {
            TypeOfExtend bothType, firstType, secondType;
            if (IsUpDown)
            {
                bothType = TypeOfExtend.UpperDown;
                firstType = TypeOfExtend.Upper;
                secondType = TypeOfExtend.Down;
            }
            else
            {
                bothType = TypeOfExtend.LeftRight;
                firstType = TypeOfExtend.Left;
                secondType = TypeOfExtend.Right;
            }
            if (IsUpDown)
            {
                if (labelConfig.XLabelSortKind == SortStyle.Negitive)
                {
                    lines.Reverse();
                }
            }
            else if (labelConfig.YLabelSortKind == SortStyle.Negitive)
            {
                lines.Reverse();
            }

            LabelInfo startLabel;
            StandardLabelInfoCollection labels;
            if (IsUpDown)
            {
                startLabel = labelConfig.LabelSettingX.StartLabel;
                labels = new StandardLabelInfoCollection(labelConfig.IsMainBeforeSub, StandardLabelInfoCollection.ToCharArray(labelConfig.SkipCharacters), labelConfig.SplitChar, labelConfig.XLabelSortStyle);
            }
            else
            {
                startLabel = labelConfig.LabelSettingY.StartLabel;
                labels = new StandardLabelInfoCollection(labelConfig.IsMainBeforeSub, StandardLabelInfoCollection.ToCharArray(labelConfig.SkipCharacters), labelConfig.SplitChar, labelConfig.YLabelSortStyle);
            }
            // The collection starts from the configured start label and grows by Append as the
            // lines are walked, so its last entry is always the label for the current line.
            labels.SetInitialLabel(startLabel);

            // Reshapes the start label according to whether the first line is a main or a sub
            // grid. Example: main string "A" before a sub first line becomes "0A" with sub "1".
            // Before a main first line, "0A" becomes "A" with the sub cleared, while a main string
            // of exactly "0" is kept.
            if (lines.Count > 0)
            {
                if (!lines[0].ExtendAttributes.IsMainGrid)
                {
                    startLabel.SubLabelString = "1";
                    if (!startLabel.MainLabelString.StartsWith("0"))
                    {
                        startLabel.MainLabelString = "0" + startLabel.MainLabelString;
                    }
                }
                else
                {
                    startLabel.SubLabelString = "";
                    if (startLabel.MainLabelString != "0")
                    {
                        startLabel.MainLabelString = startLabel.MainLabelString.TrimStart(new char[] { '0' });
                    }
                }
            }

            // Bubble offset, scaled by the current unit factor like the line extensions.
            double labelExtension = CustomSetting.LabelExtension * AecColumnGridExUtilities.GetCurrentFactor();
            for (int i = 0; i < lines.Count; i++)
            {
                // Reading the last entry instead of using index i lets lines that share a position
                // reuse one label.
                LabelInfo currentLabel = labels[labels.Count - 1];
                Line line = lines[i];
                DPoint firstEdge, secondEdge;
                if (IsUpDown)
                {
                    firstEdge = CalculateUtility.GetTopEdgePoint(line);
                    secondEdge = CalculateUtility.GetBottomEdgePoint(line);
                }
                else
                {
                    firstEdge = CalculateUtility.GetLeftEdgePoint(line);
                    secondEdge = CalculateUtility.GetRightEdgePoint(line);
                }
                // Double-ended lines may get a bubble at each end and single-ended types only at
                // their own end. A line of any other type is left without changes.
                bool addFirst = false;
                bool addSecond = false;
                if (line.ExtendAttributes.ExtendType == bothType)
                {
                    if (IsUpDown && CustomSetting.AddLabelOnTop)
                    {
                        addFirst = true;
                    }
                    else if (!IsUpDown && CustomSetting.AddLabelOnLeft)
                    {
                        addFirst = true;
                    }
                    if (addFirst)
                    {
                        line.ExtendAttributes.LeftTopLabel = new LabelInfomation(secondEdge, firstEdge, "", labelExtension);
                        line.ExtendAttributes.LeftTopLabel.Text = currentLabel.LabelString;
                    }
                    else
                    {
                        line.ExtendAttributes.LeftTopLabel = null;
                    }
                    if (IsUpDown && CustomSetting.AddLabelOnBottom)
                    {
                        addSecond = true;
                    }
                    if (!IsUpDown && CustomSetting.AddLabelOnRight)
                    {
                        addSecond = true;
                    }
                    if (addSecond)
                    {
                        line.ExtendAttributes.RightBottomLabel = new LabelInfomation(firstEdge, secondEdge, "", labelExtension);
                        line.ExtendAttributes.RightBottomLabel.Text = currentLabel.LabelString;
                    }
                    else
                    {
                        line.ExtendAttributes.RightBottomLabel = null;
                    }
                }
                else if (line.ExtendAttributes.ExtendType == firstType)
                {
                    if (IsUpDown && CustomSetting.AddLabelOnTop)
                    {
                        addFirst = true;
                    }
                    if (!IsUpDown && CustomSetting.AddLabelOnLeft)
                    {
                        addFirst = true;
                    }
                    if (addFirst)
                    {
                        line.ExtendAttributes.LeftTopLabel = new LabelInfomation(secondEdge, firstEdge, "", labelExtension);
                        line.ExtendAttributes.LeftTopLabel.Text = currentLabel.LabelString;
                    }
                    else
                    {
                        line.ExtendAttributes.LeftTopLabel = null;
                    }
                }
                else if (line.ExtendAttributes.ExtendType == secondType)
                {
                    if (IsUpDown && CustomSetting.AddLabelOnBottom)
                    {
                        addSecond = true;
                    }
                    if (!IsUpDown && CustomSetting.AddLabelOnRight)
                    {
                        addSecond = true;
                    }
                    if (addSecond)
                    {
                        line.ExtendAttributes.RightBottomLabel = new LabelInfomation(firstEdge, secondEdge, "", labelExtension);
                        line.ExtendAttributes.RightBottomLabel.Text = currentLabel.LabelString;
                    }
                    else
                    {
                        line.ExtendAttributes.RightBottomLabel = null;
                    }
                }
                // The label only advances after a line that actually received a bubble and when
                // the next line sits at a different position. Example: if the first line gets no
                // bubble because its flags are off, the second line reuses its label; two lines at
                // the same X share one label.
                if ((addFirst || addSecond) && i + 1 < lines.Count)
                {
                    Line nextLine = lines[i + 1];
                    if (!isLineMerged(nextLine, line))
                    {
                        // The appended label takes the main or sub form of the next line.
                        labels.Append(nextLine.ExtendAttributes.IsMainGrid);
                    }
                }
            }
        }

        /// <summary>
        /// Two lines count as one position when their start Y matches (when nextLine is
        /// IsXDirection) or their start X matches otherwise. The comparison is exact double
        /// equality.
        /// </summary>
        private bool isLineMerged(Line nextLine, Line line)
        {
            if (nextLine.ExtendAttributes.IsXDirection)
            {
                return nextLine.StartPoint.Y == line.StartPoint.Y;
            }
            return nextLine.StartPoint.X == line.StartPoint.X;
        }

        /// <summary>
        /// Merges positions shared by opposite sides and marks the boundary lines. The loop visits
        /// side 0 (pair 0/1) and side 2 (pair 2/3). A second-side line whose distance also appears
        /// on the first side is flagged IsDuplicated, which GetAllLines skips; the matching
        /// first-side line becomes double-ended and IsMutual. It must run after generateBasicLines,
        /// because it indexes GridLines.
        /// </summary>
        private void updateLinesAttributes()
        {
            for (int side = 0; side < 3; side += 2)
            {
                TypeOfExtend bothType;
                if (side == 0)
                {
                    bothType = TypeOfExtend.UpperDown;
                }
                else
                {
                    bothType = TypeOfExtend.LeftRight;
                }
                // Indexes into these lists are used directly as GridLines indexes, so getDistances
                // must yield one value per generated line, in the same order.
                List<double> firstDistances = CalculateUtility.getDistances(RetGridLineInfo[side].NumberDistances);
                List<double> secondDistances = CalculateUtility.getDistances(RetGridLineInfo[side + 1].NumberDistances);
                List<int> secondIndexes = new List<int>();
                List<int> firstIndexes = new List<int>();
                for (int i = 0; i < secondDistances.Count; i++)
                {
                    double distance = secondDistances[i];
                    if (firstDistances.Contains(distance))
                    {
                        secondIndexes.Add(i);
                        // IndexOf returns the first match, so if a distance repeats on the first
                        // side, only its first line is paired.
                        firstIndexes.Add(firstDistances.IndexOf(distance));
                    }
                }
                for (int i = secondIndexes.Count - 1; i >= 0; i--)
                {
                    RetGridLineInfo[side + 1].GridLines[secondIndexes[i]].ExtendAttributes.IsDuplicated = true;
                    RetGridLineInfo[side].GridLines[firstIndexes[i]].ExtendAttributes.ExtendType = bothType;
                    RetGridLineInfo[side].GridLines[firstIndexes[i]].ExtendAttributes.IsMutual = true;
                }
                // The first line of the pair becomes double-ended, taken from the first side if it
                // has spacing and from the second side otherwise.
                if (RetGridLineInfo[side].NumberDistances.Count != 0)
                {
                    RetGridLineInfo[side].GridLines[0].ExtendAttributes.ExtendType = bothType;
                }
                else if (RetGridLineInfo[side + 1].NumberDistances.Count != 0)
                {
                    RetGridLineInfo[side + 1].GridLines[0].ExtendAttributes.ExtendType = bothType;
                }
                // The last line of the side with the larger Gross spans both ways, and a tie picks
                // the first side. Example: Gross 18000 against 12000 makes the first side's last
                // line double-ended.
                if (RetGridLineInfo[side].NumberDistances.Gross >= RetGridLineInfo[side + 1].NumberDistances.Gross)
                {
                    if (RetGridLineInfo[side].GridLines.Count != 0)
                    {
                        int count = RetGridLineInfo[side].GridLines.Count;
                        RetGridLineInfo[side].GridLines[count - 1].ExtendAttributes.ExtendType = bothType;
                    }
                }
                else
                {
                    int count = RetGridLineInfo[side + 1].GridLines.Count;
                    RetGridLineInfo[side + 1].GridLines[count - 1].ExtendAttributes.ExtendType = bothType;
                }
            }
        }

        /// <summary>
        /// Origin marker: a diagonal through (0, 0) from upper left to lower right, reaching length
        /// along each direction at 45 degrees. Example: with GridLineExtend 600 and factor 1,
        /// length is 200 and the ends are about (-141.4, 141.4) and (141.4, -141.4). Its
        /// OPointDrawing type keeps it out of GetAllLinesToGenerate.
        /// </summary>
        private Line generateOPointLine()
        {
            DPoint origin = new DPoint(0, 0);
            double factor = AecColumnGridExUtilities.GetCurrentFactor();
            double length = SystemDefaultGridLineSetting.GridLineExtend * factor / 3;
            DPoint startPoint = new DPoint(origin.X - length * Math.Sin(Math.PI / 4), origin.Y + length * Math.Sin(Math.PI / 4));
            DPoint endPoint = new DPoint(origin.X + length * Math.Sin(Math.PI / 4), origin.Y - length * Math.Sin(Math.PI / 4));
            Line line = new Line(startPoint, endPoint);
            line.Type = Line.LineType.OPointDrawing;
            return line;
        }

        /// <summary>
        /// Returns the larger Gross of the opposite axis's two slots: the horizontal slots for a
        /// vertical extent and the vertical slots for a horizontal one. If both are 0 it returns 0,
        /// which allignAllRectLines treats as nothing to align to.
        /// </summary>
        private double getMaxDistance(bool isvertical)
        {
            double first, second;
            if (isvertical)
            {
                first = RetGridLineInfo[2].NumberDistances.Gross;
                second = RetGridLineInfo[3].NumberDistances.Gross;
            }
            else
            {
                first = RetGridLineInfo[0].NumberDistances.Gross;
                second = RetGridLineInfo[1].NumberDistances.Gross;
            }
            if (first > second)
                return first;
            return second;
        }

        /// <summary>
        /// Shifts every line from GetAllLines so that the smallest X and Y found become 0; it does
        /// nothing when GetMinXY reports no point. The measured list includes an origin marker with
        /// negative coordinates, so the minimum can come from the marker. Each GetAllLines call
        /// builds a new marker, so the one measured is not the one moved.
        /// </summary>
        private void UpdateTheZeroPoint()
        {
            DPoint minPoint;
            if (!CalculateUtility.GetMinXY(out minPoint, GetAllLines()))
                return;
            foreach (Line line in GetAllLines())
            {
                DPoint startPoint = new DPoint(line.StartPoint.X - minPoint.X, line.StartPoint.Y - minPoint.Y);
                DPoint endPoint = new DPoint(line.EndPoint.X - minPoint.X, line.EndPoint.Y - minPoint.Y);
                line.StartPoint = startPoint;
                line.EndPoint = endPoint;
            }
        }

        /// <summary>
        /// Collects each non-duplicated grid line followed by its label leaf and circle lines, then
        /// appends a new origin marker if anything was collected; an empty grid gives an empty
        /// list. The grid and label lines are the stored objects, so changing them changes the
        /// configuration.
        /// </summary>
        public override List<Line> GetAllLines()
        {
            List<Line> lines = new List<Line>();
            foreach (RectGridLineConfigureInfo info in m_retGridLineInfo)
            {
                foreach (Line line in info.GridLines)
                {
                    if (line.ExtendAttributes.IsDuplicated)
                        continue;
                    lines.Add(line);
                    if (line.ExtendAttributes.LeftTopLabel != null)
                    {
                        lines.Add(line.ExtendAttributes.LeftTopLabel.LeafLine);
                        lines.Add(line.ExtendAttributes.LeftTopLabel.CircleLine);
                    }
                    if (line.ExtendAttributes.RightBottomLabel != null)
                    {
                        lines.Add(line.ExtendAttributes.RightBottomLabel.LeafLine);
                        lines.Add(line.ExtendAttributes.RightBottomLabel.CircleLine);
                    }
                }
            }
            if (lines.Count > 0)
            {
                lines.Add(generateOPointLine());
            }
            return lines;
        }

        /// <summary>
        /// Rebuilds the grid and the editing flags before collecting, so the preview follows the
        /// current spacing lists. The lines from copyLines are filtered, then passed through
        /// ReverseYForReview and AutoSizeToRect against the rectangle derived from viewRectangle
        /// and offset.
        /// </summary>
        public override List<Line> GetAllLinesForPreview(RectangleF viewRectangle, int offset)
        {
            ValidateAll();
            MarkEditingFlag();
            List<Line> lines = new List<Line>();
            foreach (Line line in CalculateUtility.copyLines(GetAllLines()))
            {
                if (!line.ExtendAttributes.IsDuplicated)
                {
                    lines.Add(line);
                }
            }
            RectangleF viewRect = CalculateUtility.GetViewRect(viewRectangle, offset);
            CalculateUtility.ReverseYForReview(lines);
            CalculateUtility.AutoSizeToRect(lines, viewRect);
            return lines;
        }

        /// <summary>
        /// Copies each slot's IsEditing onto its lines and their bubble lines. While a slot is
        /// editing, the IsMutual lines of the opposite slot (0 with 1, 2 with 3) are flagged too.
        /// Slots are processed in order and each pass overwrites its own lines' flags, so marking
        /// an opposite slot only lasts if that slot was handled earlier in the loop.
        /// </summary>
        private void MarkEditingFlag()
        {
            for (int side = 0; side < 4; side++)
            {
                RectGridLineConfigureInfo info = RetGridLineInfo[side];
                bool isEditing = info.IsEditing;
                foreach (Line line in info.GridLines)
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
                if (!isEditing)
                    continue;
                int oppositeSide;
                if (side == 0)
                {
                    oppositeSide = 1;
                }
                else if (side == 1)
                {
                    oppositeSide = 0;
                }
                else if (side == 2)
                {
                    oppositeSide = 3;
                }
                else
                {
                    oppositeSide = 2;
                }
                foreach (Line line in RetGridLineInfo[oppositeSide].GridLines)
                {
                    if (!line.ExtendAttributes.IsMutual)
                        continue;
                    line.ExtendAttributes.IsEditing = true;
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

        /// <summary>
        /// Keeps only GridLine-type lines that are not duplicates, which drops the origin marker
        /// and every other line type. Unlike the preview, it does not call ValidateAll first.
        /// </summary>
        public override List<Line> GetAllLinesToGenerate()
        {
            List<Line> allLines = GetAllLines();
            List<Line> lines = new List<Line>();
            foreach (Line line in allLines)
            {
                if (line.Type == Line.LineType.GridLine && !line.ExtendAttributes.IsDuplicated)
                {
                    lines.Add(line);
                }
            }
            return lines;
        }

        /// <summary>
        /// Full rebuild, and the order matters. The attribute pass needs the generated lines.
        /// Alignment needs the extend types. Labels are placed from the aligned end points and the
        /// extend types set before them.
        /// </summary>
        public override void ValidateAll()
        {
            clearAllLines();
            generateBasicLines();
            updateLinesAttributes();
            allignAllRectLines();
            updateLineIndexes();
            generateLabels();
        }

        /// <summary>
        /// Identifies this configuration as the rectangular kind.
        /// </summary>
        public override CreateType GetCreateType()
        {
            return CreateType.RectGridCreate;
        }
    }

}
