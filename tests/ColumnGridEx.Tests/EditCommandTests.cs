using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Aec.ColumnGridEx;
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
            string before = string.Join(" ", CreateCommandTests.LocalSegments(grid));

            // A point away from the grid is refused with the code's message; the pick after it
            // opens the grid in the dialog.
            host.Run("CUSTOMCOLUMNGRIDEDIT", "50000,50000;0,5000", form =>
            {
                GridConfigurationRectangleEdit config = Assert.IsType<GridConfigurationRectangleEdit>(((GridConfigureForm)form).CurrentConfig);
                Assert.Equal(new double[] { 0, 3000, 6000, 4500 }, config.RetGridLineInfo[0].NumberDistances.Select(p => p.Distance));
                Assert.Equal(new[] { "1", "2", "3", "4" }, ((IGridEditable)config).ArbitraryLabelsOfXDirection.Select(l => l.Label.LabelString));
                HostSession.ClickPresets(HostSession.Page<GridTabRectangle>(form, 0), "9000");
                // The third row's type is set to Sub in its cell, as a click on the cell offers.
                DataGridView bays = HostSession.Find<DataGridView>(HostSession.Page<GridTabRectangle>(form, 0), "dgvGridLineLayout");
                bays.Focus();
                typeof(DataGridView).GetMethod("OnCellMouseDown", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(bays, new object[] { new DataGridViewCellMouseEventArgs(2, 2, 1, 1, new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0)) });
                ComboBox type = HostSession.Find<ComboBox>(HostSession.Page<GridTabRectangle>(form, 0), "cbEmbededDistanceEdit");
                Assert.True(type.Visible);
                type.SelectedIndex = 1;
                HostSession.Find<CheckBox>(form, "chkLabelDown").Checked = false;
                HostSession.Press(form, "btnOK");
            });

            Assert.Contains(StringResource.GetString("AECID_STR_COLUMN_GRID_EX_CMD_SELECT_COLUMNGRID_OBJ_REJECT_MSG"), host.Output);
            Assert.Contains("22500,-600 22500,15600", CreateCommandTests.LocalSegments(grid));
            GridCustomSegment third = grid.CustomGrid.Segments.First(s => s.StartPoint.X == 9000);
            Assert.False(new GridCustomSegmentEx(third).IsMainSegment);
            Assert.False(grid.EnhancedData.GenerateLabelOnBottom);
            Assert.True(grid.EnhancedData.GenerateLabelOnTop);

            // Cancel leaves the grid as it was.
            string edited = string.Join(" ", CreateCommandTests.LocalSegments(grid));
            host.Run("CUSTOMCOLUMNGRIDEDIT", "0,5000", form =>
            {
                HostSession.ClickPresets(HostSession.Page<GridTabRectangle>(form, 0), "3000");
                HostSession.Press(form, "btnCancel");
            });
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
            line.Curve = new LineSegment2d(new Point2d(-1000, 10500), line.EndPoint);

            host.Run("CUSTOMCOLUMNGRIDEDIT", "0,5000", form => HostSession.Press(form, "btnOK"));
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
                HostSession.Find<RadioButton>(HostSession.Page<GridTabRadial>(form, 0), "rbClockWise").Checked = true;
                HostSession.Press(form, "btnOK");
            });
            ColumnGrid grid = Assert.IsType<ColumnGrid>(host.Entities.Single());
            Assert.True(grid.EnhancedData.IsArcClockwise);

            host.Run("CUSTOMCOLUMNGRIDEDIT", "9000,0", form =>
            {
                GridConfigurationRadialEdit config = Assert.IsType<GridConfigurationRadialEdit>(((GridConfigureForm)form).CurrentConfig);
                Assert.Equal(new double[] { 0, 30, 60 }, config.ArcGridLineInfo[0].NumberDistances.Select(p => Math.Round(p.Distance, 6)));
                HostSession.ClickPresets(HostSession.Page<GridTabRadial>(form, 0), "90");
                HostSession.Press(form, "btnOK");
            });

            Assert.True(grid.EnhancedData.IsArcClockwise);
            Assert.Equal(4, grid.CustomGrid.Segments.Count(s => s.Curve is LineSegment2d));
            Assert.All(grid.CustomGrid.Segments.Select(s => s.Curve).OfType<CircularArc2d>(), arc => Assert.True(arc.IsClockWise));
        }

        [Fact]
        public void SetFromFillsTheCreateDialogWithAPickedGrid()
        {
            HostSession host = new HostSession();
            CreateCommandTests.CreateRadial(host, "0,0;0");

            host.Run("CUSTOMCOLUMNGRIDCREATE", "9000,0", form =>
            {
                Button setFrom = HostSession.All(form).OfType<Button>().First(b => b.Name == "btnSetFrom" && b.Visible);
                form.BeginInvoke(new Action(setFrom.PerformClick));
            }, form =>
            {
                Assert.True(HostSession.Find<RadioButton>(form, "rbRadial").Checked);
                GridConfigurationRadialCreate config = Assert.IsType<GridConfigurationRadialCreate>(((GridConfigureForm)form).CurrentConfig);
                Assert.Equal(new double[] { 0, 30, 30, 30, 60 }, config.ArcGridLineInfo[0].NumberDistances
                    .SelectMany(p => Enumerable.Repeat(Math.Round(p.Distance, 6), p.Number)));
                HostSession.Press(form, "btnCancel");
            });
            Assert.Single(host.Entities);
        }
    }
}
