/*
 * Holds one end of a grid line's label: the label, its extension and whether it is shown. Showing
 * and having a label are independent, so a hidden end keeps its label.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Geom = Autodesk.AutoCAD.Geometry;
using System.Windows.Forms;
using Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.ConfigureData;

namespace Autodesk.Aec.ColumnGridEx
{
    public class SubArbitraryLabelInfo
    {
        /// <summary>
        /// 初始化一个object，这样使得Show属性是true
        /// </summary>
        public SubArbitraryLabelInfo()
        {
            ShowLabel = true;
        }

        public SubArbitraryLabelInfo(double labelExtension, LabelInfo label)
        {
            LabelExtension = labelExtension;
            Label = label;
            ShowLabel = true;
        }

        /// <summary>
        /// The default constructor leaves this at 0; the collection applies its
        /// StandardLabelExtension when it attaches a label.
        /// </summary>
        public double LabelExtension { get; set; }

        public bool HasLabel
        {
            get
            {
                return (this.Label != null);
            }
        }

        /// <summary>
        /// 如果设置为null，那么就表示这条线没有label
        /// </summary>
        public LabelInfo Label { get; set; }

        public bool ShowLabel { get; set; }
    }
}
