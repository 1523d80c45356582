/*
 * An abstract AutoCAD entity jig that hands its dynamic dimensions to the editor and records
 * whether the user typed a value into one. Subclasses fill m_dimDatas and implement
 * OnDimensionValuedChangedEx. DoJig runs the drag and reports OK for a picked point, or for a drag
 * that ended with status Other after a typed value.
 */
using Autodesk.AutoCAD.ApplicationServices.Core;
using Document = Autodesk.AutoCAD.ApplicationServices.Document;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.Aec.ColumnGridEx
{
    public abstract class DynamicInputJig : EntityJig
    {
        protected bool m_bDynamicInputed = false;
        protected DynamicDimensionDataCollection m_dimDatas = new DynamicDimensionDataCollection();

        public DynamicInputJig(Entity entity)
            : base(entity)
        {
        }

        protected override DynamicDimensionDataCollection GetDynamicDimensionData(double dimScale)
        {
            return m_dimDatas;
        }

        protected sealed override void OnDimensionValueChanged(DynamicDimensionChangedEventArgs e)
        {
            // The flag is set before the subclass hook runs, so DoJig can later accept an Other
            // status as real input.
            m_bDynamicInputed = true;
            OnDimensionValuedChangedEx(e);
        }

        protected abstract void OnDimensionValuedChangedEx(DynamicDimensionChangedEventArgs e);

        public PromptStatus DoJig()
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;

            PromptResult ret = ed.Drag(this);
            if (ret.Status == PromptStatus.OK)
            {
                return PromptStatus.OK;
            }
            else if (ret.Status == PromptStatus.Other && m_bDynamicInputed)
            {
                // An Other status counts as success only when a dimension value was actually
                // entered; otherwise the jig is cancelled.
                return PromptStatus.OK;
            }
            return PromptStatus.Cancel;
        }
    }
}
