using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Autodesk.Aec.ColumnGridEx;
using Autodesk.Aec.Structural.DatabaseServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Xunit;

namespace ColumnGridEx.Tests
{
    public class DimensionCommandTests
    {
        /// <summary>
        /// The answer for the grid's own point x,y: its world point.
        /// </summary>
        private static string At(ColumnGrid grid, double x, double y)
        {
            Point3d p = World(grid, x, y);
            return p.X.ToString("R", CultureInfo.InvariantCulture) + "," + p.Y.ToString("R", CultureInfo.InvariantCulture);
        }

        private static Point3d World(ColumnGrid grid, double x, double y)
        {
            return new Point3d(x, y, 0).TransformBy(grid.Ecs);
        }

        private static string Polar(ColumnGrid grid, double radius, double degrees)
        {
            return At(grid, radius * Math.Cos(degrees * Math.PI / 180), radius * Math.Sin(degrees * Math.PI / 180));
        }

        /// <summary>
        /// The measurements of the dimensions in the drawing, angles in degrees.
        /// </summary>
        private static List<double> Measurements(HostSession host)
        {
            return host.Entities.OfType<Dimension>().Select(d => Math.Round(d is Point3AngularDimension ? d.Measurement * 180 / Math.PI : d.Measurement, 6)).ToList();
        }

        [Fact]
        public void DimensionAddMeasuresEveryBayAlongTheSides()
        {
            HostSession host = new HostSession();
            ColumnGrid grid = CreateCommandTests.CreateRectangular(host, "1000,2000;30");
            host.Run("CUSTOMCOLUMNGRIDDIMENSIONADD", At(grid, 0, 5000) + ";Yes");

            // Left, right, top and bottom: the bays typed, then the overall dimension.
            Assert.Equal(new double[] { 7500, 3000, 4500, 15000, 7500, 3000, 4500, 15000, 3000, 6000, 4500, 13500, 3000, 6000, 4500, 13500 }, Measurements(host));
            // The first lies 3000 beyond the left ends of the lines it measures.
            RotatedDimension first = host.Entities.OfType<RotatedDimension>().First();
            Assert.Equal(World(grid, -600, 0), first.XLine1Point);
            Assert.Equal(World(grid, -3600, 0), first.DimLinePoint);

            host = new HostSession();
            grid = CreateCommandTests.CreateRadial(host, "500,500;30");
            host.Run("CUSTOMCOLUMNGRIDDIMENSIONADD", Polar(grid, 9000, 45) + ";No");

            // No overall dimensions: the spans at both end spokes, the angles outside and inside.
            Assert.Equal(new double[] { 6000, 3000, 6000, 3000, 30, 30, 30, 60, 30, 30, 30, 60 }, Measurements(host));

            // In an imperial drawing the dimensions lie 120 beyond the lines, 3000 / 25 as every
            // other default.
            host = new HostSession();
            grid = CreateCommandTests.CreateRectangular(host, "0,0;0");
            host.Database.IsImperial = true;
            host.Run("CUSTOMCOLUMNGRIDDIMENSIONADD", At(grid, 0, 5000) + ";No");
            Assert.Equal(World(grid, -720, 0), host.Entities.OfType<RotatedDimension>().First().DimLinePoint);
        }

        [Fact]
        public void DimensionBetweenPickedLinesIsPlacedAtTheDraggedPoint()
        {
            HostSession host = new HostSession();
            ColumnGrid grid = CreateCommandTests.CreateRectangular(host, "1000,2000;30");
            host.Run("CUSTOMCOLUMNGRIDDIMENSION", string.Join(";",
                At(grid, 3000, 1000), At(grid, 9000, 5000), At(grid, 6000, -2000),
                At(grid, 9000, 1000), At(grid, 13500, 1000), "Similar",
                At(grid, 0, 1000), At(grid, 3000, 7000), "Drag", At(grid, 1000, -3000), "Undo",
                At(grid, 3000, 1000), At(grid, -300, 0),
                At(grid, 30000, 30000)));

            // The third dimension was added and undone; the pair across the grid was refused.
            Assert.Contains("Dimension added: 3000", host.Output);
            Assert.Contains("Rectangle dimension offset jig error - invalid line type.", host.Output);
            Assert.Contains(StringResource.GetString("AECID_STR_COLUMN_GRID_EX_CMD_SELECT_COLUMNGRID_OBJ_REJECT_MSG"), host.Output);
            Assert.Equal(new double[] { 6000, 4500 }, Measurements(host));
            List<RotatedDimension> dims = host.Entities.OfType<RotatedDimension>().ToList();
            Assert.Equal(World(grid, 6000, -2000), dims[0].DimLinePoint);
            Assert.Equal(dims[0].DimLinePoint, dims[1].DimLinePoint);

            host = new HostSession();
            grid = CreateCommandTests.CreateRadial(host, "500,500;30");
            host.Run("CUSTOMCOLUMNGRIDDIMENSION", string.Join(";",
                Polar(grid, 9000, 15), Polar(grid, 12000, 20), Polar(grid, 15000, 10),
                Polar(grid, 12000, 10), Polar(grid, 18000, 10), "Similar",
                Polar(grid, 10000, 0), Polar(grid, 10000, 30), "Drag", Polar(grid, 15000, 15),
                Polar(grid, 10000, 90), Polar(grid, 9000, 45)));

            // Two ring spans on one line, the angle between two spokes; a spoke and a ring refused.
            Assert.Equal(new double[] { 3000, 6000, 30 }, Measurements(host));
            dims = host.Entities.OfType<RotatedDimension>().ToList();
            Assert.Equal(World(grid, 15000 * Math.Cos(Math.PI / 18), 15000 * Math.Sin(Math.PI / 18)), dims[1].DimLinePoint);
            Assert.Equal(World(grid, 15000 * Math.Cos(Math.PI / 12), 15000 * Math.Sin(Math.PI / 12)), host.Entities.OfType<Point3AngularDimension>().Single().ArcPoint);
        }
    }
}
