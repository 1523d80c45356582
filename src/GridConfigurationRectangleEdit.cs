/*
 * A rectangular grid configuration for editing, whose labels come from per-line ArbitraryLabelInfo
 * entries kept by a GridConfigurationEditDelegate rather than from a start label. The constructor
 * hooks OnDataChange to the DataChange event of all four RetGridLineInfo distance lists. Each
 * change regenerates lines, lets the delegate react and then reapplies labels. The IGridEditable
 * label collections and the customize commands forward to the delegate, and Clear resets both the
 * base data and the delegate.
 */
using System;
using System.Collections.Generic;

using Autodesk.Aec.Structural.DatabaseServices;
using Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.ConfigureData;

namespace Autodesk.Aec.ColumnGridEx
{
    public class GridConfigurationRectangleEdit : GridConfigurationRectangle, IGridEditable
    {
        private GridConfigurationEditDelegate m_editDelegate;
        public GridConfigurationRectangleEdit()
        {
            // All four slots are hooked, so a distance edit on any side triggers OnDataChange. The
            // handler uses m_editDelegate, which is assigned immediately after these
            // subscriptions.
            for (int i = 0; i < 4; i++)
            {
                this.RetGridLineInfo[i].NumberDistances.DataChange += new CustomColumnGridCreate.ConfigureData.NumberDistanceList.ConfigureDataChangeHandle(OnDataChange);
            }
            this.m_editDelegate = new GridConfigurationEditDelegate(this);
        }

        public override void RegenerateGridLinesAndLabels()
        {
            GenerateGridLines();
            GenerateLabels();
            markEditingFlag();
            // The delegate saves the status last, after lines and labels have both been rebuilt.
            m_editDelegate.SaveCurrentGridLineStatus();
        }

        /// <summary>
        /// The lines are rebuilt before the delegate handles the change, and labels are applied
        /// only after it, so they use whatever label collections the delegate holds after handling
        /// the change.
        /// </summary>
        private void OnDataChange(CustomColumnGridCreate.ConfigureData.NumberDistanceList.NumberDistanceChangeArg arg)
        {
            GenerateGridLines();
            m_editDelegate.OnNumberDistancesDataChange(arg);
            GenerateLabels();
        }

        /// <summary>
        /// The directions cross over: X-direction lines take entries from
        /// ArbitraryLabelsOfYDirection, and Y-direction lines take entries from
        /// ArbitraryLabelsOfXDirection. Each collection must have exactly one entry per
        /// non-duplicated line, otherwise the method returns. If the first check fails, the
        /// Y-direction pass is skipped as well.
        /// </summary>
        internal override void GenerateLabels()
        {
            CustomColumnGridCreate.ConfigureData.Line[] linesOfXDirection = GetGridLinesOfXDirection(false);
            CustomColumnGridCreate.ConfigureData.Line[] linesOfXDirectionWithDuplicates = GetGridLinesOfXDirection(true);
            IGridEditable editable = this;
            if (editable.ArbitraryLabelsOfYDirection == null || editable.ArbitraryLabelsOfYDirection.Count != linesOfXDirection.Length)
            {
                return;
            }

            // The index advances only when a line's start or end point differs from the previous
            // line, so identical consecutive lines share one entry. Trace: A, A'(same points as
            // A), B gives indices 0, 0, 1. The number of such runs must not exceed the collection
            // count.
            int labelArrayIndex = 0;
            for (int i = 0; i < linesOfXDirectionWithDuplicates.Length; i++)
            {
                CustomColumnGridCreate.ConfigureData.Line upline = linesOfXDirectionWithDuplicates[i];
                CustomColumnGridCreate.ConfigureData.Line lastLine = (i == 0) ? null : linesOfXDirectionWithDuplicates[i - 1];
                if (lastLine != null)
                {
                    if (!upline.StartPoint.Equals(lastLine.StartPoint) || !upline.EndPoint.Equals(lastLine.EndPoint))
                    {
                        labelArrayIndex++;
                    }
                }

                // p1 is the end with the smaller X and p2 the end with the larger X, whatever
                // direction the line was drawn in.
                CustomColumnGridCreate.ConfigureData.DPoint p1 = upline.StartPoint.X <= upline.EndPoint.X ? upline.StartPoint : upline.EndPoint;
                CustomColumnGridCreate.ConfigureData.DPoint p2 = upline.StartPoint.X <= upline.EndPoint.X ? upline.EndPoint : upline.StartPoint;
                ArbitraryLabelInfo current = editable.ArbitraryLabelsOfYDirection[labelArrayIndex];
                // A label is shown only when the entry both has a label and is set to show it.
                // SubLabelP drives LeftTopLabel with points (p2, p1), and SubLabelN drives
                // RightBottomLabel with points (p1, p2).
                if (!current.SubLabelP.HasLabel || !current.SubLabelP.ShowLabel)
                {
                    upline.ExtendAttributes.LeftTopLabel = null;
                }
                else
                {
                    upline.ExtendAttributes.LeftTopLabel = new LabelInfomation(p2, p1, current.SubLabelP.Label.LabelString, current.SubLabelP.LabelExtension);
                }

                if (!current.SubLabelN.HasLabel || !current.SubLabelN.ShowLabel)
                {
                    upline.ExtendAttributes.RightBottomLabel = null;
                }
                else
                {
                    upline.ExtendAttributes.RightBottomLabel = new LabelInfomation(p1, p2, current.SubLabelN.Label.LabelString, current.SubLabelN.LabelExtension);
                }
            }

            CustomColumnGridCreate.ConfigureData.Line[] linesOfYDirection = GetGridLinesOfYDirection(false);
            CustomColumnGridCreate.ConfigureData.Line[] linesOfYDirectionWithDuplicates = GetGridLinesOfYDirection(true);
            if (editable.ArbitraryLabelsOfXDirection == null || editable.ArbitraryLabelsOfXDirection.Count != linesOfYDirection.Length)
            {
                return;
            }
            labelArrayIndex = 0;
            for (int i = 0; i < linesOfYDirectionWithDuplicates.Length; i++)
            {
                CustomColumnGridCreate.ConfigureData.Line down = linesOfYDirectionWithDuplicates[i];
                CustomColumnGridCreate.ConfigureData.Line lastLine = (i == 0) ? null : linesOfYDirectionWithDuplicates[i - 1];
                if (lastLine != null)
                {
                    if (!down.StartPoint.Equals(lastLine.StartPoint) || !down.EndPoint.Equals(lastLine.EndPoint))
                    {
                        labelArrayIndex++;
                    }
                }
                // For Y-direction lines, p1 is the end with the lower Y. The point order for each
                // side here is the reverse of the X-direction pass above.
                CustomColumnGridCreate.ConfigureData.DPoint p1 = down.StartPoint.Y <= down.EndPoint.Y ? down.StartPoint : down.EndPoint;
                CustomColumnGridCreate.ConfigureData.DPoint p2 = down.StartPoint.Y <= down.EndPoint.Y ? down.EndPoint : down.StartPoint;
                ArbitraryLabelInfo current = editable.ArbitraryLabelsOfXDirection[labelArrayIndex];
                if (!current.SubLabelP.HasLabel || !current.SubLabelP.ShowLabel)
                {
                    down.ExtendAttributes.LeftTopLabel = null;
                }
                else
                {
                    down.ExtendAttributes.LeftTopLabel = new LabelInfomation(p1, p2, current.SubLabelP.Label.LabelString, current.SubLabelP.LabelExtension);
                }
                if (!current.SubLabelN.HasLabel || !current.SubLabelN.ShowLabel)
                {
                    down.ExtendAttributes.RightBottomLabel = null;
                }
                else
                {
                    down.ExtendAttributes.RightBottomLabel = new LabelInfomation(p2, p1, current.SubLabelN.Label.LabelString, current.SubLabelN.LabelExtension);
                }
            }
        }

        /// <summary>
        /// For an editable grid, the origin's Y is the midpoint Y of the first X-direction line and
        /// its X is the midpoint X of the first Y-direction line, each list reversed first when its
        /// sort kind is Negitive. Trace: if the Y-direction lines come back with midpoints at X =
        /// 0, 6000 and 12000 and the sort kind is Negitive, x = 12000. An empty list gives 0 for
        /// that coordinate.
        /// </summary>
        internal override CustomColumnGridCreate.ConfigureData.DPoint getOriginPoint()
        {
            if (!this.GridValidness.IsEditable)
            {
                return base.getOriginPoint();
            }
            double x, y;
            List<CustomColumnGridCreate.ConfigureData.Line> list = new List<CustomColumnGridCreate.ConfigureData.Line>();
            list.AddRange(this.GetGridLinesOfXDirection());
            if (CustomSetting.YLabelSortKind == SortStyle.Negitive)
            {
                list.Reverse();
            }

            List<CustomColumnGridCreate.ConfigureData.Line> SortedLines = new List<CustomColumnGridCreate.ConfigureData.Line>();
            SortedLines.AddRange(this.GetGridLinesOfYDirection());
            if (CustomSetting.XLabelSortKind == SortStyle.Negitive)
            {
                SortedLines.Reverse();
            }

            if (list.Count > 0)
            {
                y = list[0].MidPoint.Y;
            }
            else
            {
                y = 0.0;
            }

            if (SortedLines.Count > 0)
            {
                x = SortedLines[0].MidPoint.X;
            }
            else
            {
                x = 0.0;
            }
            return new CustomColumnGridCreate.ConfigureData.DPoint(x, y);
        }

        internal override void Clear()
        {
            base.Clear();
            this.m_editDelegate.clear();
        }

        /// <summary>
        /// This is an explicit interface implementation, so it can only be reached through an
        /// IGridEditable reference; that is why GenerateLabels first assigns this to an
        /// IGridEditable variable.
        /// </summary>
        ArbitraryLabelInfoCollection IGridEditable.ArbitraryLabelsOfXDirection
        {
            get
            {
                return m_editDelegate.ArbitraryLabelsOfXDirection;
            }
            set
            {
                m_editDelegate.ArbitraryLabelsOfXDirection = value;
            }
        }

        ArbitraryLabelInfoCollection IGridEditable.ArbitraryLabelsOfYDirection
        {
            get
            {
                return m_editDelegate.ArbitraryLabelsOfYDirection;
            }
            set
            {
                m_editDelegate.ArbitraryLabelsOfYDirection = value;
            }
        }

        public void CustomizeLabelDisplay()
        {
            m_editDelegate.CustomizeLabelDisplay();
        }

        /// <summary>
        /// The settings command is routed to the delegate's CustomizeLabelSorting.
        /// </summary>
        public void CustomizeLabelSettings()
        {
            m_editDelegate.CustomizeLabelSorting();
        }
    }

}
