using System;
using System.Windows.Forms;

namespace Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.UIElements
{
    /// <summary>
    /// List box that tells when its items are scrolled vertically, by the scroll bar or by the
    /// mouse wheel. ListBox itself has no such event.
    /// </summary>
    internal class ScrollListBox : ListBox
    {
        /// <summary>
        /// Data of the Scroll event. It carries nothing: listeners only need to know that the
        /// items moved.
        /// </summary>
        public class ListBoxScrollArgs : EventArgs
        {
        }

        /// <summary>
        /// Handler of the Scroll event.
        /// </summary>
        public delegate void BetterListBoxScrollDelegate(object sender, ListBoxScrollArgs e);

        /// <summary>
        /// Raised after the list has scrolled, so the item rectangles are already the new ones.
        /// </summary>
        public event BetterListBoxScrollDelegate Scroll;

        protected override void WndProc(ref Message m)
        {
            const int WM_VSCROLL = 0x115;
            const int WM_MOUSEWHEEL = 0x20A;

            base.WndProc(ref m);

            if (m.Msg == WM_VSCROLL || m.Msg == WM_MOUSEWHEEL)
            {
                if (Scroll != null)
                {
                    Scroll(this, new ListBoxScrollArgs());
                }
            }
        }
    }
}
