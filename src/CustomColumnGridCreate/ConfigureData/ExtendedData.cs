/*
 * Carries the per-line attributes that every Line owns: the extension type, optional labels at
 * either end, winding direction, main or sub grid, line index and editing flags. IsYDirection and
 * IsXDirection are worked out from ExtendType alone. GetCopy makes a deep copy, in which labels
 * are rebuilt through LabelInfomation.GetCopy instead of being shared.
 */
namespace Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.ConfigureData;

internal class ExtendedData
{
    private bool m_bIsDuplicated;
    private LabelInfomation m_leftTopLabel;
    private LabelInfomation m_rightBotomLabel;

    /// <summary>
    /// Defaults: extension UpperDown, so a new line counts as Y direction; no labels;
    /// counterclockwise; main grid; editable and not being edited.
    /// </summary>
    public ExtendedData()
    {
        ExtendType = TypeOfExtension.UpperDown;
        IsDuplicated = false;
        LeftTopLabel = null;
        RightBottomLabel = null;
        IsClockWise = false;
        IsMainGrid = true;
        IsEditing = false;
        IsEditable = true;
    }

    public TypeOfExtension ExtendType { get; set; }

    public int LineIndex { get; set; }

    public bool IsDuplicated
    {
        get => m_bIsDuplicated;
        set => m_bIsDuplicated = value;
    }

    public LabelInfomation LeftTopLabel
    {
        get => m_leftTopLabel;
        set => m_leftTopLabel = value;
    }

    public LabelInfomation RightBottomLabel
    {
        get => m_rightBotomLabel;
        set => m_rightBotomLabel = value;
    }

    public bool IsClockWise { get; set; }

    public bool IsMainGrid { get; set; }

    internal bool IsEditing { get; set; }
    internal bool IsEditable { get; set; }

    public bool IsYDirection
    {
        get
        {
            // Upper counts as Y direction, the same as UpperDown, Down and Axes. Every
            // other extension type is X direction.
            if (ExtendType == TypeOfExtension.Upper || ExtendType == TypeOfExtension.UpperDown ||
                ExtendType == TypeOfExtension.Down || ExtendType == TypeOfExtension.Axes)
                return true;

            return false;
        }
    }

    public bool IsXDirection => !IsYDirection;

    /// <summary>
    /// Every field is carried over, LineIndex and the internal editing flags included. Each label
    /// is copied only when it is present, and the copy is built anew through its constructor, so it
    /// gets its own leaf and circle lines that point back to the new label.
    /// </summary>
    internal ExtendedData GetCopy()
    {
        var ed = new ExtendedData();
        ed.IsDuplicated = IsDuplicated;
        ed.ExtendType = ExtendType;
        ed.IsClockWise = IsClockWise;
        if (LeftTopLabel == null)
            ed.LeftTopLabel = null;
        else
            ed.LeftTopLabel = LeftTopLabel.GetCopy();
        if (RightBottomLabel == null)
            ed.RightBottomLabel = null;
        else
            ed.RightBottomLabel = RightBottomLabel.GetCopy();
        ed.IsEditing = IsEditing;
        ed.IsMainGrid = IsMainGrid;
        ed.LineIndex = LineIndex;
        ed.IsEditable = IsEditable;
        return ed;
    }
}
