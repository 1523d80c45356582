/*
 * Provides a label-number edit box that checks its text against the label rules held in a
 * CustomConfigure and strips unwanted characters for display. IsValid builds a
 * StandardLabelInfoCollection from the setting's main-before-sub flag, skip characters, split
 * character and X sort style. It then asks that collection to judge Text, and on failure can show
 * an alert chosen by the parse result. DisplayString and the Value setter share one filter that
 * keeps only letters, digits and the split character; the setter writes the filtered text back and
 * then validates silently. Setting must be assigned before any of these run, because each of them
 * reads it.
 */
using System;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;
using System.ComponentModel.Design;
using Autodesk.Aec.Structural.DatabaseServices;

namespace Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.UIElements
{
    public class AecLabelEditBox : AecEditBox
    {
        /// <summary>
        /// Label rules used by validation and filtering; the parameterless constructor leaves this
        /// null, so it must be assigned through Setting before use.
        /// </summary>
        private CustomConfigure m_setting;

        public AecLabelEditBox()
            : base("", "")
        {
        }

        public AecLabelEditBox(string value, string fieldName, CustomConfigure setting)
            : base(value, fieldName)
        {
            this.m_setting = setting;
        }

        public CustomConfigure Setting
        {
            get { return this.m_setting; }
            set { this.m_setting = value; }
        }

        /// <summary>
        /// Returns true only for LabelParseResult.Success and false otherwise. When message is
        /// true, BadFormat, TooMuchDelimiter and UseSkipChar each raise their own alert; any result
        /// not handled below returns false without one.
        /// </summary>
        public override bool IsValid(bool message)
        {
            StandardLabelInfoCollection labelCollection = new StandardLabelInfoCollection(
                Setting.IsMainBeforeSub,
                StandardLabelInfoCollection.ToCharArray(Setting.SkipCharacters), Setting.SplitChar, Setting.XLabelSortStyle);
            StandardLabelInfoCollection.LabelParseResult val = labelCollection.IsValid(Text);
            if (val == StandardLabelInfoCollection.LabelParseResult.Success)
            {
                return true;
            }
            else if (val == StandardLabelInfoCollection.LabelParseResult.BadFormat)
            {
                if (message)
                {
                    AecColumnGridExUtilities.IsDistanceValid("invalid", FieldName, (int)DistanceType.Any, true);
                }
            }
            else if (val == StandardLabelInfoCollection.LabelParseResult.TooMuchDelimiter)
            {
                if (message)
                {
                    // Each '$' in the localized alert text is replaced by the split character, so
                    // the message names the delimiter in use.
                    AecColumnGridExUtilities.ShowAlert(StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_ALERT_USE_DELIMITER_MORE_THAN_ONCE").Replace('$', Setting.SplitChar));
                }
            }
            else if (val == StandardLabelInfoCollection.LabelParseResult.UseSkipChar)
            {
                if (message)
                {
                    AecColumnGridExUtilities.ShowAlert(StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_ALERT_USE_IGNORE_CHAR"));
                }
            }

            return false;
        }

        public override string DisplayString()
        {
            string strMod = "";

            // The allowed set is the localized upper and lower alphabets plus digits, and the
            // split character joins it only when it is not '\0'. Characters outside the set are
            // dropped, and the rest keep their order.
            string availCharString = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_ALPHABET_UPPER")
                + StringResource.GetString("AECID_STR_COLUMN_GRID_EX_ALPHABET_LOWER")
                + StringResource.GetString("AECID_STR_COLUMN_GRID_EX_NUMERIC");
            if (Setting.SplitChar != '\0')
            {
                availCharString += Setting.SplitChar;
            }

            foreach (char s in Text)
            {
                if (availCharString.Contains(s.ToString()))
                {
                    strMod += s;
                }
            }
            return strMod;
        }

        /// <summary>
        /// Value to display.
        /// </summary>
        public string Value
        {
            get
            {
                return this.DisplayString();
            }
            // Filters the incoming value with the same rule as DisplayString, stores the result in
            // Text, and then calls Validate(false) so the check runs without alerts.
            set
            {
                string strMod = "";

                string availCharString = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_ALPHABET_UPPER")
                    + StringResource.GetString("AECID_STR_COLUMN_GRID_EX_ALPHABET_LOWER")
                    + StringResource.GetString("AECID_STR_COLUMN_GRID_EX_NUMERIC");
                if (Setting.SplitChar != '\0')
                {
                    availCharString += Setting.SplitChar;
                }

                foreach (char s in value)
                {
                    if (availCharString.Contains(s.ToString()))
                    {
                        strMod += s;
                    }
                }
                Text = strMod;
                Validate(false);
            }
        }
    }
}
