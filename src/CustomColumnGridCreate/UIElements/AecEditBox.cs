/*
 * Provides Windows Forms text and combo boxes that check their text when it is committed, plus a
 * tooltip helper that draws its own popups. AecEditBox and AecEditComboBox keep the last text that
 * passed IsValid in m_lastValidString. Leaving the control, Enter or Tab runs the subclass's
 * IsValid, and failing text is either reverted to that string or kept with focus and selection
 * returned so the user can fix it. The number, angle and distance boxes supply IsValid,
 * DisplayString and a typed Value through AecColumnGridExUtilities; because DisplayString reads
 * Value, each commit rewrites the text in its display form. AecUiToolTip lets the standard ToolTip
 * decide when a tip is due, cancels that popup and shows m_aecToolTip under the last recorded
 * mouse position instead.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Collections.Generic;

namespace Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.UIElements
{
    /// <summary>
    /// Base for single-line boxes whose subclasses decide validity. m_bValidateIt gates automatic
    /// checking, and m_lastValidString holds the text restored on failure.
    /// </summary>
    abstract public class AecEditBox : TextBox
    {
        /// <summary>
        /// Raised with the control that is receiving focus, which is null when that window is not a
        /// managed control.
        /// </summary>
        public delegate void KillFocusDelegate(Control sender);
        public event KillFocusDelegate KillFocus;

        /// <summary>
        /// Starts empty, so the last valid string is empty too. Multiline, AcceptsReturn and
        /// AcceptsTab are off so that Enter and Tab reach the key handling below instead of being
        /// typed into the text.
        /// </summary>
        public AecEditBox()
        {
            this.Text = "";

            FieldName = "";

            m_lastValidString = Text;

            Multiline = false;

            AcceptsReturn = false;

            AcceptsTab = false;

            PreviewKeyDown +=  new PreviewKeyDownEventHandler(AecEditBox_PreviewKeyDown);
            TextChanged += new EventHandler(AecEditBox_TextChanged);
            Enter += new EventHandler(AecEditBox_Enter);
        }

        /// <summary>
        /// The initial text becomes the first fallback value without being checked by IsValid.
        /// </summary>
        public AecEditBox(string text, string fieldName)
        {
            this.Text = text;

            FieldName = fieldName;

            m_lastValidString = text;

            Multiline = false;

            AcceptsReturn = false;

            AcceptsTab = false;

            PreviewKeyDown += new PreviewKeyDownEventHandler(AecEditBox_PreviewKeyDown);
            TextChanged += new EventHandler(AecEditBox_TextChanged);
            Enter += new EventHandler(AecEditBox_Enter);
        }

        /// <summary>
        /// Intercepts WM_KILLFOCUS, whose wParam is the handle of the window gaining focus, so
        /// validation runs as focus leaves.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            bool ret = false;
            const int WM_KILLFOCUS = 8;
            
            if (m.Msg == WM_KILLFOCUS)
            {
                IntPtr wParam = m.WParam;
                Control newCtl = Control.FromHandle(wParam);
                // When focus goes to an OK or Yes button, the text is checked silently first.
                // Valid text lets the button's click run here; invalid text sets ret so the error
                // is reported after the base handler has processed the message.
                Button button = newCtl as Button;
                if (button != null &&
                    (button.DialogResult == DialogResult.OK ||
                     button.DialogResult == DialogResult.Yes))
                {
                    // m_bValidateIt is false while ValidateAndReturn is running, which keeps the
                    // focus changes it causes from re-entering validation.
                    if (m_bValidateIt == true)
                    {
                        bool isValid = IsValid(false);
                        if (isValid == true)
                        {
                            button.PerformClick();
                        }
                        else
                        {
                            ret = true;
                        }
                    }
                }
                else
                {
                    // Any other destination commits valid text or reverts to the last valid
                    // string, without a message.
                    Validate(false);
                }

                // notify others of kill focus here
                if (KillFocus != null)
                {
                    KillFocus(newCtl);
                }
            }
            base.WndProc(ref m);

            // ValidateAndReturn shows the message and takes focus back with the text selected, so
            // the dialog is not accepted while the value is invalid.
            if (ret == true)
            {
                ValidateAndReturn(true);
            }
        }

        /// <summary>
        /// An Enter key-down with invalid text is swallowed so focus stays put. With valid text, a
        /// Tab keystroke is queued so focus moves on and the kill-focus path commits the value. Tab
        /// key-downs are consumed here, and Escape is consumed only when HandleEscape is true,
        /// which keeps it from reaching the form.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message m, Keys k)
        {
            const int WM_KEYDOWN = 256;

            if ((m.Msg == WM_KEYDOWN) && (k == Keys.Enter))
            {
                bool bret = IsValid(false);
                if (bret == false)
                {
                    return (true);
                }
                    
                // The queued Tab comes back through this method as a Tab key-down, which is
                // consumed here; PreviewKeyDown is what moves focus.
                SendKeys.Send("\t");

                return (true);
            }
            else if ((m.Msg == WM_KEYDOWN) && (k == Keys.Escape))
            {
                if (HandleEscape == true)
                {
                    return (true);
                }
                else
                {
                    return (false);
                }
            }
            else if ((m.Msg == WM_KEYDOWN) && (k == Keys.Tab))
            {
                return (true);
            }

            return (false);
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
        }

        public string FieldName
        {
            set { m_fieldName = value; }

            get
            {
                return (m_fieldName);
            }
        }

        /// <summary>
        /// When true, Escape is swallowed by the box; when false, ProcessCmdKey passes it on for
        /// the form to handle.
        /// </summary>
        public bool HandleEscape
        {
            set
            {
                m_bHandleEscape = value;
            }

            get
            {
                return (m_bHandleEscape);
            }
        }

        private void AecEditBox_Enter(object sender, EventArgs e)
        {
            m_bLeaveStatus = 0;
            
        }

        private void AecEditBox_TextChanged(object sender, EventArgs e)
        {
            m_bLeaveStatus = 0;
        }

        /// <summary>
        /// Enter and Tab run ValidateAndReturn with messages. Only an unshifted Tab moves focus,
        /// forward, and only when the text is valid. Escape restores the last valid string without
        /// checking it.
        /// </summary>
        private void AecEditBox_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                ValidateAndReturn(true);
            }
            else if (e.KeyCode == Keys.Tab)
            {
                bool bret = ValidateAndReturn(true);
                if (bret == true)
                {
                    if (e.Shift == false)
                    {
                        // Moves forward among tab-stop controls, including nested ones, wrapping
                        // past the last.
                        this.Parent.SelectNextControl(this, true, true, true, true);
                    }
                }
            }
            else if (e.KeyCode == Keys.Escape)
            {
                Text = m_lastValidString;
                m_bLeaveStatus++;
            }
        }

        /// <summary>
        /// Commits or reverts, then rewrites the text from DisplayString, and does nothing while
        /// m_bValidateIt is false. Example for the number box: "007" parses, becomes the last valid
        /// string, Value reads 7 and the text is shown as "7". "abc" is replaced by the last valid
        /// string before reformatting.
        /// </summary>
        public void Validate(bool message)
        {
            if (m_bValidateIt == false)
            {
                return;
            }

            bool isValid = IsValid(message);
            if (!isValid)
            {
                Text = m_lastValidString;
            }
            else
            {
                m_lastValidString = Text;
            }

            Text = DisplayString();
        }

        /// <summary>
        /// Checks the text, with a message if asked, and on failure takes focus and selects all so
        /// the user can retype. Automatic validation is suspended meanwhile so the Focus call
        /// cannot trigger a silent revert. Unlike the combo version, this one does not commit the
        /// text on success.
        /// </summary>
        public bool ValidateAndReturn( bool message)
        {
            bool retval = false;

            m_bValidateIt = false;
            if (IsValid(message) == false)
            {
                retval = false;

                Focus();
                SelectAll();
            }
            else
            {
                retval = true;
            }
            m_bValidateIt = true;

            return (retval);
        }

       /// <summary>
       /// IsValid reports errors to the user when message is true. DisplayString builds the display
       /// text and is called by Validate after every commit or revert.
       /// </summary>
       abstract public bool IsValid( bool message );
       abstract public string DisplayString();

        // the state we left in, for checking real focus
        private int m_bLeaveStatus = 0;   
        private string m_fieldName = "";

        /// <summary>
        /// Last text that passed IsValid, or the constructor text. Subclasses fall back to it when
        /// Value is read while the current text is invalid.
        /// </summary>
        protected string m_lastValidString = "";
        private bool m_bHandleEscape = false;
        private bool m_bValidateIt = true;
    }

    /// <summary>
    /// Integer box bounded by MinValue and MaxValue, which default to the full Int32 range.
    /// </summary>
    public class AecNumberEditBox : AecEditBox
    {   
        private int m_minValue = Int32.MinValue;
        private int m_maxValue = Int32.MaxValue;

        public AecNumberEditBox() 
            : base("", "")
        {
        }

        public AecNumberEditBox(string text, string fieldName, int minValue, int maxValue)
            : base(text, fieldName)
        {
            m_minValue = minValue;
            m_maxValue = maxValue;
        }

        public int MinValue
        {
            get
            {
                return (m_minValue);
            }
            set
            {
                m_minValue = value;
            }
        }

        public int MaxValue
        {
            get
            {
                return (m_maxValue);
            }
            set
            {
                m_maxValue = value;
            }
        }

        /// <summary>
        /// The text must parse as an Int32 and then pass the range check. On a parse failure the
        /// distance check is called only for the error message it shows; its result is ignored and
        /// false is returned.
        /// </summary>
        public override bool IsValid(bool message)
        {
            int value;
            bool ret = Int32.TryParse(this.Text, out value);
            if (ret == true)
            {
                ret = AecColumnGridExUtilities.IsAngleValueInRange(value, m_minValue, m_maxValue, FieldName, message);
            }
            else
            {
                // this does the message for us
                AecColumnGridExUtilities.IsDistanceValid("Invalid", FieldName, (int)DistanceType.Any, message); 
            }

            return (ret);
        }

        public override string DisplayString()
        {
            return (Value.ToString());
        }

        /// <summary>
        /// Setting an out-of-range value shows a message and leaves the text unchanged. Reading
        /// returns the current text if valid, otherwise the last valid string if it parses,
        /// otherwise 0.
        /// </summary>
        public int Value
        {
            set
            {
                bool ret = AecColumnGridExUtilities.IsAngleValueInRange(value, m_minValue, m_maxValue, FieldName, true);
                if (ret == true)
                {
                    this.Text = value.ToString();

                    // The range was already checked above, so Validate commits this text and
                    // reformats it.
                    Validate(false);
                }
            }

            get
            {
                bool ret = IsValid(false);
                if (ret == true)
                {
                    return (Int32.Parse(this.Text));
                }

                int lastInt;
                ret = Int32.TryParse(m_lastValidString, out lastInt);
                if (ret == true)
                {
                    return (lastInt);
                }

                return (0);
            }
        }
    }


    /// <summary>
    /// Angle box bounded by MinValue and MaxValue, which default to the full double range.
    /// </summary>
    public class AecAngleEditBox : AecEditBox
    {
        private double m_minValue = Double.MinValue;
        private double m_maxValue = Double.MaxValue;

        public AecAngleEditBox()
            : base("", "")
        {
        }

        public AecAngleEditBox(string text, string fieldName, double minValue, double maxValue)
            : base(text, fieldName)
        {
            m_minValue = minValue;
            m_maxValue = maxValue;
        }

        public double MinValue
        {
            get
            {
                return (m_minValue);
            }
            set
            {
                m_minValue = value;
            }
        }

        public double MaxValue
        {
            get
            {
                return (m_maxValue);
            }
            set
            {
                m_maxValue = value;
            }
        }

        /// <summary>
        /// First checks that the text is a well-formed angle, then converts it and checks the
        /// range; each step reports its own message when message is true.
        /// </summary>
        public override bool IsValid(bool message)
        {
            bool bret = AecColumnGridExUtilities.IsAngleValid(this.Text, FieldName, message);
            if (bret == true)
            {
                double value = AecColumnGridExUtilities.GetAngleFromString(this.Text);
                bret = AecColumnGridExUtilities.IsAngleValueInRange(value, m_minValue, m_maxValue, FieldName, message);
            }
            
            return (bret);
        }

        public override string DisplayString()
        {
            return (AecColumnGridExUtilities.GetStringFromAngle(Value));
        }

        /// <summary>
        /// The setter writes the raw number and lets Validate rewrite it in angle display form; an
        /// out-of-range value is rejected with a message. The getter falls back to the last valid
        /// string, then to 0.0.
        /// </summary>
        public double Value
        {
            set
            {
                bool bret = AecColumnGridExUtilities.IsAngleValueInRange(value, m_minValue, m_maxValue, FieldName, true);
                if (bret == true)
                {
                    this.Text = value.ToString();
                    Validate(false);
                }
            }
            get
            {
                if (IsValid(false) == true)
                {
                    return (AecColumnGridExUtilities.GetAngleFromString(this.Text));
                }
                if (AecColumnGridExUtilities.IsAngleValid(m_lastValidString, FieldName, false) == true)
                {
                    return (AecColumnGridExUtilities.GetAngleFromString(m_lastValidString));
                }
                return (0.0);
            }
        }
    }

    /// <summary>
    /// Distance box whose accepted values depend on DistanceType, which is passed as an int to the
    /// distance check.
    /// </summary>
    public class AecDistanceEditBox : AecEditBox
    {
        private DistanceType m_distanceType = DistanceType.NoNegNoZero;

        /// <summary>
        /// The parameterless constructor replaces the field default NoNegNoZero with NoNeg.
        /// </summary>
        public AecDistanceEditBox()
            : base("", "")
        {
            m_distanceType = DistanceType.NoNeg;
        }

        public AecDistanceEditBox(string value, string fieldName, DistanceType distanceType)
            : base(value, fieldName)
        {
            m_distanceType = distanceType;
        }

        public override bool IsValid(bool message)
        {
            bool bret = AecColumnGridExUtilities.IsDistanceValid(this.Text, FieldName, (int)DistanceType, message);
            
            return (bret);
        }

        public override string DisplayString()
        {
            return (AecColumnGridExUtilities.GetStringFromDistance(Value));
        }

        public DistanceType DistanceType
        {
            set
            {
                m_distanceType = value;

            }
            get
            {
                return (m_distanceType);
            }
        }

        /// <summary>
        /// Reading falls back to the last valid string, which is parsed without being checked
        /// again. Writing formats the number as a distance and then runs Validate, so a value the
        /// current DistanceType rejects reverts to the last valid string instead of being stored.
        /// </summary>
        public double Value
        {
            get
            {
                if (IsValid(false) == true)
                {
                    return (AecColumnGridExUtilities.GetDistanceFromString(this.Text));
                }
                return (AecColumnGridExUtilities.GetDistanceFromString(m_lastValidString));
            }

            set
            {
                this.Text = AecColumnGridExUtilities.GetStringFromDistance(value);
                Validate(false);
            }
        }
        
    }


    /// <summary>
    /// Combo counterpart of AecEditBox. It validates through the Validating and LostFocus events
    /// rather than WM_KILLFOCUS and has no OK-button handling.
    /// </summary>
    abstract public class AecEditComboBox : ComboBox
    {

        public AecEditComboBox(string text, string fieldName)
        {
            this.Text = text;

            FieldName = fieldName;

            m_lastValidString = text;

            Validating += new CancelEventHandler(AecEditComboBox_Validating);
            TextChanged += new EventHandler(AecEditComboBox_TextChanged);
            LostFocus += new EventHandler(AecEditComboBox_LostFocus);
            PreviewKeyDown += new PreviewKeyDownEventHandler(AecEditComboBox_PreviewKeyDown);

            Enter += new EventHandler(AecEditComboBox_Enter);
        }

        void AecEditComboBox_TextChanged(object sender, EventArgs e)
        {
            m_bLeaveStatus = 0;
        }

        /// <summary>
        /// Enter, Escape and Tab key-downs are all consumed so the form does not act on them;
        /// PreviewKeyDown handles them instead. HandleEscape is not consulted here.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message m, Keys k)
        {
            const int WM_KEYDOWN = 256;

            if ((m.Msg == WM_KEYDOWN) && (k == Keys.Enter))
            {
                return (true);
            }
            else if ((m.Msg == WM_KEYDOWN) && (k == Keys.Escape))
            {
                return (true);
            }
            else if ((m.Msg == WM_KEYDOWN) && (k == Keys.Tab))
            {
                return (true);
            }

            return (false);
        }

        private void AecEditComboBox_Enter(object sender, EventArgs e)
        {
            m_bLeaveStatus = 0;
        }

        /// <summary>
        /// Tab moves focus forward and Shift+Tab backward, each only when the text is valid; Escape
        /// restores the last valid string.
        /// </summary>
        void AecEditComboBox_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                ValidateAndReturn(true);
            }
            else if (e.KeyCode == Keys.Tab)
            {
                bool bret = ValidateAndReturn(true);
                if (bret == true)
                {
                    if (e.Shift == true)
                    {
                        this.Parent.SelectNextControl(this, false, true, true, true);
                    }
                    else
                    {
                        this.Parent.SelectNextControl(this, true, true, true, true);
                    }
                }
            }
            else if (e.KeyCode == Keys.Escape)
            {
                Text = m_lastValidString;
                m_bLeaveStatus++;
            }
        }

        public string FieldName
        {
            set { m_fieldName = value; }

            get
            {
                return (m_fieldName);
            }
        }

        public bool HandleEscape
        {
            set
            {
                m_bHandleEscape = value;
            }

            get
            {
                return (m_bHandleEscape);
            }
        }

        /// <summary>
        /// LostFocus and Validating both run the same silent commit-or-revert.
        /// </summary>
        void AecEditComboBox_LostFocus(object sender, EventArgs e)
        {
            Validate(false);

        }

        void AecEditComboBox_Validating(object sender, CancelEventArgs e)
        {
            Validate(false);
        }

        public void Validate(bool message)
        {
            if (m_bValidateIt == false)
            {
                return;
            }

            bool isValid = IsValid(message);
            if (!isValid)
            {
                Text = m_lastValidString;
            }
            else
            {
                m_lastValidString = Text;
            }

            Text = DisplayString();
        }

        /// <summary>
        /// Works like AecEditBox.ValidateAndReturn, but on success it also runs Validate,
        /// committing the text and rewriting it from DisplayString.
        /// </summary>
        public bool ValidateAndReturn(bool message)
        {
            bool retval = false;

            m_bValidateIt = false;
            if (IsValid(message) == false)
            {
                retval = false;

                Focus();
                SelectAll();
            }
            else
            {
                retval = true;
            }
            m_bValidateIt = true;

            if (retval == true)
            {
                Validate(message);
            }

            return (retval);
        }

        abstract public bool IsValid(bool message);
        abstract public string DisplayString();
        private string m_fieldName = "";

        // the state we left in, for checking real focus
        private int m_bLeaveStatus = 0;   

        protected string m_lastValidString = "";
        private bool m_bValidateIt = true;
        private bool m_bHandleEscape = false;
    }


     /// <summary>
     /// Keeps one ControlTipInfo per registered control. The standard ToolTip is given the same
     /// text so it supplies the hover timing; its popup is then cancelled and m_aecToolTip is shown
     /// instead.
     /// </summary>
     public class AecUiToolTip
    {
         public AecUiToolTip()
         {
             m_mgdToolTip.Popup += new PopupEventHandler(OnToolTipPopup);

         }

         /// <summary>
         /// For a control that is already registered, its handlers are removed and added again so a
         /// single set stays attached. Removing with a new delegate works because delegates with
         /// the same target and method compare equal.
         /// </summary>
         public void SetToolTip( Control control, string tipText )
         {

             if (m_controlTipMap.ContainsKey(control) == true)
             {
                 ControlTipInfo tipInfo = m_controlTipMap[control];
                 ReleaseEventHandleForControl(control);
                 AddEventHandleForControl(control);
                 if (tipInfo != null)
                 {
                     tipInfo.tipText = tipText;
                 }
             }
             else
             {
                 ControlTipInfo tipInfo = new ControlTipInfo();
                 tipInfo.tipText = tipText;
                 AddEventHandleForControl(control);
                 m_controlTipMap.Add(control, tipInfo);

             }
             m_mgdToolTip.SetToolTip(control, tipText);

         }

         /// <summary>
         /// Unregistered controls are ignored. Any open tip is closed before the handlers and the
         /// map entry are removed, and passing null to the standard ToolTip clears its text for the
         /// control.
         /// </summary>
         public void ReleaseToolTip( Control control )
         {
             if (m_controlTipMap.ContainsKey(control) == true)
             {
                 CloseTip();
                 ReleaseEventHandleForControl(control);
                 m_controlTipMap.Remove(control);

                 m_mgdToolTip.SetToolTip(control, null);
             }
         }

         /// <summary>
         /// Shows text at a point given in the control's client coordinates, with no offset and
         /// without registering the control.
         /// </summary>
         public void Show( string tipText, Control control, Point point )
         {
             Point location = control.PointToScreen(point);
             m_aecToolTip.Show(location.X, location.Y, tipText);
         }

         /// <summary>
         /// Deletes the current tip and creates a fresh one, so later Show calls use a new tip
         /// object.
         /// </summary>
         public void CloseTip()
         {
             m_aecToolTip.Delete();
             m_aecToolTip = new Autodesk.Aec.UiToolTip();
         }

         private void AddEventHandleForControl(Control control)
         {
             control.MouseLeave += new EventHandler(OnControlMouseLeave);
             control.MouseMove += new MouseEventHandler(OnControlMouseMove);
             control.LostFocus += new EventHandler(OnControlLostFocus);
         }

         private void OnControlLostFocus(object sender, EventArgs e)
         {
             Control ctrl = sender as Control;
             if (ctrl != null)
             {
                 if (m_controlTipMap.ContainsKey(ctrl) == true)
                 {
                     CloseTip();
                 }
             }
         }

         private void ReleaseEventHandleForControl(Control control)
         {
             control.MouseLeave -= new EventHandler(OnControlMouseLeave);
             control.MouseMove -= new MouseEventHandler(OnControlMouseMove);
             control.LostFocus -= new EventHandler(OnControlLostFocus);

         }

         /// <summary>
         /// Cancelling stops the standard tooltip from drawing; it is cancelled only for controls
         /// registered here.
         /// </summary>
         private void OnToolTipPopup(object sender, PopupEventArgs e)
         {
             Control ctrl = e.AssociatedControl;
             if (ctrl != null)
             {
                 if (m_controlTipMap.ContainsKey(ctrl) == true && ShowAecToolTip(ctrl))
                 {
                     e.Cancel = true; // we are doing our own drawing
                 }
             }
         }

         /// <summary>
         /// Uses the last mouse position recorded by OnControlMouseMove, in client coordinates,
         /// converted to screen coordinates; before any move it is the default point (0,0).
         /// </summary>
         private bool ShowAecToolTip(Control control)
         {
             if (control != null && m_controlTipMap.ContainsKey(control))
             {
                 ControlTipInfo tipInfo = m_controlTipMap[control];
                 Point location = control.PointToScreen(tipInfo.currentMousePoint);
                 m_aecToolTip.Show(location.X, location.Y + 22, tipInfo.tipText); // Y Offset to pos below cursor 
                 return true;
             }
             return false;
         }

         private void OnControlMouseMove(object sender, MouseEventArgs e)
         {
             Control ctrl = sender as Control;
             if (ctrl != null)
             {
                 if (m_controlTipMap.ContainsKey(ctrl) == true)
                 {
                     ControlTipInfo tipInfo = m_controlTipMap[ctrl];
                     tipInfo.currentMousePoint = new Point(e.X, e.Y);
                 }
             }
         }


         /// <summary>
         /// Leaving the control or losing focus closes whichever tip is open, even one shown for a
         /// different control.
         /// </summary>
         private void OnControlMouseLeave(object sender, System.EventArgs e)
         {
             Control ctrl = sender as Control;
             if (ctrl != null)
             {
                 if (m_controlTipMap.ContainsKey(ctrl) == true)
                 {
                     CloseTip();

                 }
             }
         }

         /// <summary>
         /// Per-control state: the tip text and the last mouse position inside the control.
         /// </summary>
         internal class ControlTipInfo
         {
             internal string tipText = "";
             internal Point currentMousePoint;
         };

         System.Windows.Forms.ToolTip m_mgdToolTip = new ToolTip();
         Autodesk.Aec.UiToolTip m_aecToolTip = new Autodesk.Aec.UiToolTip();
         private Dictionary<Control, ControlTipInfo> m_controlTipMap = new Dictionary<Control, ControlTipInfo>();
    }
}
