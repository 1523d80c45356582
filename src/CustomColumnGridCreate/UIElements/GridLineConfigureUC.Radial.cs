/*
 * A WinForms panel edits the settings of a radial column grid: the inner radius in an AEC distance
 * box, the direction in two radio buttons, and the number/distance list in an embedded
 * NumberDistanceConfigureUC. The constructor builds the controls and links the given
 * GridConfigureInfoRadial to the embedded editor. It then loads the direction and radius from the
 * dialog registry into both the controls and that configuration. UpdateFromConfigInfo copies an
 * existing grid's values into the controls, UpdateValuesToRegistry saves them back, and Mode
 * enables or disables controls for general, edit and disabled-edit work.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate;
using Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.UIElements;
using Autodesk.Aec.DatabaseServices;

namespace Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.UIElements
{
    /// <summary>
    /// Configuration part for radial grid, configure start radius, clockwise or counter clockwise, and the total angle.
    /// </summary>
    internal class GridLineConfigureUCRadial : GridLineConfigureUC, IWorkingModeSwitchable
    {
        private System.ComponentModel.IContainer components = null;
        internal System.Windows.Forms.Label lbOverallAngle;
        internal System.Windows.Forms.Button btnClear;
        internal AecDistanceEditBox txIndepth;
        internal System.Windows.Forms.RadioButton rbNClockWise;
        internal System.Windows.Forms.RadioButton rbClockWise;
        private System.Windows.Forms.Label lbInnerRadius;
        internal System.Windows.Forms.Label lbOverallIndepth;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        internal System.Windows.Forms.Button btnSetFrom;
        private System.Windows.Forms.Panel pnInnerRadius;
        private System.Windows.Forms.Panel pnButtons;

        /// <summary>
        /// Clear radial grid configuration
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClear_Click(Object sender, EventArgs e)
        {
            // Raises the base Clear event; if nothing subscribes, the press has no effect.
            OnClear();
        }

        /// <summary>
        /// Put current selection in drawview as grid configuration
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSetFrom_Click(Object sender, EventArgs e)
        {
            OnSetFrom();
        }

        /// <summary>
        /// Replaced by the constructor's argument through the Configure setter.
        /// </summary>
        GridConfigureInfoRadial m_configure = new GridConfigureInfoRadial();
        /// <summary>
        /// Grid line index passed to the embedded number/distance editor, both when it is created
        /// and when it loads its registry values.
        /// </summary>
        int m_index;

        /// <summary>
        /// Construction
        /// </summary>
        /// <param name="configure"></param>
        /// <param name="index"></param>
        public GridLineConfigureUCRadial(GridConfigureInfoRadial configure, int index)
        {
            m_index = index;

            // The controls must exist before the localized texts and AEC settings below are
            // applied to them.
            InitializeComponent();
            LoadLocalizedStrings();
            InitializeAecControls();

            // The embedded editor must be created before Configure is assigned, because the setter
            // writes to it; child index 0 puts it at the front of the z-order.
            NumberDistanceConfigUC = new NumberDistanceConfigureUC(m_index);
            this.Controls.Add(NumberDistanceConfigUC);
            this.Controls.SetChildIndex(NumberDistanceConfigUC, 0);

            // Configure is set before the registry load so that the loaded direction and radius go
            // into the caller's configuration, not the default instance.
            Configure = configure;
            // Points the configuration's NumberDistances at whatever the embedded editor now
            // exposes as its Configure.
            Configure.NumberDistances = NumberDistanceConfigUC.Configure;
            InitializeValuesFromRegistry(false);

            AddTooltips();

        }

        public GridConfigureInfoRadial Configure
        {
            get
            {
                return m_configure;
            }
            // A different object is stored and its NumberDistances handed to the embedded editor;
            // assigning the current object does nothing. The value must not be null, since its
            // NumberDistances is read.
            internal set
            {
                if (m_configure != value)
                {
                    m_configure = value;
                    m_configure.NumberDistances = value.NumberDistances;
                    this.NumberDistanceConfigUC.Configure = value.NumberDistances;
                }
            }
        }

        /// <summary>
        /// Initialize controls value from Registry
        /// </summary>
        /// <param name="updateGridLineValues"></param>
        internal void InitializeValuesFromRegistry(bool updateGridLineValues)
        {
            // The embedded editor loads its own registry values first, with the same update flag
            // and this panel's index.
            NumberDistanceConfigUC.InitializeValuesFromRegistry(updateGridLineValues, m_index);

            AecColumnGridExRegistry dialogRegistry = SystemDefaultGridLineSetting.DialogRegistry;
            // False is the default passed for the direction; checking one radio button clears the
            // other because both sit in the same table panel.
            m_configure.ClockWise = dialogRegistry.GetBool(SystemDefaultGridLineSetting.IsClockWiseArcRegString, false);
            if (m_configure.ClockWise)
            {
                rbClockWise.Checked = true;
            }
            else
            {
                rbNClockWise.Checked = true;
            }


            double value = 0.0;
            // Imperial and metric drawings keep separate inner-radius keys, and both fall back to
            // SystemDefaultGridLineSetting.IniIndepth.
            if (SystemDefaultGridLineSetting.DialogRegistry.IsImperial)
                value = dialogRegistry.GetUnitDependentDouble(SystemDefaultGridLineSetting.InnerRadiusIRegString, SystemDefaultGridLineSetting.IniIndepth, false);
            else
                value = dialogRegistry.GetUnitDependentDouble(SystemDefaultGridLineSetting.InnerRadiusMRegString, SystemDefaultGridLineSetting.IniIndepth, false);

            txIndepth.Value = value;
            // The configuration takes the value read back from the box rather than the raw
            // registry number, so both hold the same radius.
            m_configure.IniIndepth = txIndepth.Value;
        }

        /// <summary>
        /// Write RadiaL config values to Registry
        /// </summary>
        internal void UpdateValuesToRegistry()
        {
            NumberDistanceConfigUC.UpdateValuesToRegistry();

            AecColumnGridExRegistry dialogRegistry = SystemDefaultGridLineSetting.DialogRegistry;
            // The direction is saved from the configuration object, while the radius below is
            // taken from the edit box.
            dialogRegistry.Write(SystemDefaultGridLineSetting.IsClockWiseArcRegString, m_configure.ClockWise);

            double value = txIndepth.Value;

            // The key is chosen by the same imperial test as on load, so a radius saved under one
            // unit system is read back only under that system.
            if (SystemDefaultGridLineSetting.DialogRegistry.IsImperial)
                dialogRegistry.WriteUnitDependentDouble(SystemDefaultGridLineSetting.InnerRadiusIRegString, value, false);
            else
                dialogRegistry.WriteUnitDependentDouble(SystemDefaultGridLineSetting.InnerRadiusMRegString, value, false);
        }

        /// <summary>
        /// Initialize AEC ui controls
        /// </summary>
        private void InitializeAecControls()
        {
            txIndepth.FieldName = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_INNER_RADIUS_FIELD");
            // This runs after InitializeComponent, so it replaces the designer's NoNeg setting.
            txIndepth.DistanceType = DistanceType.NoNegNoZero;
        }

        /// <summary>
        /// Get mini height offset for layout
        /// </summary>
        /// <returns>mini height to accommodate both column and bearing grid lines</returns>
        public int GetMinHeightOffset()
        {
            return NumberDistanceConfigUC.GetMiniHeightOffset();
        }

        /// <summary>
        /// Add tooltip to buttons
        /// </summary>
        private void AddTooltips()
        {
            AecUiToolTip toolTips = new AecUiToolTip();

            // Buttons
            toolTips.SetToolTip(this.btnClear, StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_TOOLTIP_CLEAR"));
            toolTips.SetToolTip(this.btnSetFrom, StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_TOOLTIP_SETFROM"));

        }

        /// <summary>
        /// Update from column grid information
        /// </summary>
        /// <param name="config">column grid config information</param>
        internal override void UpdateFromConfigInfo(GridConfigureInfo config)
        {
            // Only radial configurations are applied; any other type, or null, leaves the controls
            // untouched.
            GridConfigureInfoRadial curConfigureRadial = config as GridConfigureInfoRadial;
            if (curConfigureRadial != null)
            {
                NumberDistanceConfigUC.UpdateFromNumberDistanceList(config.NumberDistances);

                // In EditDisabled mode a negative IniIndepth, for example -1, puts the localized
                // VARIES text in the box. In any other mode, or for a radius of zero or more, the
                // number itself goes to Value.
                if (Mode == WorkingMode.EditDisabled && curConfigureRadial.IniIndepth < 0)
                {
                    this.txIndepth.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_VARIES");
                }
                else
                {
                    txIndepth.Value = curConfigureRadial.IniIndepth;
                }

                if (curConfigureRadial.ClockWise)
                {
                    rbClockWise.Checked = true;
                }
                else
                {
                    rbNClockWise.Checked = true;
                }
            }
        }

        private WorkingMode m_mode;

        public WorkingMode Mode
        {
            set
            {
                // Assigning the current mode returns early, so the controls are not reset.
                if (value == m_mode)
                    return;

                m_mode = value;
                // The embedded editor switches mode first, then this panel's own controls.
                NumberDistanceConfigUC.Mode = value;

                switch (m_mode)
                {
                    case WorkingMode.General:
                        // Only direct children are enabled here. Controls inside the table panel
                        // keep their own Enabled values, and btnSetFrom, nested in pnButtons, is
                        // set explicitly.
                        foreach (Control child in this.Controls)
                        {
                            child.Enabled = true;
                        }
                        btnSetFrom.Enabled = true;
                        break;
                    case WorkingMode.Edit:
                        foreach (Control child in this.Controls)
                        {
                            child.Enabled = true;
                        }
                        btnSetFrom.Enabled = false;
                        break;
                    case WorkingMode.EditDisabled:
                        // The radius box shows the VARIES text whatever the current configuration
                        // holds.
                        this.txIndepth.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_VARIES");
                        // btnClear sits in a panel of the table panel, so both stay enabled for it.
                        foreach (Control child in this.Controls.Cast<Control>().Concat(this.tableLayoutPanel1.Controls.Cast<Control>()))
                        {
                            if (!child.Contains(btnClear))
                            {
                                child.Enabled = false;
                            }
                        }
                        // pnButtons stays enabled because it holds btnClear, so Set From has to be
                        // disabled on its own.
                        btnSetFrom.Enabled = false;
                        break;
                    default:
                        // Any other WorkingMode value throws, but only after m_mode and the
                        // embedded editor's mode have already changed.
                        throw new InvalidProgramException("Unexpected editing type.");

                }

            }
            get
            {
                return m_mode;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Row 0 holds the inner-radius panel (label and box) and the button
        /// panel. Row 1 holds the total-angle label with the counter-clockwise button, and row 2
        /// the span label with the clockwise button. Counter-clockwise starts checked.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GridLineConfigureUCRadial));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.rbNClockWise = new System.Windows.Forms.RadioButton();
            this.rbClockWise = new System.Windows.Forms.RadioButton();
            this.pnInnerRadius = new System.Windows.Forms.Panel();
            this.txIndepth = new AecDistanceEditBox();
            this.lbInnerRadius = new System.Windows.Forms.Label();
            this.lbOverallIndepth = new System.Windows.Forms.Label();
            this.lbOverallAngle = new System.Windows.Forms.Label();
            this.pnButtons = new System.Windows.Forms.Panel();
            this.btnClear = new System.Windows.Forms.Button();
            this.btnSetFrom = new System.Windows.Forms.Button();
            this.tableLayoutPanel1.SuspendLayout();
            this.pnInnerRadius.SuspendLayout();
            this.pnButtons.SuspendLayout();
            this.SuspendLayout();
            // tableLayoutPanel1
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.rbNClockWise, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.rbClockWise, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.pnInnerRadius, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.lbOverallIndepth, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.lbOverallAngle, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.pnButtons, 1, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // rbNClockWise
            resources.ApplyResources(this.rbNClockWise, "rbNClockWise");
            this.rbNClockWise.Checked = true;
            this.rbNClockWise.Name = "rbNClockWise";
            this.rbNClockWise.TabStop = true;
            this.rbNClockWise.UseVisualStyleBackColor = true;
            // rbClockWise
            resources.ApplyResources(this.rbClockWise, "rbClockWise");
            this.rbClockWise.Name = "rbClockWise";
            this.rbClockWise.TabStop = true;
            this.rbClockWise.UseVisualStyleBackColor = true;
            // pnInnerRadius
            resources.ApplyResources(this.pnInnerRadius, "pnInnerRadius");
            this.pnInnerRadius.Controls.Add(this.txIndepth);
            this.pnInnerRadius.Controls.Add(this.lbInnerRadius);
            this.pnInnerRadius.Name = "pnInnerRadius";
            // txIndepth
            resources.ApplyResources(this.txIndepth, "txIndepth");
            this.txIndepth.DistanceType = DistanceType.NoNeg;
            this.txIndepth.FieldName = "";
            this.txIndepth.HandleEscape = false;
            this.txIndepth.Name = "txIndepth";
            // lbInnerRadius
            resources.ApplyResources(this.lbInnerRadius, "lbInnerRadius");
            this.lbInnerRadius.Name = "lbInnerRadius";
            // lbOverallIndepth
            resources.ApplyResources(this.lbOverallIndepth, "lbOverallIndepth");
            this.lbOverallIndepth.Name = "lbOverallIndepth";
            // lbOverallAngle
            resources.ApplyResources(this.lbOverallAngle, "lbOverallAngle");
            this.lbOverallAngle.Name = "lbOverallAngle";
            // pnButtons
            resources.ApplyResources(this.pnButtons, "pnButtons");
            this.pnButtons.Controls.Add(this.btnClear);
            this.pnButtons.Controls.Add(this.btnSetFrom);
            this.pnButtons.Name = "pnButtons";
            // btnClear
            resources.ApplyResources(this.btnClear, "btnClear");
            this.btnClear.Name = "btnClear";
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // btnSetFrom
            resources.ApplyResources(this.btnSetFrom, "btnSetFrom");
            this.btnSetFrom.Name = "btnSetFrom";
            this.btnSetFrom.UseVisualStyleBackColor = true;
            this.btnSetFrom.Click += new System.EventHandler(this.btnSetFrom_Click);
            // GridLineConfigureUCRadial
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "GridLineConfigureUCRadial";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.pnInnerRadius.ResumeLayout(false);
            this.pnInnerRadius.PerformLayout();
            this.pnButtons.ResumeLayout(false);
            this.pnButtons.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// This runs after InitializeComponent, so these localized texts replace any text applied
        /// from the resource file.
        /// </summary>
        private void LoadLocalizedStrings()
        {
            this.lbOverallAngle.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_TOTAL_ANGLE");
            lbOverallIndepth.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_TOTAL_VERTICAL_SPAN");
            btnSetFrom.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_SETFROM");
            btnClear.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_RESET");
            lbInnerRadius.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_INNER_RADIUS");
            rbClockWise.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_CLOCKWISE");
            rbNClockWise.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_UNCLOCKWISE");
            
        }
    }
}
