/*
 * Radial column grid whose labels come from per-line label settings the user can edit, rather than
 * from a generated sequence. Storage, saving and clearing of those settings go through a
 * GridConfigurationEditDelegate. Any change to either NumberDistances list rebuilds the lines,
 * passes the change to the delegate, and then relabels. Arc lines take their labels from the
 * Y-direction collection and radial lines from the X-direction collection, matched to lines by
 * index.
 */
using System;

using Autodesk.Aec.ColumnGridEx;
using Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.ConfigureData;

namespace Autodesk.Aec.ColumnGridEx
{
    public class GridConfigurationRadialEdit : GridConfigurationRadial, IGridEditable
    {
        /// <summary>
        /// Owns the arbitrary label collections and the saved line status. Every IGridEditable
        /// member and public customization call forwards to it.
        /// </summary>
        private GridConfigurationEditDelegate m_editDelegate;
        public GridConfigurationRadialEdit()
            : base()
        {

            // The subscriptions mean that any edit to a distance list regenerates geometry and
            // labels through OnDataChange.
            this.ArcGridLineInfo[0].NumberDistances.DataChange += new NumberDistanceList.ConfigureDataChangeHandle(OnDataChange);
            this.ArcGridLineInfo[1].NumberDistances.DataChange += new NumberDistanceList.ConfigureDataChangeHandle(OnDataChange);
            m_editDelegate = new GridConfigurationEditDelegate(this);
        }

        #region IConfigurationMethod Implementation

        public override void RegenerateGridLinesAndLabels()
        {
            this.generateAxisLines();
            this.generateArcLines();
            this.GenerateLabels();
            // After lines and labels are rebuilt, the delegate saves the resulting line status.
            this.markEditingFlag();
            m_editDelegate.SaveCurrentGridLineStatus();
        }

        internal override void GenerateLabels()
        {
            Line[] linesOfXDirection = this.GetGridLinesOfXDirection();
            // The arbitrary label properties are explicit interface implementations, so they can
            // only be reached through an IGridEditable reference.
            IGridEditable grid = this;
            // A count mismatch returns at once and leaves every label unchanged. Because this
            // return also skips the radial lines, 5 arcs with 4 labels means neither family is
            // relabelled.
            if (grid.ArbitraryLabelsOfYDirection == null ||
                grid.ArbitraryLabelsOfYDirection.Count != linesOfXDirection.Length)
            {
                return;
            }
            for (int i = 0; i < linesOfXDirection.Length; i++)
            {
                Line line = linesOfXDirection[i];
                DPoint start, end;
                double startAngle, endAngle;
                // The angles are arranged so that startAngle = endAngle − SweepAngle in both
                // directions, matching the arc's span whichever way it was drawn.
                if (line.ExtendAttributes.IsClockWise)
                {
                    start = line.StartPoint;
                    end = line.EndPoint;
                    startAngle = line.StartAngle - line.SweepAngle;
                    endAngle = line.StartAngle;
                }
                else
                {
                    start = line.EndPoint;
                    end = line.StartPoint;
                    startAngle = line.StartAngle;
                    endAngle = line.StartAngle + line.SweepAngle;
                }
                ArbitraryLabelInfo info = grid.ArbitraryLabelsOfYDirection[i];
                // A slot is filled only if its sub-label both has a label and is set to show.
                // Otherwise any existing label in that slot is cleared.
                if (!(info.SubLabelP.HasLabel && info.SubLabelP.ShowLabel))
                {
                    line.ExtendAttributes.LeftTopLabel = null;
                }
                else
                {
                    // The LeftTop label points one unit from start along endAngle + π/2. The
                    // RightBottom label at end points along startAngle − π/2.
                    DPoint nomalPoint = new DPoint(start.X + Math.Cos(endAngle + Math.PI / 2),
                    start.Y + Math.Sin(endAngle + Math.PI / 2));
                    line.ExtendAttributes.LeftTopLabel = new LabelInfomation(start, nomalPoint,
                        info.SubLabelP.Label.LabelString, info.SubLabelP.LabelExtension);
                }

                if (!(info.SubLabelN.HasLabel && info.SubLabelN.ShowLabel))
                {
                    line.ExtendAttributes.RightBottomLabel = null;
                }
                else
                {
                    DPoint nomalPoint = new DPoint(end.X + Math.Cos(startAngle - Math.PI / 2),
                    end.Y + Math.Sin(startAngle - Math.PI / 2));
                    line.ExtendAttributes.RightBottomLabel = new LabelInfomation(end, nomalPoint,
                        info.SubLabelN.Label.LabelString, info.SubLabelN.LabelExtension);
                }

            }

            Line[] linesOfYDirection = this.GetGridLinesOfYDirection();
            if (grid.ArbitraryLabelsOfXDirection == null ||
                grid.ArbitraryLabelsOfXDirection.Count != linesOfYDirection.Length)
            {
                return;
            }

            DPoint GridOrigin = new DPoint(0.0, 0.0);
            for (int i = 0; i < linesOfYDirection.Length; i++)
            {
                Line line = linesOfYDirection[i];
                DPoint start, end;
                // As with generated labels, the end nearer (0,0) is start, so the LeftTop label
                // always sits at the inner end of a radial line.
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
                ArbitraryLabelInfo info = grid.ArbitraryLabelsOfXDirection[i];
                if (!(info.SubLabelP.HasLabel && info.SubLabelP.ShowLabel))
                {
                    line.ExtendAttributes.LeftTopLabel = null;
                }
                else
                {
                    // The label string and extension for each end come from its own sub-label: P
                    // for LeftTop and N for RightBottom.
                    line.ExtendAttributes.LeftTopLabel = new LabelInfomation(start, end,
                        info.SubLabelP.Label.LabelString, info.SubLabelP.LabelExtension);
                }

                if (!(info.SubLabelN.HasLabel && info.SubLabelN.ShowLabel))
                {
                    line.ExtendAttributes.RightBottomLabel = null;
                }
                else
                {
                    line.ExtendAttributes.RightBottomLabel = new LabelInfomation(end, start,
                        info.SubLabelN.Label.LabelString, info.SubLabelN.LabelExtension);
                }
            }
        }

        internal override void Clear()
        {
            // The base state is cleared first, and then the delegate's saved labels and status are
            // cleared.
            base.Clear();
            m_editDelegate.clear();
        }

        /// <summary>
        /// Lines are regenerated before the delegate sees the change, so it works against the new
        /// geometry. Labels come last, after the delegate has updated the collections they read.
        /// </summary>
        private void OnDataChange(NumberDistanceList.NumberDistanceChangeArg arg)
        {
            this.generateAxisLines();
            this.generateArcLines();
            this.m_editDelegate.OnNumberDistancesDataChange(arg);
            this.GenerateLabels();
        }

        #endregion

        #region IGridEditable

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

        #endregion

        #region Public Interface

        public void CustomizeLabelDisplay()
        {
            m_editDelegate.CustomizeLabelDisplay();
        }

        /// <summary>
        /// Forwards to the delegate's label sorting customization.
        /// </summary>
        public void CustomizeLabelSettings()
        {
            m_editDelegate.CustomizeLabelSorting();
        }

        #endregion


    }
}
