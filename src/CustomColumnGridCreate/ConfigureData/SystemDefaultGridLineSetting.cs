/*
 * Supplies default grid dimensions, labelling defaults and the registry key names used by the
 * custom column grid dialog. Each dimension default has two values, chosen on every read from the
 * shared registry's imperial flag, and the grid configuration multiplies them by the current unit
 * factor before use. The string fields are only names of stored values; the values themselves are
 * kept through the shared registry object.
 */
using System;


using System.Text;

using Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.Utilities;



namespace Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.ConfigureData

{
    /// <summary>
    /// Static holder with no per-instance state.
    /// </summary>
    public class SystemDefaultGridLineSetting
    {

        /// <summary>
        /// Created once, when the class is first used, for the dialog's registry section, and
        /// shared by every caller through DialogRegistry.
        /// </summary>
        static AecColumnGridExRegistry s_registry =

    new AecColumnGridExRegistry("CustomColumnGridCreateDialog");



        public static AecColumnGridExRegistry DialogRegistry

        {

            get

            {

                return s_registry;

            }

        }



        public static readonly String LabelExtensionIRegString = "LabelExtensionI";

        public static readonly String GridLineExtensionIRegString = "GridExtensionI";

        public static readonly String GridEndExtensionIRegString = "GridEndExtensionI";

        public static readonly String LabelExtensionMRegString = "LabelExtensionM";

        public static readonly String GridLineExtensionMRegString = "GridExtensionM";

        public static readonly String GridEndExtensionMRegString = "GridEndExtensionM";

        /// <summary>
        /// Read on each access, so a change of IsImperial takes effect at once. The grid
        /// configuration divides this value by 3 for the origin marker's length.
        /// </summary>
        public static double GridLineExtend
        {
            get
            {
                if (DialogRegistry.IsImperial)
                {
                    return 24;
                }
                else
                    return 600;
            }
        }

        /// <summary>
        /// Same pair of values as GridLineExtend, kept as a separate property.
        /// </summary>
        public static double GridEndExtension
        {
            get
            {
                if (DialogRegistry.IsImperial)
                {
                    return 24;
                }
                else
                    return 600;
            }
        }

        public static double DimDistanceToLineEdge
        {
            get
            {
                if (DialogRegistry.IsImperial)
                {
                    return 120;
                }
                else
                    return 3000;
            }
        }

        /// <summary>
        /// The cast makes the division floating point: 2.0 / 3 * 48 gives 32, whereas integer 2 / 3
        /// would give 0 and so a result of 0.
        /// </summary>
        public static double DimDistanceToSecondDim
        {
            get
            {
                if (DialogRegistry.IsImperial)
                {
                    return (double)2 / 3 * 48;
                }
                else
                    return 800;
            }
        }

        /// <summary>
        /// Default length of a newly generated line before alignment. generateBasicLines multiplies
        /// it by the unit factor and subtracts the end extension.
        /// </summary>
        public static double DefaultNewLineLength
        {
            get
            {
                if (DialogRegistry.IsImperial)
                {
                    return 40;
                }
                else

                    return 1000;
            }
        }

        public static double IniIndepth
        {
            get
            {
                if (DialogRegistry.IsImperial)
                {
                    return 360;
                }
                else
                    return 9000;
            }
        }

        public static double BubbleExtention
        {
            get
            {
                if (DialogRegistry.IsImperial)
                {
                    return 172;
                }
                else
                    return 4300;
            }
        }

        /// <summary>
        /// Fixed labelling defaults that ignore the registry and the unit system.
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

        public static LabelSortingStyle XLabelSortStyle
        {
            get
            {
                return LabelSortingStyle.A1B1;
            }
        }

        public static LabelSortingStyle YLabelSortStyle
        {
            get
            {
                return LabelSortingStyle.A1B1;
            }
        }

        /// <summary>
        /// Looked up from the string resources on every read rather than cached.
        /// </summary>
        public static String LabelStyleName
        {
            get
            {
                return StringResource.GetString("AECID_STR_COLUMN_GRID_EX_BUBBLE_BLOCK_NAME");
            }
        }

        public static readonly String XLabelSortKindRegString = "XLabelSortKind";

        public static readonly String YLabelSortKindRegString = "YLabelSortKind";

        public static readonly String XLabelPrefixRegString = "XLabelPrefix";

        public static readonly String YLabelPrefixRegString = "YLabelPrefix";

        public static readonly String XLabelStartStringRegString = "XLabelStartString";

        public static readonly String YLabelStartStringRegString = "YLabelStartString";

        public static readonly String XLabelSortKindCustomRegString = "XLabelSortKindCustom";

        public static readonly String YLabelSortKindCustomRegString = "YLabelSortKindCustom";

        public static readonly String XLabelPrefixCustomRegString =

            "XLabelPrefixCustom";

        public static readonly String YLabelPrefixCustomRegString =

            "YLabelPrefixCustom";

        public static readonly String XLabelStartStringCustomRegString =

            "XLabelStartStringCustom";

        public static readonly String YLabelStartStringCustomRegString =

            "YLabelStartStringCustom";

        public static readonly String XLabelSortStyleCustomRegString =

            "XLabelSortStyleCustom";

        public static readonly String YLabelSortStyleCustomRegString =

            "YLabelSortStyleCustom";

        public static readonly String LabelStyleNameRegString = "LabelStyleName";

        public static readonly String InnerRadiusMRegString = "InnerRadiusM";

        public static readonly String InnerRadiusIRegString = "InnerRadiusI";

        public static readonly String ShowLabelsRegString = "ShowLabels";

        /// <summary>
        /// These fields hold the AddLabelOn key names, which match the CustomSetting flag names
        /// rather than the field names.
        /// </summary>
        public static readonly String ShowLabelOnTopRegString = "AddLabelOnTop";

        public static readonly String ShowLabelOnLeftRegString = "AddLabelOnLeft";

        public static readonly String ShowLabelOnRightRegString = "AddLabelOnRight";

        public static readonly String ShowLabelOnBottomRegString = "AddLabelOnBottom";



        public static readonly String SkipCharactersRegString = "SkipCharacters";

        public static readonly String IsMainBeforeSubRegString = "IsMainBeforeSub";

        public static readonly String SplitCharRegString = "SplitChar";

        public static readonly String XLabelSortStyleRegString = "XLabelSortStyle";

        public static readonly String YLabelSortStyleRegString = "YLabelSortStyle";

        public static readonly String GeometryMainDialogInfoRegString = "GeometryMainDialogInfo";



        public static readonly String IsClockWiseArcRegString = "IsClockWiseArc";

        public static readonly String DefaultDistanceListMRegString =

            "DefaultDistanceListM";

        public static readonly String DefaultDistanceListIRegString =

            "DefaultDistanceListI";

        public static readonly String DefaultAngleListIRegString =

            "DefaultAngleListI";



        /// <summary>
        /// Default spacing lists come from string resources, one for each unit system.
        /// </summary>
        internal static string DefaultDistanceListM

        {

            get

            {

                return StringResource.GetString("AECID_STR_COLUMN_GRID_EX_DEFAULT_DISTANCE_LIST_METRIC");

            }

        }



        internal static string DefaultDistanceListI

        {

            get

            {

                return StringResource.GetString("AECID_STR_COLUMN_GRID_EX_DEFAULT_DISTANCE_LIST_IMPERIAL");

            }

        }



        internal static string DefaultAngleList

        {

            get

            {

                return StringResource.GetString("AECID_STR_COLUMN_GRID_EX_DEFAULT_ANGLE_LIST");

            }

        }



    }

}
