/*
 * Provides an edit box for a label prefix of at most four characters: IsValid rejects text longer
 * than four, and DisplayString returns at most the first four. So "ABCDE" is invalid and displays
 * as "ABCD", while "AB" is valid and shown unchanged.
 */
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;
using System.ComponentModel.Design;
using Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.UIElements;

namespace Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.UIElements
{
    public class AecLabelPrefixEditBox : AecEditBox
    {
        public AecLabelPrefixEditBox()
            : base("", "")
        {
        }

        public AecLabelPrefixEditBox(string value, string fieldName)
            : base(value, fieldName)
        {
        }


        public override bool IsValid(bool message)
        {
            if (Text.Length > 4) return false;
            return true;
        }

        public override string DisplayString()
        {
            if (Text.Length >= 4)
            {
                return Text.Substring(0, 4);
            }
            else
            {
                return Text;
            }
        }
    }
}
