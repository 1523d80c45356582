/*
 * Gives grid bubble labels to the lines of a rectangular grid that is being created.
 * GenerateLabels puts the lines of RetGridLineInfo slots 0 and 1 into one list and slots 2 and 3
 * into another, sorts each list with compareLine and passes it to the private overload. That
 * overload walks the lines in order, takes the label text from a StandardLabelInfoCollection that
 * starts at the configured start label, and sets or clears each line's LeftTopLabel and
 * RightBottomLabel. RegenerateGridLinesAndLabels rebuilds the lines before labelling, so labels
 * always sit on current geometry.
 */
using System.Collections.Generic;

using Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.ConfigureData;

namespace Autodesk.Aec.ColumnGridEx
{
    public class GridConfigurationRectangleCreate : GridConfigurationRectangle
    {
        public GridConfigurationRectangleCreate()
        {
        }
        /// <summary>
        /// 生成Labels
        /// </summary>
        internal override void GenerateLabels()
        {
            // 设置几个比较方便的list集合
            List<CustomColumnGridCreate.ConfigureData.Line> linesUpDown = new List<CustomColumnGridCreate.ConfigureData.Line>();
            // GetAllGridLines(true) includes lines flagged IsDuplicated, so duplicated lines get
            // labels too; the append rule in the overload decides which text they share.
            foreach (CustomColumnGridCreate.ConfigureData.Line line in this.RetGridLineInfo[0].GetAllGridLines(true))
            {
                linesUpDown.Add(line);
            }

            foreach (CustomColumnGridCreate.ConfigureData.Line line in this.RetGridLineInfo[1].GetAllGridLines(true))
            {
                linesUpDown.Add(line);
            }

            // The sorted order is the labelling sequence: the first line takes the start label and
            // each later line takes the next label appended to the collection.
            linesUpDown.Sort(new System.Comparison<CustomColumnGridCreate.ConfigureData.Line>(compareLine));
            GenerateLabels(linesUpDown, true, CustomSetting);

            List<CustomColumnGridCreate.ConfigureData.Line> linesLeftRight = new List<CustomColumnGridCreate.ConfigureData.Line>();
            foreach (CustomColumnGridCreate.ConfigureData.Line line in this.RetGridLineInfo[2].GetAllGridLines(true))
            {
                linesLeftRight.Add(line);
            }
            foreach (CustomColumnGridCreate.ConfigureData.Line line in this.RetGridLineInfo[3].GetAllGridLines(true))
            {
                linesLeftRight.Add(line);
            }
            linesLeftRight.Sort(new System.Comparison<CustomColumnGridCreate.ConfigureData.Line>(compareLine));
            // The second group uses the Y-side settings (YLabelSortKind, StartLabelY,
            // YLabelSortStyle) and the left/right extension types.
            GenerateLabels(linesLeftRight, false, CustomSetting);

        }

        /// <summary>
        /// IsUpDown chooses the extension types, the X or Y sort settings and the edge points used
        /// for every line. The sort and start-label settings come from labelConfig, but the
        /// show-label flags and LabelExtension come from CustomSetting; the only caller passes
        /// CustomSetting, so both are the same object.
        /// </summary>
        private void GenerateLabels(List<CustomColumnGridCreate.ConfigureData.Line> lines, bool IsUpDown, CustomConfigure labelConfig)
        {
            // For the left/right group, LeftRight, Left and Right take the place of UpperDown,
            // Upper and Down, so the per-line code below serves both directions.
            TypeOfExtension upperDown, upper, down;
            if (IsUpDown)
            {
                upperDown = TypeOfExtension.UpperDown;
                upper = TypeOfExtension.Upper;
                down = TypeOfExtension.Down;
            }
            else
            {
                upperDown = TypeOfExtension.LeftRight;
                upper = TypeOfExtension.Left;
                down = TypeOfExtension.Right;
            }

            if (IsUpDown)
            {
                // A Negitive sort kind reverses the caller's list in place, so numbering starts
                // from the opposite end. The up/down group follows the X settings.
                if (labelConfig.XLabelSortKind == SortStyle.Negitive)
                {
                    lines.Reverse();
                }
            }
            else
            {
                if (labelConfig.YLabelSortKind == SortStyle.Negitive)
                {
                    lines.Reverse();
                }
            }

            LabelInfo sInfo;
            StandardLabelInfoCollection labs;
            if (IsUpDown)
            {
                sInfo = labelConfig.StartLabelX;
                labs = new StandardLabelInfoCollection(labelConfig.IsMainBeforeSub, StandardLabelInfoCollection.ToCharArray(labelConfig.SkipCharacters), labelConfig.SplitChar, labelConfig.XLabelSortStyle);
            }
            else
            {
                sInfo = labelConfig.StartLabelY;
                labs = new StandardLabelInfoCollection(labelConfig.IsMainBeforeSub, StandardLabelInfoCollection.ToCharArray(labelConfig.SkipCharacters), labelConfig.SplitChar, labelConfig.YLabelSortStyle);
            }
            // From here on, the label for the current line is always the last entry of labs, so
            // the collection has to hold at least one entry before the loop starts.
            labs.SetInitialLabel(sInfo);
            if (lines.Count > 0)
            {
                // When the first line is not a main grid line, Insert(0, false) adds an entry in
                // front and RemoveAt(1) drops the seeded entry. The collection again holds a
                // single entry, now made for a non-main line.
                if (!lines[0].ExtendAttributes.IsMainGrid)
                {
                    labs.Insert(0, false);
                    labs.RawList.RemoveAt(1);
                }
            }

            double extensionLength = CustomSetting.LabelExtension;
            for (int i = 0; i < lines.Count; i++)
            {
                // labs grows only at the bottom of the loop. A duplicated line appends nothing, so
                // the line after it reuses its text. Trace: with lines A, B(duplicated), C, line A
                // gets label 1, label 2 is appended for B, and C also gets label 2.
                LabelInfo label = labs[labs.Count - 1];
                CustomColumnGridCreate.ConfigureData.Line line = lines[i];
                DPoint p1;
                DPoint p2;
                if (IsUpDown)
                {
                    // p1 and p2 are the two edge points of the line. The left/top label is built
                    // from (p2, p1) and the right/bottom label from (p1, p2), so the two ends get
                    // the point order swapped.
                    p1 = CalculateUtility.GetTopEdgePoint(line);
                    p2 = CalculateUtility.GetBottomEdgePoint(line);
                }
                else
                {
                    p1 = CalculateUtility.GetLeftEdgePoint(line);
                    p2 = CalculateUtility.GetRightEdgePoint(line);
                }
                bool addLeftTop = false, addRightBottom = false;

                // Three extension kinds are handled. The two-sided kind may label both ends. The
                // one-sided kinds always clear the opposite end and label only their own end. A
                // line with any other ExtendType keeps whatever labels it already had.
                if (line.ExtendAttributes.ExtendType == upperDown)
                {
                    if (IsUpDown && CustomSetting.AddLabelOnTop)
                    {
                        addLeftTop = true;
                    }
                    else if (!IsUpDown && CustomSetting.AddLabelOnLeft)
                    {
                        addLeftTop = true;
                    }
                    if (addLeftTop)
                    {
                        // The label is built with empty text and the text is set straight after,
                        // so both ends of the line show the same LabelString.
                        line.ExtendAttributes.LeftTopLabel = new LabelInfomation(p2, p1, "", extensionLength);
                        line.ExtendAttributes.LeftTopLabel.Text = label.LabelString;
                    }
                    else
                    {
                        line.ExtendAttributes.LeftTopLabel = null;
                    }


                    // These are two separate ifs, unlike the else-if above. IsUpDown makes them
                    // exclusive, so the result is the same.
                    if (IsUpDown && CustomSetting.AddLabelOnBottom)
                    {
                        addRightBottom = true;
                    }
                    if (!IsUpDown && CustomSetting.AddLabelOnRight)
                    {
                        addRightBottom = true;
                    }
                    if (addRightBottom)
                    {
                        line.ExtendAttributes.RightBottomLabel = new LabelInfomation(p1, p2, "", extensionLength);
                        line.ExtendAttributes.RightBottomLabel.Text = label.LabelString;
                    }
                    else
                    {
                        line.ExtendAttributes.RightBottomLabel = null;
                    }
                }
                else if (line.ExtendAttributes.ExtendType == upper)
                {
                    line.ExtendAttributes.RightBottomLabel = null;
                    if (IsUpDown && CustomSetting.AddLabelOnTop)
                    {
                        addLeftTop = true;
                    }
                    if (!IsUpDown && CustomSetting.AddLabelOnLeft)
                    {
                        addLeftTop = true;
                    }
                    if (addLeftTop)
                    {
                        line.ExtendAttributes.LeftTopLabel = new LabelInfomation(p2, p1, "", extensionLength);
                        line.ExtendAttributes.LeftTopLabel.Text = label.LabelString;
                    }
                    else
                    {
                        line.ExtendAttributes.LeftTopLabel = null;
                    }
                }
                else if (line.ExtendAttributes.ExtendType == down)
                {
                    line.ExtendAttributes.LeftTopLabel = null;
                    if (IsUpDown && CustomSetting.AddLabelOnBottom)
                    {
                        addRightBottom = true;
                    }
                    if (!IsUpDown && CustomSetting.AddLabelOnRight)
                    {
                        addRightBottom = true;
                    }
                    if (addRightBottom)
                    {
                        line.ExtendAttributes.RightBottomLabel = new LabelInfomation(p1, p2, "", extensionLength);
                        line.ExtendAttributes.RightBottomLabel.Text = label.LabelString;
                    }
                    else
                    {
                        line.ExtendAttributes.RightBottomLabel = null;
                    }
                }
                // The last line appends nothing. The next line's IsMainGrid is passed so the new
                // entry is formed as a main or a sub label to suit that line.
                if (i + 1 < lines.Count)
                {
                    if (!line.ExtendAttributes.IsDuplicated)
                    {
                        CustomColumnGridCreate.ConfigureData.Line next = lines[i + 1];
                        labs.Append(next.ExtendAttributes.IsMainGrid);
                    }
                }
            }
        }

        /// <summary>
        /// Reports whether two lines lie at the same position across their direction. X-direction
        /// lines compare the Y of their start points, other lines compare the X, and both use a
        /// fuzzy distance tolerance. The direction flag is read from nextLine only.
        /// </summary>
        private bool isLineMerged(CustomColumnGridCreate.ConfigureData.Line nextLine, CustomColumnGridCreate.ConfigureData.Line line)
        {
            if (nextLine.ExtendAttributes.IsXDirection)
            {
                if (Autodesk.Aec.Utility.EqualityUtility.FuzzyEqualDistances(nextLine.StartPoint.Y, line.StartPoint.Y))
                    return true;
                else
                    return false;
            }
            else
            {
                if (Autodesk.Aec.Utility.EqualityUtility.FuzzyEqualDistances(nextLine.StartPoint.X, line.StartPoint.X))
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// The lines must be regenerated before GenerateLabels, because labels are attached to the
        /// Line objects that GenerateGridLines produces.
        /// </summary>
        public override void RegenerateGridLinesAndLabels()
        {
            GenerateGridLines();
            GenerateLabels();
            markEditingFlag();
        }
    }

}
