/*
 * Holds the label state of one grid line as two ends, P and N, each its own SubArbitraryLabelInfo,
 * together with the line itself. The combined Label reads the P end first and falls back to N, and
 * ArbitraryLabelInfoCollection fills, renumbers and clears these ends.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Geom = Autodesk.AutoCAD.Geometry;
using System.Windows.Forms;
using Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.ConfigureData;

namespace Autodesk.Aec.ColumnGridEx
{
    public class ArbitraryLabelInfo
    {
        public SubArbitraryLabelInfo SubLabelP = new SubArbitraryLabelInfo();
        public SubArbitraryLabelInfo SubLabelN = new SubArbitraryLabelInfo();

        internal Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.ConfigureData.Line GridLine { get; set; }

        public bool HasLabel
        {
            get
            {
                return SubLabelP.HasLabel || SubLabelN.HasLabel;
            }
        }

        /// <summary>
        /// 如果有label，那么优先返回p方向所在的label，否则返回n方向的label
        /// </summary>
        public LabelInfo Label
        {
            get
            {
                if (SubLabelP.Label != null)
                    return SubLabelP.Label;
                return SubLabelN.Label;
            }
            // Only ends that already hold a label are overwritten. On a line with neither end
            // labeled the value is dropped, and setting null clears both ends.
            set
            {
                if (SubLabelP.Label != null)
                    SubLabelP.Label = value;
                if (SubLabelN.Label != null)
                    SubLabelN.Label = value;
            }
        }
    }
}
