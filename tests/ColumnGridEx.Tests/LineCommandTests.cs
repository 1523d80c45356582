/*
 * Drives the line add and remove commands through HostSession on grids built by CreateCommandTests
 * helpers. Each test then compares the grid's segments in the grid's own coordinates. Picks are
 * given in grid-local coordinates and turned into world points through the grid's ECS. Add takes a
 * pick on an existing line, then a point or a distance to offset it by; Remove takes a single
 * pick.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Autodesk.Aec.ColumnGridEx;
using Autodesk.Aec.DatabaseServices;
using Autodesk.Aec.Structural.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Xunit;

namespace ColumnGridEx.Tests
{
    public class LineCommandTests
    {
        private const string Add = "CUSTOMCOLUMNGRIDLINEADD";
        private const string Remove = "CUSTOMCOLUMNGRIDLINEREMOVE";

        /// <summary>
        /// The world point of a point in the grid's own coordinates, as an answer.
        /// </summary>
        private static string At(ColumnGrid grid, double x, double y)
        {
            // "R" with the invariant culture keeps the point's full precision and a '.' decimal
            // point, so the typed answer parses back to the exact point on the line and the ','
            // between X and Y is not read as a decimal.
            Point3d p = new Point3d(x, y, 0).TransformBy(grid.Ecs);
            return p.X.ToString("R", CultureInfo.InvariantCulture) + "," + p.Y.ToString("R", CultureInfo.InvariantCulture);
        }

        private static string Polar(ColumnGrid grid, double radius, double degrees)
        {
            // Degrees are converted to radians; for example Polar(grid, 9000, 45) is the local
            // point (6363.96…, 6363.96…) on the 9000 ring.
            return At(grid, radius * Math.Cos(degrees * Math.PI / 180), radius * Math.Sin(degrees * Math.PI / 180));
        }

        private static double Degrees(Vector2d v)
        {
            // Rounding to six places lets angles be compared exactly with whole degrees.
            return Math.Round(v.Angle * 180 / Math.PI, 6);
        }

        private static List<GridCustomSegment> Spokes(ColumnGrid grid)
        {
            // Spokes are the straight segments and rings the arcs, each kept in the grid's segment
            // order, so added lines come after the created ones.
            return grid.CustomGrid.Segments.Where(s => s.Curve is LineSegment2d).ToList();
        }

        private static List<CircularArc2d> Rings(ColumnGrid grid)
        {
            return grid.CustomGrid.Segments.Select(s => s.Curve).OfType<CircularArc2d>().ToList();
        }

        [Fact]
        public void AddOnRectangularGridOffsetsTheLineToThePointOrByTheDistance()
        {
            HostSession host = new HostSession();
            ColumnGrid grid = CreateCommandTests.CreateRectangular(host, "1000,2000;30");
            // The line at x = 3000 is offset to the picked point, which adds a line at x = 5000.
            host.Run(Add, At(grid, 3000, 5000) + ";" + At(grid, 5000, 8000));
            // The cursor starts at the origin, left of the line, beyond its lower end.
            host.Run(Add, At(grid, 9000, 5000) + ";1500");
            // Past the right edge: the crossing lines reach it plus the line extension.
            host.Run(Add, At(grid, 13500, 5000) + ";" + At(grid, 16000, 8000));

            // The last three entries are the lines added at 5000, 7500 and 16000, in command
            // order; the horizontal lines now end at 16000 + 600 = 16600.
            Assert.Equal(new[]
            {
                "0,-600 0,15600", "3000,-600 3000,15600", "9000,-600 9000,15600", "13500,-600 13500,15600",
                "-600,0 16600,0", "-600,7500 16600,7500", "-600,10500 16600,10500", "-600,15000 16600,15000",
                "5000,-600 5000,15600", "7500,-600 7500,15600", "16000,-600 16000,15600"
            }, CreateCommandTests.LocalSegments(grid));
            // Segment 9 is the line offset by the typed 1500, from 9000 to 7500.
            Assert.Equal(7500, grid.CustomGrid.Segments[9].StartPoint.X, 6);
            // Eight created lines plus three added make the reported segment 11.
            Assert.Contains("segment 11: line", host.Output);
        }

        [Fact]
        public void AddOnRadialGridOffsetsRingsAndSpokesAndStretchesTheCrossingLines()
        {
            HostSession host = new HostSession();
            ColumnGrid grid = CreateCommandTests.CreateRadial(host, "30000,0;45");
            host.Run(Add, Polar(grid, 9000, 45) + ";" + Polar(grid, 10000, 20));
            // The origin, where the cursor starts, lies outside the ring.
            host.Run(Add, Polar(grid, 12000, 45) + ";1000");
            // Rings 9000 → 10000, 12000 → 13000 and 18000 → 20000 are added after the three
            // created rings, as the rings assertion lists them.
            host.Run(Add, Polar(grid, 18000, 45) + ";" + Polar(grid, 20000, 45));
            host.Run(Add, Polar(grid, 15000, 90) + ";" + Polar(grid, 15000, 105));
            // A typed angle turns clockwise until the cursor says otherwise.
            host.Run(Add, Polar(grid, 15000, 90) + ";15");
            host.Run(Add, Polar(grid, 15000, 150) + ";" + Polar(grid, 15000, 170));

            Assert.Equal(new double[] { 9000, 12000, 18000, 10000, 13000, 20000 }, Rings(grid).Select(a => Math.Round(a.Radius, 6)));
            Assert.Equal(new double[] { 0, 30, 60, 90, 150, 105, 75, 170 }, Spokes(grid).Select(s => Degrees(s.EndPoint - s.StartPoint)));
            // The ring outside moved the spokes' outer ends, the spoke outside the rings' ends.
            Assert.All(Spokes(grid), s => Assert.Equal(20600, s.EndPoint.GetDistanceTo(Point2d.Origin), 6));
            // Each ring now ends at 170°, the spoke added outside the others.
            Assert.All(Rings(grid), a => Assert.Equal(170, Degrees(a.EndPoint - a.Center)));
        }

        [Fact]
        public void RemovingAnEdgeLineTrimsTheCrossingLinesBackToTheNewEdge()
        {
            HostSession host = new HostSession();
            ColumnGrid grid = CreateCommandTests.CreateRectangular(host, "1000,2000;30");
            // With 13500 removed, 9000 is the right edge, so the horizontal lines end at 9000 +
            // 600 = 9600.
            host.Run(Remove, At(grid, 13500, 5000));
            Assert.Equal(new[]
            {
                "0,-600 0,15600", "3000,-600 3000,15600", "9000,-600 9000,15600",
                "-600,0 9600,0", "-600,7500 9600,7500", "-600,10500 9600,10500", "-600,15000 9600,15000"
            }, CreateCommandTests.LocalSegments(grid));

            ColumnGrid radial = CreateCommandTests.CreateRadial(host, "60000,0;0");
            // Removing the innermost ring makes 12000 the first one, so the spokes start at 12000
            // − 600 = 11400.
            host.Run(Remove, Polar(radial, 9000, 45));
            // Removing the 150° spoke leaves 90° as the last spoke, where each ring now ends.
            host.Run(Remove, Polar(radial, 15000, 150));
            Assert.Equal(new double[] { 12000, 18000 }, Rings(radial).Select(a => a.Radius));
            Assert.All(Spokes(radial), s => Assert.Equal(11400, s.StartPoint.GetDistanceTo(Point2d.Origin), 6));
            Assert.All(Rings(radial), a => Assert.Equal(90, Degrees(a.EndPoint - a.Center)));
        }

        [Fact]
        public void AddingTheOnlyLineAcrossStretchesNoCrossingLine()
        {
            HostSession host = new HostSession();
            ColumnGrid grid = CreateCommandTests.CreateRectangular(host, "1000,2000;30");
            // Segment 4 is the bottom horizontal line; a copy is kept before all the horizontal
            // lines are removed.
            GridCustomSegmentEx bottom = new GridCustomSegmentEx(grid.CustomGrid.Segments[4]);
            foreach (double y in new double[] { 0, 7500, 10500, 15000 })
            {
                // Each pick at x = 1500 lies between the vertical lines at 0 and 3000, so it lands
                // only on the horizontal line at that y.
                host.Run(Remove, At(grid, 1500, y));
            }
            List<string> lines = CreateCommandTests.LocalSegments(grid);

            // With no line across left to pick, the add job's own steps are taken directly.
            GridCustomSegmentEx added = bottom.Copy();
            grid.CustomGrid.Segments.Add(added.Segment);
            GridCustomColumnEx.CreateFrom(grid).OnSegmentAdded(added);
            // The vertical lines are unchanged, and the re-added line keeps its span from −600 to
            // 13500 + 600 = 14100.
            Assert.Equal(lines.Concat(new[] { "-600,0 14100,0" }), CreateCommandTests.LocalSegments(grid));
        }

        [Fact]
        public void EscInTheDragOrAPickOffTheLinesChangesNothing()
        {
            HostSession host = new HostSession();
            ColumnGrid grid = CreateCommandTests.CreateRectangular(host, "1000,2000;30");
            List<string> before = CreateCommandTests.LocalSegments(grid);
            host.Run(Add, At(grid, 3000, 5000) + ";ESC");
            // The point (1500, 5000) lies on no line, so the pick is rejected and the reject
            // message is printed before ESC ends the command.
            host.Run(Remove, At(grid, 1500, 5000) + ";ESC");
            Assert.Equal(before, CreateCommandTests.LocalSegments(grid));
            Assert.Contains(StringResource.GetString("AECID_STR_COLUMN_GRID_EX_CMD_SELECT_COLUMNGRID_OBJ_REJECT_MSG"), host.Output);
        }
    }
}
