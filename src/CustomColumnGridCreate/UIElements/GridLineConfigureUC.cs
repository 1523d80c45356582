/*
 * Holds what the radial and rectangle grid panels share: the embedded NumberDistanceConfigureUC
 * that each derived constructor assigns, and the Clear and SetFrom events. The panels' buttons
 * raise these events through OnClear and OnSetFrom for subscribers to handle.
 */
using System.Windows.Forms;

using Autodesk.AutoCAD.Geometry;
using Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate;
using Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.UIElements;

namespace Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.UIElements
{
    /// <summary>
    /// Base configurate type
    /// </summary>
    internal class GridLineConfigureUC : UserControl
    {
        public delegate void OnClearHandle();
        public event OnClearHandle Clear;
        public delegate void OnSetFromHandle();
        public event OnSetFromHandle SetFrom;

        /// <summary>
        /// Null until a derived constructor assigns it; ClearData and the derived panels use it
        /// without a null check.
        /// </summary>
        private NumberDistanceConfigureUC m_configUC;

        public NumberDistanceConfigureUC NumberDistanceConfigUC
        {
            get { return m_configUC; }
            set { m_configUC = value; }
        }
        /// <summary>
        /// Trigger Clear event
        /// </summary>
        internal void OnClear()
        {
            // With no subscriber, the call does nothing.
            if (Clear != null)
                Clear();
        }

        /// <summary>
        /// Trigger SetFrom event
        /// </summary>
        internal void OnSetFrom()
        {
            if (SetFrom != null)
                SetFrom();
        }

        /// <summary>
        /// Clear values in configuration list
        /// </summary>
        internal void ClearData()
        {
            this.NumberDistanceConfigUC.Clear();
        }

        /// <summary>
        /// Does nothing by default; derived panels copy configurations of their own type into their
        /// controls.
        /// </summary>
        internal virtual void UpdateFromConfigInfo(GridConfigureInfo configInfo)
        {
        }
    }
}
