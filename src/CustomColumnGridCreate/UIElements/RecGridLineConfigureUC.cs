/*
 * Hosts a distance-editing child control inside a rectangular grid-line panel and keeps a
 * RectGridLineConfigureInfo for it. The parameterized constructor builds the designer layout and
 * then creates the child from the configure type. It assigns the child's Configure to
 * NumberDistances and has the child load its initial values. Clearing, whether by button or by
 * Alt+E, and saving values back are both delegated to that child.
 */
using System;
using System.Text;
using System.Windows.Forms;


namespace Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.UIElements
{
    partial class RecGridLineConfigureUC : UserControl
    {
        private Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.ConfigureData.RectGridLineConfigureInfo m_configure = new Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.ConfigureData.RectGridLineConfigureInfo();

        /// <summary>
        /// Skips InitializeComponent, so the designer controls and the child control stay null;
        /// only the other constructor builds a usable UI.
        /// </summary>
        public RecGridLineConfigureUC()
        {
        }
        /// <summary>
        /// Order matters: InitializeComponent must run before LoadLocalizedStrings and the Panel1
        /// add, because both touch controls it creates.
        /// </summary>
        public RecGridLineConfigureUC(Control parent, Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.ConfigureData.RectGridLineConfigureInfo configure)
        {
            InitializeComponent();
            this.Parent = parent;
            Configure = configure;
            LoadLocalizedStrings();
            m_configuc = new NumberDistanceConfigureUC((int)configure.ConfigureType);
            m_configuc.ConfigureType = NumberDistanceConfigureUC.TypeOfConfigure.Distances;
            splitContainer1.Panel1.Controls.Add(m_configuc);
            m_configuc.Dock = DockStyle.Fill;
            // This needs m_configuc to exist already, so the assignment comes after the child is
            // created.
            Configure.NumberDistances = m_configuc.Configure;
            Configure.NumberDistances = m_configuc.Configure;
            InitializeValuesFromRegistry();
            AddToolTips();
        }

        public Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.ConfigureData.RectGridLineConfigureInfo Configure
        {
            get
            {
                return this.m_configure;
            }
            internal set
            {
                m_configure = value;
            }
        }

        public NumberDistanceConfigureUC NumberDistanceConfigUC
        {
            get
            {
                return m_configuc;
            }
        }

        private void AddToolTips()
        {
            Autodesk.Aec.UtilityExtension.CustomColumnGridCreate.UIElements.AecUiToolTip toolTip = new Autodesk.Aec.UtilityExtension.CustomColumnGridCreate.UIElements.AecUiToolTip();
            toolTip.SetToolTip(this.btnClear, StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_TOOLTIP_CLEAR"));
        }

        internal void InitializeValuesFromRegistry()
        {
            NumberDistanceConfigUC.InitializeValuesFromRegistry(false, 0);
        }

        internal void UpdateValuesToRegistry()
        {
            NumberDistanceConfigUC.UpdateValuesToRegistry();
        }

        public delegate void RectConfigureAttachHandle();
        public event RectConfigureAttachHandle OnAttach;

        /// <summary>
        /// Controls[0] of Panel1 is the NumberDistanceConfigureUC added in the constructor.
        /// Clearing is skipped when its list is already empty.
        /// </summary>
        private void OnClear(object sender, EventArgs e)
        {
            NumberDistanceConfigureUC configUC = this.splitContainer1.Panel1.Controls[0] as NumberDistanceConfigureUC;
            if (configUC.Configure.Count == 0)
            {
                return;
            }
            if (configUC != null)
            {
                configUC.Clear();
            }
        }

        /// <summary>
        /// Raises OnAttach only when at least one handler is subscribed.
        /// </summary>
        private void OnSelectGrid(object sender, EventArgs e)
        {
            if (OnAttach != null)
            {
                OnAttach();
            }
        }

        /// <summary>
        /// Alt+E acts as a shortcut for the reset button, but only while that button is enabled.
        /// PerformClick routes it through OnClear.
        /// </summary>
        public void RecGridLineConfigureUC_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Alt && e.KeyCode == Keys.E && btnClear.Enabled)
            {
                btnClear.PerformClick();
            }
        }

        private void RecGridLineConfigureUC_Load(object sender, EventArgs e)
        {
        }

        private void RecGridLineConfigureUC_Resize(object sender, EventArgs e)
        {
        }
    }
}
