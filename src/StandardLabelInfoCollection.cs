using System;
using System.Collections.Generic;

namespace Autodesk.Aec.ColumnGridEx
{
    /// <summary>
    /// A run of labels numbered by one set of rules: main before or after sub, the characters to
    /// skip, the split character between main and sub, and the letter sorting style. It starts
    /// from SetInitialLabel, and each Append adds the label that follows the last one.
    /// Numbers count 1, 2, 3 ... 9, 10. Letters count A ... Z, then A1 ... Z1, A2 ... with Std,
    /// or AA, AB ... AZ, BA ... with NoNumAtStart. A skip character is never produced, in
    /// letters (either case) or in digits. Lower case letters count in lower case.
    /// </summary>
    public class StandardLabelInfoCollection
    {
        /// <summary>
        /// Result of checking a label text with IsValid.
        /// </summary>
        public enum LabelParseResult
        {
            Success,
            BadFormat,
            TooMuchDelimiter,
            UseSkipChar
        }

        private readonly List<LabelInfo> m_labels = new List<LabelInfo>();
        private readonly bool m_isMainBeforeSub;
        private readonly char[] m_ignoreChars;
        private readonly char m_splitChar;
        private readonly Autodesk.Aec.Structural.DatabaseServices.LabelSortingStyle m_labelSortStyle;

        public StandardLabelInfoCollection(bool isMainBeforeSub, char[] ignoreChars, char splitChar,
            Autodesk.Aec.Structural.DatabaseServices.LabelSortingStyle labelSortStyle)
        {
            m_isMainBeforeSub = isMainBeforeSub;
            m_ignoreChars = ignoreChars;
            m_splitChar = splitChar;
            m_labelSortStyle = labelSortStyle;
        }

        public bool IsMainBeforeSub
        {
            get
            {
                return m_isMainBeforeSub;
            }
        }

        /// <summary>
        /// The skip characters, never produced when counting up.
        /// </summary>
        public char[] IgnoreChars
        {
            get
            {
                return m_ignoreChars;
            }
        }

        /// <summary>
        /// The character between main and sub label; '\0' means none.
        /// </summary>
        public char SplitChar
        {
            get
            {
                return m_splitChar;
            }
        }

        public Autodesk.Aec.Structural.DatabaseServices.LabelSortingStyle LabelSortStyle
        {
            get
            {
                return m_labelSortStyle;
            }
        }

        /// <summary>
        /// The labels themselves; entries removed here are gone from the collection.
        /// </summary>
        public List<LabelInfo> RawList
        {
            get
            {
                return m_labels;
            }
        }

        public int Count
        {
            get
            {
                return m_labels.Count;
            }
        }

        public LabelInfo this[int index]
        {
            get
            {
                return m_labels[index];
            }
        }

        /// <summary>
        /// Turns comma separated skip characters such as "I,O,Z" into their characters. Commas and
        /// white space are separators, so "IO" and "I, O" give I and O too. Null gives none.
        /// </summary>
        public static char[] ToCharArray(string characters)
        {
            List<char> chars = new List<char>();
            if (characters != null)
            {
                foreach (char c in characters)
                {
                    if (c != ',' && !char.IsWhiteSpace(c))
                        chars.Add(c);
                }
            }
            return chars.ToArray();
        }

        /// <summary>
        /// Empties the collection and starts it with a copy of label, formatted by this
        /// collection. The label passed in is not changed.
        /// </summary>
        public void SetInitialLabel(LabelInfo label)
        {
            m_labels.Clear();
            m_labels.Add(new LabelInfo(this, label.PrefixString, label.MainLabelString, label.SubLabelString));
        }

        public void Clear()
        {
            m_labels.Clear();
        }

        /// <summary>
        /// Adds the label after the last one, with the same prefix. A main label takes the next
        /// main number ("2.3" or "2" gives "3"; "0A.2" gives "A"). A sub label stays under the
        /// same main: "2" gives "2.1", "2.1" gives "2.2".
        /// </summary>
        public void Append(bool isMainLabel)
        {
            m_labels.Add(nextLabel(m_labels[m_labels.Count - 1], isMainLabel));
        }

        /// <summary>
        /// Same as Append(isMainLabel). label is the current label of the line this slot is for,
        /// or null for an unlabeled line; every line takes its slot either way, so it does not
        /// change the numbering.
        /// </summary>
        public void Append(bool isMainLabel, LabelInfo label)
        {
            Append(isMainLabel);
        }

        /// <summary>
        /// Inserts a label in front of the entry at index, without renumbering the entries after
        /// it. At index 0 the label stands before the first entry: its main label is the first
        /// entry's main with a '0' in front ("A" gives "0A", "1" gives "01"; one already starting
        /// with '0' is kept), and a sub label starts at 1, so a sub before "A" is "0A.1". At a
        /// later index it is the label that Append would give after the entry at index - 1.
        /// </summary>
        public void Insert(int index, bool isMainLabel)
        {
            LabelInfo label;
            if (index == 0)
            {
                LabelInfo first = m_labels[0];
                string main = first.MainLabelString;
                if (!isBeforeMainLabel(main))
                    main = "0" + main;
                label = new LabelInfo(this, first.PrefixString, main, isMainLabel ? "" : firstNumber());
            }
            else
            {
                label = nextLabel(m_labels[index - 1], isMainLabel);
            }
            m_labels.Insert(index, label);
        }

        /// <summary>
        /// A label of this collection built from its parts as they are; they are not checked.
        /// An empty subLabel makes a main label.
        /// </summary>
        public LabelInfo CreateLabel(string prefix, string mainLabel, string subLabel)
        {
            return new LabelInfo(this, prefix, mainLabel, subLabel);
        }

        /// <summary>
        /// Parses label, the text without prefix, as Parse does, and gives it the prefix.
        /// </summary>
        public LabelInfo CreateLabel(string prefix, string label)
        {
            LabelInfo info = Parse(label);
            info.PrefixString = prefix;
            return info;
        }

        /// <summary>
        /// Turns a label text without prefix, such as "A", "12", "B1" or "2.1", into a label of
        /// this collection with an empty prefix. Throws FormatException when IsValid does not give
        /// Success.
        /// </summary>
        public LabelInfo Parse(string label)
        {
            string mainLabel, subLabel;
            LabelParseResult result = parse(label, out mainLabel, out subLabel);
            if (result != LabelParseResult.Success)
                throw new FormatException("Label \"" + label + "\" cannot be numbered: " + result + ".");
            return new LabelInfo(this, "", mainLabel, subLabel);
        }

        /// <summary>
        /// Checks a label text without prefix. It may hold the split character once, between a
        /// main and a sub label (in the order of IsMainBeforeSub); without it the whole text is
        /// the main label. Each part must be digits ("12"), or letters followed by optional
        /// digits ("A", "AB", "A1"). TooMuchDelimiter: the split character appears more than once.
        /// UseSkipChar: a skip character is used (letters in either case). BadFormat: empty text,
        /// an empty part, or a part of another form ("1A", "A-1").
        /// </summary>
        public LabelParseResult IsValid(string label)
        {
            string mainLabel, subLabel;
            return parse(label, out mainLabel, out subLabel);
        }

        private LabelParseResult parse(string text, out string mainLabel, out string subLabel)
        {
            mainLabel = null;
            subLabel = null;
            if (string.IsNullOrEmpty(text))
                return LabelParseResult.BadFormat;

            string first = text;
            string second = "";
            if (m_splitChar != '\0')
            {
                int split = text.IndexOf(m_splitChar);
                if (split >= 0)
                {
                    if (text.IndexOf(m_splitChar, split + 1) >= 0)
                        return LabelParseResult.TooMuchDelimiter;
                    first = text.Substring(0, split);
                    second = text.Substring(split + 1);
                    if (first.Length == 0 || second.Length == 0)
                        return LabelParseResult.BadFormat;
                }
            }

            foreach (char c in first + second)
            {
                if (isSkipped(c))
                    return LabelParseResult.UseSkipChar;
            }
            if (!isCountable(first) || (second.Length > 0 && !isCountable(second)))
                return LabelParseResult.BadFormat;

            if (second.Length == 0 || m_isMainBeforeSub)
            {
                mainLabel = first;
                subLabel = second;
            }
            else
            {
                mainLabel = second;
                subLabel = first;
            }
            return LabelParseResult.Success;
        }

        /// <summary>
        /// Digits only, or letters followed by optional digits; letters may have a '0' in front,
        /// as in "0A", the main label before "A".
        /// </summary>
        private static bool isCountable(string term)
        {
            if (term.Length == 0)
                return false;
            int start = 0;
            if (term.Length > 1 && term[0] == '0' && isLetter(term[1]))
                start = 1;
            int letters = start;
            while (letters < term.Length && isLetter(term[letters]))
                letters++;
            for (int i = letters; i < term.Length; i++)
            {
                if (!isDigit(term[i]))
                    return false;
            }
            return true;
        }

        private LabelInfo nextLabel(LabelInfo last, bool isMainLabel)
        {
            if (isMainLabel)
                return new LabelInfo(this, last.PrefixString, nextMainLabel(last.MainLabelString), "");
            string subLabel;
            if (last.IsMainLabel)
                subLabel = firstNumber();
            else
                subLabel = nextTerm(last.SubLabelString);
            return new LabelInfo(this, last.PrefixString, last.MainLabelString, subLabel);
        }

        /// <summary>
        /// A main label with a leading '0' ("0A", "01") stands before the rest of it.
        /// </summary>
        private static bool isBeforeMainLabel(string mainLabel)
        {
            return mainLabel.Length > 1 && mainLabel[0] == '0';
        }

        private string nextMainLabel(string mainLabel)
        {
            if (isBeforeMainLabel(mainLabel))
                return mainLabel.Substring(1);
            return nextTerm(mainLabel);
        }

        /// <summary>
        /// The term after a main or sub term: digits count as a number; letters count with the
        /// last letter fastest and, once every letter has run out, either start again with a
        /// number after them that counts up (Std: Z, A1; Z1, A2) or take one more letter
        /// (NoNumAtStart: Z, AA; AZ, BA). Digits after letters are kept while the letters count.
        /// </summary>
        private string nextTerm(string term)
        {
            if (!isCountable(term))
                throw new FormatException("Label \"" + term + "\" cannot be numbered.");
            if (term.Length > 1 && term[0] == '0' && isLetter(term[1]))
                return "0" + nextTerm(term.Substring(1));
            int letterCount = 0;
            while (letterCount < term.Length && isLetter(term[letterCount]))
                letterCount++;
            if (letterCount == 0)
                return nextNumber(term);

            string letters = term.Substring(0, letterCount);
            string digits = term.Substring(letterCount);
            bool overflow;
            string nextLetters = countUp(letters, out overflow);
            if (!overflow)
                return nextLetters + digits;
            if (m_labelSortStyle == Autodesk.Aec.Structural.DatabaseServices.LabelSortingStyle.NoNumAtStart)
                return firstAllowed(letters[0]) + nextLetters + digits;
            return nextLetters + nextNumber(digits.Length == 0 ? "0" : digits);
        }

        private string nextNumber(string digits)
        {
            bool overflow;
            string next = countUp(digits, out overflow);
            if (overflow)
            {
                // A longer number cannot start with 0.
                char lead = nextAllowed('0');
                if (lead == '\0')
                    throw new InvalidOperationException("Every digit 1 to 9 is a skip character.");
                next = lead + next;
            }
            return next;
        }

        /// <summary>
        /// The first number a sub label counts from, normally "1".
        /// </summary>
        private string firstNumber()
        {
            return nextNumber("0");
        }

        /// <summary>
        /// The smallest string of the same length that is greater than value and holds no skip
        /// character, each position counting in its own alphabet (digits, upper or lower case
        /// letters). When every position has run out, overflow is set and every position holds
        /// its first allowed character.
        /// </summary>
        private string countUp(string value, out bool overflow)
        {
            char[] chars = value.ToCharArray();
            int position = chars.Length - 1;
            for (int i = 0; i < chars.Length; i++)
            {
                if (isSkipped(chars[i]))
                {
                    position = i;
                    break;
                }
            }
            while (position >= 0)
            {
                char next = nextAllowed(chars[position]);
                if (next != '\0')
                {
                    chars[position] = next;
                    break;
                }
                position--;
            }
            for (int i = position + 1; i < chars.Length; i++)
                chars[i] = firstAllowed(chars[i]);
            overflow = position < 0;
            return new string(chars);
        }

        /// <summary>
        /// The first character of c's alphabet that is not skipped.
        /// </summary>
        private char firstAllowed(char c)
        {
            char first = (char)(alphabetStart(c) - 1);
            char allowed = nextAllowed(first, alphabetEnd(c));
            if (allowed == '\0')
                throw new InvalidOperationException("Every character of the label's alphabet is a skip character.");
            return allowed;
        }

        /// <summary>
        /// The first character after c in c's alphabet that is not skipped, or '\0' if none.
        /// </summary>
        private char nextAllowed(char c)
        {
            return nextAllowed(c, alphabetEnd(c));
        }

        private char nextAllowed(char c, char last)
        {
            for (char next = (char)(c + 1); next <= last; next++)
            {
                if (!isSkipped(next))
                    return next;
            }
            return '\0';
        }

        private static char alphabetStart(char c)
        {
            if (isDigit(c))
                return '0';
            if (c >= 'a' && c <= 'z')
                return 'a';
            return 'A';
        }

        private static char alphabetEnd(char c)
        {
            if (isDigit(c))
                return '9';
            if (c >= 'a' && c <= 'z')
                return 'z';
            return 'Z';
        }

        private bool isSkipped(char c)
        {
            foreach (char ignore in m_ignoreChars)
            {
                if (char.ToUpperInvariant(ignore) == char.ToUpperInvariant(c))
                    return true;
            }
            return false;
        }

        private static bool isDigit(char c)
        {
            return c >= '0' && c <= '9';
        }

        private static bool isLetter(char c)
        {
            return (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z');
        }
    }
}
