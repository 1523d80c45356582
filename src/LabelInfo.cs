using System;

namespace Autodesk.Aec.ColumnGridEx
{
    /// <summary>
    /// One grid label: a prefix, a main label and an optional sub label. An empty sub label makes
    /// it a main label. How main and sub are joined (their order and the split character) is
    /// taken from Parent, so giving a label another Parent changes how it reads.
    /// </summary>
    public class LabelInfo
    {
        private StandardLabelInfoCollection m_parent;
        private string m_prefix;
        private readonly string m_mainLabel;
        private readonly string m_subLabel;

        public LabelInfo(StandardLabelInfoCollection parent, string prefix, string mainLabel, string subLabel)
        {
            m_parent = parent;
            m_prefix = prefix;
            m_mainLabel = mainLabel;
            m_subLabel = subLabel;
        }

        /// <summary>
        /// The collection whose settings (main before sub, split character) format this label.
        /// </summary>
        public StandardLabelInfoCollection Parent
        {
            get
            {
                return m_parent;
            }
            set
            {
                m_parent = value;
            }
        }

        /// <summary>
        /// Text put in front of the label as it is; it takes no part in the numbering.
        /// </summary>
        public string PrefixString
        {
            get
            {
                return m_prefix;
            }
            set
            {
                m_prefix = value;
            }
        }

        /// <summary>
        /// The main label, such as "1", "A" or "A1". A main label with a leading '0', such as
        /// "0A" or "01", stands before the label that follows the '0': it carries the sub labels
        /// put in front of "A" or "1".
        /// </summary>
        public string MainLabelString
        {
            get
            {
                return m_mainLabel;
            }
        }

        /// <summary>
        /// The sub label, such as "1" in "2.1"; empty for a main label.
        /// </summary>
        internal string SubLabelString
        {
            get
            {
                return m_subLabel;
            }
        }

        public bool IsMainLabel
        {
            get
            {
                return string.IsNullOrEmpty(m_subLabel);
            }
        }

        /// <summary>
        /// The label without its prefix: the main label alone, or main and sub joined by the
        /// parent's split character in the parent's order ("2.1" main first, "1.2" sub first). A
        /// split character of '\0' joins them directly. StandardLabelInfoCollection.Parse reads
        /// this text back.
        /// </summary>
        public string LabelStringForSorting
        {
            get
            {
                if (IsMainLabel)
                    return m_mainLabel;
                string split = "";
                if (m_parent.SplitChar != '\0')
                    split = m_parent.SplitChar.ToString();
                if (m_parent.IsMainBeforeSub)
                    return m_mainLabel + split + m_subLabel;
                return m_subLabel + split + m_mainLabel;
            }
        }

        /// <summary>
        /// The text shown on the grid line: the prefix followed by LabelStringForSorting.
        /// </summary>
        public string LabelString
        {
            get
            {
                return m_prefix + LabelStringForSorting;
            }
        }

        /// <summary>
        /// A new label with the same parent, prefix, main and sub labels.
        /// </summary>
        public LabelInfo Copy()
        {
            return new LabelInfo(m_parent, m_prefix, m_mainLabel, m_subLabel);
        }

        /// <summary>
        /// Labels are equal when prefix, main label and sub label are equal (ordinal, case
        /// sensitive); the parent is not compared. Null equals only null.
        /// </summary>
        public static bool operator ==(LabelInfo left, LabelInfo right)
        {
            if (ReferenceEquals(left, right))
                return true;
            if (ReferenceEquals(left, null) || ReferenceEquals(right, null))
                return false;
            return string.Equals(left.m_prefix, right.m_prefix, StringComparison.Ordinal)
                && string.Equals(left.m_mainLabel, right.m_mainLabel, StringComparison.Ordinal)
                && string.Equals(left.m_subLabel, right.m_subLabel, StringComparison.Ordinal);
        }

        public static bool operator !=(LabelInfo left, LabelInfo right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            return this == (obj as LabelInfo);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                hash = hash * 31 + (m_prefix == null ? 0 : m_prefix.GetHashCode());
                hash = hash * 31 + (m_mainLabel == null ? 0 : m_mainLabel.GetHashCode());
                hash = hash * 31 + (m_subLabel == null ? 0 : m_subLabel.GetHashCode());
                return hash;
            }
        }
    }
}
