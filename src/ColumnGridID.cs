/*
 * Declares enums for grid label change kinds, label status, sort direction and extension kinds;
 * none of them carries logic.
 */
namespace Autodesk.Aec.ColumnGridEx
{
	/// <summary>
	/// Members take implicit values 0 to 16 in declaration order, so reordering them shifts any
	/// stored numbers.
	/// </summary>
	internal enum CustomSettingsChangeType
	{
		AddLabelOnTop,
		AddLabelOnBottom,
		AddLabelOnLeft,
		AddLabelOnRight,
		ResetShowLabels,
		ResetStartLabelX,
		ResetStartLabelY,
		ResetSortStyleX,
		ResetSortStyleY,
		ResetSortKindX,
		ResetSortKindY,
		ResetSkipCharacters,
		ResetSplitCharacter,
		ResetIsMainBeforeSub,
		ResetGridLineExtension,
		ResetGridEndExtension,
		ResetLabelExtension
	}

	public enum LabelStatus
	{
		Yes,
		No,
		Partial,
		Neutral
	}

	public enum SortStyle
	{
		Positive,
		Negitive
	}

	public enum TypeOfExtension
	{
		Upper,
		Down,
		Left,
		Right,
		UpperDown,
		LeftRight,
		Inner,
		Axes,
		Arc
	}
}
