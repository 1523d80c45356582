/*
 * Abstract tab control that relays Clear and SetFrom notifications to its subscribers; ClearPanels
 * empties each panel a subclass supplies, then refreshes the UI once.
 */
namespace Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.UIElements
{
    using System.Collections.Generic;
    using System.Windows.Forms;

    internal abstract class GridTab : UserControl
    {
        internal abstract IEnumerable<GridLineConfigureUC> GetConfigures();

        internal abstract void updateUI();

        public delegate void OnClearHandle();
        
        public event OnClearHandle Clear;

        internal void OnClear()
        {
            if (Clear != null)
                Clear();
        }
        
        public delegate void OnSetFromHandle();

        public event OnSetFromHandle SetFrom;

        internal void OnSetFrom()
        {
            if (SetFrom != null)
                SetFrom();
        }

        internal void ClearPanels()
        {
            foreach (var configUC in GetConfigures())
            {
                configUC.ClearData();
            }
            // Runs once after every panel is cleared, so the refresh reads fully emptied data.
            updateUI();
        }
    }
}
