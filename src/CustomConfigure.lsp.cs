/*
 * Holds the label and extension settings for a column grid and reports each real change to
 * listeners through the CustomSettingChange event. Every setter writes its field and raises the
 * event only when the new value differs from the stored one, passing an argument that names the
 * changed setting, or null. OnCustomSettingsChange drops the notice while IsMessageActive is
 * false. CopyFrom uses that gate: it suspends messages, copies every setting from another
 * instance, restores messages and sends one null notice. The four AddLabelOn properties combine
 * the master ShowLabels switch with the per-side flags.
 */
using Autodesk.Aec.ColumnGridEx;

namespace Autodesk.Aec.ColumnGridEx
{
    /// <summary>
    /// Carries the kind of setting that changed to CustomSettingChange handlers; some setters and
    /// SendMessage pass null instead, so handlers must accept a null argument.
    /// </summary>
    class CustomSettingsChangeArgs
    {
        public CustomSettingsChangeArgs(CustomSettingsChangeType changeType)
        {
            ChangeType = changeType;
        }

        public CustomSettingsChangeType ChangeType
        {
            get;
            set;
        }
    }

    public class CustomConfigure : SuspendableMessageSender
    {
        /// <summary>
        /// Handler signature for CustomSettingChange; the argument may be null.
        /// </summary>
        internal delegate void OnLabelSettingChange(CustomSettingsChangeArgs arg);

        /// <summary>
        /// Raised only from OnCustomSettingsChange, so no handler runs while messages are inactive.
        /// </summary>
        internal event OnLabelSettingChange CustomSettingChange;

        bool m_showLabels = true;
        bool m_showLabelOnTop = true;
        bool m_showLabelOnBottom = true;
        bool m_showLabelOnLeft = true;
        bool m_showLabelOnRight = true;
        /// <summary>
        /// Comma-separated list; the constructor turns it into a character array with
        /// StandardLabelInfoCollection.ToCharArray before building the start labels.
        /// </summary>
        string m_skipCharacters = "I,O,Z";
        /// <summary>
        /// No initializer, so both axes start at the enum's default member until XLabelSortKind or
        /// YLabelSortKind is set.
        /// </summary>
        SortStyle m_xsortKind;
        SortStyle m_ysortKind;
        double m_labelExtension = SystemDefaultGridLineSetting.BubbleExtention;
        double m_gridLineExtension = SystemDefaultGridLineSetting.GridLineExtend;
        double m_gridEndExtension = SystemDefaultGridLineSetting.GridEndExtension;
        string m_labelStyleName = SystemDefaultGridLineSetting.LabelStyleName;
        bool m_bIsMainBeforeSub = true;
        char m_splitChar = '.';
        bool m_bIsClockWiseArc = false;
        internal bool ReArrangeLabels { get; set; }

        LabelInfo m_startLabelx;
        LabelInfo m_startLabely;

        Autodesk.Aec.Structural.DatabaseServices.LabelSortingStyle m_xlabelSortingStyle = SystemDefaultGridLineSetting.XLabelSortStyle;
        Autodesk.Aec.Structural.DatabaseServices.LabelSortingStyle m_ylabelSortingStyle = SystemDefaultGridLineSetting.YLabelSortStyle;

        /// <summary>
        /// Field initializers run before this body, so the label collections are built from the
        /// default skip characters, split character and sort styles. The X start label is created
        /// from "1" and the Y start label from "A", each with empty surrounding strings. Assigning
        /// the fields directly raises no change notice.
        /// </summary>
        public CustomConfigure()
        {
            StandardLabelInfoCollection xlabelCollection = new StandardLabelInfoCollection(this.IsMainBeforeSub, StandardLabelInfoCollection.ToCharArray(this.SkipCharacters), this.SplitChar, this.XLabelSortStyle);
            m_startLabelx = xlabelCollection.CreateLabel("", "1", "");
            StandardLabelInfoCollection ylabelCollection = new StandardLabelInfoCollection(this.IsMainBeforeSub, StandardLabelInfoCollection.ToCharArray(this.SkipCharacters), this.SplitChar, this.YLabelSortStyle);
            m_startLabely = ylabelCollection.CreateLabel("", "A", "");
        }

        public LabelInfo StartLabelX
        {
            get
            {
                return m_startLabelx;
            }
            set
            {
                // The inequality check keeps assigning the same label from raising a
                // ResetStartLabelX notice.
                if (value != m_startLabelx)
                {
                    m_startLabelx = value;
                    OnCustomSettingsChange(new CustomSettingsChangeArgs(CustomSettingsChangeType.ResetStartLabelX));
                }
            }
        }

        public LabelInfo StartLabelY
        {
            get
            {
                return m_startLabely;
            }
            set
            {
                if (value != m_startLabely)
                {
                    m_startLabely = value;
                    OnCustomSettingsChange(new CustomSettingsChangeArgs(CustomSettingsChangeType.ResetStartLabelY));
                }
            }
        }

        public bool ShowLabels
        {
            get { return m_showLabels; }
            set
            {
                if (value != m_showLabels)
                {
                    m_showLabels = value;
                    OnCustomSettingsChange(new CustomSettingsChangeArgs(CustomSettingsChangeType.ResetShowLabels));
                }
            }
        }

        /// <summary>
        /// Reads true only when both the top flag and the master switch are on. Setting true turns
        /// on both. Setting false clears the top flag only while labels are shown; when ShowLabels
        /// is already off, the flag keeps its value. Example: ShowLabels false, ShowLabelOnTop
        /// true, assign false: nothing changes, so switching ShowLabels back on shows top labels
        /// again.
        /// </summary>
        public bool AddLabelOnTop
        {
            get { return ShowLabelOnTop && ShowLabels; }
            set
            {
                if (value == true)
                {
                    ShowLabels = true;
                    ShowLabelOnTop = true;
                }
                else
                {
                    //if no labels, do nothing
                    if (ShowLabels)
                    {
                        ShowLabelOnTop = false;
                    }
                }
            }
        }

        /// <summary>
        /// Same rules as AddLabelOnTop, applied to the bottom flag; each real change raises its own
        /// notice from ShowLabels or ShowLabelOnBottom.
        /// </summary>
        public bool AddLabelOnBottom
        {
            get { return ShowLabelOnBottom && ShowLabels; }
            set
            {
                if (value == true)
                {
                    ShowLabels = true;
                    ShowLabelOnBottom = true;
                }
                else
                {
                    //if no labels, do nothing
                    if (ShowLabels)
                    {
                        ShowLabelOnBottom = false;
                    }
                }
            }
        }

        /// <summary>
        /// Same rules as AddLabelOnTop, applied to the left flag.
        /// </summary>
        public bool AddLabelOnLeft
        {
            get { return ShowLabelOnLeft && ShowLabels; }
            set
            {
                if (value == true)
                {
                    ShowLabels = true;
                    ShowLabelOnLeft = true;
                }
                else
                {
                    //if no labels, do nothing
                    if (ShowLabels)
                    {
                        ShowLabelOnLeft = false;
                    }
                }
            }
        }

        /// <summary>
        /// Same rules as AddLabelOnTop, applied to the right flag.
        /// </summary>
        public bool AddLabelOnRight
        {
            get { return ShowLabelOnRight && ShowLabels; }
            set
            {
                if (value == true)
                {
                    ShowLabels = true;
                    ShowLabelOnRight = true;
                }
                else
                {
                    //if no labels, do nothing
                    if (ShowLabels)
                    {
                        ShowLabelOnRight = false;
                    }
                }
            }
        }

        /// <summary>
        /// Raw per-side flag that ignores ShowLabels; AddLabelOnTop combines the two.
        /// </summary>
        public bool ShowLabelOnTop
        {
            get
            {
                return m_showLabelOnTop;
            }
            set
            {
                if (value != m_showLabelOnTop)
                {
                    m_showLabelOnTop = value;
                    OnCustomSettingsChange(new CustomSettingsChangeArgs(CustomSettingsChangeType.AddLabelOnTop));
                }
            }
        }

        public bool ShowLabelOnBottom
        {
            get
            {
                return m_showLabelOnBottom;
            }
            set
            {
                if (value != m_showLabelOnBottom)
                {
                    m_showLabelOnBottom = value;
                    OnCustomSettingsChange(new CustomSettingsChangeArgs(CustomSettingsChangeType.AddLabelOnBottom));
                }
            }
        }

        public bool ShowLabelOnLeft
        {
            get
            {
                return m_showLabelOnLeft;
            }
            set
            {
                if (value != m_showLabelOnLeft)
                {
                    m_showLabelOnLeft = value;
                    OnCustomSettingsChange(new CustomSettingsChangeArgs(CustomSettingsChangeType.AddLabelOnLeft));
                }
            }
        }

        public bool ShowLabelOnRight
        {
            get
            {
                return m_showLabelOnRight;
            }
            set
            {
                if (value != m_showLabelOnRight)
                {
                    m_showLabelOnRight = value;
                    OnCustomSettingsChange(new CustomSettingsChangeArgs(CustomSettingsChangeType.AddLabelOnRight));
                }
            }
        }

        public string SkipCharacters
        {
            get
            {
                return m_skipCharacters;
            }
            set
            {
                // Compared as strings, so "I,O,Z" and "I, O, Z" count as different values and both
                // raise a notice.
                if (value != m_skipCharacters)
                {
                    m_skipCharacters = value;
                    OnCustomSettingsChange(new CustomSettingsChangeArgs(CustomSettingsChangeType.ResetSkipCharacters));
                }
            }
        }

        public SortStyle XLabelSortKind
        {
            get
            {
                return m_xsortKind;
            }
            set
            {
                if (value != m_xsortKind)
                {
                    m_xsortKind = value;
                    OnCustomSettingsChange(new CustomSettingsChangeArgs(CustomSettingsChangeType.ResetSortKindX));
                }
            }
        }

        public SortStyle YLabelSortKind
        {
            get
            {
                return m_ysortKind;
            }
            set
            {
                if (value != m_ysortKind)
                {
                    m_ysortKind = value;
                    OnCustomSettingsChange(new CustomSettingsChangeArgs(CustomSettingsChangeType.ResetSortKindY));
                }
            }
        }
        
        public double LabelExtension
        {
            get
            {
                return m_labelExtension;
            }
            set
            {
                if (value != m_labelExtension)
                {
                    m_labelExtension = value;
                    OnCustomSettingsChange(new CustomSettingsChangeArgs(CustomSettingsChangeType.ResetLabelExtension));
                }
            }
        }

        public double GridLineExtension
        {
            get
            {
                return m_gridLineExtension;
            }
            set
            {
                if (value != m_gridLineExtension)
                {
                    m_gridLineExtension = value;
                    OnCustomSettingsChange(new CustomSettingsChangeArgs(CustomSettingsChangeType.ResetGridLineExtension));
                }
            }
        }

        public double GridEndExtension
        {
            get
            {
                return m_gridEndExtension;
            }
            set
            {
                if (value != m_gridEndExtension)
                {
                    m_gridEndExtension = value;
                    OnCustomSettingsChange(new CustomSettingsChangeArgs(CustomSettingsChangeType.ResetGridEndExtension));
                }
            }
        }

        public bool IsMainBeforeSub
        {
            get
            {
                return m_bIsMainBeforeSub;
            }
            set
            {
                if (value != m_bIsMainBeforeSub)
                {
                    m_bIsMainBeforeSub = value;
                    OnCustomSettingsChange(new CustomSettingsChangeArgs(CustomSettingsChangeType.ResetIsMainBeforeSub));
                }
            }
        }

        public bool IsClockWiseArc
        {
            get
            {
                return m_bIsClockWiseArc;
            }
            set
            {
                if (value != m_bIsClockWiseArc)
                {
                    m_bIsClockWiseArc = value;
                    // Raises a null-argument notice, so listeners cannot tell which setting
                    // changed.
                    OnCustomSettingsChange(null);
                }
            }
        }

        public string LabelStyleName
        {
            get
            {
                return m_labelStyleName;
            }
            set
            {
                if (value != m_labelStyleName)
                {
                    m_labelStyleName = value;
                    // Also raises a null-argument notice.
                    OnCustomSettingsChange(null);
                }
            }
        }

        public char SplitChar
        {
            get
            {
                return m_splitChar;
            }
            set
            {
                if (value != m_splitChar)
                {
                    m_splitChar = value;
                    OnCustomSettingsChange(new CustomSettingsChangeArgs(CustomSettingsChangeType.ResetSkipCharacters));
                }
            }
        }

        public Autodesk.Aec.Structural.DatabaseServices.LabelSortingStyle XLabelSortStyle
        {
            get
            {
                return m_xlabelSortingStyle;
            }
            set
            {
                if (value != m_xlabelSortingStyle)
                {
                    m_xlabelSortingStyle = value;
                    OnCustomSettingsChange(new CustomSettingsChangeArgs(CustomSettingsChangeType.ResetSortStyleX));
                }
            }
        }

        public Autodesk.Aec.Structural.DatabaseServices.LabelSortingStyle YLabelSortStyle
        {
            get
            {
                return m_ylabelSortingStyle;
            }
            set
            {
                if (value != m_ylabelSortingStyle)
                {
                    m_ylabelSortingStyle = value;
                    OnCustomSettingsChange(new CustomSettingsChangeArgs(CustomSettingsChangeType.ResetSortStyleY));
                }
            }
        }
        /// <summary>
        /// Single point through which every setter notifies. It returns quietly when messages are
        /// inactive or no handler is attached, so a change made while suspended is never replayed.
        /// A caller that needs listeners informed must call SendMessage after restoring.
        /// </summary>
        void OnCustomSettingsChange(CustomSettingsChangeArgs arg)
        {
            if (!IsMessageActive) return;
            if (CustomSettingChange != null)
                CustomSettingChange(arg);
        }


        // Public Methods
        #region Public Methods
        public override void SendMessage()
        {
            // Raises one notice with a null argument, meaning that settings in general changed.
            OnCustomSettingsChange(null);
        }
        #endregion

        public override void SuspendMessage()
        {
            base.SuspendMessage();
        }
        public override void RestoreMessage()
        {
            base.RestoreMessage();
        }

        /// <summary>
        /// Suspends messages so the per-property setters raise nothing, then sends a single notice
        /// at the end. ShowLabels is copied before the AddLabelOn properties because their setters
        /// depend on it. If the source has labels off, each copied AddLabelOn value is false, and
        /// the target keeps its existing side flags. Start labels are copied through Copy rather
        /// than shared, and the source's StartLabelX and StartLabelY must not be null.
        /// </summary>
        internal void CopyFrom(CustomConfigure config)
        {
            SuspendMessage();

            this.ShowLabels = config.ShowLabels;

            this.AddLabelOnBottom = config.AddLabelOnBottom;
            this.AddLabelOnLeft = config.AddLabelOnLeft;
            this.AddLabelOnRight = config.AddLabelOnRight;
            this.AddLabelOnTop = config.AddLabelOnTop;
            
            this.GridLineExtension = config.GridLineExtension;
            this.GridEndExtension = config.GridEndExtension;
            this.LabelExtension = config.LabelExtension;

            this.StartLabelX = config.StartLabelX.Copy();
            this.StartLabelY = config.StartLabelY.Copy();

            this.LabelStyleName = config.LabelStyleName;
            this.IsClockWiseArc = config.IsClockWiseArc;

            this.XLabelSortKind = config.XLabelSortKind;
            this.YLabelSortKind = config.YLabelSortKind;
            this.XLabelSortStyle = config.XLabelSortStyle;
            this.YLabelSortStyle = config.YLabelSortStyle;

            this.SkipCharacters = config.SkipCharacters;
            this.IsMainBeforeSub = config.IsMainBeforeSub;
            this.SplitChar = config.SplitChar;

            // Restore must come before SendMessage; otherwise the final notice would be dropped by
            // the IsMessageActive check.
            RestoreMessage();
            SendMessage();
        }
    }
}
