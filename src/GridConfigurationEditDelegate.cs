/*
 * Keeps two collections of arbitrary labels in step with the grid lines of a GridConfiguration and
 * with its custom label settings. Assigning a label collection regenerates the grid lines, binds
 * each label to a line by index, and copies which sides carry labels back into the custom settings
 * before sending one notification. Setting changes arrive through OnCustomSettingsChange, which is
 * subscribed in the constructor; it resets label display, extension or sorting and then reconciles
 * the labels through UpdateLabels. After a number-distance edit, UpdateLabels adds labels for new
 * lines, drops labels whose line is gone, carries over main/sub and extend-type changes found
 * against the snapshot from SaveCurrentGridLineStatus, and reorders labels to follow line order.
 * The snapshot is then taken again, so the next comparison starts from the current state.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Aec.ColumnGridEx
{
    /// <summary>
    ///  For storing the GridConfiuration and the arbitrary labels, as well as
    ///  for synchronizing the gridlines  and the labels,
    /// For data operation, such as add, delete, modify number  from numberdistance , IsMainGrid swaping , it's a bridge between the UI and the Columngrid Data model that performs all these ops.
    /// 
    /// </summary>
    ///
    internal class GridConfigurationEditDelegate
    {
        private GridConfiguration m_gridConfig;//the whole data of the grid

        /// <summary>
        /// X-direction labels are bound to Y-direction grid lines, and Y-direction labels to
        /// X-direction lines. Both stay null until assigned, and most methods return early while
        /// either one is null.
        /// </summary>
        private ArbitraryLabelInfoCollection m_arbitraryLabelsOfXDirection;
        private ArbitraryLabelInfoCollection m_arbitraryLabelsOfYDirection;

        /// <summary>
        /// Maps each label to a copy of its grid line, as taken by SaveCurrentGridLineStatus.
        /// updateLabelsInternal compares each live line with its copy to detect IsMainGrid and
        /// ExtendType changes.
        /// </summary>
        private Dictionary<ArbitraryLabelInfo, CustomColumnGridCreate.ConfigureData.Line> m_arbitraryLabelsCopiedLineMapX = new Dictionary<ArbitraryLabelInfo, CustomColumnGridCreate.ConfigureData.Line>();
        private Dictionary<ArbitraryLabelInfo, CustomColumnGridCreate.ConfigureData.Line> m_arbitraryLabelsCopiedLineMapY = new Dictionary<ArbitraryLabelInfo, CustomColumnGridCreate.ConfigureData.Line>();

        /// <summary>
        /// Every custom-setting change is routed to OnCustomSettingsChange from construction on,
        /// even before any label collection is assigned; until then the handler returns early.
        /// </summary>
        public GridConfigurationEditDelegate(GridConfiguration gridConfig)
        {
            this.m_gridConfig = gridConfig;
            m_gridConfig.CustomSetting.CustomSettingChange += OnCustomSettingsChange;
        }

        public ArbitraryLabelInfoCollection ArbitraryLabelsOfXDirection
        {
            get
            {
                return m_arbitraryLabelsOfXDirection;
            }
            set
            {
                // Assigning the same collection again does nothing, so no lines are regenerated
                // and no notification is sent.
                if (value == m_arbitraryLabelsOfXDirection)
                    return;
                m_arbitraryLabelsOfXDirection = value;
                if (value != null)
                {
                    // The collection uses the grid's own custom setting object, so later setting
                    // resets read the same values.
                    m_arbitraryLabelsOfXDirection.LabelCustomSetting = GridConfig.CustomSetting;
                    //recreate grid lines

                    GridConfig.GenerateGridLines();
                    // Labels are bound to lines by position, and the loop runs over the line
                    // count. The collection must therefore hold at least as many labels as there
                    // are lines, or the indexer is asked for a missing entry.
                    var gridLines = GridConfig.GetGridLinesOfYDirection();
                    for (var i = 0; i < gridLines.Length; i++)
                    {
                        this.m_arbitraryLabelsOfXDirection[i].GridLine = gridLines[i];

                    }

                    // For X labels the P nodes map to the top side and the N nodes to the bottom.
                    // Any status other than Yes or No leaves that side's flag as it was.
                    var hasLabelP = m_arbitraryLabelsOfXDirection.HasLabelOnPNodes;
                    var hasLabelN = m_arbitraryLabelsOfXDirection.HasLabelOnNNodes;
                    // Both flags are set while messages are suspended, and a single SendMessage
                    // follows RestoreMessage. Listeners are therefore notified once, after both
                    // flags are in place, rather than between the two assignments.
                    GridConfig.CustomSetting.SuspendMessage();
                    if (hasLabelP == LabelStatus.Yes)
                    {
                        GridConfig.CustomSetting.AddLabelOnTop = true;
                    }
                    else if (hasLabelP == LabelStatus.No)
                    {
                        GridConfig.CustomSetting.AddLabelOnTop = false;
                    }
                    if (hasLabelN == LabelStatus.Yes)
                    {
                        GridConfig.CustomSetting.AddLabelOnBottom = true;
                    }
                    else if (hasLabelN == LabelStatus.No)
                    {
                        GridConfig.CustomSetting.AddLabelOnBottom = false;
                    }
                    GridConfig.CustomSetting.RestoreMessage();
                    GridConfig.CustomSetting.SendMessage();
                }
            }
        }

        public GridConfiguration GridConfig
        {
            get
            {
                return m_gridConfig;
            }
        }
        /// <summary>
        /// Mirrors the X setter, with the axes swapped. Y labels bind to X-direction lines, the P
        /// status drives AddLabelOnLeft and the N status drives AddLabelOnRight.
        /// </summary>
        public ArbitraryLabelInfoCollection ArbitraryLabelsOfYDirection
        {
            get
            {
                return m_arbitraryLabelsOfYDirection;
            }
            set
            {
                if (value == m_arbitraryLabelsOfYDirection)
                    return;
                m_arbitraryLabelsOfYDirection = value;
                if (value != null)
                {
                    m_arbitraryLabelsOfYDirection.LabelCustomSetting = GridConfig.CustomSetting;
                    //recreate grid lines

                    GridConfig.GenerateGridLines();
                    var gridLines = GridConfig.GetGridLinesOfXDirection();
                    for (var i = 0; i < gridLines.Length; i++)
                    {
                        this.m_arbitraryLabelsOfYDirection[i].GridLine = gridLines[i];
                    }

                    var hasLabelP = m_arbitraryLabelsOfYDirection.HasLabelOnPNodes;
                    var hasLabelN = m_arbitraryLabelsOfYDirection.HasLabelOnNNodes;
                    GridConfig.CustomSetting.SuspendMessage();
                    if (hasLabelP == LabelStatus.Yes)
                    {
                        GridConfig.CustomSetting.AddLabelOnLeft = true;
                    }
                    else if (hasLabelP == LabelStatus.No)
                    {
                        GridConfig.CustomSetting.AddLabelOnLeft = false;
                    }
                    if (hasLabelN == LabelStatus.Yes)
                    {
                        GridConfig.CustomSetting.AddLabelOnRight = true;
                    }
                    else if (hasLabelN == LabelStatus.No)
                    {
                        GridConfig.CustomSetting.AddLabelOnRight = false;
                    }
                    GridConfig.CustomSetting.RestoreMessage();
                    GridConfig.CustomSetting.SendMessage();
                }
            }
        }

        /// <summary>
        /// Labels are reconciled against the snapshot taken before the edit, and only then is a new
        /// snapshot taken. Swapping the two calls would compare the lines with copies of
        /// themselves, and main/sub or extend-type changes would be missed.
        /// </summary>
        public void OnNumberDistancesDataChange(CustomColumnGridCreate.ConfigureData.NumberDistanceList.NumberDistanceChangeArg arg)
        {
            UpdateLabels();
            SaveCurrentGridLineStatus();
        }



        /// <summary>
        /// When the data structure of number distance list is changed, we need to update the labels
        /// and try to find the same labels as some times that they are just updated rather than deleted from one to
        /// another
        /// </summary>
        public void SaveCurrentGridLineStatus()
        {
            // Clearing first keeps the maps limited to current labels, and stops Add from throwing
            // when a label that was already recorded is added again.
            this.m_arbitraryLabelsCopiedLineMapX.Clear();
            this.m_arbitraryLabelsCopiedLineMapY.Clear();
            if (ArbitraryLabelsOfXDirection != null)
            {
                for (int i = 0; i < ArbitraryLabelsOfXDirection.Count; i++)
                {
                    // This copy is what updateLabelsInternal later compares with the label's live
                    // grid line.
                    m_arbitraryLabelsCopiedLineMapX.Add(ArbitraryLabelsOfXDirection[i], ArbitraryLabelsOfXDirection[i].GridLine.GetCopy());
                }
            }
            if (ArbitraryLabelsOfYDirection != null)
            {
                for (int i = 0; i < ArbitraryLabelsOfYDirection.Count; i++)
                {
                    m_arbitraryLabelsCopiedLineMapY.Add(ArbitraryLabelsOfYDirection[i], ArbitraryLabelsOfYDirection[i].GridLine.GetCopy());
                }
            }
        }

        /// <summary>
        /// The first pass matches X-direction lines with the Y labels, and the second matches
        /// Y-direction lines with the X labels.
        /// </summary>
        public void UpdateLabels()
        {
            updateLabelsInternal(true);
            updateLabelsInternal(false);
        }

        private void updateLabelsInternal(bool forXLines)
        {
            // Returns unless both collections exist, even though each pass touches only one of
            // them.
            if (ArbitraryLabelsOfYDirection == null || ArbitraryLabelsOfXDirection == null)
                return ;
            List<CustomColumnGridCreate.ConfigureData.Line> gridlines = new List<CustomColumnGridCreate.ConfigureData.Line>();
             ArbitraryLabelInfoCollection arbitraryLabels ;
             Dictionary<ArbitraryLabelInfo, CustomColumnGridCreate.ConfigureData.Line> copiedLineMap;
            if (forXLines)
            {
                //create gridlines of X direction	
                gridlines.AddRange(GridConfig.GetGridLinesOfXDirection());
                arbitraryLabels = ArbitraryLabelsOfYDirection;
                copiedLineMap = m_arbitraryLabelsCopiedLineMapY;
                //update the labels of y axis
            }
            else
            {
                gridlines.AddRange(GridConfig.GetGridLinesOfYDirection());

                arbitraryLabels = ArbitraryLabelsOfXDirection;
                copiedLineMap = m_arbitraryLabelsCopiedLineMapX;
            }

            // First pass: every grid line with no label bound to it gets a new label at that
            // line's index. Example: lines [A, B, C] with labels on [A, C]; B is missing at i=1
            // and is inserted there, giving [A, B, C]. Only whether a match exists matters, not
            // which index the match has.
            for (int i = 0; i < gridlines.Count; i++)
            {
                CustomColumnGridCreate.ConfigureData.Line gridline = gridlines[i];
                int sameLabelIndex = -1;
                for (int k = 0; k < arbitraryLabels.Count; k++)
                {
                    if (arbitraryLabels[k].GridLine == gridline)
                    {
                        sameLabelIndex = k;
                    }
                }
                if (sameLabelIndex < 0)
                {
                    arbitraryLabels.Insert(i, gridline);
                }
            }

            // Second pass runs backward so that RemoveAt does not shift entries not yet visited.
            // It drops labels whose line is no longer among the grid lines. Example: labels on [A,
            // X, B] with lines [A, B]; B at i=2 is kept, and X at i=1 is removed.
            for (int i = arbitraryLabels.Count - 1; i >= 0; i--)
            {
                CustomColumnGridCreate.ConfigureData.Line gridline = arbitraryLabels[i].GridLine;
                int sameLabelIndex = -1;
                for (int k = 0; k < gridlines.Count; k++)
                {
                    if (gridlines[k] == gridline)
                    {
                        sameLabelIndex = k;
                    }
                }
                if (sameLabelIndex < 0)
                {
                    arbitraryLabels.RemoveAt(i);
                }
            }

            // Third pass: for labels found in the snapshot, main/sub and extend type are applied
            // again wherever the live line differs from its copy. Labels inserted by the first
            // pass have no snapshot entry and are skipped.
            for (int i = 0; i < arbitraryLabels.Count; i++)
            {
                CustomColumnGridCreate.ConfigureData.Line gridLine = arbitraryLabels[i].GridLine;
                CustomColumnGridCreate.ConfigureData.Line copiedGridLine = null;
                if (copiedLineMap.TryGetValue(arbitraryLabels[i], out copiedGridLine))
                {
                    if (copiedGridLine.ExtendAttributes.IsMainGrid != gridLine.ExtendAttributes.IsMainGrid)
                    {
                        arbitraryLabels.ResetMainSubGridLine(i, gridLine.ExtendAttributes.IsMainGrid);
                    }
                    if (copiedGridLine.ExtendAttributes.ExtendType != gridLine.ExtendAttributes.ExtendType)
                    {
                        arbitraryLabels.ResetExtendType(i, gridLine.ExtendAttributes.ExtendType);
                    }
                }
            }

            // Reordering runs only when the two lists line up one-to-one. The label of grid line i
            // is moved forward to index i when it sits later. Example: labels on [C, B, A] with
            // grid lines [A, B, C] move A to 0, giving [A, C, B], then B to 1.
            if (gridlines.Count == arbitraryLabels.Count)
            {
                // Holds the labels' lines in label order, so that positions can be looked up with
                // IndexOf.
                List<CustomColumnGridCreate.ConfigureData.Line> lines = new List<CustomColumnGridCreate.ConfigureData.Line>();
                foreach (var label in arbitraryLabels)
                {
                    lines.Add(label.GridLine);
                }
                for (int i = 0; i < lines.Count; i++)
                {
                    // lines follows each move, so each index refers to the current order.
                    int index = lines.IndexOf(gridlines[i]);
                    // A line found at or before position i is left alone; only a later one is
                    // moved. Each step therefore fixes position i without disturbing positions 0
                    // to i-1.
                    if (index > i)
                    {
                        arbitraryLabels.MoveForward(index, i);
                        lines.RemoveAt(index);
                        lines.Insert(i, gridlines[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Applies one setting change to the label collections and then reconciles the labels with
        /// the grid lines.
        /// </summary>
        internal void OnCustomSettingsChange(CustomSettingsChangeArgs arg)
        {
            if (arg == null)
                return;
            if (ArbitraryLabelsOfXDirection == null || ArbitraryLabelsOfYDirection == null)
                return;
            switch (arg.ChangeType)
            {
                // Top and bottom are the X labels' P and N sides (true and false), and left and
                // right are the Y labels' sides. This matches the mapping used by the setters.
                // These cases use the side flag alone, without ShowLabels.
                case CustomSettingsChangeType.AddLabelOnTop:
                    ArbitraryLabelsOfXDirection.ResetShowLabelsOnSide(true, GridConfig.CustomSetting.AddLabelOnTop);
                    break;
                case CustomSettingsChangeType.AddLabelOnLeft:
                    ArbitraryLabelsOfYDirection.ResetShowLabelsOnSide(true, GridConfig.CustomSetting.AddLabelOnLeft);
                    break;
                case CustomSettingsChangeType.AddLabelOnBottom:
                    ArbitraryLabelsOfXDirection.ResetShowLabelsOnSide(false, GridConfig.CustomSetting.AddLabelOnBottom);
                    break;
                case CustomSettingsChangeType.AddLabelOnRight:
                    ArbitraryLabelsOfYDirection.ResetShowLabelsOnSide(false, GridConfig.CustomSetting.AddLabelOnRight);
                    break;
                case CustomSettingsChangeType.ResetShowLabels:
                    CustomizeLabelDisplay();
                    break;
                case CustomSettingsChangeType.ResetGridEndExtension:
                    // Only the lines are regenerated here; the UpdateLabels call at the end then
                    // matches the labels to the new lines.
                    GridConfig.RegenerateGridLinesAndLabels();
                    break;
                case CustomSettingsChangeType.ResetGridLineExtension:
                    GridConfig.RegenerateGridLinesAndLabels();
                    // On radial grids the Y labels' extension is LabelExtension plus
                    // GridLineExtension, so it has to be recomputed when the grid line extension
                    // changes.
                    if (GridConfig is GridConfigurationRadial)
                    {
                        ArbitraryLabelsOfYDirection.ResetLabelExtension(GridConfig.CustomSetting.LabelExtension + GridConfig.CustomSetting.GridLineExtension);
                    }
                    break;
                case CustomSettingsChangeType.ResetLabelExtension:
                    if (GridConfig is GridConfigurationRadial)
                    {
                        ArbitraryLabelsOfYDirection.ResetLabelExtension(GridConfig.CustomSetting.LabelExtension + GridConfig.CustomSetting.GridLineExtension);
                    }
                    else{
                        ArbitraryLabelsOfYDirection.ResetLabelExtension(GridConfig.CustomSetting.LabelExtension);
                    }
                    // X labels always take LabelExtension alone, whatever the grid type.
                    ArbitraryLabelsOfXDirection.ResetLabelExtension(GridConfig.CustomSetting.LabelExtension);
                    
                    break;
                // These three settings affect both axes and reset both through
                // CustomizeLabelSorting. The per-axis start-label and sort settings below reset
                // only their own axis.
                case CustomSettingsChangeType.ResetSkipCharacters:
                case CustomSettingsChangeType.ResetSplitCharacter:
                case CustomSettingsChangeType.ResetIsMainBeforeSub:
                    CustomizeLabelSorting();
                    break;
                case CustomSettingsChangeType.ResetStartLabelX:
                case CustomSettingsChangeType.ResetSortStyleX:
                case CustomSettingsChangeType.ResetSortKindX:
                    ArbitraryLabelsOfXDirection.ResetLabelSettings(GridConfig.CustomSetting, true);
                    break;
                case CustomSettingsChangeType.ResetStartLabelY:
                case CustomSettingsChangeType.ResetSortStyleY:
                case CustomSettingsChangeType.ResetSortKindY:
                    ArbitraryLabelsOfYDirection.ResetLabelSettings(GridConfig.CustomSetting, true);
                    break;
            }
            // Every change type reaches this call, including types not listed above. The snapshot
            // is not taken again here.
            UpdateLabels();
        }


        /// <summary>
        /// ShowLabels acts as a master switch: a side shows labels only when both ShowLabels and
        /// that side's flag are true. Example: with ShowLabels false, all four sides are hidden
        /// whatever AddLabelOnTop and the other flags are.
        /// </summary>
        internal void CustomizeLabelDisplay()
        {
            if (ArbitraryLabelsOfXDirection == null || ArbitraryLabelsOfYDirection == null)
                return;
            ArbitraryLabelsOfXDirection.ResetShowLabelsOnSide(true, GridConfig.CustomSetting.ShowLabels && GridConfig.CustomSetting.AddLabelOnTop);
            ArbitraryLabelsOfXDirection.ResetShowLabelsOnSide(false, GridConfig.CustomSetting.ShowLabels && GridConfig.CustomSetting.AddLabelOnBottom);
            ArbitraryLabelsOfYDirection.ResetShowLabelsOnSide(true, GridConfig.CustomSetting.ShowLabels && GridConfig.CustomSetting.AddLabelOnLeft);
            ArbitraryLabelsOfYDirection.ResetShowLabelsOnSide(false, GridConfig.CustomSetting.ShowLabels && GridConfig.CustomSetting.AddLabelOnRight);
        }


        /// <summary>
        /// Sorting and start-label settings are applied again to both directions from the shared
        /// custom setting.
        /// </summary>
        internal void CustomizeLabelSorting()
        {
            if (ArbitraryLabelsOfXDirection == null || ArbitraryLabelsOfYDirection == null)
                return;
            ArbitraryLabelsOfXDirection.ResetLabelSettings(GridConfig.CustomSetting, true);
            ArbitraryLabelsOfYDirection.ResetLabelSettings(GridConfig.CustomSetting, true);
        }

        /// <summary>
        /// Empties both collections but keeps them assigned. It also drops the snapshots, so the
        /// next UpdateLabels finds no earlier line state to compare with.
        /// </summary>
        internal void clear()
        {
            if (ArbitraryLabelsOfXDirection != null)
            {
                ArbitraryLabelsOfXDirection.Clear();
            }
            if (ArbitraryLabelsOfYDirection != null)
            {
                ArbitraryLabelsOfYDirection.Clear();
            }
            this.m_arbitraryLabelsCopiedLineMapX.Clear();
            this.m_arbitraryLabelsCopiedLineMapY.Clear();
        }
    }
}
