/*
 * Shows a dialog for editing the starting label and label order of a grid in one direction, X or
 * Y, chosen by the constructor flag. The constructor fills the radio buttons, prefix box, number
 * box and sequence combo from the custom settings for that direction. ValidateControls enables the
 * combo only when the number text contains a letter, and it runs again whenever that text changes
 * or is validated. On OK, the number box's filtered value is parsed into a LabelInfo and given the
 * prefix text. That label is written, with the chosen sort kind and, when letters are present, the
 * chosen sort style, into both settings objects the caller passed in.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Aec.Structural.DatabaseServices;

namespace Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.UIElements
{
    using LabelSortingStyle = Autodesk.Aec.Structural.DatabaseServices.LabelSortingStyle;

    public class CustomLabelSettingForm : Form
    {
        /// <summary>
        /// Direction fixed at construction: true edits X labels, false edits Y labels.
        /// </summary>
        private readonly bool m_xdir;
        private IContainer components = null;
        private Button btnOK;
        private Button btnCancel;
        private RadioButton rbUnClockWise;
        private RadioButton rbClockWise;
        private Label lbPrefix;
        private Label lbNumber;
        private AecLabelPrefixEditBox txPrefix;
        private AecLabelEditBox txNumber;
        private Label lbSeq;
        private ComboBox cbSeq;
        private Button btnHelp;
        /// <summary>
        /// Both settings objects are replaced by the constructor's arguments, and OK writes each
        /// change to both, so the caller's objects carry the result.
        /// </summary>
        private readonly CustomConfigure m_setting = new CustomConfigure();
        private readonly CustomConfigure m_customSetting = new CustomConfigure();

        public CustomLabelSettingForm(bool Xdirection, CustomConfigure configure, CustomConfigure customSettings)
        {
            InitializeComponent();

            m_setting = configure;
            m_customSetting = customSettings;
            // Must follow InitializeComponent, because txNumber is created there, and the
            // settings above, which txNumber checks the label against.
            InitializeAecControls();

            // Runs after InitializeComponent so these localized texts replace texts applied from
            // the form's resources; the radio button texts are set below according to direction.
            LoadLocalizedStrings();

            // When no default icon is loaded, the form keeps the icon it received from its
            // resources.
            Icon existing = AecColumnGridExUtilities.LoadDefaultIcon();

            if (existing != null) this.Icon = existing;

            this.m_xdir = Xdirection;

            if (Xdirection)
            {
                rbClockWise.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_LABEL_LEFT_RIGHT");
                rbUnClockWise.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_LABEL_RIGHT_LEFT");
                // A Positive sort kind checks the first radio button (left to right); any other
                // kind checks the second (right to left).
                if (this.m_customSetting.XLabelSortKind == SortStyle.Positive)
                {
                    rbClockWise.Checked = true;
                }
                else
                {
                    rbUnClockWise.Checked = true;
                }

                this.txPrefix.Text = customSettings.StartLabelX.PrefixString;
                // Setting Text raises TextChanged, which is already wired, so the combo's enabled
                // state updates here and again at the final ValidateControls call.
                this.txNumber.Text = customSettings.StartLabelX.LabelStringForSorting;

                // Combo index 0 stands for Std and index 1 for every other style; on OK, index 1
                // is stored as NoNumAtStart.
                if (this.m_customSetting.XLabelSortStyle == LabelSortingStyle.Std)
                {
                    this.cbSeq.SelectedIndex = 0;
                }
                else
                {
                    this.cbSeq.SelectedIndex = 1;
                }
            }
            else
            {
                rbClockWise.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_LABEL_BOTTOM_TOP");
                rbUnClockWise.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_LABEL_TOP_BOTTOM");
                if (m_customSetting.YLabelSortKind == SortStyle.Positive)
                {
                    rbClockWise.Checked = true;
                }
                else
                {
                    rbUnClockWise.Checked = true;
                }

                this.txPrefix.Text = customSettings.StartLabelY.PrefixString;
                this.txNumber.Text = customSettings.StartLabelY.LabelStringForSorting;

                if (m_customSetting.YLabelSortStyle == LabelSortingStyle.Std)
                {
                    this.cbSeq.SelectedIndex = 0;
                }
                else
                {
                    this.cbSeq.SelectedIndex = 1;
                }
            }

            ValidateControls();
        }

        /// <summary>
        /// Gives the number box its field name for alerts and the configure object it validates and
        /// filters against, replacing the null Setting left by InitializeComponent.
        /// </summary>
        void InitializeAecControls()
        {
            this.txNumber.FieldName = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_NUMBERING_FIELD");
            this.txNumber.Setting = m_setting;
        }

        public CustomConfigure Setting
        {
            get { return m_setting; }
        }

        /// <summary>
        /// Uses txNumber.Value, which is the text filtered to letters, digits and the split
        /// character, rather than the raw Text.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            string value = this.txNumber.Value;
            StandardLabelInfoCollection labelCollection;

            if (m_xdir)
            {
                // The collection is built with the sort style held before this click; the style
                // picked in the combo is stored only after parsing.
                labelCollection = new StandardLabelInfoCollection(
                    Setting.IsMainBeforeSub,
                    StandardLabelInfoCollection.ToCharArray(Setting.SkipCharacters),
                    Setting.SplitChar, Setting.XLabelSortStyle);

                if (rbClockWise.Checked)
                {
                    Setting.XLabelSortKind = SortStyle.Positive;
                    this.m_customSetting.XLabelSortKind = SortStyle.Positive;
                }
                else
                {
                    Setting.XLabelSortKind = SortStyle.Negitive;
                    this.m_customSetting.XLabelSortKind = SortStyle.Negitive;
                }

                // The parsed label takes the prefix box's Text as its prefix and is stored as the
                // X start label in both settings objects.
                LabelInfo info = labelCollection.Parse(value);
                info.PrefixString = this.txPrefix.Text;
                Setting.StartLabelX = info;
                this.m_customSetting.StartLabelX = info;

                // The sort style changes only when the number contains a letter; an all-digit
                // number keeps the previous style, matching the combo being disabled in that case.
                if (HasChar(this.txNumber.Text))
                {
                    if (this.cbSeq.SelectedIndex == 0)
                    {
                        Setting.XLabelSortStyle = LabelSortingStyle.Std;
                        this.m_customSetting.XLabelSortStyle = LabelSortingStyle.Std;
                    }
                    else
                    {
                        Setting.XLabelSortStyle = LabelSortingStyle.NoNumAtStart;
                        this.m_customSetting.XLabelSortStyle = LabelSortingStyle.NoNumAtStart;
                    }
                }
            }
            else
            {
                // Mirrors the X branch, using the Y start label, Y sort kind and Y sort style.
                labelCollection = new StandardLabelInfoCollection(
                    Setting.IsMainBeforeSub,
                    StandardLabelInfoCollection.ToCharArray(Setting.SkipCharacters),
                    Setting.SplitChar, Setting.YLabelSortStyle);

                if (rbClockWise.Checked)
                {
                    Setting.YLabelSortKind = SortStyle.Positive;
                    this.m_customSetting.YLabelSortKind = SortStyle.Positive;
                }
                else
                {
                    Setting.YLabelSortKind = SortStyle.Negitive;
                    this.m_customSetting.YLabelSortKind = SortStyle.Negitive;
                }

                LabelInfo info = labelCollection.Parse(value);
                info.PrefixString = this.txPrefix.Text;
                Setting.StartLabelY = info;
                this.m_customSetting.StartLabelY = info;

                if (HasChar(this.txNumber.Text))
                {
                    if (this.cbSeq.SelectedIndex == 0)
                    {
                        Setting.YLabelSortStyle = LabelSortingStyle.Std;
                        this.m_customSetting.YLabelSortStyle = LabelSortingStyle.Std;
                    }
                    else
                    {
                        Setting.YLabelSortStyle = LabelSortingStyle.NoNumAtStart;
                        this.m_customSetting.YLabelSortStyle = LabelSortingStyle.NoNumAtStart;
                    }
                }
            }
            // Setting DialogResult closes the form when it is shown modally, reporting OK to the
            // caller.
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// KeyPreview is on, so the form sees keys before its controls: F1 opens help for this
        /// form's Name, and Enter clicks OK.
        /// </summary>
        private void CustomLabelSettingForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F1)
            {
                AecColumnGridExUtilities.ShowHelpFile(this, this.Name);
            }
            else if (e.KeyCode == Keys.Enter)
            {
                btnOK.PerformClick();
            }
        }
        /// <summary>
        /// Enables the sequence combo only when the number text contains at least one letter, as
        /// HasChar defines it.
        /// </summary>
        private void ValidateControls()
        {
            bool hasChar = HasChar(this.txNumber.Text);
            if (hasChar)
            {
                this.cbSeq.Enabled = true;
            }
            else
            {
                this.cbSeq.Enabled = false;
            }

        }

        /// <summary>
        /// Runs on both Validated and TextChanged, so the combo state follows every edit as well as
        /// focus loss.
        /// </summary>
        private void txNumber_Validated(object sender, EventArgs e)
        {
            ValidateControls();
        }

        /// <summary>
        /// Returns true at the first character that is not a digit and whose code lies from 'A' to
        /// 'z'. For example, "12" gives false, "1A" gives true, "-5" gives false, and empty text
        /// gives false.
        /// </summary>
        private static bool HasChar(string text)
        {
            bool ret = false;
            foreach (char c in text)
            {
                if (c < '0' || c > '9')
                {
                    if (c >= 'A' && c <= 'z')
                    {
                        ret = true;
                        break;
                    }
                }
            }
            return ret;
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            AecColumnGridExUtilities.ShowHelpFile(this, this.Name);
        }

        private void txNumber_TextChanged(object sender, EventArgs e)
        {
            ValidateControls();
        }

        /// <summary>
        /// Disposes the designer's component container only when disposing is true, then lets the
        /// base form release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls, applies layout and texts from the form's resources, wires the
        /// click, key and text events, and makes OK and Cancel the accept and cancel buttons. It
        /// leaves txNumber.Setting null until InitializeAecControls assigns it.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CustomLabelSettingForm));
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.rbUnClockWise = new RadioButton();
            this.rbClockWise = new RadioButton();
            this.lbPrefix = new Label();
            this.lbNumber = new Label();
            this.lbSeq = new Label();
            this.cbSeq = new ComboBox();
            this.btnHelp = new Button();
            this.txNumber = new AecLabelEditBox();
            this.txPrefix = new AecLabelPrefixEditBox();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // rbUnClockWise
            // 
            resources.ApplyResources(this.rbUnClockWise, "rbUnClockWise");
            this.rbUnClockWise.Name = "rbUnClockWise";
            this.rbUnClockWise.TabStop = true;
            this.rbUnClockWise.UseVisualStyleBackColor = true;
            // 
            // rbClockWise
            // 
            resources.ApplyResources(this.rbClockWise, "rbClockWise");
            this.rbClockWise.Name = "rbClockWise";
            this.rbClockWise.TabStop = true;
            this.rbClockWise.UseVisualStyleBackColor = true;
            // 
            // lbPrefix
            // 
            resources.ApplyResources(this.lbPrefix, "lbPrefix");
            this.lbPrefix.Name = "lbPrefix";
            // 
            // lbNumber
            // 
            resources.ApplyResources(this.lbNumber, "lbNumber");
            this.lbNumber.Name = "lbNumber";
            // 
            // lbSeq
            // 
            resources.ApplyResources(this.lbSeq, "lbSeq");
            this.lbSeq.Name = "lbSeq";
            // 
            // cbSeq
            // 
            this.cbSeq.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbSeq.FormattingEnabled = true;
            this.cbSeq.Items.AddRange(new object[] {
                resources.GetString("cbSeq.Items"),
                resources.GetString("cbSeq.Items1")});
            resources.ApplyResources(this.cbSeq, "cbSeq");
            this.cbSeq.Name = "cbSeq";
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new EventHandler(this.btnHelp_Click);
            // 
            // txNumber
            // 
            this.txNumber.FieldName = "";
            this.txNumber.HandleEscape = false;
            resources.ApplyResources(this.txNumber, "txNumber");
            this.txNumber.Name = "txNumber";
            this.txNumber.Setting = null;
            this.txNumber.TextChanged += new EventHandler(this.txNumber_TextChanged);
            this.txNumber.Validated += new EventHandler(this.txNumber_Validated);
            // 
            // txPrefix
            // 
            this.txPrefix.FieldName = "";
            this.txPrefix.HandleEscape = false;
            resources.ApplyResources(this.txPrefix, "txPrefix");
            this.txPrefix.Name = "txPrefix";
            // 
            // CustomLabelSettingForm
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.cbSeq);
            this.Controls.Add(this.lbSeq);
            this.Controls.Add(this.txNumber);
            this.Controls.Add(this.txPrefix);
            this.Controls.Add(this.lbNumber);
            this.Controls.Add(this.lbPrefix);
            this.Controls.Add(this.rbClockWise);
            this.Controls.Add(this.rbUnClockWise);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CustomLabelSettingForm";
            this.ShowInTaskbar = false;
            this.KeyDown += new KeyEventHandler(this.CustomLabelSettingForm_KeyDown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Replaces the button texts, label texts and title with localized strings; the radio
        /// button texts depend on direction and are set in the constructor.
        /// </summary>
        private void LoadLocalizedStrings()
        {
            //localized strings
            this.btnCancel.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_CANCEL");
            this.btnOK.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_OK");
            this.btnHelp.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_HELP");
            this.lbPrefix.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_PREFIX");
            this.lbNumber.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_NUMBERING");
            this.lbSeq.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_SECQUENCE"); 
    
            this.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_CUSTOM_LABEL_SETTING");
        }
    }
}
