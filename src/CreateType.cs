/*
 * Five values that tell rectangular and radial grid creation apart from common, rectangular and
 * radial editing.
 */
namespace Autodesk.Aec.ColumnGridEx;

public enum CreateType
{
    RectGridCreate,
    RadialGridCreate,
    CommonEdit,
    RectGridEdit,
    RadialGridEdit
}
