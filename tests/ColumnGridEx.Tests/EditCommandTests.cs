/*
 * Checks the grid edit command and the configurations behind it. A grid made by the create command
 * is picked, and its bays and labels are read back into the dialog; they are then changed and
 * written back, or left alone on Cancel. The tests cover a line end moved by hand, clockwise
 * radial grids, the modes of the edit tab, and grids read from base grid parameters alone. They
 * also cover Set From in the create dialog. Several tests build configurations or segments
 * directly and pass them through GridConfiguration's conversions both ways.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Aec.ColumnGridEx;
using Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.ConfigureData;
using Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.UIElements;
using Autodesk.Aec.DatabaseServices;
using Autodesk.Aec.Structural.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Xunit;

namespace ColumnGridEx.Tests
{
    public class EditCommandTests
    {
        private static int Attribute(GridCustomSegment segment) => ((AttributeUInt32)segment.Attribute).AttributeNumber;

        [Fact]
        public void EditChangesBaysMainSubAndLabelSides()
        {
            HostSession host = new HostSession();
            ColumnGrid grid = CreateCommandTests.CreateRectangular(host, "0,0;0");
            // Kept so the test can show at the end that the edit changed the layout.
            string before = string.Join(" ", CreateCommandTests.LocalSegments(grid));

            // A point away from the grid is refused with the code's message; the pick after it
            // opens the grid in the dialog.
            host.Run("CUSTOMCOLUMNGRIDEDIT", "50000,50000;0,5000", form =>
            {
                // The bays come back as distance pairs: 0 for the first line, then 3000, 6000 and
                // 4500, with the X labels numbered 1 to 4.
                GridConfigurationRectangleEdit config = Assert.IsType<GridConfigurationRectangleEdit>(((GridConfigureForm)form).CurrentConfig);
                Assert.Equal(new double[] { 0, 3000, 6000, 4500 }, config.RetGridLineInfo[0].NumberDistances.Select(p => p.Distance));
                Assert.Equal(new[] { "1", "2", "3", "4" }, ((IGridEditable)config).ArbitraryLabelsOfXDirection.Select(l => l.Label.LabelString));
                // The 9000 preset adds a fifth line at 13500 + 9000 = 22500.
                HostSession.ClickPresets(HostSession.Page<GridTabRectangle>(form, 0), "9000");
                // The third row's type is set to Sub in its cell, as a click on the cell offers.
                DataGridView bays = HostSession.Find<DataGridView>(HostSession.Page<GridTabRectangle>(form, 0), "dgvGridLineLayout");
                bays.Focus();
                // Column 2 of row 2 is pressed: the type cell of the 6000 bay, whose line is at
                // 9000. This brings up its combo box.
                typeof(DataGridView).GetMethod("OnCellMouseDown", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(bays, new object[] { new DataGridViewCellMouseEventArgs(2, 2, 1, 1, new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0)) });
                ComboBox type = HostSession.Find<ComboBox>(HostSession.Page<GridTabRectangle>(form, 0), "cbEmbededDistanceEdit");
                Assert.True(type.Visible);
                type.SelectedIndex = 1;
                // Unchecking bottom labels is expected to leave top labels on.
                HostSession.Find<CheckBox>(form, "chkLabelDown").Checked = false;
                HostSession.Press(form, "btnOK");
            });

            Assert.Contains(StringResource.GetString("AECID_STR_COLUMN_GRID_EX_CMD_SELECT_COLUMNGRID_OBJ_REJECT_MSG"), host.Output);
            // The added bay gives a line at 22500 with the usual extent from -600 to 15600.
            Assert.Contains("22500,-600 22500,15600", CreateCommandTests.LocalSegments(grid));
            GridCustomSegment third = grid.CustomGrid.Segments.First(s => s.StartPoint.X == 9000);
            // GridCustomSegmentEx reads whether the segment at 9000 is stored as a main line.
            Assert.False(new GridCustomSegmentEx(third).IsMainSegment);
            Assert.False(grid.EnhancedData.GenerateLabelOnBottom);
            Assert.True(grid.EnhancedData.GenerateLabelOnTop);

            // Cancel leaves the grid as it was.
            string edited = string.Join(" ", CreateCommandTests.LocalSegments(grid));
            // The grid is picked again at (0,5000), on its first line.
            host.Run("CUSTOMCOLUMNGRIDEDIT", "0,5000", form =>
            {
                HostSession.ClickPresets(HostSession.Page<GridTabRectangle>(form, 0), "3000");
                HostSession.Press(form, "btnCancel");
            });
            // Cancel throws away the added 3000 bay, so the segments match the edited state.
            Assert.Equal(edited, string.Join(" ", CreateCommandTests.LocalSegments(grid)));
            Assert.NotEqual(before, edited);
        }

        [Fact]
        public void EditKeepsTheLeftEndOfALineExtendedToTheLeftOnly()
        {
            HostSession host = new HostSession();
            ColumnGrid grid = CreateCommandTests.CreateRectangular(host, "0,0;0",
                form => HostSession.ClickPresets(HostSession.Page<GridTabRectangle>(form, 3), "7500", "7500"));
            // The line at 10500 is set on the left side only, so it reaches out to the left only;
            // its left end is moved, as a grip does.
            GridCustomSegment line = grid.CustomGrid.Segments.Single(s => s.StartPoint.Y == 10500);
            // The curve is replaced to move the start to x -1000 while keeping the end where it
            // was.
            line.Curve = new LineSegment2d(new Point2d(-1000, 10500), line.EndPoint);

            host.Run("CUSTOMCOLUMNGRIDEDIT", "0,5000", form => HostSession.Press(form, "btnOK"));
            // The start stays at -1000 and is not reset to -600. The end at 13050 lies 450 short
            // of the last line at 13500.
            Assert.Contains("-1000,10500 13050,10500", CreateCommandTests.LocalSegments(grid));
        }

        [Fact]
        public void EditOfAClockwiseRadialGridKeepsItClockwise()
        {
            HostSession host = new HostSession();
            host.Run("CUSTOMCOLUMNGRIDCREATE", "0,0;0", form =>
            {
                HostSession.Find<RadioButton>(form, "rbRadial").PerformClick();
                HostSession.ClickPresets(HostSession.Page<GridTabRadial>(form, 0), "30", "60");
                HostSession.ClickPresets(HostSession.Page<GridTabRadial>(form, 1), "3000");
                // Clockwise is set on the angle page after the presets have been clicked.
                HostSession.Find<RadioButton>(HostSession.Page<GridTabRadial>(form, 0), "rbClockWise").Checked = true;
                HostSession.Press(form, "btnOK");
            });
            ColumnGrid grid = Assert.IsType<ColumnGrid>(host.Entities.Single());
            Assert.True(grid.EnhancedData.IsArcClockwise);

            // (9000,0) lies on the inner ring of the grid placed at the origin.
            host.Run("CUSTOMCOLUMNGRIDEDIT", "9000,0", form =>
            {
                GridConfigurationRadialEdit config = Assert.IsType<GridConfigurationRadialEdit>(((GridConfigureForm)form).CurrentConfig);
                // Angles come back in degrees and are rounded because the conversion from radians
                // is inexact.
                Assert.Equal(new double[] { 0, 30, 60 }, config.ArcGridLineInfo[0].NumberDistances.Select(p => Math.Round(p.Distance, 6)));
                // The 90 step adds a fourth spoke, at 180 after 0, 30 and 90.
                HostSession.ClickPresets(HostSession.Page<GridTabRadial>(form, 0), "90");
                HostSession.Press(form, "btnOK");
            });

            Assert.True(grid.EnhancedData.IsArcClockwise);
            Assert.Equal(4, grid.CustomGrid.Segments.Count(s => s.Curve is LineSegment2d));
            // Every ring is still clockwise after the grid is rebuilt.
            Assert.All(grid.CustomGrid.Segments.Select(s => s.Curve).OfType<CircularArc2d>(), arc => Assert.True(arc.IsClockWise));
        }

        /// <summary>
        /// The edit dialog's tab leaves its edit mode for the general one, where Set From is
        /// usable again, and for the read-only mode of a grid that fails the editability check,
        /// where only Reset stays usable.
        /// </summary>
        [Fact]
        public void SetFromComesBackAndResetStaysUsableInTheReadOnlyMode()
        {
            HostSession host = new HostSession();
            CreateCommandTests.CreateRectangular(host, "0,0;0");
            CreateCommandTests.CreateRadial(host, "50000,0;0");
            Action<Form> check = form =>
            {
                // The visible tab is the one for the picked grid's type, and the first page of its
                // inner tab control holds the bay table and its buttons.
                IWorkingModeSwitchable tab = HostSession.All(form).OfType<GridTab>().Single(t => t.Visible) as IWorkingModeSwitchable;
                TabPage page = HostSession.All((Control)tab).OfType<TabControl>().First().TabPages[0];
                // The modes are set directly on the tab rather than reached through a grid's
                // editability check.
                tab.Mode = WorkingMode.General;
                Assert.True(HostSession.Find<Button>(page, "btnSetFrom").Enabled);
                tab.Mode = WorkingMode.EditDisabled;
                Assert.True(HostSession.Find<Button>(page, "btnClear").Enabled);
                Assert.False(HostSession.Find<Button>(page, "btnSetFrom").Enabled);
                Assert.False(HostSession.Find<DataGridView>(page, "dgvGridLineLayout").Enabled);
                HostSession.Press(form, "btnCancel");
            };
            host.Run("CUSTOMCOLUMNGRIDEDIT", "0,5000", check);
            // (59000,0) is on the 9000 ring of the radial grid placed at (50000,0), so both kinds
            // of tab are checked.
            host.Run("CUSTOMCOLUMNGRIDEDIT", "59000,0", check);
        }

        [Fact]
        public void LayoutGridsAreReadWithTheirOwnBaysOnly()
        {
            // No command is running here, so the test supplies the active document before it
            // builds the configurations.
            Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument = new Autodesk.AutoCAD.ApplicationServices.Document();
            GridConfigurationRectangleCreate rectangle = new GridConfigurationRectangleCreate();
            // A 4500 bay is added first to show that reading the layout grid replaces the bays
            // already there.
            rectangle.RetGridLineInfo[0].NumberDistances.Add(new NumberDistanceList.NumberDistancePair(1, 4500, true));
            ColumnGrid layout = new ColumnGrid { GridType = GridType.RectangularGrid };
            // The UParameters hold absolute line positions 0, 3000 and 6000. They come back as
            // distances 0 and 3000, with no separate pair for the second 3000 bay.
            layout.BaseGrid.UParameters.AddRange(new double[] { 0, 3000, 6000 });
            Assert.True(rectangle.GetConfigurationFromGrid(layout));
            Assert.Equal(new double[] { 0, 3000 }, rectangle.RetGridLineInfo[0].NumberDistances.Select(p => p.Distance));

            // Spokes at 30 and 90 degrees, rings at 9000 and 12000.
            ColumnGrid radial = new ColumnGrid { GridType = GridType.Radial };
            // VParameters hold the spoke angles in radians and UParameters the ring radii.
            radial.BaseGrid.VParameters.AddRange(new[] { Math.PI / 6, Math.PI / 2 });
            radial.BaseGrid.UParameters.AddRange(new double[] { 9000, 12000 });
            GridConfigurationRadialCreate config = new GridConfigurationRadialCreate();
            Assert.True(config.GetConfigurationFromGrid(radial));
            // The spokes at 30 and 90 read as a first angle of 30 and then a 60 step; the rings at
            // 9000 and 12000 read as 0 and then a 3000 step.
            Assert.Equal(new double[] { 30, 60 }, config.ArcGridLineInfo[0].NumberDistances.Select(p => Math.Round(p.Distance, 6)));
            Assert.Equal(new double[] { 0, 3000 }, config.ArcGridLineInfo[1].NumberDistances.Select(p => p.Distance));
        }

        [Fact]
        public void AClockwiseRingReadAsALineGivesTheSameClockwiseArc()
        {
            // A clockwise arc of radius 9000 about the origin, from 30 to 90 degrees, with the X
            // axis as reference.
            CircularArc2d arc = new CircularArc2d(Point2d.Origin, 9000, Math.PI / 6, Math.PI / 2, Vector2d.XAxis, true);
            // The arc goes to the configuration's line form and back, and its direction and both
            // end points must survive the round trip.
            var line = GridConfiguration.ConvertSegmentToLine(new GridCustomSegmentEx(new GridCustomSegment(arc)));
            CircularArc2d back = Assert.IsType<CircularArc2d>(GridConfiguration.ConvertLineToSegment(line).Segment.Curve);
            Assert.True(back.IsClockWise);
            Assert.Equal(arc.StartPoint, back.StartPoint);
            Assert.Equal(arc.EndPoint, back.EndPoint);
        }

        [Fact]
        public void SetFromFillsTheCreateDialogWithAPickedGrid()
        {
            HostSession host = new HostSession();
            CreateCommandTests.CreateRadial(host, "0,0;0");

            host.Run("CUSTOMCOLUMNGRIDCREATE", "9000,0", form =>
            {
                // Several tabs hold a btnSetFrom, so the visible one is clicked, and through
                // BeginInvoke so the click comes once the form is running.
                Button setFrom = HostSession.All(form).OfType<Button>().First(b => b.Name == "btnSetFrom" && b.Visible);
                form.BeginInvoke(new Action(setFrom.PerformClick));
            }, form =>
            {
                // After the radial grid is picked at (9000,0), the dialog comes back with the
                // radial option checked.
                Assert.True(HostSession.Find<RadioButton>(form, "rbRadial").Checked);
                GridConfigurationRadialCreate config = Assert.IsType<GridConfigurationRadialCreate>(((GridConfigureForm)form).CurrentConfig);
                // Each distance pair is repeated by its Number, giving the picked grid's spoke
                // steps 0, 30, 30, 30 and 60.
                Assert.Equal(new double[] { 0, 30, 30, 30, 60 }, config.ArcGridLineInfo[0].NumberDistances
                    .SelectMany(p => Enumerable.Repeat(Math.Round(p.Distance, 6), p.Number)));
                HostSession.Press(form, "btnCancel");
            });
            // Cancel adds nothing, so the first grid remains the only entity.
            Assert.Single(host.Entities);
        }
    }
}
