/*
 * Declares contracts for an undoable collection of dimension jigs, for each jig's entity and
 * dimension point, and for editing arbitrary grid labels per axis.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.EditorInput;

namespace Autodesk.Aec.ColumnGridEx
{
	public interface IUndoDimDrag
	{
		void AddJig(DimEntityJigEx jig);
		/// <summary>
		/// Reports the outcome as an AutoCAD PromptStatus, such as OK or Cancel.
		/// </summary>
		PromptStatus Drag();
		void AddSimilar();
		bool IsEmpty();
		void Undo();
	}

	public interface DimEntityJigEx
	{
		Entity GetEntity();

		Point3d GetDimPoint();

		EntityJig Jig { get; }

		void AddSimilar(Point3d point);
	}

	public interface IGridEditable
	{
		ArbitraryLabelInfoCollection ArbitraryLabelsOfXDirection { get; set; }
		ArbitraryLabelInfoCollection ArbitraryLabelsOfYDirection { get; set; }
		void CustomizeLabelDisplay();
		void CustomizeLabelSettings();
	}
}
