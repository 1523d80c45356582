/*
 * Declares, without bodies, the members that every concrete subclass of this partial class must
 * implement: getting its grid type and all segments, finding an edge node for a segment,
 * re-sorting grid lines, handling segment removal and addition, and validating segments.
 */
using Autodesk.Aec.DatabaseServices;

namespace Autodesk.Aec.ColumnGridEx
{
    public abstract partial class GridCustomColumnEx
    {
        public abstract Autodesk.Aec.Structural.DatabaseServices.GridTypeEx GetGridType();

        public abstract GridCustomSegmentEx[] GetAllSegments();

        public abstract GridCustomNode GetEdgeNodeInPosition(GridCustomSegmentEx segmentEx, TypeOfExtension extend);

        public abstract void ReSortGridLines();

        public abstract void OnSegmentRemoved(GridCustomSegmentEx segmentEx);

        public abstract void OnSegmentAdded(GridCustomSegmentEx segmentEx);

        public abstract bool IsSegmentValid(GridCustomSegmentEx segmentEx);

        public abstract GridValidateResult ValidateSegments();
    }
}
