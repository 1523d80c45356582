/*
 * Holds the settings names, a shared registry object for the grid dialog, and default grid
 * dimensions. Each dimension picks an imperial or metric base and multiplies it by
 * AecColumnGridExUtilities.GetCurrentFactor() on every read, so the values are never cached. The
 * file also holds fixed label-format defaults and default value lists read from localized string
 * resources.
 */
using System.Text;

using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.Aec.Structural.DatabaseServices;
using Autodesk.Aec.DatabaseServices;
using Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.ConfigureData;

namespace Autodesk.Aec.ColumnGridEx
{
    public class SystemDefaultGridLineSetting
    {
        /// <summary>
        /// The string values, not the field names, are the stored names, and several differ from
        /// their field, for example ShowLabelOnTop maps to "AddLabelOnTop" and DefaultAngleListI
        /// maps to "DefaultAngleList". Changing a string changes which stored name is used.
        /// </summary>
        public static readonly string GridLineCreatModeRegString = "GridLineCreatMode";
        public static readonly string LabelExtensionIRegString = "LabelExtensionI";
        public static readonly string GridLineExtensionIRegString = "GridExtensionI";
        public static readonly string GridEndExtensionIRegString = "GridEndExtensionI2";
        public static readonly string LabelExtensionMRegString = "LabelExtensionM";
        public static readonly string GridLineExtensionMRegString = "GridExtensionM";
        public static readonly string GridEndExtensionMRegString = "GridEndExtensionM2";
        public static readonly string XLabelSortKindRegString = "XLabelSortKind";
        public static readonly string YLabelSortKindRegString = "YLabelSortKind";
        public static readonly string XLabelPrefixRegString = "XLabelPrefix";
        public static readonly string YLabelPrefixRegString = "YLabelPrefix";
        public static readonly string XLabelStartStringRegString = "XLabelStartString";
        public static readonly string YLabelStartStringRegString = "YLabelStartString";
        public static readonly string LabelStyleNameRegString = "LabelStyleName";
        public static readonly string InnerRadiusMRegString = "InnerRadiusM";
        public static readonly string InnerRadiusIRegString = "InnerRadiusI";
        public static readonly string ShowLabelsRegString = "ShowLabels";
        public static readonly string ShowLabelOnTopRegString = "AddLabelOnTop";
        public static readonly string ShowLabelOnLeftRegString = "AddLabelOnLeft";
        public static readonly string ShowLabelOnRightRegString = "AddLabelOnRight";
        public static readonly string ShowLabelOnBottomRegString = "AddLabelOnBottom";
        public static readonly string SkipCharactersRegString = "SkipCharacters";
        public static readonly string IsMainBeforeSubRegString = "IsMainBeforeSub";
        public static readonly string SplitCharRegString = "SplitChar";
        public static readonly string XLabelSortStyleRegString = "XLabelSortStyle";
        public static readonly string YLabelSortStyleRegString = "YLabelSortStyle";
        public static readonly string GeometryMainDialogInfoRegString = "GeometryMainDialogInfo";
        public static readonly string IsClockWiseArcRegString = "IsClockWiseArc";
        public static readonly string DefaultDistanceListMRegString = "DefaultDistanceListM";
        public static readonly string DefaultDistanceListIRegString = "DefaultDistanceListI";
        public static readonly string DefaultAngleListIRegString = "DefaultAngleList";
        public static readonly string LastInputNumberListLinearIRegString = "LastInputNumberListLinearI";
        public static readonly string LastInputNumberListLinearMRegString = "LastInputNumberListLinearM";
        public static readonly string LastInputNumberListRadialRegString = "LastInputNumberListRadial";
        /// <summary>
        /// Created once, in the static initializer, with the dialog's section name; every getter
        /// below reads IsImperial from this single instance.
        /// </summary>
        static AecColumnGridExRegistry s_registry = new AecColumnGridExRegistry("CustomColumnGridCreateDialog");

        public static AecColumnGridExRegistry DialogRegistry
        {
            get
            {
                return s_registry;
            }
        }

        public static ObjectId GetHardWireGridBubble(string styleName)
        {
            return AecColumnGridExUtilities.GetHardWireGridBubble(styleName);
        }

        /// <summary>
        /// Each imperial base in this file is 1/25 of its metric base (24/600, 18/450, 120/3000,
        /// 32/800, 40/1000, 360/9000, 172/4300). Trace: with a factor of 1 this returns 600 for
        /// metric, and with a factor of 2 it returns 48 for imperial.
        /// </summary>
        public static double GridLineExtend
        {
            get
            {
                double currentFactor = AecColumnGridExUtilities.GetCurrentFactor();
                if (DialogRegistry.IsImperial)
                {
                    return 24.0 * currentFactor; // 加了一个换算因子
                }
                else
                {
                    return 600.0 * currentFactor; // 加了一个换算因子
                }
            }
        }

        public static double GridEndExtension
        {
            get
            {
                double currentFactor = AecColumnGridExUtilities.GetCurrentFactor();
                if (DialogRegistry.IsImperial)
                {
                    return 18.0 * currentFactor; // 加了一个换算因子
                }
                else
                {
                    return 450.0 * currentFactor; // 加了一个换算因子
                }
            }
        }

        /// <summary>
        /// The metric branch applies the same factor as the imperial branch, so both scale alike.
        /// </summary>
        public static double DimDistanceToLineEdge
        {
            get
            {
                double currentFactor = AecColumnGridExUtilities.GetCurrentFactor();
                if (DialogRegistry.IsImperial)
                {
                    return 120.0 * currentFactor; // 加了一个换算因子
                }
                else
                {
                    return 3000.0 * currentFactor;
                }
            }
        }

        public static double DimDistanceToSecondDim
        {
            get
            {
                double currentFactor = AecColumnGridExUtilities.GetCurrentFactor();
                if (DialogRegistry.IsImperial)
                {
                    return 32.0 * currentFactor; // 加了一个换算因子
                }
                else
                {
                    return 800.0 * currentFactor; // 加了一个换算因子
                }
            }
        }

        /// <summary>
        /// 绘制时，增加缺省的线条长度
        /// </summary>
        public static double DefaultNewLineLength
        {
            get
            {
                double currentFactor = AecColumnGridExUtilities.GetCurrentFactor();
                if (DialogRegistry.IsImperial)
                {
                    return 40.0 * currentFactor; // 加了一个换算因子
                }
                else
                {
                    return 1000.0 * currentFactor; // 加了一个换算因子
                }
            }
        }

        /// <summary>
        /// This is read when a radial configuration is constructed, to set its initial depth.
        /// </summary>
        public static double IniIndepth
        {
            get
            {
                double currentFactor = AecColumnGridExUtilities.GetCurrentFactor();
                if (DialogRegistry.IsImperial)
                {
                    return 360.0 * currentFactor; // 加了一个换算因子
                }
                else
                {
                    return 9000.0 * currentFactor; // 加了一个换算因子
                }
            }
        }

        public static double BubbleExtention
        {
            get
            {
                double currentFactor = AecColumnGridExUtilities.GetCurrentFactor();
                if (DialogRegistry.IsImperial)
                {
                    return 172.0 * currentFactor; // 加了一个换算因子
                }
                else
                {
                    return 4300.0 * currentFactor; // 加了一个换算因子
                }
            }
        }

        /// <summary>
        /// These label-format defaults are constants: main labels come before sub labels, '.' is
        /// the separator, and both axes use the Std sorting style.
        /// </summary>
        public static bool IsMainBeforeSub
        {
            get
            {
                return true;
            }
        }

        public static char SplitChar
        {
            get
            {
                return '.';
            }
        }

        public static Aec.Structural.DatabaseServices.LabelSortingStyle XLabelSortStyle
        {
            get
            {
                return Aec.Structural.DatabaseServices.LabelSortingStyle.Std;
            }
        }

        public static Aec.Structural.DatabaseServices.LabelSortingStyle YLabelSortStyle
        {
            get
            {
                return Aec.Structural.DatabaseServices.LabelSortingStyle.Std;
            }
        }


        /// <summary>
        /// The name comes from the string resources, so it follows the localized resource value
        /// rather than a fixed literal.
        /// </summary>
        public static string LabelStyleName
        {
            get
            {
                return StringResource.GetString("AECID_STR_COLUMN_GRID_EX_BUBBLE_BLOCK_NAME");
            }
        }

        /// <summary>
        /// The metric and imperial distance lists and the angle list are returned as raw resource
        /// strings, and any parsing into numbers happens in their callers.
        /// </summary>
        internal static string DefaultDistanceListM
        {
            get { return StringResource.GetString("AECID_STR_COLUMN_GRID_EX_DEFAULT_DISTANCE_LIST_METRIC"); }
        }
        internal static string DefaultDistanceListI
        {
            get { return StringResource.GetString("AECID_STR_COLUMN_GRID_EX_DEFAULT_DISTANCE_LIST_IMPERIAL"); }
        }
        internal static string DefaultAngleList
        {
            get { return StringResource.GetString("AECID_STR_COLUMN_GRID_EX_DEFAULT_ANGLE_LIST"); }
        }
    }
}
