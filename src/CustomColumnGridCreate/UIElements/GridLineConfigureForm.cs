/*
 * Runs a modal dialog that sets up grid-line generation, either rectangular (linear) or radial,
 * and its grid labels. The form keeps one configuration object of each kind and hosts a matching
 * tab control inside pnUCContainer; the current CreateType decides which tab is visible and which
 * configuration CreatedConfig returns. Label controls write into the active configuration's
 * CustomSetting through UpdateLabelConfigUIToData and are reloaded from it by
 * UpdateLabelConfigDataToUI, with m_uiChangeEventAvailable stopping the reload from feeding back.
 * Each change marks the configuration dirty, and OnRefresh then enables OK and repaints the
 * preview. Defaults come from the dialog registry at construction and are written back on OK,
 * while window geometry is stored on every close.
 */
#pragma warning disable 1591

namespace Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.UIElements
{
    using System;
    using System.Windows.Forms;
    using System.Drawing;
    using System.Collections.Generic;

    using Autodesk.Aec.UtilityExtension.CustomColumnGridCreate.UIElements;
    using Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.PreViewClasses;
    using Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.ConfigureData;

    using Autodesk.Aec.ColumnGridEx;
    using SystemDefaultGridLineSetting = Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.ConfigureData.SystemDefaultGridLineSetting;
    using LabelSortingStyle = Autodesk.Aec.Structural.DatabaseServices.LabelSortingStyle;
    using RectGridLineCreateConfiguration = Autodesk.Aec.ColumnGridEx.GridConfigurationRectangleCreate;
    using ArcGridLineCreateConfiguration = Autodesk.Aec.ColumnGridEx.GridConfigurationRadialCreate;
    using GridLineCreateConfiguration = Autodesk.Aec.ColumnGridEx.GridConfiguration;
    using RectGridTab = Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.UIElements.GridTabRectangle;
    using Autodesk.AutoCAD.ApplicationServices;
    using Autodesk.AutoCAD.ApplicationServices.Core;

    using Autodesk.AutoCAD.EditorInput;
    using Autodesk.AutoCAD.DatabaseServices;
    using Autodesk.AutoCAD.Geometry;
    using Autodesk.AutoCAD.Runtime;
    using D2DPoint = Autodesk.AutoCAD.Geometry.Point2d;
    using D3Matrix = Autodesk.AutoCAD.Geometry.Matrix3d;
    using Autodesk.Aec.DatabaseServices;
    using Autodesk.Aec.UtilityExtension.CustomColumnGridCreate;

    /// <summary>
    /// The constructor must finish before ShowDialogAcad or ShowEdit is called, because both rely
    /// on the tabs and the registry defaults being loaded. ShowEdit then swaps in the caller's
    /// configuration and switches to an edit mode.
    /// </summary>
    public class GridLineConfigureForm : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox gpCreateLabel;
        private System.Windows.Forms.Label lbIgnoreChars;
        private System.Windows.Forms.GroupBox gpSubGridSetting;
        private System.Windows.Forms.ComboBox cbSubGridSplit;
        private System.Windows.Forms.ComboBox cbSubGridPre;
        private System.Windows.Forms.Label lbSubGridLabelResult;
        private System.Windows.Forms.Label lbSubGridLabelSample3;
        private System.Windows.Forms.Label lbSubGridLabelSample2;
        private System.Windows.Forms.Label lbSubGridLabelSample1;
        private System.Windows.Forms.Label lbSubGridLast;
        private System.Windows.Forms.Label lbSubGridLabelFormat;
        private System.Windows.Forms.Button btnAdvancedSetting;
        private System.Windows.Forms.TextBox txIgnoreChars;
        private System.Windows.Forms.CheckBox chkShowLabels;
        private System.Windows.Forms.Label lbUpdownDir;
        private System.Windows.Forms.Label lbLeftRightDir;
        private System.Windows.Forms.PictureBox picLabelSelectCheck;
        private System.Windows.Forms.ComboBox cbYLabels;
        private System.Windows.Forms.ComboBox cbXLabels;
        private System.Windows.Forms.CheckBox chkLabelRight;
        private System.Windows.Forms.CheckBox chkLabelLeft;
        private System.Windows.Forms.CheckBox chkLabelDown;
        private System.Windows.Forms.CheckBox chkLabelUp;
        private System.Windows.Forms.Button btnSelectLabelStyle;
        private System.Windows.Forms.GroupBox gpPreview;
        private System.Windows.Forms.Panel pnPreview;
        private System.Windows.Forms.GroupBox gpOverallConfig;
        private System.Windows.Forms.RadioButton rbRadius;
        private System.Windows.Forms.RadioButton rbLinear;
        private System.Windows.Forms.Panel pnUCContainer;
        private System.Windows.Forms.Button btnHelp;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        /// <summary>
        /// Configuration used in the rectangular modes. Its line-info slots are replaced in
        /// InitializeCustomUserControls by the objects the rectangular tab owns, so edits in the
        /// tab go straight into this configuration.
        /// </summary>
        private RectGridLineCreateConfiguration m_rectConfigure = new RectGridLineCreateConfiguration();
        /// <summary>
        /// Configuration used in the radial modes, and also returned by CreatedConfig in
        /// CommonEdit, because that getter returns the rectangular configuration only for
        /// RectGridCreate and RectGridEdit.
        /// </summary>
        private ArcGridLineCreateConfiguration m_arcConfigure = new ArcGridLineCreateConfiguration();
        /// <summary>
        /// Holds a copy of the edited configuration's label settings, taken by ShowEdit before the
        /// configuration is swapped in.
        /// </summary>
        private CustomConfigure m_originCustomSetting = null;
        /// <summary>
        /// Set to false while UpdateLabelConfigDataToUI fills the controls. Change handlers that
        /// call UpdateLabelConfigUIToData then return at once instead of writing half-loaded
        /// control values back into the settings. cbSubGridSplit_SelectedIndexChanged also reads it
        /// so that the no-delimiter warning appears only for user changes.
        /// </summary>
        private bool m_uiChangeEventAvailable = true;
        private AecUiToolTip m_tooltip = new AecUiToolTip();
        /// <summary>
        /// Starts as RectGridCreate. It is read through GridLineCreateType, which decides tab
        /// visibility, the configuration CreatedConfig returns, and how the preview is painted.
        /// </summary>
        private CreateType m_currentStatus = CreateType.RectGridCreate;
        /// <summary>
        /// Added first to pnUCContainer, so it is Controls[0]; the GridLineCreateType setter and
        /// ShowEdit reach it by that index.
        /// </summary>
        private RectGridTab m_rectGridTab;
        /// <summary>
        /// Added second to pnUCContainer, so it is Controls[1].
        /// </summary>
        private ArcGridTab m_arcGridTab;
        /// <summary>
        /// Backing settings for the fourth "custom" entry of the X and Y label combos. They are
        /// loaded from the registry's Custom keys, passed to CustomLabelSettingForm as both of its
        /// settings arguments, merged into the active configuration when that form returns OK, and
        /// written back under the Custom keys.
        /// </summary>
        private CustomConfigure m_labelCustomSetting = new CustomConfigure();
        /// <summary>
        /// Last X combo index the user kept. When the custom-label dialog is cancelled, the combo
        /// goes back to this index.
        /// </summary>
        private int m_currentComboboxIndexX;
        /// <summary>
        /// Last Y combo index the user kept, restored the same way as m_currentComboboxIndexX.
        /// </summary>
        private int m_currentComboboxIndexY;

        public GridLineConfigureForm()
        {
            // 
            // Windows 窗体设计器支持所必需的
            //
            InitializeComponent();
            // Asks the utilities for the hard-wired grid bubble named by the default label style
            // before any label settings are loaded.
            InitializeAecComponent();
            // Must run before InitializeValuesFromRegistry, because it clears the X and Y label
            // combos and refills them with four items. The registry step then overwrites item
            // index 3, which has to exist by that point.
            LoadLocalizedStrings();
            // Creates and wires the two tabs. It must run before InitializeValuesFromRegistry,
            // which calls each tab's own registry loader.
            InitializeCustomUserControls();
            InitializeValuesFromRegistry(); //  Initialize all child controls from registry
            // Pushes the label settings of the configuration active at start-up into the controls.
            // m_currentStatus starts as RectGridCreate, so that is the rectangular configuration.
            UpdateLabelConfigDataToUI();
            AddToolTips();

            // Sets the initial enabled state of OK from the dirty flag and line count.
            OnRefresh();
        }

        private void InitializeCustomUserControls()
        {
            // If no icon can be loaded, the form keeps its default icon.
            Icon loadIcon = AecColumnGridExUtilities.LoadDefaultIcon();
            if (null != loadIcon)
            {
                this.Icon = loadIcon;
            }

            // Initialize RectGridLineUC
            m_rectGridTab = new RectGridTab(this.RectGridCreateConfigure.RetGridLineInfo);
            // Initialize ArcGridLineUC
            m_arcGridTab = new ArcGridTab();

            // The order of these two Add calls fixes the indexes Controls[0] (rectangular) and
            // Controls[1] (radial) that the rest of the form depends on.
            this.pnUCContainer.Controls.Add(m_rectGridTab);
            this.pnUCContainer.Controls.Add(m_arcGridTab);
            // Both tabs fill the same panel and overlap; only Visible, set by the
            // GridLineCreateType setter, decides which one shows.
            m_rectGridTab.Dock = DockStyle.Fill;
            m_arcGridTab.Dock = DockStyle.Fill;

            //Adding event handlers to RectGridLineConfigureUC[2] Controls
            for (int i = 0; i < m_rectGridTab.Configures.Count; i++)
            {
                // Makes the configuration's slot i refer to the tab's own Configure object, so the
                // configuration and the tab share one object per line direction.
                this.RectGridCreateConfigure.RetGridLineInfo[i] = m_rectGridTab.Configures[i].Configure;

                // Any edit to a line configuration marks the active configuration dirty and
                // refreshes the OK button and the preview.
                m_rectGridTab.Configures[i].Configure.Change += () => Configure_Change(true);
                // SetFrom ends the dialog with DialogResult.Ignore through
                // GridLineConfigureForm_OnRecAttach.
                m_rectGridTab.Configures[i].SetFrom += new GridLineConfigureUC.OnSetFromHandle(GridLineConfigureForm_OnRecAttach);

                // The subscription sits inside the loop, so it is added once per configure entry
                // to the same CustomSetting. With two entries, LabelsSetting_LabelSettingChange
                // runs twice per label change; it only sets Dirty and refreshes, so the result is
                // the same.
                this.RectGridCreateConfigure.CustomSetting.CustomSettingChange += a => this.LabelsSetting_LabelSettingChange();//Add event change for CustomSetting
            }

            //Adding event handlers to ArcGridLineConfigureUC[2] Controls
            for (int i = 0; i < m_arcGridTab.Configures.Count; i++)
            {
                // Same sharing as the rectangular loop: the radial configuration's slot i now
                // refers to the radial tab's Configure object.
                this.ArcGridCreateConfigure.ArcGridLineInfo[i] = m_arcGridTab.Configures[i].Configure;

                m_arcGridTab.Configures[i].Configure.Change += () => Configure_Change(true);
                m_arcGridTab.Configures[i].SetFrom += new GridLineConfigureUC.OnSetFromHandle(GridLineConfigureForm_OnArcAttach);

                // Also added once per loop pass to the radial configuration's CustomSetting.
                this.ArcGridCreateConfigure.CustomSetting.CustomSettingChange += a => this.LabelsSetting_LabelSettingChange();//Add event change for CustomSetting
            }

            // Both tabs share one handler, so a preset-distance change in either tab reloads the
            // preset lists in both.
            m_rectGridTab.PreSetValueChange += new NumberDistanceConfigureUC.PreSetDistancesChangeHandle(Tab_PreSetValueChange);
            m_arcGridTab.PreSetValueChange += new NumberDistanceConfigureUC.PreSetDistancesChangeHandle(Tab_PreSetValueChange);                       
            // The rectangular tab's Clear event is routed to its own ClearPanels method.
            m_rectGridTab.Clear += m_rectGridTab.ClearPanels;
        }

        /// <summary>
        /// Keeps the preset distance lists of the two tabs in step after either one changes them.
        /// </summary>
        void Tab_PreSetValueChange()
        {
            m_rectGridTab.SetPreSetDistances();
            m_arcGridTab.SetPreSetDistances();
        }

        private void InitializeAecComponent()
        {
            AecColumnGridExUtilities.GetHardWireGridBubble(SystemDefaultGridLineSetting.LabelStyleName);
        }

        /// <summary>
        /// Saves the window position, size and grid kind as one semicolon-separated string.
        /// GridLineConfigureForm_FormClosed calls it, and GridLineConfigureForm_Load reads the
        /// string back through setFromGeometryMainDialogInfo.
        /// </summary>
        private void UpdateDlgGeoToRegistry()
        {
            SystemDefaultGridLineSetting.DialogRegistry.Write(SystemDefaultGridLineSetting.GeometryMainDialogInfoRegString, getGeometryMainDialogInfo());
        }

        /// <summary>
        /// OK is enabled only when the active configuration is dirty and has at least one line to
        /// generate. A dirty configuration with zero lines, or a clean one with lines, leaves OK
        /// disabled.
        /// </summary>
        private void OnRefresh()
        {
            if (this.CreatedConfig.Dirty)
            {
                this.btnOK.Enabled = true;
                if (this.CreatedConfig.GetAllLinesToGenerate().Count == 0)  //No Create or Edit Lines.
                {
                    btnOK.Enabled = false;
                }
            }
            else
            {
                btnOK.Enabled = false;
            }
            // Repainting the form also repaints pnPreview, whose Paint handler redraws the grid
            // from the current configuration.
            this.Refresh();
        }

        #region Properties
        //Point to the two irgline custom Users Control

        public CreateType GridLineCreateType
        {
            get { return this.m_currentStatus; }
            // Shows the tab for the chosen mode. The two edit modes also lock both radio buttons
            // and switch the tab to WorkingMode.Edit. When RectGridEdit checks rbLinear,
            // rbLinear_CheckedChanged fires, but m_currentStatus is already the edit mode, so that
            // handler does nothing and the setter is not entered again.
            set
            {
                this.m_currentStatus = value;
                if (this.m_currentStatus == CreateType.RectGridCreate)
                {
                    this.pnUCContainer.Controls[0].Visible = true;
                    this.pnUCContainer.Controls[1].Visible = false;
                }
                else if (value == CreateType.RadialGridCreate)
                {
                    this.pnUCContainer.Controls[0].Visible = false;
                    this.pnUCContainer.Controls[1].Visible = true;
                }
                else if (value == CreateType.CommonEdit)
                {
                    this.pnUCContainer.Controls[0].Visible = true;
                    this.pnUCContainer.Controls[1].Visible = false;
                    // CommonEdit shows the rectangular tab disabled. The preview then draws
                    // CreatedConfig, which for this mode is the radial configuration, in
                    // preview-only mode.
                    this.pnUCContainer.Controls[0].Enabled = false;
                }
                else if (value == CreateType.RectGridEdit)
                {
                    this.pnUCContainer.Controls[0].Visible = true;
                    this.pnUCContainer.Controls[1].Visible = false;
                    this.rbLinear.Checked = true;
                    this.rbLinear.Enabled = false;
                    this.rbRadius.Enabled = false;
                    // Depends on Controls[0] being a RectGridTab that implements
                    // IWorkingModeSwitchable; if either cast gave null, the Mode assignment would
                    // throw NullReferenceException.
                    RectGridTab rectUc = this.pnUCContainer.Controls[0] as RectGridTab;
                    IWorkingModeSwitchable ucRectSwitchable = rectUc as IWorkingModeSwitchable;
                    ucRectSwitchable.Mode = WorkingMode.Edit;
                }
                else if (value == CreateType.RadialGridEdit)
                {
                    this.pnUCContainer.Controls[1].Visible = true;
                    this.pnUCContainer.Controls[0].Visible = false;
                    this.rbRadius.Checked = true;
                    this.rbLinear.Enabled = false;
                    this.rbRadius.Enabled = false;
                    // Same dependence for Controls[1] being an ArcGridTab that implements
                    // IWorkingModeSwitchable.
                    ArcGridTab arcUc = this.pnUCContainer.Controls[1] as ArcGridTab;
                    IWorkingModeSwitchable ucArcSwitchable = arcUc as IWorkingModeSwitchable;
                    ucArcSwitchable.Mode = WorkingMode.Edit;
                }
                // Each configuration has its own CustomSetting, so after a mode switch the label
                // controls are reloaded from the configuration that is now active, followed by a
                // refresh of OK and the preview.
                UpdateLabelConfigDataToUI();
                OnRefresh();
            }
        }

        /// <summary>
        /// Plain accessor over m_arcConfigure. The CreatedConfig setter replaces the object through
        /// it.
        /// </summary>
        private ArcGridLineCreateConfiguration ArcGridCreateConfigure
        {
            get { return this.m_arcConfigure; }
            set { this.m_arcConfigure = value; }
        }

        private RectGridLineCreateConfiguration RectGridCreateConfigure
        {
            get { return this.m_rectConfigure; }
            set { this.m_rectConfigure = value; }
        }

        /// <summary>
        /// The getter maps the two rectangular modes to the rectangular configuration and every
        /// other mode to the radial one. The setter dispatches on the exact runtime type: a derived
        /// or unrelated type is ignored without error, and a null value throws when GetType is
        /// called.
        /// </summary>
        public GridLineCreateConfiguration CreatedConfig
        {
            get
            {
                if (this.GridLineCreateType == CreateType.RectGridCreate || this.GridLineCreateType == CreateType.RectGridEdit)
                {
                    return this.RectGridCreateConfigure as GridLineCreateConfiguration;
                }
                else
                {
                    return this.ArcGridCreateConfigure as GridLineCreateConfiguration;
                }
            }
            set
            {
                if (value.GetType() == typeof(RectGridLineCreateConfiguration))
                {
                    this.RectGridCreateConfigure = value as RectGridLineCreateConfiguration;
                }
                else if (value.GetType() == typeof(ArcGridLineCreateConfiguration))
                {
                    this.ArcGridCreateConfigure = value as ArcGridLineCreateConfiguration;
                }
            }
        }
        #endregion

        /// <summary>
        /// Shows the form through AutoCAD's Application.ShowModalDialog instead of Form.ShowDialog,
        /// so the dialog runs modally inside the host application.
        /// </summary>
        public DialogResult ShowDialogAcad()
        {
            return Autodesk.AutoCAD.ApplicationServices.Application.ShowModalDialog(this);
        }

        /// <summary>
        /// Loads an existing configuration for editing. It takes a snapshot of its label settings,
        /// makes it the form's configuration, points the matching tab's line configures at it,
        /// switches to the corresponding edit mode, resets the dirty flag and shows the dialog.
        /// Only RectGridCreate and RadialGridCreate types are handled; for any other type the tabs
        /// and mode are left unchanged.
        /// </summary>
        public DialogResult ShowEdit(GridLineCreateConfiguration config)
        {
            m_originCustomSetting = new CustomConfigure(); m_originCustomSetting.CopyFrom(config.CustomSetting);

            // Replaces the rectangular or radial configuration according to the runtime type of
            // config; see the CreatedConfig setter.
            this.CreatedConfig = config;
            if (CreateType.RectGridCreate == config.GetCreateType())
            {
                RectGridTab rectTab = this.pnUCContainer.Controls[0] as RectGridTab;
                for (int i = 0; i < rectTab.Configures.Count; i++)
                {
                    // This is the reverse of the start-up wiring: the tab now adopts the
                    // configuration's line-info object instead of the configuration adopting the
                    // tab's.
                    rectTab.Configures[i].Configure = this.RectGridCreateConfigure.RetGridLineInfo[i];

                    // The objects adopted here are new to the form, so they need their own Change
                    // subscription to mark the configuration dirty.
                    rectTab.Configures[i].Configure.Change += () => Configure_Change(true);
                    // Refills the number and distance control from the adopted configuration so
                    // the tab shows the existing values.
                    rectTab.Configures[i].NumberDistanceConfigUC.UpdateFromNumberDistanceList(rectTab.Configures[i].Configure.NumberDistances);
                }
                // Setting the mode here locks the radio buttons, puts the tab into edit mode,
                // reloads the label controls and refreshes OK.
                this.GridLineCreateType = CreateType.RectGridEdit;
            }
            else if (CreateType.RadialGridCreate == config.GetCreateType())
            {
                ArcGridTab arcTab = this.pnUCContainer.Controls[1] as ArcGridTab;
                for (int i = 0; i < arcTab.Configures.Count; i++)
                {
                    arcTab.Configures[i].Configure = this.ArcGridCreateConfigure.ArcGridLineInfo[i];

                    // Radial counterpart of the rectangular loop: subscribe to the adopted object
                    // and refill its number and distance control.
                    arcTab.Configures[i].Configure.Change += () => Configure_Change(true);
                    arcTab.Configures[i].NumberDistanceConfigUC.UpdateFromNumberDistanceList(arcTab.Configures[i].Configure.NumberDistances);
                }
                this.GridLineCreateType = CreateType.RadialGridEdit;      
            }

            // The edited configuration's CustomSetting is new to the form, so label changes on it
            // must be routed to LabelsSetting_LabelSettingChange here.
            config.CustomSetting.CustomSettingChange += a => this.LabelsSetting_LabelSettingChange();//Add event change for CustomSetting


            // Set before the label controls are reloaded and before the dialog opens.
            this.CreatedConfig.CustomSetting.ReArrangeLabels = false;
            UpdateLabelConfigDataToUI();
            // Cleared after all loading steps, so changes raised while the existing configuration
            // was loaded are not counted as user edits.
            this.CreatedConfig.Dirty = false;

            // Returns OK from btnOK_Click, Cancel from cancel, or Ignore when a tab raised
            // SetFrom.
            return this.ShowDialogAcad();
        }

        #region Load/Save from/to Registry

        /// <summary>
        /// Loads the label defaults into both the rectangular and the radial CustomSetting from the
        /// dialog registry; each read falls back to the given default when the key is absent. The
        /// custom-label settings and the combo's fourth item are filled as well, and then each tab
        /// loads its own values.
        /// </summary>
        internal void InitializeValuesFromRegistry()
        {
            List<CustomConfigure> customSettings = new List<CustomConfigure>();
            customSettings.Add(this.RectGridCreateConfigure.CustomSetting);
            customSettings.Add(this.ArcGridCreateConfigure.CustomSetting);

            foreach (CustomConfigure customSetting in customSettings)
            {
                CustomConfigure curCustomSetting = customSetting;
                // Suspends change messages so the many assignments below don't each raise
                // CustomSettingChange. RestoreMessage at the end of the pass resumes them.
                curCustomSetting.SuspendMessage();

                AecColumnGridExRegistry registry = SystemDefaultGridLineSetting.DialogRegistry;
                // The three extension lengths are stored under separate imperial and metric keys.
                // Only the set matching the registry's current unit system is read.
                if (registry.IsImperial)
                {
                    curCustomSetting.LabelExtension = registry.GetUnitDependentDouble(SystemDefaultGridLineSetting.LabelExtensionIRegString, SystemDefaultGridLineSetting.BubbleExtention, false);
                    curCustomSetting.GridLineExtension = registry.GetUnitDependentDouble(SystemDefaultGridLineSetting.GridLineExtensionIRegString, SystemDefaultGridLineSetting.GridLineExtend, false);
                    curCustomSetting.GridEndExtension = registry.GetUnitDependentDouble(SystemDefaultGridLineSetting.GridEndExtensionIRegString, SystemDefaultGridLineSetting.GridEndExtension, false);
                }
                else
                {
                    curCustomSetting.LabelExtension = registry.GetUnitDependentDouble(SystemDefaultGridLineSetting.LabelExtensionMRegString, SystemDefaultGridLineSetting.BubbleExtention, false);
                    curCustomSetting.GridLineExtension = registry.GetUnitDependentDouble(SystemDefaultGridLineSetting.GridLineExtensionMRegString, SystemDefaultGridLineSetting.GridLineExtend, false);
                    curCustomSetting.GridEndExtension = registry.GetUnitDependentDouble(SystemDefaultGridLineSetting.GridEndExtensionMRegString, SystemDefaultGridLineSetting.GridEndExtension, false);
                }

                // Sort kinds are stored as integers and cast back to SortStyle, defaulting to
                // Positive.
                curCustomSetting.XLabelSortKind = (SortStyle)registry.GetInt(SystemDefaultGridLineSetting.XLabelSortKindRegString, (int)SortStyle.Positive);
                curCustomSetting.YLabelSortKind = (SortStyle)registry.GetInt(SystemDefaultGridLineSetting.YLabelSortKindRegString, (int)SortStyle.Positive);

                curCustomSetting.LabelStyleName = registry.GetString(SystemDefaultGridLineSetting.LabelStyleNameRegString, SystemDefaultGridLineSetting.LabelStyleName);
                curCustomSetting.ShowLabels = registry.GetBool(SystemDefaultGridLineSetting.ShowLabelsRegString, true);
                curCustomSetting.ShowLabelOnTop = registry.GetBool(SystemDefaultGridLineSetting.ShowLabelOnTopRegString, true);
                curCustomSetting.ShowLabelOnLeft = registry.GetBool(SystemDefaultGridLineSetting.ShowLabelOnLeftRegString, true);
                curCustomSetting.ShowLabelOnRight = registry.GetBool(SystemDefaultGridLineSetting.ShowLabelOnRightRegString, true);
                curCustomSetting.ShowLabelOnBottom = registry.GetBool(SystemDefaultGridLineSetting.ShowLabelOnBottomRegString, true);
                // When the key is absent, the characters I, O and Z are skipped in generated
                // labels.
                curCustomSetting.SkipCharacters = registry.GetString(SystemDefaultGridLineSetting.SkipCharactersRegString, "I,O,Z");
                curCustomSetting.IsMainBeforeSub = registry.GetBool(SystemDefaultGridLineSetting.IsMainBeforeSubRegString, SystemDefaultGridLineSetting.IsMainBeforeSub);         
                // The delimiter is stored as its display text and mapped back by getSplitCharFrom,
                // so the localized "space" and "none" texts become ' ' and the zero character.
                string splitString = registry.GetString(SystemDefaultGridLineSetting.SplitCharRegString, SystemDefaultGridLineSetting.SplitChar.ToString());
                curCustomSetting.SplitChar = getSplitCharFrom(splitString);
                curCustomSetting.XLabelSortStyle = (LabelSortingStyle)registry.GetInt(SystemDefaultGridLineSetting.XLabelSortStyleRegString, (int)SystemDefaultGridLineSetting.XLabelSortStyle);
                curCustomSetting.YLabelSortStyle = (LabelSortingStyle)registry.GetInt(SystemDefaultGridLineSetting.YLabelSortStyleRegString, (int)SystemDefaultGridLineSetting.YLabelSortStyle);

                string startXPrefix = registry.GetString(SystemDefaultGridLineSetting.XLabelPrefixRegString, "");
                string startYPrefix = registry.GetString(SystemDefaultGridLineSetting.YLabelPrefixRegString, "");
                string startXLabel = registry.GetString(SystemDefaultGridLineSetting.XLabelStartStringRegString, "1");
                string startYLabel = registry.GetString(SystemDefaultGridLineSetting.YLabelStartStringRegString, "A");
                // The collection is built with the skip characters, split character and X sort
                // style just loaded, so the stored start string is parsed under the same rules
                // that will generate the labels. With the defaults, X starts at "1" and Y at "A",
                // each with an empty prefix.
                StandardLabelInfoCollection lblInfoCollX = new StandardLabelInfoCollection(curCustomSetting.IsMainBeforeSub, StandardLabelInfoCollection.ToCharArray(curCustomSetting.SkipCharacters), curCustomSetting.SplitChar, curCustomSetting.XLabelSortStyle);
                curCustomSetting.StartLabelX = lblInfoCollX.CreateLabel(startXPrefix, startXLabel);
                StandardLabelInfoCollection lblInfoCollY = new StandardLabelInfoCollection(curCustomSetting.IsMainBeforeSub, StandardLabelInfoCollection.ToCharArray(curCustomSetting.SkipCharacters), curCustomSetting.SplitChar, curCustomSetting.YLabelSortStyle);
                curCustomSetting.StartLabelY = lblInfoCollY.CreateLabel(startYPrefix, startYLabel);

                // The custom-entry values are read on every pass of the loop. The second pass
                // rebuilds m_labelCustomSetting from the same keys but uses the radial setting's
                // skip and split characters, and that result is the one kept.
                string startXPrefix_custom = registry.GetString(SystemDefaultGridLineSetting.XLabelPrefixCustomRegString, "");
                string startYPrefix_custom = registry.GetString(SystemDefaultGridLineSetting.YLabelPrefixCustomRegString, "");
                string startXLabel_custom = registry.GetString(SystemDefaultGridLineSetting.XLabelStartStringCustomRegString, "1");
                string startYLabel_custom = registry.GetString(SystemDefaultGridLineSetting.YLabelStartStringCustomRegString, "A");
                m_labelCustomSetting.XLabelSortStyle = (LabelSortingStyle)registry.GetInt(SystemDefaultGridLineSetting.XLabelSortStyleCustomRegString, (int)SystemDefaultGridLineSetting.XLabelSortStyle);
                m_labelCustomSetting.YLabelSortStyle = (LabelSortingStyle)registry.GetInt(SystemDefaultGridLineSetting.YLabelSortStyleCustomRegString, (int)SystemDefaultGridLineSetting.YLabelSortStyle);
                m_labelCustomSetting.XLabelSortKind = (SortStyle)registry.GetInt(SystemDefaultGridLineSetting.XLabelSortKindCustomRegString, (int)SortStyle.Positive);
                m_labelCustomSetting.YLabelSortKind = (SortStyle)registry.GetInt(SystemDefaultGridLineSetting.YLabelSortKindCustomRegString, (int)SortStyle.Positive);
                StandardLabelInfoCollection lblInfoCollX_custom = new StandardLabelInfoCollection(curCustomSetting.IsMainBeforeSub, StandardLabelInfoCollection.ToCharArray(curCustomSetting.SkipCharacters), curCustomSetting.SplitChar, m_labelCustomSetting.XLabelSortStyle);
                m_labelCustomSetting.StartLabelX = lblInfoCollX_custom.CreateLabel(startXPrefix_custom, startXLabel_custom);
                StandardLabelInfoCollection lblInfoCollY_custom = new StandardLabelInfoCollection(curCustomSetting.IsMainBeforeSub, StandardLabelInfoCollection.ToCharArray(curCustomSetting.SkipCharacters), curCustomSetting.SplitChar, m_labelCustomSetting.YLabelSortStyle);
                m_labelCustomSetting.StartLabelY = lblInfoCollY_custom.CreateLabel(startYPrefix_custom, startYLabel_custom);

                // Replaces the "custom" item (index 3) of each combo with a description of the
                // stored custom start labels, cut with "..." when it is wider than the combo.
                this.cbXLabels.Items[3] = GetDisplayString(this.cbXLabels, GetCustomLabelSettingString(m_labelCustomSetting, /* isX */true, /* custom */true));
                this.cbYLabels.Items[3] = GetDisplayString(this.cbYLabels, GetCustomLabelSettingString(m_labelCustomSetting, /* isX */ false, /* custom */true));

                curCustomSetting.RestoreMessage();
            }

            // Each tab loads its own line values after both label settings are ready.
            this.m_rectGridTab.InitializeValuesFromRegistry(false);
            this.m_arcGridTab.InitializeValuesFromRegistry();
        }

        /// <summary>
        /// Saves only the active configuration's label settings, plus the custom-entry settings, to
        /// the dialog registry, then lets each tab save its own values. Because the rectangular and
        /// radial settings are read from the same keys, the last configuration saved becomes the
        /// default for both kinds.
        /// </summary>
        internal void UpdateValuesToRegistry()
        {
            CustomConfigure curLabelSetting = this.CreatedConfig.CustomSetting;
            AecColumnGridExRegistry registry = SystemDefaultGridLineSetting.DialogRegistry;
             
            double curHeightFactor = AecColumnGridExUtilities.GetCurrentFactor();
            // Writes to the imperial or metric key set to match the registry's current unit
            // system, the same choice InitializeValuesFromRegistry makes on read.
            if (registry.IsImperial)
            {
                registry.WriteUnitDependentDouble(SystemDefaultGridLineSetting.LabelExtensionIRegString, curLabelSetting.LabelExtension, false);
                registry.WriteUnitDependentDouble(SystemDefaultGridLineSetting.GridLineExtensionIRegString, curLabelSetting.GridLineExtension, false);
                registry.WriteUnitDependentDouble(SystemDefaultGridLineSetting.GridEndExtensionIRegString, curLabelSetting.GridEndExtension, false);
            }
            else
            {
                registry.WriteUnitDependentDouble(SystemDefaultGridLineSetting.LabelExtensionMRegString, curLabelSetting.LabelExtension, false);
                registry.WriteUnitDependentDouble(SystemDefaultGridLineSetting.GridLineExtensionMRegString, curLabelSetting.GridLineExtension, false);
                registry.WriteUnitDependentDouble(SystemDefaultGridLineSetting.GridEndExtensionMRegString, curLabelSetting.GridEndExtension, false);
            }

            registry.Write(SystemDefaultGridLineSetting.XLabelSortKindRegString, (int)curLabelSetting.XLabelSortKind);
            registry.Write(SystemDefaultGridLineSetting.YLabelSortKindRegString, (int)curLabelSetting.YLabelSortKind);

            registry.Write(SystemDefaultGridLineSetting.LabelStyleNameRegString, curLabelSetting.LabelStyleName);
            registry.Write(SystemDefaultGridLineSetting.ShowLabelsRegString, curLabelSetting.ShowLabels);
            registry.Write(SystemDefaultGridLineSetting.ShowLabelOnTopRegString, curLabelSetting.ShowLabelOnTop);
            registry.Write(SystemDefaultGridLineSetting.ShowLabelOnLeftRegString, curLabelSetting.ShowLabelOnLeft);
            registry.Write(SystemDefaultGridLineSetting.ShowLabelOnRightRegString, curLabelSetting.ShowLabelOnRight);
            registry.Write(SystemDefaultGridLineSetting.ShowLabelOnBottomRegString, curLabelSetting.ShowLabelOnBottom);
            registry.Write(SystemDefaultGridLineSetting.SkipCharactersRegString, curLabelSetting.SkipCharacters);
            registry.Write(SystemDefaultGridLineSetting.IsMainBeforeSubRegString, curLabelSetting.IsMainBeforeSub);
            // Stored as display text through getSplitStringFrom, the inverse of the
            // getSplitCharFrom call used when reading.
            registry.Write(SystemDefaultGridLineSetting.SplitCharRegString, getSplitStringFrom(curLabelSetting.SplitChar));
            registry.Write(SystemDefaultGridLineSetting.XLabelSortStyleRegString, (int)curLabelSetting.XLabelSortStyle);
            registry.Write(SystemDefaultGridLineSetting.YLabelSortStyleRegString, (int)curLabelSetting.YLabelSortStyle);
            // Each start label is saved as prefix plus sorting string;
            // InitializeValuesFromRegistry rebuilds it from these two values through CreateLabel.
            registry.Write(SystemDefaultGridLineSetting.XLabelPrefixRegString, curLabelSetting.StartLabelX.PrefixString);
            registry.Write(SystemDefaultGridLineSetting.YLabelPrefixRegString, curLabelSetting.StartLabelY.PrefixString);
            registry.Write(SystemDefaultGridLineSetting.XLabelStartStringRegString, curLabelSetting.StartLabelX.LabelStringForSorting);
            registry.Write(SystemDefaultGridLineSetting.YLabelStartStringRegString, curLabelSetting.StartLabelY.LabelStringForSorting);

            // The custom-entry settings are saved under their own keys so the custom combo choice
            // survives across sessions apart from the standard presets.
            registry.Write(SystemDefaultGridLineSetting.XLabelSortKindCustomRegString, (int)m_labelCustomSetting.XLabelSortKind);
            registry.Write(SystemDefaultGridLineSetting.YLabelSortKindCustomRegString, (int)m_labelCustomSetting.YLabelSortKind);
            registry.Write(SystemDefaultGridLineSetting.XLabelSortStyleCustomRegString, (int)m_labelCustomSetting.XLabelSortStyle);
            registry.Write(SystemDefaultGridLineSetting.YLabelSortStyleCustomRegString, (int)m_labelCustomSetting.YLabelSortStyle);
            registry.Write(SystemDefaultGridLineSetting.XLabelPrefixCustomRegString, m_labelCustomSetting.StartLabelX.PrefixString);
            registry.Write(SystemDefaultGridLineSetting.YLabelPrefixCustomRegString, m_labelCustomSetting.StartLabelY.PrefixString);
            registry.Write(SystemDefaultGridLineSetting.XLabelStartStringCustomRegString, m_labelCustomSetting.StartLabelX.LabelStringForSorting);
            registry.Write(SystemDefaultGridLineSetting.YLabelStartStringCustomRegString, m_labelCustomSetting.StartLabelY.LabelStringForSorting);

            this.m_rectGridTab.UpdateValuesToRegistry();
            this.m_arcGridTab.UpdateValuesToRegistry();
        }

        /// <summary>
        /// Builds "x;y;width;height;kind", for example "120;80;640;520;0" for a rectangular grid or
        /// a final "1" for a radial one. For any other create type the kind field stays empty, and
        /// the reader then rejects the whole string.
        /// </summary>
        private string getGeometryMainDialogInfo()
        {
            string curInfo;
            curInfo = Location.X + ";" + Location.Y + ";" + this.Width + ";" + this.Height + ";";
            if (this.CreatedConfig.GetCreateType() == CreateType.RectGridCreate)
            {
                curInfo += "0";
            }
            else if (this.CreatedConfig.GetCreateType() == CreateType.RadialGridCreate)
            {
                curInfo += "1";
            }
            return curInfo;
        }

        /// <summary>
        /// Applies a saved geometry string. The string must split into exactly five fields that all
        /// parse as integers, otherwise nothing changes. For example "120;80;640;520;1" moves the
        /// form to (120,80), sizes it 640 by 520 and checks rbRadius.
        /// </summary>
        private void setFromGeometryMainDialogInfo(string geoMainDialogInfo)
        {
            String[] curStrArr = geoMainDialogInfo.Split(new char[] { ';' });
            if (curStrArr.Length != 5)
            {
                return;
            }
            int curResult = 0;
            foreach (String s in curStrArr)
            {
                // An empty or non-numeric field, such as the empty trailing kind written for other
                // create types, rejects the whole string before any value is applied.
                if (false == int.TryParse(s, out curResult))
                {
                    return;
                }
            }

            int xPos, yPos, width, height;
            xPos = Location.X;
            yPos = Location.Y;
            width = this.Width;
            height = this.Height;
            for (int i = 0; i < curStrArr.Length; i++)
            {
                string curStr = curStrArr[i];
                int curResult1 = 0;
                if (int.TryParse(curStr, out curResult1))
                {

                    if (0 == i)
                    {
                        xPos = curResult1;
                    }
                    else if (1 == i)
                    {
                        yPos = curResult1;
                    }
                    else if (2 == i)
                    {
                        // Width and Height are applied at once, while the position is gathered and
                        // applied as one Location after the loop.
                        Width = curResult1;
                    }
                    else if (3 == i)
                    {
                        Height = curResult1;
                    }
                    else if (4 == i)
                    {
                        // Checking a radio button raises its CheckedChanged handler, which
                        // switches the mode only when the form is in one of the two create modes.
                        // Kind values other than 0 and 1 are ignored.
                        if (0 == curResult1) // Linear
                        {
                            this.rbLinear.Checked = true;
                        }
                        else if (1 == curResult1) // Radius
                        {
                            this.rbRadius.Checked = true;
                        }
                    }
                }
            }
            Location = new Point(xPos, yPos);
        }

        #endregion

        #region Support
        /// <summary>
        /// Copies the label controls into the active configuration's CustomSetting with change
        /// messages suspended. Combo indexes 0 to 2 map to fixed start labels and styles, and index
        /// 3 leaves the values the custom dialog merged in. The sub-grid order and delimiter are
        /// stored and the sample labels refreshed; in radial create mode the radial tab and
        /// clockwise flag are also copied. Exceptions inside are ignored, and messages resume and
        /// the form repaints in every case.
        /// </summary>
        private void UpdateLabelConfigUIToData()
        {
            // False while UpdateLabelConfigDataToUI is filling the controls; writing back then
            // would copy partly loaded control values into the settings.
            if (!m_uiChangeEventAvailable)
            {
                return;
            }

            CustomConfigure customSetting = this.CreatedConfig.CustomSetting;
            customSetting.SuspendMessage();
            try
            {
                // Update labeling configuration/data based on current UI value.
                customSetting.ShowLabels = this.chkShowLabels.Checked;
                customSetting.ShowLabelOnTop = this.chkLabelUp.Checked;
                customSetting.ShowLabelOnBottom = this.chkLabelDown.Checked;
                customSetting.ShowLabelOnLeft = this.chkLabelLeft.Checked;
                customSetting.ShowLabelOnRight = this.chkLabelRight.Checked;
                customSetting.SkipCharacters = this.txIgnoreChars.Text;
                // The preset start labels are created with standard sorting and an empty prefix,
                // whatever the configuration's current sort styles.
                StandardLabelInfoCollection lblInfoColl = new StandardLabelInfoCollection(customSetting.IsMainBeforeSub, StandardLabelInfoCollection.ToCharArray(customSetting.SkipCharacters), customSetting.SplitChar, LabelSortingStyle.Std);

                // Recorded so that cancelling a later custom-label dialog can restore this
                // selection.
                m_currentComboboxIndexX = this.cbXLabels.SelectedIndex;
                if (cbXLabels.SelectedIndex == 0)
                {
                    customSetting.XLabelSortKind = SortStyle.Positive;
                    customSetting.StartLabelX = lblInfoColl.CreateLabel("", "1", ""/* no prefix */);
                    customSetting.XLabelSortStyle = LabelSortingStyle.Std;
                }
                else if (cbXLabels.SelectedIndex == 1)
                {
                    customSetting.XLabelSortKind = SortStyle.Positive;
                    customSetting.StartLabelX = lblInfoColl.CreateLabel("", "A", ""/* no prefix */);
                    customSetting.XLabelSortStyle = LabelSortingStyle.Std;
                }
                else if (cbXLabels.SelectedIndex == 2)
                {
                    customSetting.XLabelSortKind = SortStyle.Positive;
                    customSetting.StartLabelX = lblInfoColl.CreateLabel("", "A", ""/* no prefix */);
                    customSetting.XLabelSortStyle = LabelSortingStyle.NoNumAtStart;
                }

                m_currentComboboxIndexY = this.cbYLabels.SelectedIndex;
                if (cbYLabels.SelectedIndex == 0)
                {
                    customSetting.YLabelSortKind = SortStyle.Positive;
                    customSetting.StartLabelY = lblInfoColl.CreateLabel("", "1", ""/* no prefix */);
                }
                else if (cbYLabels.SelectedIndex == 1)
                {
                    customSetting.YLabelSortKind = SortStyle.Positive;
                    customSetting.StartLabelY = lblInfoColl.CreateLabel("", "A", ""/* no prefix */);
                    customSetting.YLabelSortStyle = LabelSortingStyle.Std;
                }
                else if (cbYLabels.SelectedIndex == 2)
                {
                    customSetting.YLabelSortKind = SortStyle.Positive;
                    customSetting.StartLabelY = lblInfoColl.CreateLabel("", "A", ""/* no prefix */);
                    customSetting.YLabelSortStyle = LabelSortingStyle.NoNumAtStart;
                }

                // Index 0 of cbSubGridPre is the main-first item. The trailing label then names
                // the part that comes after the delimiter.
                if (cbSubGridPre.SelectedIndex == 0)
                {
                    customSetting.IsMainBeforeSub = true;
                    lbSubGridLast.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_SUB");
                }
                else
                {
                    customSetting.IsMainBeforeSub = false;
                    lbSubGridLast.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_MAIN");
                }
                // Converts the chosen delimiter text to a character, with "space" giving ' ' and
                // "none" giving the zero character.
                customSetting.SplitChar = getSplitCharFrom(cbSubGridSplit.Text);
                string curSplit;
                if (customSetting.SplitChar != (char)0)
                {
                    curSplit = customSetting.SplitChar.ToString();
                }
                else
                {
                    curSplit = "";
                }
                // Builds the sample text from the chosen order and delimiter. With '-' and main
                // first it reads "2-1, 2-2, "; with sub first, "1-2, 2-2, "; with no delimiter,
                // "21, 22, ".
                if (customSetting.IsMainBeforeSub)
                {
                    this.lbSubGridLabelSample2.Text = "2" + curSplit + "1, 2" + curSplit + "2, ";
                }
                else
                {
                    this.lbSubGridLabelSample2.Text = "1" + curSplit + "2, 2" + curSplit + "2, ";
                }
                // Places each sample label directly to the right of the one before it, so the
                // three read as one line whatever their widths.
                this.lbSubGridLabelSample2.Location = new Point(this.lbSubGridLabelSample1.Location.X + this.lbSubGridLabelSample1.Width, this.lbSubGridLabelSample1.Location.Y);
                this.lbSubGridLabelSample3.Location = new Point(this.lbSubGridLabelSample2.Location.X + this.lbSubGridLabelSample2.Width, this.lbSubGridLabelSample2.Location.Y);

                // Update UI extension values.
                if (this.CreatedConfig.GetCreateType() == CreateType.RadialGridCreate)
                {
                    m_arcGridTab.UpdateLabelConfigUIToData();
                    ArcGridLineCreateConfiguration curConfigure = this.CreatedConfig as ArcGridLineCreateConfiguration;
                    curConfigure.CustomSetting.IsClockWiseArc = m_arcConfigure.ArcGridLineInfo[0].ClockWise;
                }
            }
            catch
            {
                //  ignored
            }
            finally
            {
                // Runs even after an exception has been ignored, so the configuration's change
                // messages are always turned back on.
                customSetting.RestoreMessage();
                this.Refresh();
            }
        }

        /// <summary>
        /// Maps delimiter display text to a character. The localized "space" text gives ' ', the
        /// localized "none" text gives the zero character, any other text gives its first character
        /// ("-" gives '-'), and empty text gives the system default delimiter.
        /// </summary>
        private static char getSplitCharFrom(string text)
        {
            if (text == StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_DELIMITER_SPCE"))
            {
                return ' ';
            }
            else if (text == StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_DELIMITER_NONE"))
            {
                return (char)0;
            }
            else if (text.Length >= 1)
            {
                return text[0];
            }
            else // text is "", return default.
            {
                return SystemDefaultGridLineSetting.SplitChar;
            }
        }

        /// <summary>
        /// Inverse of getSplitCharFrom for the values it produces: ' ' gives the localized "space"
        /// text, the zero character gives the "none" text, and any other character gives itself as
        /// a string.
        /// </summary>
        private static string getSplitStringFrom(char c)
        {
            if (' ' == c)
            {
                return StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_DELIMITER_SPCE");
            }
            else if ((char)0 == c)
            {
                return StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_DELIMITER_NONE");
            }
            else
            {
                return c.ToString();
            }
        }

        /// <summary>
        /// 将修改后的设定反射到各UI Component的值上
        /// </summary>
        private void UpdateLabelConfigDataToUI()
        {
            CustomConfigure curLabelConfigAndData = this.CreatedConfig.CustomSetting;
            try
            {
                // Change handlers fired by the assignments below see the flag as false and skip
                // UpdateLabelConfigUIToData. For example, setting chkShowLabels.Checked raises
                // chkShowLabels_CheckedChanged, which would otherwise write the not-yet-loaded
                // combo values back into the settings.
                curLabelConfigAndData.SuspendMessage();
                m_uiChangeEventAvailable = false;

                this.chkShowLabels.Checked = curLabelConfigAndData.ShowLabels;
                // The four side checkboxes are enabled only when labels are shown, matching
                // chkShowLabels_CheckedChanged.
                this.chkLabelUp.Enabled = this.chkShowLabels.Checked;
                this.chkLabelDown.Enabled = this.chkShowLabels.Checked;
                this.chkLabelLeft.Enabled = this.chkShowLabels.Checked;
                this.chkLabelRight.Enabled = this.chkShowLabels.Checked;
                this.chkLabelUp.Checked = curLabelConfigAndData.ShowLabelOnTop;
                this.chkLabelDown.Checked = curLabelConfigAndData.ShowLabelOnBottom;
                this.chkLabelLeft.Checked = curLabelConfigAndData.ShowLabelOnLeft;
                this.chkLabelRight.Checked = curLabelConfigAndData.ShowLabelOnRight;
                this.lbLeftRightDir.Enabled = true;
                this.lbUpdownDir.Enabled = true;
                this.cbXLabels.Enabled = true;
                this.cbYLabels.Enabled = true;
                this.btnSelectLabelStyle.Enabled = true;
                this.txIgnoreChars.Text = curLabelConfigAndData.SkipCharacters;
                // Chooses the combo index from the same three presets GetCustomLabelSettingString
                // recognizes. A start of "1" with Positive sorting gives index 0 whatever the sort
                // style; "A" with Std gives 1; "A" with NoNumAtStart gives 2; anything else gives
                // the custom index 3, whose item text and tooltip are rebuilt from the settings.
                if (curLabelConfigAndData.StartLabelX.LabelString == "1" && curLabelConfigAndData.XLabelSortKind == SortStyle.Positive)
                {
                    cbXLabels.SelectedIndex = 0;
                }
                else if (curLabelConfigAndData.StartLabelX.LabelString == "A" && curLabelConfigAndData.XLabelSortKind == SortStyle.Positive && curLabelConfigAndData.XLabelSortStyle == LabelSortingStyle.Std)
                {
                    cbXLabels.SelectedIndex = 1;
                }
                else if (curLabelConfigAndData.StartLabelX.LabelString == "A" && curLabelConfigAndData.XLabelSortKind == SortStyle.Positive && curLabelConfigAndData.XLabelSortStyle == LabelSortingStyle.NoNumAtStart)
                {
                    cbXLabels.SelectedIndex = 2;
                }
                else
                {
                    cbXLabels.SelectedIndex = 3;
                    updateToolTip_displayString(cbXLabels, GetCustomLabelSettingString(curLabelConfigAndData, /* isX */true, /* custom */true));
                }

                if (curLabelConfigAndData.StartLabelY.LabelString == "1" && curLabelConfigAndData.YLabelSortKind == SortStyle.Positive)
                {
                    cbYLabels.SelectedIndex = 0;
                }
                else if (curLabelConfigAndData.StartLabelY.LabelString == "A" && curLabelConfigAndData.YLabelSortKind == SortStyle.Positive && curLabelConfigAndData.YLabelSortStyle == LabelSortingStyle.Std)
                {
                    cbYLabels.SelectedIndex = 1;
                }
                else if (curLabelConfigAndData.StartLabelY.LabelString == "A" && curLabelConfigAndData.YLabelSortKind == SortStyle.Positive && curLabelConfigAndData.YLabelSortStyle == LabelSortingStyle.NoNumAtStart)
                {
                    cbYLabels.SelectedIndex = 2;
                }
                else
                {
                    cbYLabels.SelectedIndex = 3;
                    updateToolTip_displayString(cbYLabels, GetCustomLabelSettingString(curLabelConfigAndData, /* isX */false, /* custom */true));
                }

                // Index 0 of cbSubGridPre stands for main-before-sub, the same mapping
                // UpdateLabelConfigUIToData uses in the other direction.
                if (curLabelConfigAndData.IsMainBeforeSub)
                {
                    cbSubGridPre.SelectedIndex = 0;
                    this.lbSubGridLast.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_SUB");
                }
                else
                {
                    cbSubGridPre.SelectedIndex = 1;
                    this.lbSubGridLast.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_MAIN");
                }

                // cbSubGridSplit is a drop-down list, so setting Text selects the item whose text
                // matches the display string from getSplitStringFrom.
                cbSubGridSplit.Text = getSplitStringFrom(curLabelConfigAndData.SplitChar);

                // Stores the indexes chosen from the data as the ones to restore if a custom-label
                // dialog is later cancelled.
                m_currentComboboxIndexX = cbXLabels.SelectedIndex;
                m_currentComboboxIndexY = cbYLabels.SelectedIndex;

                // Same sample-label update as in UpdateLabelConfigUIToData, so the samples match
                // the loaded delimiter and order.
                string curSplit;
                if (curLabelConfigAndData.SplitChar != (char)0)
                {
                    curSplit = curLabelConfigAndData.SplitChar.ToString();
                }
                else
                {
                    curSplit = "";
                }
                if (curLabelConfigAndData.IsMainBeforeSub)
                {
                    this.lbSubGridLabelSample2.Text = "2" + curSplit + "1, 2" + curSplit + "2, ";
                }
                else
                {
                    this.lbSubGridLabelSample2.Text = "1" + curSplit + "2, 2" + curSplit + "2, ";
                }
                this.lbSubGridLabelSample2.Location = new Point(this.lbSubGridLabelSample1.Location.X + this.lbSubGridLabelSample1.Width, this.lbSubGridLabelSample1.Location.Y);
                this.lbSubGridLabelSample3.Location = new Point(this.lbSubGridLabelSample2.Location.X + this.lbSubGridLabelSample2.Width, this.lbSubGridLabelSample2.Location.Y);
            }
            catch
            {
                //  ignored
            }
            finally
            {
                // Restored in finally so the controls write back again even if loading threw.
                m_uiChangeEventAvailable = true;
                curLabelConfigAndData.RestoreMessage();
            }

            Refresh();
        }


        #endregion

        #region Event Responses

        void GridLineConfigureForm_OnRecAttach()
        {
            // Assigning DialogResult on a modal form closes it, so ShowDialogAcad or ShowEdit
            // returns Ignore to the caller.
            this.DialogResult = DialogResult.Ignore;
        }

        void GridLineConfigureForm_OnArcAttach()
        {
            // Same as the rectangular handler: the dialog closes with Ignore.
            this.DialogResult = DialogResult.Ignore;
        }

        #endregion

        #region Events

        /// <summary>
        /// Passing true marks the active configuration dirty; either way OK and the preview are
        /// refreshed.
        /// </summary>
        private void Configure_Change(bool updateObject)
        {
            if (updateObject)
                this.CreatedConfig.Dirty = true;
            OnRefresh();
        }

        /// <summary>
        /// Describes the start label and sort settings for one direction. The three preset
        /// combinations return their fixed combo texts, with the localized "custom" text and two
        /// spaces in front only when isCustom is true. Any other combination generates its first
        /// three labels and always gets that prefix.
        /// </summary>
        private string GetCustomLabelSettingString(CustomConfigure config, bool isLabelSettingX, bool isCustom)
        {
            LabelInfo startLabel;
            SortStyle lblKind;
            LabelSortingStyle labelStyle;
            if (isLabelSettingX)
            {
                lblKind = config.XLabelSortKind;
                startLabel = config.StartLabelX;
                labelStyle = config.XLabelSortStyle;
            }
            else
            {
                lblKind = config.YLabelSortKind;
                startLabel = config.StartLabelY;
                labelStyle = config.YLabelSortStyle;
            }

            string result = "";
            string prefix = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_CUSTOM_LABEL") + "  ";
            // These three conditions match indexes 0 to 2 in UpdateLabelConfigDataToUI, so a
            // preset chosen through the custom dialog is still shown with its plain preset text.
            if (startLabel.LabelString == "1" && lblKind == SortStyle.Positive)
            {
                result = "1,2,3... ";
                if (isCustom)
                    result = prefix + result;
            }
            else if (startLabel.LabelString == "A" && lblKind == SortStyle.Positive && labelStyle == LabelSortingStyle.Std)
            {
                result = "A,B,C...A1,B1,C1";
                if (isCustom)
                    result = prefix + result;
            }
            else if (startLabel.LabelString == "A" && lblKind == SortStyle.Positive && labelStyle == LabelSortingStyle.NoNumAtStart)
            {
                result = "A,B,C...AA,AB,AC";
                if (isCustom)
                    result = prefix + result;
            }
            else
            {
                // The collection uses the configuration's skip characters, delimiter and this
                // direction's sort style, so the sample labels skip the same characters real
                // labels would.
                StandardLabelInfoCollection lblInfoColl = new StandardLabelInfoCollection(config.IsMainBeforeSub, StandardLabelInfoCollection.ToCharArray(config.SkipCharacters), config.SplitChar, labelStyle);
                lblInfoColl.SetInitialLabel(startLabel);
                // Positive lists the labels start-first. Example: with
                // a start label S and two appended labels L1 and L2, Positive gives "S,L1,L2..."
                // and any other kind gives "...L2,L1,S".
                bool isPositive = lblKind == SortStyle.Positive;
                // Two appends after the start label give three labels, at indexes 0 to 2.
                lblInfoColl.Append(true);
                lblInfoColl.Append(true);
                if (isPositive)
                {
                    result += lblInfoColl[0].LabelString;
                    result += ",";
                    result += lblInfoColl[1].LabelString;
                    result += ",";
                    result += lblInfoColl[2].LabelString;
                    result += "...";
                }
                else
                {
                    result += "...";
                    result += lblInfoColl[2].LabelString;
                    result += ",";
                    result += lblInfoColl[1].LabelString;
                    result += ",";
                    result += lblInfoColl[0].LabelString;
                }
                // In this branch the prefix is added even when isCustom is false.
                result = prefix + result;
            }
            return result;

        }
        #endregion

        #region AECID_EVENTS
        /// <summary>
        /// Sets the dirty flag after any label setting change. In the two create modes a
        /// configuration with no lines to generate is kept clean; in every other mode, or when
        /// lines exist, it is marked dirty. With zero lines OnRefresh still disables OK, so in edit
        /// modes this only records the change.
        /// </summary>
        private void LabelsSetting_LabelSettingChange()//To label setting events in labelsetting
        {
            if (this.CreatedConfig.GetAllLinesToGenerate().Count == 0)
            {
                if (GridLineCreateType == CreateType.RadialGridCreate || GridLineCreateType == CreateType.RectGridCreate)
                {
                    this.CreatedConfig.Dirty = false;
                }
                else
                {
                    this.CreatedConfig.Dirty = true;
                }
            }
            else
            {
                this.CreatedConfig.Dirty = true;
            }
            
            OnRefresh();
        }

        //Draw preview image for the grid
        private void pnPreview_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            // A new PreViewPainter is built on every paint. The two rectangular modes draw the
            // rectangular configuration and the two radial modes the radial one; CommonEdit draws
            // CreatedConfig, which is the radial configuration, as a preview only.
            if (this.GridLineCreateType == CreateType.RectGridCreate || this.GridLineCreateType == CreateType.RectGridEdit)
            {
                PreViewPainter pg = new PreViewPainter(e.Graphics, this.RectGridCreateConfigure);
                pg.Draw();
            }
            else if ((this.GridLineCreateType == CreateType.RadialGridCreate || this.GridLineCreateType == CreateType.RadialGridEdit))
            {
                PreViewPainter pg = new PreViewPainter(e.Graphics, this.ArcGridCreateConfigure);
                pg.Draw();
            }
            else if (GridLineCreateType == CreateType.CommonEdit)
            {
                PreViewPainter pg = new PreViewPainter(e.Graphics, this.CreatedConfig);
                pg.DrawPreviewOnly = true;
                pg.Draw();
            }
        }

        private void OnPreviewResize(object sender, EventArgs e)
        {
            // Repaints only the preview panel, not the whole form.
            this.pnPreview.Refresh();
        }

        #region Buttons' Responses
        /// <summary>
        /// Copies the controls into the settings first so the registry receives the latest values,
        /// then saves them and closes with OK.
        /// </summary>
        private void btnOK_Click(object sender, System.EventArgs e)
        {
            UpdateLabelConfigUIToData();
            UpdateValuesToRegistry();
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Only sets the result and closes. Label settings already written into the configuration
        /// while the dialog was open stay in it.
        /// </summary>
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void btnHelp_Click(object sender, System.EventArgs e)
        {
            // Opens help for this form, keyed by the form's Name.
            AecColumnGridExUtilities.ShowHelpFile(this, this.Name);          
        }

        #endregion

        #region OtherReactions

        /// <summary>
        /// Runs when the form loads. It applies the current mode again, syncs the radio buttons,
        /// fixes the minimum size, then restores the saved window geometry.
        /// </summary>
        private void GridLineConfigureForm_Load(object sender, System.EventArgs e)
        {
            // Assigning the property to itself runs the setter, which applies tab visibility,
            // reloads the label controls and refreshes OK for the current mode.
            GridLineCreateType = GridLineCreateType;
            if (GridLineCreateType == CreateType.RectGridCreate || GridLineCreateType ==CreateType.RectGridEdit)
            {
                rbLinear.Checked = true;
            }
            else if (GridLineCreateType == CreateType.RadialGridCreate || GridLineCreateType == CreateType.RadialGridEdit)
            {
                rbRadius.Checked = true;
            }

            //Avoid MinimumSize problem
            bool isRadiusGridLineTab = rbRadius.Checked;
            // In the create modes, checking rbRadius switches the form to radial creation, and the
            // line below switches it back to rectangular unless radial was the starting choice. In
            // the edit modes the radio handlers do nothing.
            rbRadius.Checked = true;
            if (!isRadiusGridLineTab)
            {
                rbLinear.Checked = true;
            }

            int minHeightOffset = this.m_arcGridTab.GetMinHeightOffset();
            // Lets the preview panel shrink until its width is 0.618 of its height. For a 300 by
            // 400 panel the offset is 300 - 247 = 53, so the form's minimum width is its current
            // width minus 53.
            int minWidthOffset = (this.pnPreview.Width - (int)(this.pnPreview.Height * 0.618));
            // The minimum height is the current height reduced by the offset the radial tab
            // reports.
            this.MinimumSize = new Size(this.Width - minWidthOffset, this.Height - minHeightOffset);
            //End

            string geo = SystemDefaultGridLineSetting.DialogRegistry.GetString(SystemDefaultGridLineSetting.GeometryMainDialogInfoRegString, "");
            // Applied last, so the saved position, size and grid kind override the ones set above.
            // A malformed or empty string leaves them unchanged.
            setFromGeometryMainDialogInfo(geo);
        }

        #region Label Responses
        /// <summary>
        /// Each side checkbox writes all label controls back through UpdateLabelConfigUIToData, not
        /// just its own flag.
        /// </summary>
        private void chkLabelLeft_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateLabelConfigUIToData();
        }

        private void chkLabelRight_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateLabelConfigUIToData();
        }

        private void chkLabelUp_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateLabelConfigUIToData();
        }

        private void chkLabelDown_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateLabelConfigUIToData();
        }

        private void txGridExtension_TextChanged(object sender, System.EventArgs e)
        {
            UpdateLabelConfigUIToData();
        }

        private void txLabelExtension_TextChanged(object sender, System.EventArgs e)
        {
            UpdateLabelConfigUIToData();
        }

        /// <summary>
        /// Copies one direction's start label, sort kind and sort style from source into target,
        /// leaving the other direction untouched. The start label is copied so target does not
        /// share the source's LabelInfo object.
        /// </summary>
        private void mergeCustomLabelSetting(CustomConfigure target, CustomConfigure source, bool isXdirection)
        {
            if (isXdirection)
            {
                target.StartLabelX = source.StartLabelX.Copy();
                target.XLabelSortKind = source.XLabelSortKind;
                target.XLabelSortStyle = source.XLabelSortStyle;
            }
            else
            {
                target.StartLabelY = source.StartLabelY.Copy();
                target.YLabelSortKind = source.YLabelSortKind;
                target.YLabelSortStyle = source.YLabelSortStyle;
            }
        }

        /// <summary>
        /// Wired to SelectionChangeCommitted, so it runs only for user choices, not for
        /// SelectedIndex set in code. Choosing the custom entry opens the custom-label dialog. OK
        /// merges its X settings into the active configuration, and cancel restores the previous
        /// index. The settings are then written back and the X item text and tooltip are rebuilt.
        /// </summary>
        private void cbXLabels_SelectedIndexCommitted(object sender, System.EventArgs e)
        {
            if (this.cbXLabels.SelectedIndex == 3)
            {
                // The dialog opens only while the configuration reports IsMessageActive. Otherwise
                // the custom index stays selected without asking.
                if (this.CreatedConfig.CustomSetting.IsMessageActive)
                {
                    using CustomLabelSettingForm form = new CustomLabelSettingForm(/* isX */ true, m_labelCustomSetting, m_labelCustomSetting);
                    // The form is disposed when the block that declares it ends, after its Setting
                    // has been merged.
                    DialogResult dr = form.ShowDialog();
                    if (DialogResult.OK == dr)
                    {
                        m_currentComboboxIndexX = this.cbXLabels.SelectedIndex;
                        mergeCustomLabelSetting(this.CreatedConfig.CustomSetting, form.Setting, true);
                    }
                    else
                    {
                        // Reverts to the last kept index. Because SelectedIndex is set in code,
                        // this handler is not raised again.
                        this.cbXLabels.SelectedIndex = m_currentComboboxIndexX;
                    }
                }
            }
            else
            {
                m_currentComboboxIndexX = this.cbXLabels.SelectedIndex;
            }
            // For index 3 this keeps the merged X values; for indexes 0 to 2 it applies the
            // matching preset.
            UpdateLabelConfigUIToData();

            // The "custom" prefix is shown only when the custom entry is the one selected.
            updateToolTip_displayString(cbXLabels, GetCustomLabelSettingString(this.CreatedConfig.CustomSetting, /* isX */ true, /* custom */ this.cbXLabels.SelectedIndex == 3));
            this.Refresh();
        }

        /// <summary>
        /// Y counterpart of cbXLabels_SelectedIndexCommitted, with the same dialog, merge and
        /// restore rules but applied to the Y start label, sort kind and sort style.
        /// </summary>
        private void cbYLabels_SelectedIndexCommitted(object sender, System.EventArgs e)
        {
            if (this.cbYLabels.SelectedIndex == 3)
            {
                if (this.CreatedConfig.CustomSetting.IsMessageActive)
                {
                    using CustomLabelSettingForm form = new CustomLabelSettingForm(/* isY */ false, m_labelCustomSetting, m_labelCustomSetting);
                    DialogResult dr = form.ShowDialog();
                    if (DialogResult.OK == dr)
                    {
                        m_currentComboboxIndexY = this.cbYLabels.SelectedIndex;
                        mergeCustomLabelSetting(this.CreatedConfig.CustomSetting, form.Setting, /* isY */ false);
                    }
                    else
                    {
                        // Reverts to the last kept Y index without raising this handler again.
                        this.cbYLabels.SelectedIndex = m_currentComboboxIndexY;
                    }
                }
            }
            else
            {
                m_currentComboboxIndexY = this.cbYLabels.SelectedIndex;
            }

            UpdateLabelConfigUIToData();
            updateToolTip_displayString(cbYLabels, GetCustomLabelSettingString(this.CreatedConfig.CustomSetting, /* isY */ false, /* custom */ this.cbYLabels.SelectedIndex == 3));
            this.Refresh();
        }

        /// <summary>
        /// Any old tooltip is removed first. A new one holding the full text is set only when the
        /// text is wider than the combo less a scroll bar width. The selected item is then replaced
        /// by the text cut to fit, so SelectedIndex must be 0 or more.
        /// </summary>
        private void updateToolTip_displayString(ComboBox cbLabels, string originalString)
        {
            using Graphics graphics = cbLabels.CreateGraphics();
            SizeF displaySize = UIUtilities.MeasureDisplayStringWidth(graphics, originalString, cbLabels.Font);
            bool shouldCreate = displaySize.Width > cbLabels.Width - SystemInformation.VerticalScrollBarWidth/*scroll bar*/;
            if (!shouldCreate)
            {
                m_tooltip.ReleaseToolTip(cbLabels);// to remove it 
            }
            else
            {
                m_tooltip.ReleaseToolTip(cbLabels);
                m_tooltip.SetToolTip(cbLabels, originalString);
            }
            cbLabels.Items[cbLabels.SelectedIndex] = GetDisplayString(cbLabels, originalString);
        }

        /// <summary>
        /// Returns the text unchanged if it fits in the combo width less a scroll bar width.
        /// Otherwise it keeps characters while the kept text plus the next character plus "..."
        /// still fits. For example, with a 100 pixel combo, a 17 pixel scroll bar, 8 pixel
        /// characters and a 9 pixel "...", nine characters fit (81 pixels), the tenth would need
        /// 89, so nine characters plus "..." are returned.
        /// </summary>
        private static string GetDisplayString(ComboBox cbLabels, string originalString)
        {
            using Graphics graphics = cbLabels.CreateGraphics();
            SizeF displaySize = UIUtilities.MeasureDisplayStringWidth(graphics, originalString, cbLabels.Font);
            if (displaySize.Width <= cbLabels.Width - SystemInformation.VerticalScrollBarWidth/*scroll bar*/)
            {
                return originalString;
            }
            else
            {
                string result = "";
                foreach (char c in originalString)
                {
                    // Trailing dots of the kept text are left out of this measurement only; the
                    // returned text keeps them.
                    displaySize = UIUtilities.MeasureDisplayStringWidth(graphics, result.TrimEnd('.') + c + "...", cbLabels.Font);
                    if (displaySize.Width + SystemInformation.VerticalScrollBarWidth/*scroll bar*/ > cbLabels.Width)
                    {
                        return result + "...";
                    }
                    result += c;
                }
                return result;
            }
        }

        /// <summary>
        /// Opens the label style picker with the current style selected. On OK the chosen style
        /// name is stored in the active configuration's label settings; on any other result nothing
        /// changes.
        /// </summary>
        private void btnSelectLabelStyle_Click(object sender, System.EventArgs e)
        {
            using MvBlockRefStyleSelectForm form = new MvBlockRefStyleSelectForm(this.CreatedConfig.CustomSetting.LabelStyleName);
            DialogResult dr = form.ShowDialog();
            if (dr == DialogResult.OK)
            {
                this.CreatedConfig.CustomSetting.LabelStyleName = form.SelectedStyleName;
            }
            else
            {
                return;
            }
        }

        /// <summary>
        /// KeyPreview is on, so the form sees these keys before its controls. Enter and the Cancel
        /// key press OK or Cancel only when that button is enabled, Alt+N and Alt+R select the
        /// linear or radial kind, and F1 opens help.
        /// </summary>
        private void GridLineConfigureForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Enter)
            {
                if (this.btnOK.Enabled)
                {
                    btnOK.PerformClick();
                }
            }
            else if (e.KeyCode == System.Windows.Forms.Keys.Cancel)
            {
                if (this.btnCancel.Enabled)
                {
                    this.btnCancel.PerformClick();
                }
            }
            else if (e.Alt == true && e.KeyCode == System.Windows.Forms.Keys.N)
            {
                // Checking the radio button changes the grid kind only in the create modes,
                // because the CheckedChanged handlers ignore the edit modes.
                if (!this.rbLinear.Checked)
                {
                    this.rbLinear.Checked = true;
                }
            }
            else if (e.Alt == true && e.KeyCode == System.Windows.Forms.Keys.R)
            {
                if (!this.rbRadius.Checked)
                {
                    this.rbRadius.Checked = true;
                }
            }
            else if (e.KeyCode == Keys.F1)
            {
                AecColumnGridExUtilities.ShowHelpFile(this, this.Name);
            }
        }


        #endregion

        /// <summary>
        /// Enables the four side checkboxes to match the main one, then writes all label controls
        /// back to the settings.
        /// </summary>
        private void chkShowLabels_CheckedChanged(object sender, System.EventArgs e)
        {
            bool isChecked = this.chkShowLabels.Checked;
            chkLabelUp.Enabled = isChecked;
            chkLabelLeft.Enabled = isChecked;
            chkLabelRight.Enabled = isChecked;
            chkLabelDown.Enabled = isChecked;

            UpdateLabelConfigUIToData();
        }

        private void chkIgnoreChars_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateLabelConfigUIToData();
        }

        /// <summary>
        /// Runs whenever the check state changes and does not read Checked. It acts only in the two
        /// create modes, so edit modes keep their locked grid kind.
        /// </summary>
        private void rbLinear_CheckedChanged(object sender, System.EventArgs e)
        {
            if (this.GridLineCreateType == CreateType.RectGridCreate || this.GridLineCreateType == CreateType.RadialGridCreate)
            {
                GridLineCreateType = CreateType.RectGridCreate;
            }
        }

        /// <summary>
        /// Radial counterpart of rbLinear_CheckedChanged, with the same create-mode-only rule.
        /// </summary>
        private void rbRadius_CheckedChanged(object sender, System.EventArgs e)
        {
            if (this.GridLineCreateType == CreateType.RectGridCreate || this.GridLineCreateType == CreateType.RadialGridCreate)
            {
                GridLineCreateType = CreateType.RadialGridCreate;
            }
        }
        #endregion

        /// <summary>
        /// Edits the three extension lengths in a separate dialog with change messages suspended,
        /// copying them back only when the dialog returns OK. Messages then resume and OK and the
        /// preview are refreshed.
        /// </summary>
        private void btnAdvancedSetting_Click(object sender, System.EventArgs e)
        {
            CustomConfigure tempCustomConfigure = this.CreatedConfig.CustomSetting;
            tempCustomConfigure.SuspendMessage();

            using GridLineAdvancedSetting form = new GridLineAdvancedSetting();
            // The current values are copied into EditingData so the dialog starts from them. Its
            // results are read back from form.Data only on OK.
            GridLineAdvancedSetting.EditingData data = new GridLineAdvancedSetting.EditingData();
            {
                data.m_bubbleExtension = tempCustomConfigure.LabelExtension;
                data.m_gridExtension = tempCustomConfigure.GridLineExtension;
                data.m_gridEndExtension = tempCustomConfigure.GridEndExtension;
            }
            form.Data = data;
            DialogResult dr = form.ShowDialog();
            if (DialogResult.OK == dr)
            {
                tempCustomConfigure.GridLineExtension = form.Data.m_gridExtension;
                tempCustomConfigure.LabelExtension = form.Data.m_bubbleExtension;
                tempCustomConfigure.GridEndExtension = form.Data.m_gridEndExtension;
            }
            tempCustomConfigure.RestoreMessage();
            OnRefresh();
        }

        /// <summary>
        /// A change of main or sub order writes all label controls back and updates the sample
        /// labels.
        /// </summary>
        private void cbSubGridPre_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            UpdateLabelConfigUIToData();
        }

        /// <summary>
        /// Paints over a 20 pixel wide strip starting 20 pixels right of the clipped area's left
        /// edge, then draws the linear grid icon there, centered vertically. For a 24 pixel button
        /// and a 16 pixel icon the icon is offset by 4 pixels.
        /// </summary>
        private void rbLinear_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            Rectangle rectFill = e.ClipRectangle;
            Rectangle rect = new Rectangle(rectFill.X + 20, e.ClipRectangle.Y, 20, e.ClipRectangle.Height);
            e.Graphics.FillRectangle(SystemBrushes.Control, rect);
            int iptY = (rbLinear.Height - StringResource.GetIcon("column_gridex_linear_grid_draw").Height) / 2;
            e.Graphics.DrawIcon(StringResource.GetIcon("column_gridex_linear_grid_draw"), rect.X, rect.Y + iptY);
        }

        /// <summary>
        /// Same drawing as rbLinear_Paint with the radial icon. The vertical centering uses
        /// rbLinear's height.
        /// </summary>
        private void rbRadius_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            Rectangle rectFill = e.ClipRectangle;
            Rectangle rect = new Rectangle(rectFill.X + 20, e.ClipRectangle.Y, 20, e.ClipRectangle.Height);
            e.Graphics.FillRectangle(SystemBrushes.Control, rect);
            int iptY = (rbLinear.Height - StringResource.GetIcon("column_gridex_radial_grid_draw").Height) / 2;
            e.Graphics.DrawIcon(StringResource.GetIcon("column_gridex_radial_grid_draw"), rect.X, rect.Y + iptY);
        }

        /// <summary>
        /// The settings are updated first, so SplitChar already holds the new choice when it is
        /// checked. The no-delimiter warning appears only when the flag allows UI changes, so
        /// loading a stored "none" value in UpdateLabelConfigDataToUI does not show it.
        /// </summary>
        private void cbSubGridSplit_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateLabelConfigUIToData();

            if (this.CreatedConfig.CustomSetting.SplitChar == 0 && m_uiChangeEventAvailable)
            {
                AecColumnGridExUtilities.ShowWarningDialogForNoneDelimiter();
            }
        }

        private void txIgnoreChars_TextChanged(object sender, EventArgs e)
        {
            UpdateLabelConfigUIToData();
        }

        private void GridLineConfigureForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Runs on every close, including cancel and Ignore, so the last window geometry is
            // always saved.
            UpdateDlgGeoToRegistry();
        }

        private void pnPreview_Resize(object sender, EventArgs e)
        {
            // Repaints the whole form, including the preview, after the preview panel is resized.
            this.Refresh();
        }

        #region Supporting Functions

        private TabControl RectTabControl
        {
            get
            {
                // Gives the tab control inside the rectangular grid tab.
                return this.m_rectGridTab.Tab;
            }
        }

        private void AddToolTips()
        {
            // Tooltips use the shared AecUiToolTip, the same instance whose combo tooltips
            // updateToolTip_displayString replaces.
            m_tooltip.SetToolTip(rbLinear, StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_ORTHOGONAL"));
            m_tooltip.SetToolTip(rbRadius, StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_RADIAL"));
            m_tooltip.SetToolTip(chkShowLabels, StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_TOOLTIP_SHOW_LABEL"));
            m_tooltip.SetToolTip(chkLabelUp, StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_TOOLTIP_LABEL_UP"));
            m_tooltip.SetToolTip(chkLabelLeft, StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_TOOLTIP_LABEL_LEFT"));
            m_tooltip.SetToolTip(chkLabelRight, StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_TOOLTIP_LABEL_RIGHT"));
            m_tooltip.SetToolTip(chkLabelDown, StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_TOOLTIP_LABEL_DOWN"));
            m_tooltip.SetToolTip(btnSelectLabelStyle, StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_TOOLTIP_SELECT_BUBBLE_STYLE"));
            m_tooltip.SetToolTip(btnAdvancedSetting, StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_TOOLTIP_ADVANCED_SETTINGS"));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // components is disposed only when disposing is true, as the standard Form dispose
                // pattern requires.
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代碼

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GridLineConfigureForm));
            this.gpCreateLabel = new System.Windows.Forms.GroupBox();
            this.lbIgnoreChars = new System.Windows.Forms.Label();
            this.gpSubGridSetting = new System.Windows.Forms.GroupBox();
            this.cbSubGridSplit = new System.Windows.Forms.ComboBox();
            this.cbSubGridPre = new System.Windows.Forms.ComboBox();
            this.lbSubGridLabelResult = new System.Windows.Forms.Label();
            this.lbSubGridLabelSample3 = new System.Windows.Forms.Label();
            this.lbSubGridLabelSample2 = new System.Windows.Forms.Label();
            this.lbSubGridLabelSample1 = new System.Windows.Forms.Label();
            this.lbSubGridLast = new System.Windows.Forms.Label();
            this.lbSubGridLabelFormat = new System.Windows.Forms.Label();
            this.btnAdvancedSetting = new System.Windows.Forms.Button();
            this.txIgnoreChars = new System.Windows.Forms.TextBox();
            this.chkShowLabels = new System.Windows.Forms.CheckBox();
            this.lbUpdownDir = new System.Windows.Forms.Label();
            this.lbLeftRightDir = new System.Windows.Forms.Label();
            this.picLabelSelectCheck = new System.Windows.Forms.PictureBox();
            this.cbYLabels = new System.Windows.Forms.ComboBox();
            this.cbXLabels = new System.Windows.Forms.ComboBox();
            this.chkLabelRight = new System.Windows.Forms.CheckBox();
            this.chkLabelLeft = new System.Windows.Forms.CheckBox();
            this.chkLabelDown = new System.Windows.Forms.CheckBox();
            this.chkLabelUp = new System.Windows.Forms.CheckBox();
            this.btnSelectLabelStyle = new System.Windows.Forms.Button();
            this.gpPreview = new System.Windows.Forms.GroupBox();
            this.pnPreview = new System.Windows.Forms.Panel();
            this.gpOverallConfig = new System.Windows.Forms.GroupBox();
            this.rbRadius = new System.Windows.Forms.RadioButton();
            this.rbLinear = new System.Windows.Forms.RadioButton();
            this.pnUCContainer = new System.Windows.Forms.Panel();
            this.btnHelp = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.gpCreateLabel.SuspendLayout();
            this.gpSubGridSetting.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLabelSelectCheck)).BeginInit();
            this.gpPreview.SuspendLayout();
            this.gpOverallConfig.SuspendLayout();
            this.SuspendLayout();
            // 
            // gpCreateLabel
            // 
            resources.ApplyResources(this.gpCreateLabel, "gpCreateLabel");
            this.gpCreateLabel.Controls.Add(this.lbIgnoreChars);
            this.gpCreateLabel.Controls.Add(this.gpSubGridSetting);
            this.gpCreateLabel.Controls.Add(this.btnAdvancedSetting);
            this.gpCreateLabel.Controls.Add(this.txIgnoreChars);
            this.gpCreateLabel.Controls.Add(this.chkShowLabels);
            this.gpCreateLabel.Controls.Add(this.lbUpdownDir);
            this.gpCreateLabel.Controls.Add(this.lbLeftRightDir);
            this.gpCreateLabel.Controls.Add(this.picLabelSelectCheck);
            this.gpCreateLabel.Controls.Add(this.cbYLabels);
            this.gpCreateLabel.Controls.Add(this.cbXLabels);
            this.gpCreateLabel.Controls.Add(this.chkLabelRight);
            this.gpCreateLabel.Controls.Add(this.chkLabelLeft);
            this.gpCreateLabel.Controls.Add(this.chkLabelDown);
            this.gpCreateLabel.Controls.Add(this.chkLabelUp);
            this.gpCreateLabel.Controls.Add(this.btnSelectLabelStyle);
            this.gpCreateLabel.Name = "gpCreateLabel";
            this.gpCreateLabel.TabStop = false;
            // 
            // lbIgnoreChars
            // 
            resources.ApplyResources(this.lbIgnoreChars, "lbIgnoreChars");
            this.lbIgnoreChars.Name = "lbIgnoreChars";
            // 
            // gpSubGridSetting
            // 
            this.gpSubGridSetting.Controls.Add(this.cbSubGridSplit);
            this.gpSubGridSetting.Controls.Add(this.cbSubGridPre);
            this.gpSubGridSetting.Controls.Add(this.lbSubGridLabelResult);
            this.gpSubGridSetting.Controls.Add(this.lbSubGridLabelSample3);
            this.gpSubGridSetting.Controls.Add(this.lbSubGridLabelSample2);
            this.gpSubGridSetting.Controls.Add(this.lbSubGridLabelSample1);
            this.gpSubGridSetting.Controls.Add(this.lbSubGridLast);
            this.gpSubGridSetting.Controls.Add(this.lbSubGridLabelFormat);
            resources.ApplyResources(this.gpSubGridSetting, "gpSubGridSetting");
            this.gpSubGridSetting.Name = "gpSubGridSetting";
            this.gpSubGridSetting.TabStop = false;
            // 
            // cbSubGridSplit
            // 
            this.cbSubGridSplit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSubGridSplit.FormattingEnabled = true;
            resources.ApplyResources(this.cbSubGridSplit, "cbSubGridSplit");
            this.cbSubGridSplit.Name = "cbSubGridSplit";
            this.cbSubGridSplit.SelectedIndexChanged += new System.EventHandler(this.cbSubGridSplit_SelectedIndexChanged);
            // 
            // cbSubGridPre
            // 
            this.cbSubGridPre.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSubGridPre.FormattingEnabled = true;
            resources.ApplyResources(this.cbSubGridPre, "cbSubGridPre");
            this.cbSubGridPre.Name = "cbSubGridPre";
            this.cbSubGridPre.SelectedIndexChanged += new System.EventHandler(this.cbSubGridPre_SelectedIndexChanged);
            // 
            // lbSubGridLabelResult
            // 
            resources.ApplyResources(this.lbSubGridLabelResult, "lbSubGridLabelResult");
            this.lbSubGridLabelResult.Name = "lbSubGridLabelResult";
            // 
            // lbSubGridLabelSample3
            // 
            resources.ApplyResources(this.lbSubGridLabelSample3, "lbSubGridLabelSample3");
            this.lbSubGridLabelSample3.Name = "lbSubGridLabelSample3";
            // 
            // lbSubGridLabelSample2
            // 
            resources.ApplyResources(this.lbSubGridLabelSample2, "lbSubGridLabelSample2");
            this.lbSubGridLabelSample2.Name = "lbSubGridLabelSample2";
            // 
            // lbSubGridLabelSample1
            // 
            resources.ApplyResources(this.lbSubGridLabelSample1, "lbSubGridLabelSample1");
            this.lbSubGridLabelSample1.Name = "lbSubGridLabelSample1";
            // 
            // lbSubGridLast
            // 
            resources.ApplyResources(this.lbSubGridLast, "lbSubGridLast");
            this.lbSubGridLast.Name = "lbSubGridLast";
            // 
            // lbSubGridLabelFormat
            // 
            resources.ApplyResources(this.lbSubGridLabelFormat, "lbSubGridLabelFormat");
            this.lbSubGridLabelFormat.Name = "lbSubGridLabelFormat";
            // 
            // btnAdvancedSetting
            // 
            resources.ApplyResources(this.btnAdvancedSetting, "btnAdvancedSetting");
            this.btnAdvancedSetting.Name = "btnAdvancedSetting";
            this.btnAdvancedSetting.UseVisualStyleBackColor = true;
            this.btnAdvancedSetting.Click += new System.EventHandler(this.btnAdvancedSetting_Click);
            // 
            // txIgnoreChars
            // 
            resources.ApplyResources(this.txIgnoreChars, "txIgnoreChars");
            this.txIgnoreChars.Name = "txIgnoreChars";
            // 
            // chkShowLabels
            // 
            resources.ApplyResources(this.chkShowLabels, "chkShowLabels");
            this.chkShowLabels.Checked = true;
            this.chkShowLabels.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkShowLabels.Name = "chkShowLabels";
            this.chkShowLabels.UseVisualStyleBackColor = true;
            this.chkShowLabels.CheckedChanged += new System.EventHandler(this.chkShowLabels_CheckedChanged);
            // 
            // lbUpdownDir
            // 
            resources.ApplyResources(this.lbUpdownDir, "lbUpdownDir");
            this.lbUpdownDir.Name = "lbUpdownDir";
            // 
            // lbLeftRightDir
            // 
            resources.ApplyResources(this.lbLeftRightDir, "lbLeftRightDir");
            this.lbLeftRightDir.Name = "lbLeftRightDir";
            // 
            // picLabelSelectCheck
            // 
            resources.ApplyResources(this.picLabelSelectCheck, "picLabelSelectCheck");
            this.picLabelSelectCheck.Name = "picLabelSelectCheck";
            this.picLabelSelectCheck.TabStop = false;
            // 
            // cbYLabels
            // 
            this.cbYLabels.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbYLabels, "cbYLabels");
            this.cbYLabels.FormattingEnabled = true;
            this.cbYLabels.Items.AddRange(new object[] {
            resources.GetString("cbYLabels.Items"),
            resources.GetString("cbYLabels.Items1"),
            resources.GetString("cbYLabels.Items2"),
            resources.GetString("cbYLabels.Items3")});
            this.cbYLabels.Name = "cbYLabels";
            this.cbYLabels.SelectionChangeCommitted += new System.EventHandler(this.cbYLabels_SelectedIndexCommitted);
            // 
            // cbXLabels
            // 
            this.cbXLabels.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbXLabels, "cbXLabels");
            this.cbXLabels.FormattingEnabled = true;
            this.cbXLabels.Items.AddRange(new object[] {
            resources.GetString("cbXLabels.Items"),
            resources.GetString("cbXLabels.Items1"),
            resources.GetString("cbXLabels.Items2"),
            resources.GetString("cbXLabels.Items3")});
            this.cbXLabels.Name = "cbXLabels";
            this.cbXLabels.SelectionChangeCommitted += new System.EventHandler(this.cbXLabels_SelectedIndexCommitted);
            // 
            // chkLabelRight
            // 
            resources.ApplyResources(this.chkLabelRight, "chkLabelRight");
            this.chkLabelRight.Name = "chkLabelRight";
            this.chkLabelRight.UseVisualStyleBackColor = true;
            this.chkLabelRight.CheckedChanged += new System.EventHandler(this.chkLabelRight_CheckedChanged);
            // 
            // chkLabelLeft
            // 
            resources.ApplyResources(this.chkLabelLeft, "chkLabelLeft");
            this.chkLabelLeft.Name = "chkLabelLeft";
            this.chkLabelLeft.UseVisualStyleBackColor = true;
            this.chkLabelLeft.CheckedChanged += new System.EventHandler(this.chkLabelLeft_CheckedChanged);
            // 
            // chkLabelDown
            // 
            resources.ApplyResources(this.chkLabelDown, "chkLabelDown");
            this.chkLabelDown.Name = "chkLabelDown";
            this.chkLabelDown.UseVisualStyleBackColor = true;
            this.chkLabelDown.CheckedChanged += new System.EventHandler(this.chkLabelDown_CheckedChanged);
            // 
            // chkLabelUp
            // 
            resources.ApplyResources(this.chkLabelUp, "chkLabelUp");
            this.chkLabelUp.Name = "chkLabelUp";
            this.chkLabelUp.UseVisualStyleBackColor = true;
            this.chkLabelUp.CheckedChanged += new System.EventHandler(this.chkLabelUp_CheckedChanged);
            // 
            // btnSelectLabelStyle
            // 
            resources.ApplyResources(this.btnSelectLabelStyle, "btnSelectLabelStyle");
            this.btnSelectLabelStyle.Name = "btnSelectLabelStyle";
            this.btnSelectLabelStyle.UseVisualStyleBackColor = true;
            this.btnSelectLabelStyle.Click += new System.EventHandler(this.btnSelectLabelStyle_Click);
            // 
            // gpPreview
            // 
            resources.ApplyResources(this.gpPreview, "gpPreview");
            this.gpPreview.Controls.Add(this.pnPreview);
            this.gpPreview.Name = "gpPreview";
            this.gpPreview.TabStop = false;
            // 
            // pnPreview
            // 
            this.pnPreview.BackColor = System.Drawing.Color.White;
            this.pnPreview.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.pnPreview, "pnPreview");
            this.pnPreview.Name = "pnPreview";
            this.pnPreview.Paint += new System.Windows.Forms.PaintEventHandler(this.pnPreview_Paint);
            this.pnPreview.Resize += new System.EventHandler(this.pnPreview_Resize);
            // 
            // gpOverallConfig
            // 
            resources.ApplyResources(this.gpOverallConfig, "gpOverallConfig");
            this.gpOverallConfig.Controls.Add(this.rbRadius);
            this.gpOverallConfig.Controls.Add(this.rbLinear);
            this.gpOverallConfig.Controls.Add(this.pnUCContainer);
            this.gpOverallConfig.Name = "gpOverallConfig";
            this.gpOverallConfig.TabStop = false;
            // 
            // rbRadius
            // 
            resources.ApplyResources(this.rbRadius, "rbRadius");
            this.rbRadius.Name = "rbRadius";
            this.rbRadius.TabStop = true;
            this.rbRadius.UseVisualStyleBackColor = true;
            this.rbRadius.Paint += new System.Windows.Forms.PaintEventHandler(this.rbRadius_Paint);
            this.rbRadius.CheckedChanged += new System.EventHandler(this.rbRadius_CheckedChanged);
            // 
            // rbLinear
            // 
            resources.ApplyResources(this.rbLinear, "rbLinear");
            this.rbLinear.Name = "rbLinear";
            this.rbLinear.TabStop = true;
            this.rbLinear.UseVisualStyleBackColor = true;
            this.rbLinear.Paint += new System.Windows.Forms.PaintEventHandler(this.rbLinear_Paint);
            this.rbLinear.CheckedChanged += new System.EventHandler(this.rbLinear_CheckedChanged);
            // 
            // pnUCContainer
            // 
            resources.ApplyResources(this.pnUCContainer, "pnUCContainer");
            this.pnUCContainer.Name = "pnUCContainer";
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // GridLineConfigureForm
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.gpCreateLabel);
            this.Controls.Add(this.gpPreview);
            this.Controls.Add(this.gpOverallConfig);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GridLineConfigureForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.GridLineConfigureForm_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.GridLineConfigureForm_FormClosed);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.GridLineConfigureForm_KeyDown);
            this.gpCreateLabel.ResumeLayout(false);
            this.gpCreateLabel.PerformLayout();
            this.gpSubGridSetting.ResumeLayout(false);
            this.gpSubGridSetting.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLabelSelectCheck)).EndInit();
            this.gpPreview.ResumeLayout(false);
            this.gpOverallConfig.ResumeLayout(false);
            this.gpOverallConfig.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Sets the localized captions and refills the combos in code. The order of the items fixes
        /// the index meanings used everywhere else in the form.
        /// </summary>
        private void LoadLocalizedStrings()
        {
            this.gpCreateLabel.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_CREATE_LABELS");
            this.chkShowLabels.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_LABEL_LOCATION");
            this.lbUpdownDir.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_VERTICAL_LABEL");
            this.lbLeftRightDir.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_HORIZONTAL_LABEL");
            this.lbIgnoreChars.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_LABEL_EXTENSION");

            this.lbIgnoreChars.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_IS_SKIP_CHARS");
            this.txIgnoreChars.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_SKIP_CHARS");
            this.btnAdvancedSetting.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_ADVANCED_SETTINGS");
            
                this.picLabelSelectCheck.Image = StringResource.GetIcon("column_gridex_grid_extension_enter").ToBitmap();

                // Indexes 0 to 2 are the three fixed presets and index 3 is the custom entry,
                // whose text is later replaced by a description of the custom settings. The X
                // combo below uses the same order.
                this.cbYLabels.Items.Clear();
                this.cbYLabels.Items.AddRange(new object[] { 
                "1,2,3... ", 
                "A,B,C...A1,B1,C1",
                "A,B,C...AA,AB,AC",
                StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_CUSTOM"),
            });

                this.cbXLabels.Items.Clear();
                this.cbXLabels.Items.AddRange(new object[] { 
                "1,2,3... ", 
                "A,B,C...A1,B1,C1",
                "A,B,C...AA,AB,AC",
                StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_CUSTOM"),
            });

                this.btnSelectLabelStyle.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_COLUMN_BUBBLE");
                this.btnCancel.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_CANCEL");
                this.btnHelp.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_HELP");
                this.btnOK.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_OK");
                this.gpPreview.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_PREVIEW");
                this.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_GENERATE_GRID");
                this.gpOverallConfig.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_OVERALL_CONFIG");

                this.gpSubGridSetting.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_SECONDARY_LABEL_FORMAT_TEXT");
                this.lbSubGridLabelFormat.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_SUB_GRID_FORMAT");
                this.lbSubGridLabelResult.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_SUB_GRID_FORMAT_RESULT");

            this.cbSubGridPre.Items.Clear();
            // Index 0 is the main-first item and index 1 the sub-first item, matching the
            // IsMainBeforeSub mapping used when reading and writing this combo.
            this.cbSubGridPre.Items.AddRange(new object[] { 
                StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_MAIN"), 
                StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_SUB"), 
            });

            this.cbSubGridSplit.Items.Clear();
            // Five literal delimiters followed by the localized "space" and "none" texts, which
            // are the exact strings getSplitCharFrom and getSplitStringFrom compare against.
            this.cbSubGridSplit.Items.AddRange(new object[] {
                "\\",
                "/",
                "-",
                ".",
                "_",
                StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_DELIMITER_SPCE"),
                StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_DELIMITER_NONE")
            });

        }

        #endregion

        #endregion

        #endregion

        /// <summary>  
        /// 实现IWin32Window接口类，主要用于建立非托管资源中的父子窗体关系。  
        /// </summary>  
        internal class MainWindow : IWin32Window
        {
            private IntPtr m_handle;
            /// <summary>
            /// Keeps the given native window handle and hands it back through Handle; it does not
            /// release or check the handle.
            /// </summary>
            public MainWindow(IntPtr handle) { m_handle = handle; }
            public IntPtr Handle { get { return m_handle; } }
        }
    }
}
#pragma warning restore 1591
