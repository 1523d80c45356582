/*
 * Gives WinForms controls a tooltip drawn by UiToolTip in place of the standard popup. A WinForms
 * ToolTip still holds each control's text and decides when a tip is due, but its Popup event is
 * cancelled for registered controls and a UiToolTip is shown instead, just below the last mouse
 * point. m_controlTipMap records each registered control with its text and latest mouse position:
 * MouseMove updates the position, and MouseLeave and LostFocus close the tip. CloseTip deletes the
 * UiToolTip and creates a new one, so later Show calls always have a fresh instance.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace Autodesk.Aec.UtilityExtension.CustomColumnGridCreate.UIElements
{
    /// <summary>
    /// Class to let winform tooltip adapt to acad winform.
    /// </summary>
    public class AecUiToolTip
    {
        /// <summary>
        /// Per-control state; currentMousePoint is in the control's client coordinates and is
        /// converted to screen coordinates only when shown.
        /// </summary>
        internal class ControlTipInfo
        {
            internal Point currentMousePoint;
            internal string tipText = "";
        }
        private ToolTip m_mgdToolTip = new ToolTip();
        private UiToolTip m_aecToolTip = new UiToolTip();
        /// <summary>
        /// Keys are the registered controls; only controls in this map get the custom tip or have
        /// their events handled.
        /// </summary>
        private Dictionary<Control, ControlTipInfo> m_controlTipMap = new Dictionary<Control, ControlTipInfo>();

        public AecUiToolTip()
        {
            // The managed tooltip serves only as the trigger; OnToolTipPopup swaps its popup for
            // the custom window.
            m_mgdToolTip.Popup += new System.Windows.Forms.PopupEventHandler(OnToolTipPopup);
        }
        /// <summary>
        /// Associate the specified text with the specified control.
        /// </summary>
        public void SetToolTip(Control control, string tipText)
        {
            if (m_controlTipMap.ContainsKey(control))
            {
                ControlTipInfo info = m_controlTipMap[control];
                // Removing then re-adding the handlers keeps repeated SetToolTip calls from
                // stacking duplicate subscriptions on the same control.
                ReleaseEventHandleForControl(control);
                AddEventHandleForControl(control);
                if (info != null)
                    info.tipText = tipText;
            }
            else
            {
                ControlTipInfo controlInfo = new ControlTipInfo();
                controlInfo.tipText = tipText;
                AddEventHandleForControl(control);
                m_controlTipMap.Add(control, controlInfo);
            }
            // Registering the text with the managed tooltip is what makes it raise Popup for this
            // control.
            m_mgdToolTip.SetToolTip(control, tipText);
        }

        /// <summary>
        /// Release the tooltip for the specified control.
        /// </summary>
        public void ReleaseToolTip(Control control)
        {
            if (m_controlTipMap.ContainsKey(control))
            {
                // CloseTip closes whichever tip is showing, not only this control's.
                CloseTip();
                ReleaseEventHandleForControl(control);
                m_controlTipMap.Remove(control);
                // Passing null clears the control's text from the managed tooltip.
                m_mgdToolTip.SetToolTip(control, null);
            }
        }

        /// <summary>
        /// Display the tip for the specified text in a window.
        /// </summary>
        public void Show( string tipText, Control control, Point point)
        {
            // point is taken as client coordinates of control.
            Point p = control.PointToScreen(point);
            m_aecToolTip.Show(p.X, p.Y, tipText);
        }

        /// <summary>
        /// Close current tip window.
        /// </summary>
        public void CloseTip()
        {
            m_aecToolTip.Delete();
            m_aecToolTip = new UiToolTip();
        }

        #region Private functions

        private void AddEventHandleForControl(Control control)
        {
            control.MouseLeave += new EventHandler(OnControlMouseLeave);
            control.MouseMove += new MouseEventHandler(OnControlMouseMove);
            control.LostFocus += new EventHandler(OnControlLostFocus);
        }

        void OnControlLostFocus(object sender, System.EventArgs e)
        {
            Control control = sender as Control;
            if (control != null && m_controlTipMap.ContainsKey(control))
            {
                CloseTip();
            }
        }

        /// <summary>
        /// Removal works with new delegate instances because delegates compare equal by target and
        /// method.
        /// </summary>
        private void ReleaseEventHandleForControl(Control control)
        {
            control.MouseLeave -= new EventHandler(OnControlMouseLeave);
            control.MouseMove -= new MouseEventHandler(OnControlMouseMove);
            control.LostFocus -= new EventHandler(OnControlLostFocus);
        }

        private void OnToolTipPopup(object sender, System.Windows.Forms.PopupEventArgs e)
        {
            Control control = e.AssociatedControl;
            if (control != null && m_controlTipMap.ContainsKey(control))
            {
                if (ShowAecToolTip(control))
                    e.Cancel = true;
            }
        }

        private bool ShowAecToolTip(Control control)
        {
            if (control != null && m_controlTipMap.ContainsKey(control))
            {
                ControlTipInfo info = m_controlTipMap[control];
                Point p = control.PointToScreen(info.currentMousePoint);
                // The tip is drawn 22 pixels below the last mouse point: a cursor at screen (300,
                // 200) puts the tip at (300, 222).
                m_aecToolTip.Show(p.X, p.Y + 22, info.tipText);
                return true;
            }
            return false;
        }

        private void OnControlMouseMove(object sender, MouseEventArgs e)
        {
            Control control = sender as Control;
            if (control != null && m_controlTipMap.ContainsKey(control))
            {
                ControlTipInfo info = m_controlTipMap[control];
                // Stored on every move so a later popup uses the latest cursor position.
                info.currentMousePoint = new System.Drawing.Point(e.X, e.Y);
            }
        }

        private void OnControlMouseLeave(object sender, System.EventArgs e)
        {
            Control control = sender as Control;
            if (control != null && m_controlTipMap.ContainsKey(control))
            {
                CloseTip();
            }
        }

        #endregion
    }
}
