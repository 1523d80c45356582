/*
 * A modal dialog that edits three non-negative distances (bubble extension, grid extension and
 * grid end extension) held in an EditingData object. The caller sets Data and shows the form. Load
 * copies Data into the distance boxes, and only OK copies the boxes back, so Cancel or Escape
 * leaves Data unchanged. Because the setter stores the reference, OK writes into the caller's own
 * object. When built with enableEdit false, only the bubble extension stays editable, and the
 * Default button respects that lock.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using System.Resources;

using Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate;
using Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.UIElements;

namespace Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.UIElements
{
    public partial class GridAdvancedSetting : Form
    {
        /// <summary>
        /// Plain holder of the three distances; the dialog reads and writes its public fields
        /// directly.
        /// </summary>
        public class EditingData
        {
            public double m_bubbleExtension;
            public double m_gridExtension;
            public double m_gridEndExtension;
        }
        EditingData m_data = new EditingData();
        /// <summary>
        /// Must be assigned before the form loads, since Load reads it; after OK it holds the
        /// edited values.
        /// </summary>
        public EditingData Data
        {
            get { return m_data; }
            set { m_data = value; }
        }

        #region Set up
        /// <summary>
        /// With enableEdit false, the grid extension and grid end extension boxes and their labels
        /// are disabled. The flag is not stored: txGridEndExtension.Enabled carries it afterwards.
        /// </summary>
        public GridAdvancedSetting(bool enableEdit)
        {
            InitializeComponent();
            // Runs after InitializeComponent because it writes to the boxes that method creates.
            InitializeAecControls();
            // Overwrites the resource texts applied by InitializeComponent with strings from
            // StringResource.
            LoadLocalizedStrings();     // Localizaton of string constants

            System.Drawing.Icon iconDialog = AecColumnGridExUtilities.LoadDefaultIcon();
            if (iconDialog != null)
            {
                this.Icon = iconDialog;     // Updating the Icon which gets removed during localization
            }

            if (!enableEdit)
            {
                txGridEndExtension.Enabled = false;
                txGridExtension.Enabled = false;
                lbGridEndExtension.Enabled = false;
                lbGridExtension.Enabled = false;
            }
        }

        /// <summary>
        /// Sets each box's field name from StringResource and repeats the designer's NoNeg distance
        /// type for all three boxes.
        /// </summary>
        private void InitializeAecControls()
        {
            txBubbleExtension.FieldName = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_A_BUBBLE_EXTENSION_FIELDNAME");
            txGridExtension.FieldName = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_B_GRID_EXTENSION_FIELDNAME");
            txGridEndExtension.FieldName = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_C_GRID_END_SPACE_FIELDNAME");

            txBubbleExtension.DistanceType = DistanceType.NoNeg;
            txGridEndExtension.DistanceType = DistanceType.NoNeg;
            txGridExtension.DistanceType = DistanceType.NoNeg;
        }

        /// <summary>
        /// Called only from Load, so the boxes show Data as it is when the form is displayed, not
        /// when it was constructed.
        /// </summary>
        private void UpdateConfigureDataToUI()
        {
            txBubbleExtension.Value = Data.m_bubbleExtension;
            txGridExtension.Value = Data.m_gridExtension;
            txGridEndExtension.Value = Data.m_gridEndExtension;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // The copy happens before Close, so the caller sees the new values once the dialog
            // returns.
            UpdateConfigureUIToData();
            DialogResult = DialogResult.OK;
            Close();
        }

        private void UpdateConfigureUIToData()
        {
            Data.m_bubbleExtension = txBubbleExtension.Value;
            Data.m_gridExtension = txGridExtension.Value;
            Data.m_gridEndExtension = txGridEndExtension.Value;
        }

        #endregion

        #region Locale

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void LoadLocalizedStrings()
        {
            Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_ADVANCED_SETTINGS_TITLE");
            gpGridFormatting.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_GRID_FORMATTING");
            lbBubbleExtension.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_A_BUBBLE_EXTENSION");
            lbGridExtension.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_B_GRID_EXTENSION");
            lbGridEndExtension.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_C_GRID_END_SPACE");
            // If the resource object is not an Image, the as cast yields null and the preview
            // stays empty.
            picPreView.Image = StringResource.GetObject("column_gridex_advanced_setting") as Image;
            btnDefault.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_C_GRID_ADV_DEFAULT");
            btnOK.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_OK");
            btnCancel.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_CANCEL");
            btnHelp.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_HELP");
        }


        #endregion

        private void GridLineAdvancedSetting_Load(object sender, EventArgs e)
        {
            UpdateConfigureDataToUI();
        }

        private void btnDefault_Click(object sender, EventArgs e)
        {
            // Bubble extension always resets; the other two reset only when their boxes are
            // enabled, so locked fields keep the values the caller supplied. The Enabled state of
            // txGridEndExtension stands for the enableEdit flag. Only the boxes change; OK copies
            // them to Data.
            txBubbleExtension.Value=SystemDefaultGridLineSetting.BubbleExtention;
            if (txGridEndExtension.Enabled)
            {
                txGridExtension.Value=SystemDefaultGridLineSetting.GridLineExtend;
                txGridEndExtension.Value=SystemDefaultGridLineSetting.GridEndExtension;
            }
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            // Name is "GridLineAdvancedSetting", as set by InitializeComponent, not the class
            // name.
            AecColumnGridExUtilities.ShowHelpFile(this, Name);
        }

        /// <summary>
        /// KeyPreview is set, so the form sees keys before the focused control. Escape and Enter go
        /// through PerformClick, so the same handlers as the buttons run.
        /// </summary>
        private void GridLineAdvancedSetting_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F1)
            {
                AecColumnGridExUtilities.ShowHelpFile(this, Name);
            }
            else if (e.KeyCode == Keys.Escape)
            {
                btnCancel.PerformClick();
            }
            else if (e.KeyCode == Keys.Enter)
            {
                btnOK.PerformClick();
            }
        }

    }
}
