/*
 * Keeps the ordered labels of the grid lines running in one direction and renumbers them when
 * lines are inserted, removed, moved or switched between main and sub. Each edit seeds a
 * StandardLabelInfoCollection with a nearby existing label and appends one entry per following
 * line, using that line's main flag and current label. The last entry goes to the line being
 * worked on. Which ends of a line may carry a label depends on its extension type, and when labels
 * are added also on the LabelCustomSetting flags. LabelSetting supplies the ordering rules for
 * renumbering.
 */
using System;
using System.Collections.Generic;
using Autodesk.Aec.Utility;
using Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.ConfigureData;

namespace Autodesk.Aec.ColumnGridEx
{
    public class ArbitraryLabelInfoCollection : IEnumerable<ArbitraryLabelInfo>
    {
        private List<ArbitraryLabelInfo> m_arbitraryLabels = new List<ArbitraryLabelInfo>();
        private StandardLabelInfoCollection m_labelSettings;
        /// <summary>
        /// A null array leaves the list empty. The array's items are copied into a new list, so
        /// adding or removing lines does not change the caller's array, while the
        /// ArbitraryLabelInfo objects themselves are shared. This overload leaves
        /// StandardLabelExtension at 0.
        /// </summary>
        public ArbitraryLabelInfoCollection(ArbitraryLabelInfo[] arbitraryLabels, StandardLabelInfoCollection labelSettings, bool isXDirection)
        {
            if (arbitraryLabels != null)
                m_arbitraryLabels = new List<ArbitraryLabelInfo>(arbitraryLabels);
            IsXDirection = isXDirection;
            m_labelSettings = labelSettings;
        }

        public ArbitraryLabelInfoCollection(ArbitraryLabelInfo[] arbitraryLabels, StandardLabelInfoCollection labelSettings, bool isXDirection, double standardLabelExtension)
        {
            if (arbitraryLabels != null)
                m_arbitraryLabels = new List<ArbitraryLabelInfo>(arbitraryLabels);
            IsXDirection = isXDirection;
            m_labelSettings = labelSettings;
            StandardLabelExtension = standardLabelExtension;
        }

        /// <summary>
        /// Returns the live list, so inserting or removing through it skips the relabeling done by
        /// Insert and RemoveAt.
        /// </summary>
        public List<ArbitraryLabelInfo> RawList
        {
            get
            {
                return m_arbitraryLabels;
            }
        }

        public StandardLabelInfoCollection LabelSetting
        {
            get
            {
                return m_labelSettings;
            }
        }

        /// <summary>
        /// 当add 或is all labels standard or edit extention时，需要参考的那个extension，以此界定是不是标准extension
        /// </summary>
        public double StandardLabelExtension { get; set; }

        /// <summary>
        /// Supplies start labels, skip characters, sort styles and the add-on-top/bottom/left/right
        /// flags. IsAllLabelsStandard, ResetExtendType, Insert and getLabelShouldOn dereference it
        /// on some paths, so it has to be set before they run.
        /// </summary>
        internal CustomConfigure LabelCustomSetting { get; set; }

        /// <summary>
        /// P reports the top/left ends and N the bottom/right ends; hasLabelOnNodes decides which
        /// of the four states applies.
        /// </summary>
        public LabelStatus HasLabelOnPNodes
        {
            get
            {
                return hasLabelOnNodes(true);
            }
        }

        public LabelStatus HasLabelOnNNodes
        {
            get
            {
                return hasLabelOnNodes(false);
            }
        }

        public bool IsXDirection { get; set; }

        /// <summary>
        /// 用ArbitraryLabelInfoCollection.LabelSetting里的characters组成的label来排列，
        /// 来决定是不是所有的arbitrary labels都是标准的
        /// </summary>
        public bool IsAllLabelsStandard
        {
            get
            {
                // An empty collection, or one where neither side reports Yes or Partial, counts as
                // standard without building any sequence.
                if (this.Count == 0)
                    return true;
                if ((this.HasLabelOnNNodes == LabelStatus.No || this.HasLabelOnNNodes == LabelStatus.Neutral)
                    && (this.HasLabelOnPNodes == LabelStatus.No || this.HasLabelOnPNodes == LabelStatus.Neutral))
                    return true;
                // The reference sequence is built from LabelCustomSetting, not from LabelSetting,
                // using the start label and sort style of this collection's direction.
                StandardLabelInfoCollection standardLabels;
                if (IsXDirection)
                {
                    standardLabels = new StandardLabelInfoCollection(
                         LabelCustomSetting.IsMainBeforeSub,
                         StandardLabelInfoCollection.ToCharArray(LabelCustomSetting.SkipCharacters),
                         LabelCustomSetting.SplitChar,
                         LabelCustomSetting.XLabelSortStyle);
                    standardLabels.SetInitialLabel(LabelCustomSetting.StartLabelX);
                }
                else
                {
                    standardLabels = new StandardLabelInfoCollection(
                         LabelCustomSetting.IsMainBeforeSub,
                         StandardLabelInfoCollection.ToCharArray(LabelCustomSetting.SkipCharacters),
                         LabelCustomSetting.SplitChar,
                         LabelCustomSetting.YLabelSortStyle);
                    standardLabels.SetInitialLabel(LabelCustomSetting.StartLabelY);
                }
                // When the first line carries a sub label, a sub entry is inserted before the
                // start label and taken as the first label, so the comparison starts from a sub
                // slot. The sequence is then cleared and reseeded with that single label.
                if (this.RawList[0].Label != null && this.RawList[0].Label.IsMainLabel == false)
                    standardLabels.Insert(0, false);
                LabelInfo firstLabel = standardLabels[0];
                standardLabels.Clear();
                standardLabels.SetInitialLabel(firstLabel);

                // One entry is appended per following line, so entry i lines up with line i.
                // Unlabeled lines are skipped in the comparison but still get an entry, and the
                // first labeled line that differs from its entry makes the result false.
                for (int i = 0; i < this.Count; ++i)
                {
                    if (this[i].HasLabel
                        && this[i].Label != standardLabels[i])
                        return false;
                    if (i + 1 < this.Count)
                        standardLabels.Append(this[i + 1].GridLine.ExtendAttributes.IsMainGrid, this[i + 1].Label);
                }
                return true;
            }
        }

        /// <summary>
        /// Switches a line between main and sub, gives it a label that fits the new role, and
        /// renumbers the lines after it. A line with no label on either end is left unchanged,
        /// including its main flag.
        /// </summary>
        internal void ResetMainSubGridLine(int index, bool isMainSegment)
        {
            if (!this[index].HasLabel)
                return;

            this[index].GridLine.ExtendAttributes.IsMainGrid = isMainSegment;

            StandardLabelInfoCollection rightLabels = new StandardLabelInfoCollection(
                LabelSetting.IsMainBeforeSub,
                LabelSetting.IgnoreChars,
                LabelSetting.SplitChar,
                LabelSetting.LabelSortStyle);
            // Becoming main: the label is replaced by the main entry that follows the current
            // label in a sequence seeded with that label.
            if (isMainSegment)
            {
                StandardLabelInfoCollection changeNumsTo1 = new StandardLabelInfoCollection(
                LabelSetting.IsMainBeforeSub,
                LabelSetting.IgnoreChars,
                LabelSetting.SplitChar,
                LabelSetting.LabelSortStyle);
                changeNumsTo1.SetInitialLabel(this[index].Label);
                changeNumsTo1.Append(true);
                this[index].Label = changeNumsTo1[changeNumsTo1.Count - 1];

                rightLabels.SetInitialLabel(this[index].Label);
            }
            else if (index >= 1)
            {
                // Previous line unlabeled: the label is rebuilt from its parent, prefix and main
                // string, with "1" as the last part.
                if (!this[index - 1].HasLabel)
                {
                    this[index].Label = new LabelInfo(this[index].Label.Parent, this[index].Label.PrefixString, this[index].Label.MainLabelString, "1");
                    rightLabels.SetInitialLabel(this[index].Label);
                }
                else
                {
                    // Previous line labeled: the label becomes the sub entry that follows the
                    // previous line's label.
                    rightLabels.SetInitialLabel(this[index - 1].Label);
                    rightLabels.Append(false);
                    this[index].Label = rightLabels[rightLabels.Count - 1];
                }
            }
            else
            {
                // First line turned sub: there is no earlier line to follow, so a sub entry is
                // inserted before the current label and taken as the new label.
                StandardLabelInfoCollection labelBefore = new StandardLabelInfoCollection(
                LabelSetting.IsMainBeforeSub,
                LabelSetting.IgnoreChars,
                LabelSetting.SplitChar,
                LabelSetting.LabelSortStyle);
                labelBefore.SetInitialLabel(this[index].Label);
                labelBefore.Insert(0, isMainSegment);

                this[index].Label = labelBefore[0];

                rightLabels.SetInitialLabel(this[index].Label);
            }
            // rightLabels now starts at this line's new label. The entry appended for the next
            // line's main flag seeds refreshSubCollection from index + 1, and if that entry is a
            // sub label the relabeling stops at the next main line.
            if (index + 1 < Count)
            {
                rightLabels.Append(this[index + 1].GridLine.ExtendAttributes.IsMainGrid);
                refreshSubCollection(index + 1, rightLabels[rightLabels.Count - 1]);
            }
        }

        /// <summary>
        /// Fills each unlabeled end that both the extension type and LabelCustomSetting allow. Then
        /// it clears each labeled end that the type no longer allows. Removal ignores the
        /// configuration flags, so an end that is switched off in the configuration keeps a label
        /// it already has.
        /// </summary>
        internal void ResetExtendType(int lineIndex, TypeOfExtension extend)
        {
            ArbitraryLabelInfo alabel = this[lineIndex];
            if (!alabel.SubLabelP.HasLabel
                && canAddLabelOnEdge(extend, true) && canAddLabelsOnEdgeUsingConfig(extend, true))
            {
                alabel.SubLabelP.Label = getLabelShouldOn(lineIndex);
                alabel.SubLabelP.LabelExtension = this.StandardLabelExtension;
            }
            if (!alabel.SubLabelN.HasLabel
                && canAddLabelOnEdge(extend, false) && canAddLabelsOnEdgeUsingConfig(extend, false))
            {
                // Once the P end is filled, getLabelShouldOn returns that same label because the
                // line now has one, so both ends share it.
                alabel.SubLabelN.Label = getLabelShouldOn(lineIndex);
                alabel.SubLabelN.LabelExtension = this.StandardLabelExtension;
            }

            if (!canAddLabelOnEdge(extend, true) && alabel.SubLabelP.HasLabel)
                alabel.SubLabelP.Label = null;
            if (!canAddLabelOnEdge(extend, false) && alabel.SubLabelN.HasLabel)
                alabel.SubLabelN.Label = null;
        }

        /// <summary>
        /// pnSide picks the side: true for P, false for N. Lines whose extension type forbids that
        /// side are skipped. Hiding only clears ShowLabel and keeps the label. Showing an unlabeled
        /// end copies the opposite end's label or computes one from the neighbors, then applies the
        /// standard extension. The LabelCustomSetting flags are not consulted here.
        /// </summary>
        internal void ResetShowLabelsOnSide(bool pnSide, bool value)
        {
            for (int i = 0; i < Count; ++i)
            {
                ArbitraryLabelInfo alabel = this[i];
                if (canAddLabelOnEdge(alabel.GridLine.ExtendAttributes.ExtendType, pnSide) == false)
                    continue;
                SubArbitraryLabelInfo subp, subn;
                if (pnSide)
                {
                    subp = alabel.SubLabelP;
                    subn = alabel.SubLabelN;
                }
                else
                {
                    subp = alabel.SubLabelN;
                    subn = alabel.SubLabelP;
                }
                if (value == false)
                {
                    subp.ShowLabel = false;
                    continue;
                }
                if (subp.HasLabel)
                {
                    subp.ShowLabel = true;
                    continue;
                }
                if (subn.HasLabel)
                    subp.Label = subn.Label;
                else
                    subp.Label = getLabelShouldOn(i);
                subp.ShowLabel = true;
                subp.LabelExtension = StandardLabelExtension;
            }
        }

        /// <summary>
        /// Ends without a label keep their old extension. They receive StandardLabelExtension when
        /// Insert, ResetExtendType or ResetShowLabelsOnSide later add a label to them.
        /// </summary>
        internal void ResetLabelExtension(double labelExtension)
        {
            StandardLabelExtension = labelExtension;
            foreach (ArbitraryLabelInfo alabel in this)
            {
                if (alabel.SubLabelP.HasLabel)
                    alabel.SubLabelP.LabelExtension = labelExtension;
                if (alabel.SubLabelN.HasLabel)
                    alabel.SubLabelN.LabelExtension = labelExtension;
            }
        }

        /// <summary>
        /// 按customConfigure重新设置label settings，同时重新设置或关联各条线的label。
        /// </summary>
        internal void ResetLabelSettings(CustomConfigure customConfigure, bool regenerate)
        {
            // The settings are rebuilt for this collection's direction and then appended to as
            // lines are walked. Afterwards they hold the running line sequence, not only the start
            // label.
            if (IsXDirection)
            {
                m_labelSettings = new StandardLabelInfoCollection(
                    customConfigure.IsMainBeforeSub,
                    StandardLabelInfoCollection.ToCharArray(customConfigure.SkipCharacters),
                    customConfigure.SplitChar,
                    customConfigure.XLabelSortStyle);
                m_labelSettings.SetInitialLabel(customConfigure.StartLabelX);
            }
            else
            {
                m_labelSettings = new StandardLabelInfoCollection(
                    customConfigure.IsMainBeforeSub,
                    StandardLabelInfoCollection.ToCharArray(customConfigure.SkipCharacters),
                    customConfigure.SplitChar,
                    customConfigure.YLabelSortStyle);
                m_labelSettings.SetInitialLabel(customConfigure.StartLabelY);
            }
            if (this.Count == 0)
                return;
            //此时label collection是没有initial lable的，所以如果第一条线的label是subgridlabel，就把它剔除出去。
            if (this[0].GridLine.ExtendAttributes.IsMainGrid == false)
            {
                // Insert places a sub entry at position 0, pushing the start label to position 1,
                // and RemoveAt(1) drops it, so the sequence begins on a sub slot.
                m_labelSettings.Insert(0, false);
                m_labelSettings.RawList.RemoveAt(1);
            }
            for (int i = 0; i < this.Count; ++i)
            {
                ArbitraryLabelInfo alabel = this[i];
                // With regenerate, each labeled end takes the last entry, which is line i's slot.
                // Otherwise the label text stays and only its Parent is pointed at the new
                // settings. Unlabeled ends stay unlabeled either way.
                if (alabel.SubLabelP.HasLabel)
                {
                    if (regenerate)
                        alabel.SubLabelP.Label = m_labelSettings[m_labelSettings.Count - 1];
                    else
                        alabel.SubLabelP.Label.Parent = m_labelSettings;
                }
                if (alabel.SubLabelN.HasLabel)
                {
                    if (regenerate)
                        alabel.SubLabelN.Label = m_labelSettings[m_labelSettings.Count - 1];
                    else
                        alabel.SubLabelN.Label.Parent = m_labelSettings;
                }
                // Each step appends one entry for the next line, so on the next pass the last
                // entry is that line's slot.
                if (i < Count - 1)
                    m_labelSettings.Append(this[i + 1].GridLine.ExtendAttributes.IsMainGrid, this[i + 1].Label);
            }
        }

        #region IEnumerable<ArbitraryLabelInfo> Members

        public IEnumerator<ArbitraryLabelInfo> GetEnumerator()
        {
            return this.m_arbitraryLabels.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.m_arbitraryLabels.GetEnumerator();
        }

        #endregion

        /// <summary>
        /// Out-of-range indexes throw IndexOutOfRangeException rather than the
        /// ArgumentOutOfRangeException a List indexer throws.
        /// </summary>
        public ArbitraryLabelInfo this[int index]
        {
            get
            {
                if (0 <= index && index < m_arbitraryLabels.Count)
                    return m_arbitraryLabels[index];
                throw new IndexOutOfRangeException("GetArbitraryLabelInfo: Invalid LabelInfo index");
            }
        }

        public int Count
        {
            get
            {
                return this.m_arbitraryLabels.Count;
            }
        }

        #region ArbitraryLabelInfoCollection Members

        internal void Clear()
        {
            this.m_arbitraryLabels.Clear();
        }

        internal bool Contains(ArbitraryLabelInfo item)
        {
            return this.m_arbitraryLabels.Contains(item);
        }

        internal void CopyTo(ArbitraryLabelInfo[] array, int arrayIndex)
        {
            this.m_arbitraryLabels.CopyTo(array, arrayIndex);
        }
        #endregion

        #region edit methods

        /// <summary>
        /// The new entry starts with no labels, so getLabelShouldOn derives its label from the
        /// nearest labeled line before it or from the start label. addLabelOn places that label on
        /// the allowed ends. refreshSubCollection, seeded with the same label at index, then
        /// renumbers the following lines; a sub label stops that at the next main line.
        /// </summary>
        internal void Insert(int index, Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.ConfigureData.Line newLine)
        {
            ArbitraryLabelInfo newLabelInfo = new ArbitraryLabelInfo();
            newLabelInfo.GridLine = newLine;
            this.RawList.Insert(index, newLabelInfo);

            LabelInfo newLabel = getLabelShouldOn(index);
            addLabelOn(index, newLabel);
            refreshSubCollection(index, newLabel);
        }

        /// <summary>
        /// 移除一条线，里面包含的label恰当调整
        /// </summary>
        internal void RemoveAt(int index)
        {
            // The sequence is seeded at the nearest labeled line at or before index and carried
            // through the removed line. The lines after it are relabeled from that slot, so the
            // next line inherits the removed line's label: removing B from A, B, C gives C the
            // label B had. With no labeled line at or before index, nothing is relabeled.
            ArbitraryLabelInfo alabel = this[index];
            StandardLabelInfoCollection refreshCollection = new StandardLabelInfoCollection(LabelSetting.IsMainBeforeSub,
                LabelSetting.IgnoreChars, LabelSetting.SplitChar, LabelSetting.LabelSortStyle);
            int start = -1;
            for (int i = index; i >= 0; --i)
            {
                if (this[i].HasLabel)
                {
                    refreshCollection.SetInitialLabel(this[i].Label);
                    start = i;
                    break;
                }
            }
            if (start >= 0)
            {
                for (int i = start + 1; i <= index; ++i)
                    refreshCollection.Append(this[i].GridLine.ExtendAttributes.IsMainGrid, this[i].Label);
                refreshSubCollection(index + 1, refreshCollection[refreshCollection.Count - 1]);
            }
            // Removal comes last, so index + 1 still addresses the following line during the
            // relabeling.
            this.RawList.RemoveAt(index);
        }

        /// <summary>
        /// Only moves toward lower indexes; any other request does nothing. Since newIndex is below
        /// oldIndex, removing first does not shift it. The line is reinserted with a new
        /// ArbitraryLabelInfo, so its label is recomputed for the new position and its previous
        /// ShowLabel and extension values are not carried over.
        /// </summary>
        internal void MoveForward(int oldIndex, int newIndex)
        {
            if (newIndex >= oldIndex)
                return;
            Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.ConfigureData.Line temp = this[oldIndex].GridLine;
            RemoveAt(oldIndex);
            Insert(newIndex, temp);
        }
        #endregion

        /// <summary>
        /// 是不是在目前的extend type下允许指定的边缘上添加label
        /// </summary>
        private static bool canAddLabelOnEdge(TypeOfExtension extend, bool topLeft_downRight)
        {
            // A true topLeft_downRight means the P end and false the N end. Arc, Axes, LeftRight
            // and UpperDown allow both ends, Down and Right only N, Left and Upper only P, and any
            // other type neither.
            if (extend == TypeOfExtension.Arc
                || extend == TypeOfExtension.Axes
                || extend == TypeOfExtension.LeftRight
                || extend == TypeOfExtension.UpperDown)
                return true;

            if (extend == TypeOfExtension.Down || extend == TypeOfExtension.Right)
            {
                if (topLeft_downRight)
                    return false;
                else
                    return true;
            }

            if (extend == TypeOfExtension.Left || extend == TypeOfExtension.Upper)
            {
                if (topLeft_downRight)
                    return true;
                else
                    return false;
            }
            return false;
        }

        /// <summary>
        /// Adds the LabelCustomSetting flags on top of canAddLabelOnEdge. Arc and LeftRight read
        /// the left/right flags, and Axes and UpperDown read the top/bottom flags. Each one-ended
        /// type checks only its own end and returns false for the other.
        /// </summary>
        private bool canAddLabelsOnEdgeUsingConfig(TypeOfExtension extend, bool topLeft_downRight)
        {
            if (extend == TypeOfExtension.Arc || extend == TypeOfExtension.LeftRight)
            {
                if (topLeft_downRight && LabelCustomSetting.AddLabelOnLeft)
                    return true;
                if (!topLeft_downRight && LabelCustomSetting.AddLabelOnRight)
                    return true;
                return false;
            }
            if (extend == TypeOfExtension.Axes || extend == TypeOfExtension.UpperDown)
            {
                if (topLeft_downRight && LabelCustomSetting.AddLabelOnTop)
                    return true;
                if (!topLeft_downRight && LabelCustomSetting.AddLabelOnBottom)
                    return true;
                return false;
            }
            if (extend == TypeOfExtension.Upper)
                return (topLeft_downRight && LabelCustomSetting.AddLabelOnTop);
            if (extend == TypeOfExtension.Down)
                return (!topLeft_downRight && LabelCustomSetting.AddLabelOnBottom);
            if (extend == TypeOfExtension.Left)
                return (topLeft_downRight && LabelCustomSetting.AddLabelOnLeft);
            if (extend == TypeOfExtension.Right)
                return (!topLeft_downRight && LabelCustomSetting.AddLabelOnRight);
            return false;
        }

        /// <summary>
        /// Relabels lines from startIndex onward with a sequence seeded by initialLabel, so line
        /// startIndex itself gets initialLabel. A sub seed stops the walk at the first main line.
        /// Only ends that already have a label are rewritten. An end the extension type no longer
        /// allows is cleared instead.
        /// </summary>
        private void refreshSubCollection(int startIndex, LabelInfo initialLabel)
        {
            if (startIndex >= Count)
                return;

            StandardLabelInfoCollection refreshCollection = new StandardLabelInfoCollection(LabelSetting.IsMainBeforeSub,
                LabelSetting.IgnoreChars, LabelSetting.SplitChar, LabelSetting.LabelSortStyle);

            refreshCollection.SetInitialLabel(initialLabel);
            for (int i = startIndex; i < Count; ++i)
            {
                ArbitraryLabelInfo alabel = this[i];
                if (!initialLabel.IsMainLabel && alabel.GridLine.ExtendAttributes.IsMainGrid)
                    break;
                if (alabel.SubLabelN.HasLabel)
                    if (canAddLabelOnEdge(alabel.GridLine.ExtendAttributes.ExtendType, false))
                        alabel.SubLabelN.Label = refreshCollection[refreshCollection.Count - 1];
                    else
                        alabel.SubLabelN.Label = null;
                if (alabel.SubLabelP.HasLabel)
                    if (canAddLabelOnEdge(alabel.GridLine.ExtendAttributes.ExtendType, true))
                        alabel.SubLabelP.Label = refreshCollection[refreshCollection.Count - 1];
                    else
                        alabel.SubLabelP.Label = null;

                if (i + 1 < Count)
                    refreshCollection.Append(this[i + 1].GridLine.ExtendAttributes.IsMainGrid, this[i + 1].Label);
            }
        }

        /// <summary>
        /// 把newLabel加到this[index]上，优先right
        /// </summary>
        private void addLabelOn(int index, LabelInfo newLabel)
        {
            // Each end gets newLabel and the standard extension when both the extension type and
            // the configuration allow it, and is cleared otherwise. Any earlier label on a
            // disallowed end is dropped, and both ends share the same LabelInfo object.
            double labelExtension = this.StandardLabelExtension;
            if (canAddLabelOnEdge(this[index].GridLine.ExtendAttributes.ExtendType, false)
                && canAddLabelsOnEdgeUsingConfig(this[index].GridLine.ExtendAttributes.ExtendType, false))
            {
                this[index].SubLabelN.Label = newLabel;
                this[index].SubLabelN.LabelExtension = labelExtension;
            }
            else
                this[index].SubLabelN.Label = null;
            if (canAddLabelOnEdge(this[index].GridLine.ExtendAttributes.ExtendType, true)
                && canAddLabelsOnEdgeUsingConfig(this[index].GridLine.ExtendAttributes.ExtendType, true))
            {
                this[index].SubLabelP.Label = newLabel;
                this[index].SubLabelP.LabelExtension = labelExtension;
            }
            else
                this[index].SubLabelP.Label = null;
            return;
        }

        /// <summary>
        /// 获得index 应该在的label，
        /// </summary>
        private LabelInfo getLabelShouldOn(int index)
        {
            // A line that already has a label keeps it, so a second call for the same line returns
            // the label the first call placed.
            if (this[index].HasLabel)
                return this[index].Label;

            StandardLabelInfoCollection refreshCollection = new StandardLabelInfoCollection(LabelSetting.IsMainBeforeSub,
                LabelSetting.IgnoreChars, LabelSetting.SplitChar, LabelSetting.LabelSortStyle);
            int start = -1;
            for (int i = index - 1; i >= 0; --i)
            {
                if (this[i].HasLabel)
                {
                    refreshCollection.SetInitialLabel(this[i].Label);
                    start = i;
                    break;
                }
            }
            if (start < 0)
            {
                LabelInfo initialLabel;
                if (IsXDirection)
                    initialLabel = LabelCustomSetting.StartLabelX;
                else
                    initialLabel = LabelCustomSetting.StartLabelY;
                refreshCollection.SetInitialLabel(initialLabel);
                // As in ResetLabelSettings: a sub first line starts from a sub slot, and every
                // line up to index takes its slot.
                if (this[0].GridLine.ExtendAttributes.IsMainGrid == false)
                {
                    refreshCollection.Insert(0, false);
                    refreshCollection.RawList.RemoveAt(1);
                }
                for (int i = 1; i <= index; ++i)
                    refreshCollection.Append(this[i].GridLine.ExtendAttributes.IsMainGrid, this[i].Label);
            }
            else
            {
                for (int i = start + 1; i < index; ++i)
                    refreshCollection.Append(this[i].GridLine.ExtendAttributes.IsMainGrid, this[i].Label);
                refreshCollection.Append(this[index].GridLine.ExtendAttributes.IsMainGrid);
            }
            return refreshCollection[refreshCollection.Count - 1];
        }

        /// <summary>
        /// Counts ends on the chosen side that have a label, and lines that forbid that side and
        /// have no label there. The result is Neutral when empty or when every line forbids the
        /// side, Yes when every line is labeled or forbidden, No when none is labeled, and Partial
        /// otherwise. With one forbidden, one labeled and one allowed but empty line, the counts
        /// are 1 and 1, so the result is Partial.
        /// </summary>
        private LabelStatus hasLabelOnNodes(bool pn)
        {
            if (RawList.Count == 0)
                return LabelStatus.Neutral;

            int hasLabels = 0;
            int notHasLabels = 0;
            for (int i = 0; i < RawList.Count; ++i)
            {
                ArbitraryLabelInfo alabel = RawList[i];
                if (pn)
                {
                    if (alabel.SubLabelP.HasLabel)
                        hasLabels++;
                    if (!canAddLabelOnEdge(alabel.GridLine.ExtendAttributes.ExtendType, true)
                        && !alabel.SubLabelP.HasLabel)
                        notHasLabels++;
                }
                else
                {
                    if (alabel.SubLabelN.HasLabel)
                        hasLabels++;
                    if (!canAddLabelOnEdge(alabel.GridLine.ExtendAttributes.ExtendType, false)
                        && !alabel.SubLabelN.HasLabel)
                        notHasLabels++;
                }
            }
            if (notHasLabels == RawList.Count)
                return LabelStatus.Neutral;
            if (hasLabels + notHasLabels == RawList.Count)
                return LabelStatus.Yes;
            if (hasLabels == 0)
                return LabelStatus.No;
            //以下都是partial的情况
            return LabelStatus.Partial;
        }
    }
}
