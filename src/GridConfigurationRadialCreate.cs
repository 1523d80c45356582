/*
 * Assigns grid labels to the radial and arc lines of a radial column grid, walking each family in
 * order and reading every choice from CustomSetting. RegenerateGridLinesAndLabels must build the
 * lines first, because GenerateLabels only labels lines that already exist. Labels come from a
 * StandardLabelInfoCollection that starts from a configured start label and gains one entry each
 * time a line gets a label. Straight lines from ArcGridLineInfo[0] get labels at their ends nearer
 * to and farther from the origin. Arcs from ArcGridLineInfo[1] get labels at their two angular
 * ends, each pointing along the arc's tangent.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.ConfigureData;

namespace Autodesk.Aec.ColumnGridEx
{
    public class GridConfigurationRadialCreate : GridConfigurationRadial
    {
        public GridConfigurationRadialCreate()
            : base()
        {

        }

        #region GridConfiguration Interface Implementation

        /// <summary>
        /// Axis lines and arc lines are built before labelling so that GenerateLabels reads the
        /// current lines.
        /// </summary>
        public override void RegenerateGridLinesAndLabels()
        {
            this.generateAxisLines();
            this.generateArcLines();
            this.GenerateLabels();
        }

        /// <summary>
        /// Uses one sequence per family, and the last entry in that sequence is the label for the
        /// line being visited. A line that gets no label does not advance the sequence, so the next
        /// line reuses the same label.
        /// </summary>
        internal override void GenerateLabels()
        {
            List<Line> linesX = new List<Line>();
            linesX.AddRange(this.ArcGridLineInfo[0].GetAllGridLines().ToArray());
            if (CustomSetting.XLabelSortKind == SortStyle.Negitive)
                linesX.Reverse();

            // This reversal follows the first one; a negative sort on a counter-clockwise grid
            // reverses twice and keeps the original order.
            if (!this.ArcGridLineInfo[0].ClockWise)
            {
                linesX.Reverse();
            }

            LabelInfo initialLabel = CustomSetting.StartLabelX;
            StandardLabelInfoCollection labelsX = new StandardLabelInfoCollection(
                CustomSetting.IsMainBeforeSub, StandardLabelInfoCollection.ToCharArray(CustomSetting.SkipCharacters),
                CustomSetting.SplitChar, CustomSetting.XLabelSortStyle);
            double extensionX = CustomSetting.LabelExtension;

            labelsX.SetInitialLabel(initialLabel);
            // When the first line is not a main grid line, a non-main entry is inserted at the
            // front, and the entry pushed to index 1 by that insert is removed. This way the
            // sequence starts with a sub-grid label.
            if (linesX.Count > 0 && !linesX[0].ExtendAttributes.IsMainGrid)
            {
                labelsX.Insert(0, false);
                labelsX.RawList.RemoveAt(1);
            }

            for (int i = 0; i < linesX.Count; i++)
            {
                Line line = linesX[i];
                LabelInfo firstLabel = labelsX[labelsX.Count - 1];
                bool addedFirstLabel = false;
                bool addedSecondLabel = false;
                DPoint start, end;
                DPoint GridOrigin = new DPoint(0.0, 0.0);
                // The end nearer to (0,0) becomes start. The top label runs from start toward end
                // and the bottom label runs the opposite way, so top always sits at the inner end.
                if (line.StartPoint.GetDistanceTo(GridOrigin) < line.EndPoint.GetDistanceTo(GridOrigin))
                {
                    start = line.StartPoint;
                    end = line.EndPoint;
                }
                else
                {
                    start = line.EndPoint;
                    end = line.StartPoint;
                }
                if (CustomSetting.AddLabelOnTop)
                {
                    addedFirstLabel = true;
                    line.ExtendAttributes.LeftTopLabel = new LabelInfomation(start, end, firstLabel.LabelString, extensionX);
                }
                else
                {
                    line.ExtendAttributes.LeftTopLabel = null;
                }
                if (CustomSetting.AddLabelOnBottom)
                {
                    addedFirstLabel = true;
                    line.ExtendAttributes.RightBottomLabel = new LabelInfomation(end, start, firstLabel.LabelString, extensionX);
                }
                else
                {
                    line.ExtendAttributes.RightBottomLabel = null;
                }
                // A label is appended only if this line received one and another line follows. The
                // new last entry then belongs to the next line, and its kind matches whether that
                // line is a main grid line.
                if ((addedFirstLabel || addedSecondLabel) && i + 1 < linesX.Count)
                {
                    Line nextLine = linesX[i + 1];
                    labelsX.Append(nextLine.ExtendAttributes.IsMainGrid);
                }
            }

            List<Line> linesY = new List<Line>();
            linesY.AddRange(this.ArcGridLineInfo[1].GetAllGridLines().ToArray());
            if (CustomSetting.YLabelSortKind == SortStyle.Negitive)
                linesY.Reverse();
            StandardLabelInfoCollection labelsY = new StandardLabelInfoCollection(
                CustomSetting.IsMainBeforeSub, StandardLabelInfoCollection.ToCharArray(CustomSetting.SkipCharacters),
                CustomSetting.SplitChar, CustomSetting.YLabelSortStyle);
            LabelInfo initialLabelY = CustomSetting.StartLabelY;
            // Arc labels sit farther out than radial labels, by the extra GridLineExtension.
            double extensionY = CustomSetting.LabelExtension + CustomSetting.GridLineExtension;
            labelsY.SetInitialLabel(initialLabelY);
            if (linesY.Count > 0 && !linesY[0].ExtendAttributes.IsMainGrid)
            {
                labelsY.Insert(0, false);
                labelsY.RawList.RemoveAt(1);
            }
            for (int i = 0; i < linesY.Count; i++)
            {
                Line line = linesY[i];
                // Duplicated arcs are skipped before any label is read or appended. Their label
                // slots are left as they are and they do not consume a label.
                if (line.ExtendAttributes.IsDuplicated)
                {
                    continue;
                }
                LabelInfo firstLabel = labelsY[labelsY.Count - 1];
                bool addedFirstLabel = false;
                bool addedSecondLabel = false;

                // This is the arc's point at StartAngle, treating MidPoint as the centre. With
                // centre (0,0), R 10 and StartAngle 0, it is (10,0).
                DPoint projectionInRadialLine = new DPoint(line.MidPoint.X + line.R * Math.Cos(line.StartAngle),
                    line.MidPoint.Y + line.R * Math.Sin(line.StartAngle));
                DPoint projectionInRadialLineVertical;
                //start
                if (line.ExtendAttributes.IsClockWise)
                {
                    // The direction point is one unit from the end point along the tangent at
                    // StartAngle + π/2. In the example above that is (10,1).
                    projectionInRadialLineVertical = new DPoint(projectionInRadialLine.X + Math.Cos(line.StartAngle + Math.PI / 2),
                    projectionInRadialLine.Y + Math.Sin(line.StartAngle + Math.PI / 2));
                    if (CustomSetting.AddLabelOnLeft)
                    {
                        line.ExtendAttributes.LeftTopLabel = new LabelInfomation(projectionInRadialLine,
                        projectionInRadialLineVertical, firstLabel.LabelString, extensionY);
                        addedFirstLabel = true;
                    }
                    else
                    {
                        line.ExtendAttributes.LeftTopLabel = null;
                    }
                }
                else
                {
                    projectionInRadialLineVertical = new DPoint(projectionInRadialLine.X + Math.Cos(line.StartAngle - Math.PI / 2),
                      projectionInRadialLine.Y + Math.Sin(line.StartAngle - Math.PI / 2));

                    if (CustomSetting.AddLabelOnRight)
                    {
                        line.ExtendAttributes.RightBottomLabel = new LabelInfomation(projectionInRadialLine,
                        projectionInRadialLineVertical, firstLabel.LabelString, extensionY);
                        addedFirstLabel = true;
                    }
                    else
                    {
                        line.ExtendAttributes.RightBottomLabel = null;
                    }
                }
                DPoint projectionInRadialLine2Vertical;
                DPoint projectionInRadialLine2;
                // A clockwise arc ends at StartAngle − SweepAngle and a counter-clockwise arc ends
                // at StartAngle + SweepAngle. For the example with sweep π/2 clockwise, the far
                // end is (0,−10) with direction point (−1,−10).
                if (line.ExtendAttributes.IsClockWise)
                {
                    projectionInRadialLine2 = new DPoint(
                        line.MidPoint.X + line.R * Math.Cos(line.StartAngle - line.SweepAngle),
                        line.MidPoint.Y + line.R * Math.Sin(line.StartAngle - line.SweepAngle));

                    projectionInRadialLine2Vertical = new DPoint(projectionInRadialLine2.X + Math.Cos(line.StartAngle - line.SweepAngle - Math.PI / 2),
                    projectionInRadialLine2.Y + Math.Sin(line.StartAngle - line.SweepAngle - Math.PI / 2));
                    // Both ends of one arc show the same label string. Which slot each end fills
                    // swaps with direction: clockwise puts LeftTop at the start and RightBottom at
                    // the far end, and counter-clockwise does the reverse.
                    if (CustomSetting.AddLabelOnRight)
                    {
                        line.ExtendAttributes.RightBottomLabel = new LabelInfomation(projectionInRadialLine2,
                        projectionInRadialLine2Vertical, firstLabel.LabelString, extensionY);
                        addedSecondLabel = true;
                    }
                    else
                    {
                        line.ExtendAttributes.RightBottomLabel = null;
                    }
                }
                else
                {
                    projectionInRadialLine2 = new DPoint(
                        line.MidPoint.X + line.R * Math.Cos(line.StartAngle + line.SweepAngle),
                        line.MidPoint.Y + line.R * Math.Sin(line.StartAngle + line.SweepAngle));
                    projectionInRadialLine2Vertical = new DPoint(projectionInRadialLine2.X + Math.Cos(line.StartAngle + line.SweepAngle + Math.PI / 2),
                    projectionInRadialLine2.Y + Math.Sin(line.StartAngle + line.SweepAngle + Math.PI / 2));
                    if (CustomSetting.AddLabelOnLeft)
                    {
                        line.ExtendAttributes.LeftTopLabel = new LabelInfomation(projectionInRadialLine2,
                        projectionInRadialLine2Vertical, firstLabel.LabelString, extensionY);
                        addedSecondLabel = true;
                    }
                    else
                    {
                        line.ExtendAttributes.LeftTopLabel = null;
                    }
                }
                // The sequence advances once per labelled arc, whether one end or both ends were
                // labelled.
                if ((addedFirstLabel || addedSecondLabel) && i + 1 < linesY.Count)
                {
                    Line nextLine = linesY[i + 1];
                    labelsY.Append(nextLine.ExtendAttributes.IsMainGrid);
                }


            }
        }

        #endregion
    }
}
