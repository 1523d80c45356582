/*
 * Keeps an ordered list of dimension jigs for interactive placement, so the newest jig can be
 * dragged, undone newest-first or repeated; each accepted or repeated dimension goes to
 * JigUtilities.AddDimension with true.
 */
using System.Collections.Generic;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.Aec.ColumnGridEx
{

    using AutoCADApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;
    using AutoCADPrompt = Autodesk.AutoCAD.EditorInput.PromptStatus;
    using AutoCADEditor = Autodesk.AutoCAD.EditorInput.Editor;
    using AutoCADJig = Autodesk.AutoCAD.EditorInput.Jig;


    public class DimensionUndoDrag : IUndoDimDrag
    {
        /// <summary>
        /// Oldest first. Index 0 is the lead jig whose dimension point AddSimilar reuses, and the
        /// last entry is the current jig.
        /// </summary>
        private List<DimEntityJigEx> m_jigs = new List<DimEntityJigEx>();

        void IUndoDimDrag.AddJig(DimEntityJigEx jig)
        {
            m_jigs.Add(jig);
        }

        /// <summary>
        /// Drags only the newest jig, so at least one jig must have been added first. An OK status
        /// adds its dimension; any other status returns Cancel and adds nothing.
        /// </summary>
        AutoCADPrompt IUndoDimDrag.Drag()
        {
            DimEntityJigEx newJig = m_jigs[m_jigs.Count - 1];
            if (AutoCADPrompt.OK == AutoCADApp.DocumentManager.MdiActiveDocument.Editor.Drag(newJig.Jig).Status)
            {
                var dim = newJig.GetEntity() as Dimension;
                JigUtilities.AddDimension(dim, true);

                return AutoCADPrompt.OK;
            }
            else
                return AutoCADPrompt.Cancel;
        }

        bool IUndoDimDrag.IsEmpty()
        {
            return m_jigs.Count == 0;
        }

        void IUndoDimDrag.Undo()
        {
            // Removes the newest jig's entity and then the jig; an empty list is a no-op.
            if (m_jigs.Count == 0) return;

            DimEntityJigEx jig = m_jigs[m_jigs.Count - 1];
            if (null != jig)
            {
                JigUtilities.RemoveEntity(jig.GetEntity());
                m_jigs.Remove(jig);
            }
        }

        /// <summary>
        /// Reuses the lead jig's dimension point for the newest jig, then adds the newest jig's
        /// dimension; an empty list is a no-op.
        /// </summary>
        public void AddSimilar()
        {
            if (m_jigs.Count == 0) return;

            DimEntityJigEx lead = m_jigs[0];

            var dimPoint = lead.GetDimPoint();

            var jig = m_jigs[m_jigs.Count - 1];

            jig.AddSimilar(dimPoint);

            var dim = jig.GetEntity() as Dimension;

            JigUtilities.AddDimension(dim, true);
        }
    }
}
