/*
 * Commands for creating and editing column grids: a new grid is set up in the dialog and placed, a
 * picked grid is edited in the dialog, single grid lines are added or removed, and dimensions are
 * added for a whole grid or pair by pair. The edit, line and whole-grid dimension commands open
 * the grid for write in one transaction and call Commit only on success; a cancel leaves the using
 * block without Commit, which aborts the changes. Line picking goes through PickGridLine, which
 * reads the grid in a short transaction of its own and finds the nearest segment in the grid's
 * local 2D coordinates. Segment edits notify GridCustomColumnEx around the change to the Segments
 * list and end with UpdateParameters.
 */
using System.Windows.Forms;
using Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.UIElements;
using Autodesk.Aec.DatabaseServices;
using Autodesk.Aec.Structural.DatabaseServices;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using AcadApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace Autodesk.Aec.ColumnGridEx
{
    /// <summary>
    /// The commands of the plug-in, one for each job.
    /// </summary>
    public class ColumnGridCommands
    {
        /// <summary>
        /// Sets up a new grid in the dialog, then places it by a point and an angle.
        /// </summary>
        [CommandMethod("CUSTOMCOLUMNGRIDCREATE")]
        public static void CreateColumnGrid()
        {
            GridConfigureForm form = new GridConfigureForm(false);
            // Nothing is built before the dialog closes with OK, so a cancel leaves the drawing
            // untouched.
            if (form.ShowDialogAcad() != DialogResult.OK)
            {
                return;
            }
            GridConfiguration config = form.CurrentConfig;
            // The grid is built from the dialog's configuration first; the jig then receives both
            // the grid and the configuration for placement.
            ColumnGrid grid = config.CreateColumnGridByConfiguration();
            CustomColumnGridCreateEx jig = new CustomColumnGridCreateEx(grid, config);
            CustomColumnGridCreateEx.DoItWithKeyWord(jig);
        }

        /// <summary>
        /// Opens a picked grid in the dialog and writes the edited lines and settings back.
        /// </summary>
        [CommandMethod("CUSTOMCOLUMNGRIDEDIT")]
        public static void EditColumnGrid()
        {
            // Every return before Commit ends the using block uncommitted, which aborts the
            // write-open and any change made in it.
            using (Transaction tr = AcadApp.DocumentManager.MdiActiveDocument.TransactionManager.StartTransaction())
            {
                GridCustomColumnEx gridEx = SelectGrid(tr);
                if (gridEx == null)
                {
                    return;
                }
                GridConfigureForm form = new GridConfigureForm(true);
                GridConfiguration config = form.GetConfigFrom(gridEx.Grid, true);
                // Lines and labels are regenerated before CreateLabels runs, because CreateLabels
                // reads the configuration's grid lines.
                config.RegenerateGridLinesAndLabels();
                IGridEditable editable = (IGridEditable)config;
                editable.ArbitraryLabelsOfXDirection = CreateLabels(config, true);
                editable.ArbitraryLabelsOfYDirection = CreateLabels(config, false);
                // Lines are written before attributes, and only an OK commits; with any other
                // result the edited grid is discarded together with the transaction.
                if (form.ShowEdit(config) == DialogResult.OK)
                {
                    config.UpdateGridLines(gridEx);
                    config.UpdateGridAttributes(gridEx);
                    tr.Commit();
                }
            }
        }

        /// <summary>
        /// Adds a grid line parallel to a picked one, at the offset dragged to or typed: a
        /// straight line of a rectangular grid, a ring or a spoke of a radial grid.
        /// </summary>
        [CommandMethod("CUSTOMCOLUMNGRIDLINEADD")]
        public static void AddGridLine()
        {
            using (Transaction tr = AcadApp.DocumentManager.MdiActiveDocument.TransactionManager.StartTransaction())
            {
                // The segment is found in PickGridLine's own read transaction before the grid is
                // opened for write here.
                GridCustomColumnEx gridEx = PickGridLineForWrite(tr, out GridCustomSegmentEx segmentEx);
                if (gridEx == null)
                {
                    return;
                }
                ColumnGrid grid = gridEx.Grid;
                // The copy keeps the picked segment's settings, such as its extension type; only
                // its curve is replaced below.
                GridCustomSegmentEx newSegmentEx = segmentEx.Copy();
                if (segmentEx.ExtendType == TypeOfExtension.Arc)
                {
                    // Segment curves are in the grid's 2D local coordinates, so the arc is turned
                    // into a database arc and moved to world coordinates by the grid's Ecs for the
                    // jig.
                    CircularArc2d arc = segmentEx.Segment.Curve as CircularArc2d;
                    Arc selectedArc = JigUtilities.GetDbArcFromGeoArc(arc);
                    selectedArc.TransformBy(grid.Ecs);
                    GridLineOffsetJigArc jig = new GridLineOffsetJigArc(selectedArc, grid);
                    if (jig.DoJig() != PromptStatus.OK)
                    {
                        return;
                    }
                    // Only the radius comes from the jig; centre, angles, reference vector and
                    // direction are the picked arc's. For example, a ring of radius 6000 dragged
                    // to 8000 gives a concentric arc of radius 8000 over the same span.
                    newSegmentEx.Segment.Curve = new CircularArc2d(arc.Center, jig.GetArc().Radius, arc.StartAngle, arc.EndAngle, arc.ReferenceVector, arc.IsClockWise);
                }
                else
                {
                    // The segment's 2D end points are lifted to Z 0 in local coordinates, then
                    // moved to world coordinates.
                    Line baseLine = new Line(new Point3d(segmentEx.Segment.StartPoint.X, segmentEx.Segment.StartPoint.Y, 0), new Point3d(segmentEx.Segment.EndPoint.X, segmentEx.Segment.EndPoint.Y, 0));
                    baseLine.TransformBy(grid.Ecs);
                    Line newLine;
                    if (segmentEx.ExtendType == TypeOfExtension.Axes)
                    {
                        // Axes lines get a jig that also receives the grid's location.
                        GridLineOffsetJigAxis jig = new GridLineOffsetJigAxis(baseLine, grid.Location, grid);
                        if (jig.DoJig() != PromptStatus.OK)
                        {
                            return;
                        }
                        newLine = jig.GetLineToAdd();
                    }
                    else
                    {
                        GridLineOffsetJigRectangle jig = new GridLineOffsetJigRectangle(new LineSegment3d(baseLine.StartPoint, baseLine.EndPoint), grid);
                        if (jig.DoJig() != PromptStatus.OK)
                        {
                            return;
                        }
                        newLine = jig.GetLineToAdd();
                    }
                    // The jig's line is in world coordinates; the inverse Ecs brings it back to
                    // grid-local space, and Z is dropped because segments are stored in 2D.
                    newLine.TransformBy(grid.Ecs.Inverse());
                    newSegmentEx.Segment.Curve = new LineSegment2d(new Point2d(newLine.StartPoint.X, newLine.StartPoint.Y), new Point2d(newLine.EndPoint.X, newLine.EndPoint.Y));
                }
                // The segment joins the list first, then the wrapper is notified, then
                // UpdateParameters runs.
                grid.CustomGrid.Segments.Add(newSegmentEx.Segment);
                gridEx.OnSegmentAdded(newSegmentEx);
                grid.CustomGrid.UpdateParameters();
                tr.Commit();
            }
        }

        /// <summary>
        /// Removes a picked grid line; an edge line's crossing lines are trimmed to the new edge.
        /// </summary>
        [CommandMethod("CUSTOMCOLUMNGRIDLINEREMOVE")]
        public static void RemoveGridLine()
        {
            using (Transaction tr = AcadApp.DocumentManager.MdiActiveDocument.TransactionManager.StartTransaction())
            {
                GridCustomColumnEx gridEx = PickGridLineForWrite(tr, out GridCustomSegmentEx segmentEx);
                if (gridEx == null)
                {
                    return;
                }
                // The handlers tell an edge line by the index it had among its parallels, which
                // a new grid does not carry yet.
                gridEx.ReSortGridLines();
                // This is called while the segment is still in the list; OnSegmentRemoved runs
                // after it has been taken out.
                gridEx.BeforeSegmentRemoved(segmentEx);
                gridEx.Grid.CustomGrid.Segments.Remove(segmentEx.Segment);
                gridEx.OnSegmentRemoved(segmentEx);
                gridEx.Grid.CustomGrid.UpdateParameters();
                tr.Commit();
            }
        }

        /// <summary>
        /// Adds a dimension for every bay along the sides of a grid, and on request the overall
        /// ones as a second line.
        /// </summary>
        [CommandMethod("CUSTOMCOLUMNGRIDDIMENSIONADD")]
        public static void AddGridDimensions()
        {
            Document doc = AcadApp.DocumentManager.MdiActiveDocument;
            Editor ed = doc.Editor;
            using (Transaction tr = doc.TransactionManager.StartTransaction())
            {
                GridCustomColumnEx gridEx = SelectGrid(tr);
                if (gridEx == null)
                {
                    return;
                }
                PromptKeywordOptions options = new PromptKeywordOptions("\n" + StringResource.GetString("AECID_STR_COLUMN_GRID_EX_PR_GRID_DIMENSION_DOUBLE_LINE"));
                options.Keywords.Add("Yes", "Yes", StringResource.GetString("AECID_STR_COLUMN_GRID_EX_KW_GRID_DIMENSION_YES"));
                options.Keywords.Add("No", "No", StringResource.GetString("AECID_STR_COLUMN_GRID_EX_KW_GRID_DIMENSION_NO"));
                // With AllowNone, Enter is accepted; only Cancel ends the command. Enter or No
                // gives one line of dimensions, because only a result of exactly "Yes" asks for
                // the overall ones.
                options.AllowNone = true;
                PromptResult answer = ed.GetKeywords(options);
                if (answer.Status == PromptStatus.Cancel)
                {
                    return;
                }
                new CustomColumnGridDimentionAddEx(gridEx).AddAllDimension(SystemDefaultGridLineSetting.DimDistanceToLineEdge, answer.StringResult == "Yes");
                tr.Commit();
            }
        }

        /// <summary>
        /// Adds dimensions between pairs of picked grid lines, each dragged to its place or put on
        /// the first one's line, until Enter at the first pick.
        /// </summary>
        [CommandMethod("CUSTOMCOLUMNGRIDDIMENSION")]
        public static void AddGridDimension()
        {
            Editor ed = AcadApp.DocumentManager.MdiActiveDocument.Editor;
            // The undo and drag store outlives the loop's iterations, so the Undo keyword at the
            // first pick reaches dimensions from earlier passes.
            IUndoDimDrag undoDrag = new DimensionUndoDrag();
            while (true)
            {
                PromptEntityOptions firstOptions = new PromptEntityOptions("\n" + StringResource.GetString("AECID_STR_COLUMN_GRID_EX_PR_GRID_DIMENSION_FIRST_LINE"));
                firstOptions.Keywords.Add("Undo", "Undo", StringResource.GetString("AECID_STR_COLUMN_GRID_EX_KW_GRID_DIMENSION_UNDO"));
                // Enter at the first pick gives a status other than OK or Keyword and ends the
                // command.
                firstOptions.AllowNone = true;
                PromptEntityResult first = PickGridLine(firstOptions, out GridCustomSegmentEx segment1);
                if (first.Status == PromptStatus.Keyword)
                {
                    undoDrag.Undo();
                    continue;
                }
                if (first.Status != PromptStatus.OK)
                {
                    return;
                }
                // The second pick has neither the Undo keyword nor AllowNone; any result but OK
                // ends the command.
                PromptEntityResult second = PickGridLine(new PromptEntityOptions("\n" + StringResource.GetString("AECID_STR_COLUMN_GRID_EX_PR_GRID_DIMENSION_SECOND_LINE")), out GridCustomSegmentEx segment2);
                if (second.Status != PromptStatus.OK)
                {
                    return;
                }
                // Both lines must lie on the same grid object; otherwise the pair is dropped and
                // the first pick is asked for again.
                if (second.ObjectId != first.ObjectId)
                {
                    ed.WriteMessage("\n" + StringResource.GetString("AECID_STR_COLUMN_GRID_EX_CMD_SELECT_GRID_LINE_REJECT_OTHER_GRID") + "\n");
                    continue;
                }

                DimEntityJigEx jig;
                // Two arcs get the arc jig and two Axes lines the axis jig; every other pair,
                // mixed ones included, gets the rectangular jig. For example, an arc with an Axes
                // line is dimensioned by RectDimOffsetJig.
                if (segment1.ExtendType == TypeOfExtension.Arc && segment2.ExtendType == TypeOfExtension.Arc)
                {
                    jig = new ArcDimOffsetJig(first.ObjectId, segment1.Segment.Id, segment2.Segment.Id, first.PickedPoint);
                }
                else if (segment1.ExtendType == TypeOfExtension.Axes && segment2.ExtendType == TypeOfExtension.Axes)
                {
                    jig = new AxisDimOffsetJig(first.ObjectId, segment1.Segment.Id, segment2.Segment.Id, first.PickedPoint);
                }
                else
                {
                    jig = new RectDimOffsetJig(first.ObjectId, segment1.Segment.Id, segment2.Segment.Id, first.PickedPoint);
                }
                // A jig that refuses the pair has written why and measures nothing.
                if (((Dimension)jig.GetEntity()).Measurement == 0)
                {
                    continue;
                }

                // This must be read before AddJig, which makes the store non-empty. The first
                // dimension is always dragged; later ones offer Drag or Similar.
                bool isFirstDimension = undoDrag.IsEmpty();
                undoDrag.AddJig(jig);
                if (!isFirstDimension)
                {
                    PromptKeywordOptions options = new PromptKeywordOptions("\n" + StringResource.GetString("AECID_STR_COLUMN_GRID_EX_PR_GRID_DIMENSION_DRAG_OR_SIMILAR"));
                    options.Keywords.Add("Drag", "Drag", StringResource.GetString("AECID_STR_COLUMN_GRID_EX_KW_GRID_DIMENSION_DRAG"));
                    options.Keywords.Add("Similar", "Similar", StringResource.GetString("AECID_STR_COLUMN_GRID_EX_KW_GRID_DIMENSION_SIMILAR"));
                    // The prompt's status is not read, so a cancel or Enter gives a result that is
                    // neither keyword and ends the command below.
                    string answer = ed.GetKeywords(options).StringResult;
                    if (answer == "Similar")
                    {
                        // Similar skips the drag and returns straight to the first pick.
                        undoDrag.AddSimilar();
                        continue;
                    }
                    if (answer != "Drag")
                    {
                        return;
                    }
                }
                // A drag that is not OK ends the command.
                if (undoDrag.Drag() != PromptStatus.OK)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// The labels of the grid's lines in one direction, numbered by its label settings: X
        /// labels on the lines across, Y labels on the lines along. An end is labelled where the
        /// grid shows labels on that side and the line is extended toward it, as the grid's lines
        /// are labelled when they are made.
        /// </summary>
        private static ArbitraryLabelInfoCollection CreateLabels(GridConfiguration config, bool isXDirection)
        {
            CustomConfigure setting = config.CustomSetting;
            CustomColumnGridCreate.ConfigureData.Line[] lines = isXDirection ? config.GetGridLinesOfYDirection() : config.GetGridLinesOfXDirection();
            // P and N are the two sides: top and bottom for X labels, left and right for Y labels,
            // each with the extension type that reaches only the opposite side.
            bool labelP = isXDirection ? setting.AddLabelOnTop : setting.AddLabelOnLeft;
            bool labelN = isXDirection ? setting.AddLabelOnBottom : setting.AddLabelOnRight;
            TypeOfExtension onlyP = isXDirection ? TypeOfExtension.Upper : TypeOfExtension.Left;
            TypeOfExtension onlyN = isXDirection ? TypeOfExtension.Down : TypeOfExtension.Right;
            double extension = setting.LabelExtension;
            // Y labels of a radial grid are set further out by the grid line extension. For
            // example, a label extension of 500 and a line extension of 1000 give 1500.
            if (!isXDirection && config is GridConfigurationRadial)
            {
                extension += setting.GridLineExtension;
            }
            LabelInfo start = isXDirection ? setting.StartLabelX : setting.StartLabelY;
            ArbitraryLabelInfo[] labels = new ArbitraryLabelInfo[lines.Length];
            for (int i = 0; i < lines.Length; i++)
            {
                TypeOfExtension extendType = lines[i].ExtendAttributes.ExtendType;
                labels[i] = new ArbitraryLabelInfo();
                labels[i].GridLine = lines[i];
                // An end gets the start label only when its side shows labels and the line does
                // not reach only the other side. For example, an X line of type Down gets no top
                // label, so its P sub-label holds null.
                labels[i].SubLabelP = new SubArbitraryLabelInfo(extension, labelP && extendType != onlyN ? start : null);
                labels[i].SubLabelN = new SubArbitraryLabelInfo(extension, labelN && extendType != onlyP ? start : null);
            }
            ArbitraryLabelInfoCollection collection = new ArbitraryLabelInfoCollection(labels, null, isXDirection, extension);
            // Every entry was built with the same start label; the collection is then reset from
            // the settings.
            collection.ResetLabelSettings(setting, true);
            return collection;
        }

        /// <summary>
        /// Asks for a grid made by this tool, with the checks of the create dialog's "Set from", and
        /// opens it for write in the transaction; null when the user cancels.
        /// </summary>
        private static GridCustomColumnEx SelectGrid(Transaction tr)
        {
            Editor ed = AcadApp.DocumentManager.MdiActiveDocument.Editor;
            PromptEntityOptions options = new PromptEntityOptions("\n" + StringResource.GetString("AECID_STR_COLUMN_GRID_EX_CMD_SELECT_COLUMNGRID_OBJ"));
            options.SetRejectMessage("\n" + StringResource.GetString("AECID_STR_COLUMN_GRID_EX_CMD_SELECT_COLUMNGRID_OBJ_REJECT_MSG") + "\n");
            // With exactMatch true, only ColumnGrid itself is accepted, not classes derived from
            // it.
            options.AddAllowedClass(typeof(ColumnGrid), true);
            // After a rejection message the prompt repeats; only a non-OK prompt result leaves the
            // loop without a grid.
            while (true)
            {
                PromptEntityResult result = ed.GetEntity(options);
                if (result.Status != PromptStatus.OK)
                {
                    return null;
                }
                GridCustomColumnEx gridEx = GridCustomColumnEx.CreateFrom(tr.GetObject(result.ObjectId, OpenMode.ForWrite) as ColumnGrid);
                // The checks run in order: first whether the grid is recognised, then whether its
                // segments can be edited, each with its own message.
                if (!gridEx.IsRecognisedGrid)
                {
                    ed.WriteMessage("\n" + StringResource.GetString("AECID_STR_COLUMN_GRID_EX_CMD_SELECT_COLUMNGRID_OBJ_REJECT_MSG2") + "\n");
                }
                else if (!gridEx.ValidateSegmentEditable())
                {
                    ed.WriteMessage("\n" + StringResource.GetString("AECID_STR_COLUMN_GRID_EX_CMD_SELECT_COLUMNGRID_OBJ_REJECT_MSG3") + "\n");
                }
                else
                {
                    return gridEx;
                }
            }
        }

        /// <summary>
        /// Asks for a grid line and opens its grid for write in the transaction; null when the
        /// user cancels.
        /// </summary>
        private static GridCustomColumnEx PickGridLineForWrite(Transaction tr, out GridCustomSegmentEx segmentEx)
        {
            PromptEntityResult picked = PickGridLine(new PromptEntityOptions("\n" + StringResource.GetString("AECID_STR_COLUMN_GRID_EX_CMD_SELECT_GRID_LINE")), out segmentEx);
            if (picked.Status != PromptStatus.OK)
            {
                return null;
            }
            return GridCustomColumnEx.CreateFrom((ColumnGrid)tr.GetObject(picked.ObjectId, OpenMode.ForWrite));
        }

        /// <summary>
        /// Asks for a grid line with the options, on a column grid only; on OK also gives the
        /// grid's segment nearest the picked point.
        /// </summary>
        private static PromptEntityResult PickGridLine(PromptEntityOptions options, out GridCustomSegmentEx segmentEx)
        {
            Document doc = AcadApp.DocumentManager.MdiActiveDocument;
            Editor ed = doc.Editor;
            // The reject message and allowed class are set on the caller's options, so both the
            // first and second dimension picks and the add and remove picks get the same
            // restriction.
            options.SetRejectMessage("\n" + StringResource.GetString("AECID_STR_COLUMN_GRID_EX_CMD_SELECT_COLUMNGRID_OBJ_REJECT_MSG") + "\n");
            options.AddAllowedClass(typeof(ColumnGrid), true);
            PromptEntityResult result = ed.GetEntity(options);
            // segmentEx stays null on any non-OK result, and the caller must test the status
            // before using it.
            segmentEx = null;
            if (result.Status != PromptStatus.OK)
            {
                return result;
            }
            // A separate read transaction is committed right away; the caller opens the grid for
            // write on its own.
            using (Transaction tr = doc.TransactionManager.StartTransaction())
            {
                ColumnGrid grid = tr.GetObject(result.ObjectId, OpenMode.ForRead) as ColumnGrid;
                // The picked world point is moved into the grid's local coordinates by the inverse
                // Ecs and reduced to 2D to match the segment curves.
                Point3d local = result.PickedPoint.TransformBy(grid.Ecs.Inverse());
                Point2d point = new Point2d(local.X, local.Y);
                // A linear scan over all segments; the strict comparison keeps the first of
                // equally near segments. For example, at distances 300, 120 and 120, the second
                // segment is chosen. A grid with no segments leaves segmentEx null.
                double nearest = double.MaxValue;
                foreach (GridCustomSegment segment in grid.CustomGrid.Segments)
                {
                    double distance = segment.Curve.GetClosestPointTo(point).Point.GetDistanceTo(point);
                    if (distance < nearest)
                    {
                        nearest = distance;
                        segmentEx = new GridCustomSegmentEx(segment);
                    }
                }
                tr.Commit();
            }
            return result;
        }
    }
}
