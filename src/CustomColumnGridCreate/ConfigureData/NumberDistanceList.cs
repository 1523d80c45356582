/*
 * Keeps an ordered list of segments. Each NumberDistancePair holds a count, a spacing, a main or
 * sub flag, and one Line per counted grid line. When a pair changes, it raises its Change event,
 * which the list forwards to its own DataChange event. Every data change also raises the
 * argument-less Change event, and both events are muted while the base class reports messages as
 * inactive. The list also works out the total extent and converts to and from a
 * semicolon-separated string.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;

namespace Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.ConfigureData;

internal class NumberDistanceList : Autodesk.Aec.ColumnGridEx.SuspendableMessageSender, ICollection<NumberDistanceList.NumberDistancePair>
{
    /// <summary>
    /// Suspending or restoring the list also suspends or restores every pair it holds.
    /// </summary>
    public override void SuspendMessage()
    {
        base.SuspendMessage();
        foreach (var item in this) item.SuspendMessage();
    }

    public override void RestoreMessage()
    {
        base.RestoreMessage();
        foreach (var item in this) item.RestoreMessage();
    }

    /// <summary>
    /// Raises only Change, never DataChange.
    /// </summary>
    public override void SendMessage()
    {
        OnChange();
    }

    internal event ConfigureChangeHandle Change;

    internal void OnChange()
    {
        // Raised only when a handler is attached and the base class reports messages as active.
        if (Change != null && IsMessageActive) Change();
    }

    internal event ConfigureDataChangeHandle DataChange;

    /// <summary>
    /// Change is raised after DataChange, and it is gated on its own, so each data change reaches
    /// the listeners of both events.
    /// </summary>
    internal void OnDataChange(NumberDistanceChangeArg arg)
    {
        if (DataChange != null && IsMessageActive) DataChange(arg);

        OnChange();
    }

    /// <summary>
    /// Lets through only count, spacing and main or sub changes, and forwards a copy of the
    /// argument.
    /// </summary>
    internal void OnItemChange(NumberDistanceChangeArg arg)
    {
        if (arg.Type == ChangeType.MainSubChange || arg.Type == ChangeType.NumberChange ||
            arg.Type == ChangeType.ValueChange)
        {
            OnDataChange(new NumberDistanceChangeArg(arg));
        }
    }

    /// <summary>
    /// Which value field matters depends on the constructor used. When a pair reports a new count,
    /// the int binds to the double overload, so the count arrives in DValue. Index is -1 for
    /// changes that come from a pair.
    /// </summary>
    public class NumberDistanceChangeArg
    {
        public double DValue;
        public bool BValue;
        public ChangeType Type = ChangeType.NON;
        public int Index = -1;
        public NumberDistancePair Data = new(0, 0, false);

        public NumberDistanceChangeArg(ChangeType type, int index, double dValue)
        {
            Type = type;
            Index = index;
            DValue = dValue;
        }

        public NumberDistanceChangeArg(ChangeType type, int index, bool bValue)
        {
            Type = type;
            Index = index;
            BValue = bValue;
        }

        public NumberDistanceChangeArg(ChangeType type, int index, NumberDistancePair data)
        {
            Type = type;
            Index = index;
            Data = data;
        }

        /// <summary>
        /// The copy shares the same Data pair; it does not clone it.
        /// </summary>
        public NumberDistanceChangeArg(NumberDistanceChangeArg arg)
        {
            Type = arg.Type;
            Index = arg.Index;
            Data = arg.Data;
            BValue = arg.BValue;
            DValue = arg.DValue;
        }
    }

    public enum ChangeType
    {
        Insert,
        Remove,
        MainSubChange,
        ValueChange,
        NumberChange,
        NON
    }

    public class NumberDistancePair : Autodesk.Aec.ColumnGridEx.SuspendableMessageSender
    {
        /// <summary>
        /// This nested delegate carries the change argument and hides the list's argument-less
        /// ConfigureChangeHandle inside the pair.
        /// </summary>
        internal delegate void ConfigureChangeHandle(NumberDistanceChangeArg changeArg);

        private int m_number = -1;
        private double m_distance = -1;
        private bool m_isMainSegment = true;
        private List<Line> m_gridLines = new();

        /// <summary>
        /// One blank Line is created for each counted grid line. A count of zero or less creates
        /// none.
        /// </summary>
        public NumberDistancePair(int number, double distance, bool isMainSegment)
        {
            m_number = number;
            m_distance = distance;
            m_isMainSegment = isMainSegment;
            for (var i = 0; i < number; i++)
                m_gridLines.Add(new Line());
            SegmentValidInformation = new GridValidateResult.SegmentValidResult();
        }

        public int Number
        {
            get => m_number;
            // The line list is kept as long as the count: new blank lines are added at the end, or
            // lines are removed from the end, so the lines in front keep their labels. Going from
            // 3 to 5 adds two lines; going from 5 to 2 removes the last three.
            set
            {
                if (value != m_number)
                {
                    if (value > m_number)
                    {
                        for (var i = 0; i < value - m_number; i++) m_gridLines.Add(new Line());
                    }
                    else
                    {
                        for (var i = 0; i < m_number - value; i++)
                            m_gridLines.RemoveAt(m_gridLines.Count - 1);
                    }

                    m_number = value;
                    OnChange(new NumberDistanceChangeArg(ChangeType.NumberChange, -1, value));
                }
            }
        }

        public double Distance
        {
            get => m_distance;
            set
            {
                // Uses exact comparison. Setting the same value raises no event.
                if (value != m_distance)
                {
                    m_distance = value;
                    OnChange(new NumberDistanceChangeArg(ChangeType.ValueChange, -1, value));
                }
            }
        }

        internal List<Line> GridLines => m_gridLines;

        public bool IsMainSegment
        {
            get => m_isMainSegment;
            set
            {
                if (m_isMainSegment != value)
                {
                    m_isMainSegment = value;
                    OnChange(new NumberDistanceChangeArg(ChangeType.MainSubChange, -1, value));
                }
            }
        }

        /// <summary>
        /// For each line, the left or top label is used first, then the right or bottom one. Lines
        /// with neither are skipped, so the collection can be shorter than Number.
        /// </summary>
        public StringCollection Labels
        {
            get
            {
                var labels = new StringCollection();
                foreach (var line in GridLines)
                    if (line.ExtendAttributes.LeftTopLabel != null)
                        labels.Add(line.ExtendAttributes.LeftTopLabel.Text);
                    else if (line.ExtendAttributes.RightBottomLabel != null)
                        labels.Add(line.ExtendAttributes.RightBottomLabel.Text);

                return labels;
            }
        }

        internal GridValidateResult.SegmentValidResult SegmentValidInformation { get; set; }

        internal event ConfigureChangeHandle Change;

        private void OnChange(NumberDistanceChangeArg changeArg)
        {
            if (Change != null) Change(changeArg);
        }

        /// <summary>
        /// The constructor makes blank lines, which are then replaced by deep copies. The copy has
        /// no Change subscribers.
        /// </summary>
        internal NumberDistancePair GetCopy()
        {
            var p = new NumberDistancePair(Number, Distance, IsMainSegment);
            p.m_gridLines = new List<Line>();
            foreach (var line in GridLines) p.m_gridLines.Add(line.GetCopy());
            p.SegmentValidInformation = SegmentValidInformation.GetCopy();
            return p;
        }
    }

    internal delegate void ConfigureChangeHandle();

    internal delegate void ConfigureDataChangeHandle(NumberDistanceChangeArg arg);

    private readonly List<NumberDistancePair> m_values = new();

    public NumberDistanceList()
    {
    }

    /// <summary>
    /// Adds Distance × Number over all pairs, then takes off the first pair's distance once. For
    /// pairs (2, 500) and (3, 6000) this gives 1000 + 18000 - 500 = 18500, and End = 500 + 18500 =
    /// 19000.
    /// </summary>
    public double Gross
    {
        get
        {
            if (Count == 0) return 0;

            double gross = 0;
            for (var i = 0; i < Count; i++) gross += this[i].Distance * this[i].Number;
            if (Count > 0) gross -= this[0].Distance;

            return gross;
        }
    }

    public bool Valid
    {
        get
        {
            // An empty list is valid. Otherwise the list is valid only if every pair's validation
            // result is valid.
            if (Count == 0) return true;

            foreach (var pair in this)
                if (!pair.SegmentValidInformation.Valid)
                    return false;

            return true;
        }
    }

    public double First
    {
        get
        {
            if (Count == 0) return 0;

            return this[0].Distance;
        }
    }

    public double End => First + Gross;

    /// <summary>
    /// Raises only Change, because no single item changed.
    /// </summary>
    public void Reverse()
    {
        m_values.Reverse();
        OnChange();
    }

    public int IndexOf(NumberDistancePair item)
    {
        return m_values.IndexOf(item);
    }

    /// <summary>
    /// Pairs added by Insert are attached through OnItemChange, which filters the change types.
    /// Pairs added by Add are wired straight to OnDataChange.
    /// </summary>
    public void Insert(int index, NumberDistancePair item)
    {
        m_values.Insert(index, item);
        item.Change += OnItemChange;
        OnDataChange(new NumberDistanceChangeArg(ChangeType.Insert, index, item));
    }

    public void RemoveAt(int index)
    {
        // An index out of range throws from List before anything is detached. The event carries
        // the removed pair.
        var p = m_values[index];
        m_values.RemoveAt(index);
        DetachItem(p);
        OnDataChange(new NumberDistanceChangeArg(ChangeType.Remove, index, p));
    }

    public NumberDistancePair this[int index] => m_values[index];

    /// <summary>
    /// The index is read before removal, and it is -1 if the pair is not present. Detaching a
    /// handler that was never attached does nothing. The event is raised only when a pair was
    /// actually removed.
    /// </summary>
    bool ICollection<NumberDistancePair>.Remove(NumberDistancePair item)
    {
        var index = IndexOf(item);
        var result = m_values.Remove(item);
        DetachItem(item);
        if (result) OnDataChange(new NumberDistanceChangeArg(ChangeType.Remove, index, item));

        return result;
    }

    /// <summary>
    /// Takes this list's handlers off a pair that leaves it, whichever of Insert or Add attached
    /// them.
    /// </summary>
    private void DetachItem(NumberDistancePair item)
    {
        item.Change -= OnItemChange;
        item.Change -= OnDataChange;
    }

    public void Add(NumberDistancePair item)
    {
        m_values.Add(item);
        item.Change += OnDataChange;
        OnDataChange(new NumberDistanceChangeArg(ChangeType.Insert, m_values.Count - 1, item));
    }


    public bool Contains(NumberDistancePair item)
    {
        return m_values.Contains(item);
    }

    public void CopyTo(NumberDistancePair[] array, int arrayIndex)
    {
        m_values.CopyTo(array, arrayIndex);
    }

    IEnumerator<NumberDistancePair> IEnumerable<NumberDistancePair>.GetEnumerator()
    {
        return m_values.GetEnumerator();
    }

    /// <summary>
    /// Raises one Remove event for each former pair, all with index 0 and null Data, after the list
    /// is already empty. Listeners cannot get the removed pairs from these events.
    /// </summary>
    public void Clear()
    {
        var count = m_values.Count;
        foreach (var item in m_values) DetachItem(item);
        m_values.Clear();
        for (var i = 0; i < count; i++)
            OnDataChange(new NumberDistanceChangeArg(ChangeType.Remove, 0, null));
    }

    public int Count => m_values.Count;

    public bool IsReadOnly => false;

    IEnumerator IEnumerable.GetEnumerator()
    {
        return m_values.GetEnumerator();
    }

    /// <summary>
    /// Reads the format written by SaveToString. The first field is skipped, and each later field
    /// is "count&amp;distance&amp;flag". Empty or malformed entries are skipped without notice.
    /// Only "1" counts as true, and the distance is parsed with the invariant culture. Pairs are
    /// added to any that are already there, and each Add raises events. For example,
    /// "0;3&amp;6000&amp;1;2&amp;4500&amp;0;" adds (3, 6000, main) and (2, 4500, sub).
    /// </summary>
    internal void LoadFrom(string numberDistances, bool convertUnit)
    {
        if (numberDistances == null || numberDistances == "")
            return;
        var arrayString = numberDistances.Split(';');
        if (arrayString.Length <= 1)
            return;
        for (var i = 1; i < arrayString.Length; i++)
        {
            var str = arrayString[i];
            if (str == null || str == "")
                continue;
            var arraySub = str.Split('&');
            int tmpInt;
            double tmpDouble;
            if (arraySub.Length == 3 &&
                int.TryParse(arraySub[0], out tmpInt) &&
                double.TryParse(arraySub[1], NumberStyles.Float, CultureInfo.InvariantCulture, out tmpDouble))
            {
                var bValue = stringToBool(arraySub[2]);
                if (convertUnit) tmpDouble *= AecColumnGridExUtilities.GetCurrentFactor();

                Add(new NumberDistancePair(tmpInt, tmpDouble, bValue));
            }
        }
    }

    /// <summary>
    /// Writes the index, then count&amp;distance&amp;flag for each pair, each followed by ";". When
    /// convertUnit is set, distances are divided by the current factor, the reverse of the
    /// multiplication in LoadFrom.
    /// </summary>
    internal string SaveToString(int index, bool convertUnit)
    {
        var res = "";
        var factor = AecColumnGridExUtilities.GetCurrentFactor();
        res += index + ";";
        for (var i = 0; i < Count; i++)
        {
            var distance = this[i].Distance.ToString(CultureInfo.InvariantCulture);
            if (convertUnit) distance = (this[i].Distance / factor).ToString(CultureInfo.InvariantCulture);

            res += this[i].Number + "&" + distance + "&" + boolToString(this[i].IsMainSegment);
            res += ";";
        }

        return res;
    }

    private string boolToString(bool value)
    {
        if (value)
            return 1.ToString();
        return 0.ToString();
    }

    private bool stringToBool(string value)
    {
        if (value == "1")
            return true;
        return false;
    }
}
