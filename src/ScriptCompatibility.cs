/*
 * Declares enums for label sorting styles and grid kinds.
 */
namespace Autodesk.Aec.ColumnGridEx

{
    public enum LabelSortingStyle { A1B1, AAAB }

    public enum GridTypeEx { RectangleGrid, RadialGrid, CombinationGrid, UnKnown }

}
