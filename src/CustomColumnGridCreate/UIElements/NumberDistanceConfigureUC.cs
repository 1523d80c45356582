/*
 * Holds the control's constructor, its editing state and the static fields that every instance
 * shares. The constructor builds the controls and adds the first two grid rows. It then marks the
 * control as distances, subscribes to list changes, loads the preset strings from the registry and
 * fills the preset box. The static fields hold the copy buffer and the preset value strings that
 * the registry, import and export code read and write.
 */
namespace Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.UIElements
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System.Drawing;
    using Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.ConfigureData;
    internal partial class NumberDistanceConfigureUC : UserControl, IWorkingModeSwitchable
    {
        /// <summary>
        /// Denotes the type of configure currently loaded (distances or angles)
        /// </summary>
        public enum TypeOfConfigure
        {
            Distances,
            Angle
        }
        /// <summary>
        /// The handle for number distance configure ui control
        /// </summary>
        /// <param name="index"></param>
        public NumberDistanceConfigureUC(int index)
        {
            // Appended to the registry names for the last distance input, so each index keeps its
            // own entry; angles share one entry.
            this.m_index = index;
            this.InitializeComponent();
            this.Dock = DockStyle.Fill;
            LoadLocalizedStrings();
            InitializeEmbedControls();
            this.InitializeFirstLine();
            this.ConfigureType = TypeOfConfigure.Distances;
            // The field initializer bypasses the Configure setter, so the handler is attached
            // here.
            this.Configure.Change += new NumberDistanceList.ConfigureChangeHandle(this.Configure_Change);
            // False loads only the shared preset strings. SetPreSetValues must follow, because the
            // ConfigureType setter filled the box before these strings were read.
            this.InitializeValuesFromRegistry(false, index);
            this.SetPreSetValues();
            AddToolTips();
        }



        /// <summary>
        /// the index of the configre view for differnetiate the different registry cache
        /// assume 0,1,2 
        /// </summary>
        private int m_index;
        /// <summary>
        /// Number Distance List Data
        /// </summary>
        private NumberDistanceList m_information = new NumberDistanceList();

        /// <summary>
        /// the Selected Right click Line
        /// </summary>
        private int m_currentRCLine = -1;

        /// <summary>
        /// the Column Header Text header (e.g.:Number,Distance)
        /// </summary>
        internal enum ColumnType
        {
            BarToSelectRow = -1,
            DistanceOrAngle = 0,
            Number = 1,
            MainSubLabel = 2,
            Labels = 3
        }
        /// <summary>
        /// Cell the embedded combo box writes back to; null when none is being edited.
        /// </summary>
        private DataGridViewCell m_currentSelectedCell;
        private AecDistanceEditBox m_presetValueEditBox;
        private AecAngleEditBox m_presetAngleEditBox;
        private int m_presetListSelectEditIndex = -1;
        private AecUiToolTip m_toolTipToShowPreSetValue = new AecUiToolTip();
        private WorkingMode m_mode;
        private SizeF scale = new SizeF(1f, 1f);



        #region empty/defualt number distance styles
        /// <summary>
        /// Paste and insert use it only when s_copiedDataType matches this control's type.
        /// </summary>
        internal static NumberDistanceList s_copiedNumberDistances = new NumberDistanceList();
        internal static TypeOfConfigure s_copiedDataType = TypeOfConfigure.Distances;
        #endregion

        #region user defined number distance styles
        /// <summary>
        /// Comma-separated invariant-culture numbers, divided by the current factor when saved and
        /// multiplied back when shown.
        /// </summary>
        internal static string s_defaultDistanceListM = "";
        internal static string s_defaultDistanceListI = "";
        internal static string s_defaultAngleList = "";
        #endregion

        #region xml element names of the preset file
        private static string s_xmlRoot = "root";
        private static string s_xmlVersion = "Version";
        private static string s_xmlBaysize = "Bay_Size";
        private static string s_xmlUnitImperial = "Unit_Imperial";
        private static string s_xmlUnitMetric = "Unit_Metric";
        private static string s_xmlAngle = "Angles";
        private static string s_xmlValue = "Value";
        #endregion
    }
}
