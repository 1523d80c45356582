/*
 * Drives the grid create command through a host session with scripted answers and dialog actions,
 * then checks the column grid it adds: its type, placement, rotation, segments in its own
 * coordinates and label settings. CreateRectangular and CreateRadial fill the dialog's bay pages
 * by clicking presets and then press OK. The dimension and edit tests also use these two helpers
 * and work on the grids they return. LocalSegments turns a grid's segments into rounded text, so
 * whole layouts compare as lists of strings. Two tests build a radial configuration or a preview
 * arc directly, with no command running.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.ConfigureData;
using Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.UIElements;
using Autodesk.Aec.DatabaseServices;
using Autodesk.Aec.Structural.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Xunit;
using CalculateUtility = Autodesk.Aec.ColumnGridEx.CalculateUtility;
using GridConfigurationRadialCreate = Autodesk.Aec.ColumnGridEx.GridConfigurationRadialCreate;
using TypeOfExtension = Autodesk.Aec.ColumnGridEx.TypeOfExtension;

namespace ColumnGridEx.Tests
{
    public class CreateCommandTests
    {
        /// <summary>
        /// Segments of the grid in its own coordinates, as "x1,y1 x2,y2" or "arc r".
        /// </summary>
        internal static List<string> LocalSegments(ColumnGrid grid)
        {
            List<string> result = new List<string>();
            foreach (GridCustomSegment segment in grid.CustomGrid.Segments)
            {
                // Arcs are reported only by their rounded radius, so two rings of equal radius but
                // different sweep give the same text.
                if (segment.Curve is CircularArc2d arc)
                {
                    result.Add("arc " + Math.Round(arc.Radius));
                }
                else
                {
                    // Coordinates are rounded to whole units, which hides floating error from the
                    // transforms; a line from (0,-600) to (0,15600) becomes "0,-600 0,15600".
                    result.Add(Math.Round(segment.StartPoint.X) + "," + Math.Round(segment.StartPoint.Y) + " " + Math.Round(segment.EndPoint.X) + "," + Math.Round(segment.EndPoint.Y));
                }
            }
            return result;
        }

        /// <summary>
        /// Pages 0 and 2 of the rectangle tab take the bays across and up. The optional labels
        /// action runs after the bays and before OK, so it can change label settings on the same
        /// form. The answers string covers the prompts that follow the dialog, such as the
        /// insertion point and the angle.
        /// </summary>
        internal static ColumnGrid CreateRectangular(HostSession host, string answers, Action<Form> labels = null)
        {
            host.Run("CUSTOMCOLUMNGRIDCREATE", answers, form =>
            {
                HostSession.ClickPresets(HostSession.Page<GridTabRectangle>(form, 0), "3000", "6000", "4500");
                HostSession.ClickPresets(HostSession.Page<GridTabRectangle>(form, 2), "7500", "3000", "4500");
                labels?.Invoke(form);
                HostSession.Press(form, "btnOK");
            });
            // The grid is taken as the last entity of the session, and IsType fails the test if
            // that entity is not a column grid.
            return Assert.IsType<ColumnGrid>(host.Entities.Last());
        }

        internal static ColumnGrid CreateRadial(HostSession host, string answers)
        {
            host.Run("CUSTOMCOLUMNGRIDCREATE", answers, form =>
            {
                // The radial option is clicked before any page is filled. Page 0 then takes the
                // spoke angles in degrees and page 1 the ring spacings.
                HostSession.Find<RadioButton>(form, "rbRadial").PerformClick();
                HostSession.ClickPresets(HostSession.Page<GridTabRadial>(form, 0), "30", "30", "30", "60");
                HostSession.ClickPresets(HostSession.Page<GridTabRadial>(form, 1), "3000", "6000");
                HostSession.Press(form, "btnOK");
            });
            return Assert.IsType<ColumnGrid>(host.Entities.Last());
        }

        [Fact]
        public void RectangularGridIsPlacedAtTheTypedPointAndAngle()
        {
            HostSession host = new HostSession();
            // The answers "1000,2000;30" give the insertion point and a 30 degree angle. The
            // labels action unchecks top bubbles, picks X label choice 2 and types the skip
            // characters.
            ColumnGrid grid = CreateRectangular(host, "1000,2000;30", form =>
            {
                HostSession.Find<CheckBox>(form, "chkLabelUp").Checked = false;
                HostSession.Choose(HostSession.Find<ComboBox>(form, "cbXLabels"), 2);
                HostSession.Find<TextBox>(form, "txIgnoreChars").Text = "I,O";
            });

            Assert.Equal(GridTypeEx.Rectangular, grid.EnhancedData.GridType);
            Assert.True(grid.EnhancedData.IsEnhancedCustomGrid);
            Assert.Equal(new Point3d(1000, 2000, 0), grid.Location);
            // Rotation is stored in radians, so it is compared in degrees to six places.
            Assert.Equal(30, grid.Rotation * 180 / Math.PI, 6);
            // Lines at the bays 3000, 6000, 4500 across and 7500, 3000, 4500 up, stretched by the
            // default line extension of 600.
            Assert.Equal(new[]
            {
                "0,-600 0,15600", "3000,-600 3000,15600", "9000,-600 9000,15600", "13500,-600 13500,15600",
                "-600,0 14100,0", "-600,7500 14100,7500", "-600,10500 14100,10500", "-600,15000 14100,15000"
            }, LocalSegments(grid));
            // Local (3000,-600) is turned 30 degrees and moved to (1000,2000): x = 1000 + 3000 cos
            // 30 - (-600) sin 30, about 3898.1. This checks that Ecs carries both the rotation and
            // the location.
            Point3d world = new Point3d(3000, -600, 0).TransformBy(grid.Ecs);
            Assert.Equal(1000 + 3000 * Math.Cos(Math.PI / 6) + 600 * Math.Sin(Math.PI / 6), world.X, 6);
            Assert.Contains("ColumnGrid on GRIDLINE", host.Output);
            // The label settings of the form: no bubbles on top, X labels A, B ... AA, AB.
            Assert.False(grid.EnhancedData.GenerateLabelOnTop);
            Assert.True(grid.EnhancedData.GenerateLabelOnBottom && grid.EnhancedData.GenerateLabelOnLeft);
            // The start string holds an empty prefix before the comma and A as the first label.
            Assert.Equal(",A", grid.EnhancedData.StartLabelStringX);
            Assert.Equal(LabelSortingStyle.NoNumAtStart, grid.EnhancedData.XLabelSortingStyle);
            Assert.Equal("I,O", grid.EnhancedData.SkipCharacters);
        }

        [Fact]
        public void RadialGridIsTurnedOverByRotate()
        {
            HostSession host = new HostSession();
            // The Rotate keyword comes first in the answers, ahead of the insertion point and the
            // angle.
            ColumnGrid grid = CreateRadial(host, "Rotate;500,500;90");

            Assert.Equal(GridTypeEx.Radial, grid.EnhancedData.GridType);
            Assert.Equal(new Point3d(500, 500, 0), grid.Location);
            // 90 degrees typed, turned over by half a turn.
            Assert.Equal(270, grid.Rotation * 180 / Math.PI, 6);
            List<string> segments = LocalSegments(grid);
            // The ring bays of 3000 and 6000 stack on an inner ring of 9000, giving rings at 9000,
            // 12000 and 18000.
            Assert.Equal(new[] { "arc 9000", "arc 12000", "arc 18000" }, segments.Where(s => s.StartsWith("arc")));
            // Five spokes at 0, 30, 60, 90 and 150 degrees from the inner radius less the
            // extension to the outer radius plus it.
            List<double> spokes = grid.CustomGrid.Segments.Where(s => s.Curve is LineSegment2d)
                .Select(s => Math.Round((s.EndPoint - s.StartPoint).Angle * 180 / Math.PI, 6)).ToList();
            // Each spoke's angle is taken from its start point to its end point, so these values
            // hold only if every spoke runs outward from the centre.
            Assert.Equal(new double[] { 0, 30, 60, 90, 150 }, spokes);
            // The first segment starts 8400 from the centre, which is the inner ring of 9000 less
            // the extension of 600.
            Assert.Equal(8400, grid.CustomGrid.Segments[0].StartPoint.GetDistanceTo(Point2d.Origin), 6);
        }

        [Fact]
        public void AClockwiseFullCircleGetsEachSpokeOnce()
        {
            // No command is running here, so the test gives the host an active document itself
            // before it builds the configuration.
            Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument = new Autodesk.AutoCAD.ApplicationServices.Document();
            GridConfigurationRadialCreate config = new GridConfigurationRadialCreate();
            int changes = 0;
            // This counts Change events: setting ClockWise and the three adds make four.
            config.Change += () => changes++;
            config.ArcGridLineInfo[0].ClockWise = true;
            // One 30 degree step and then four 90 degree steps sweep 390 degrees, past a full
            // circle, so the last spoke would land on the one at 30. Only four spokes with the
            // Axes extension are expected.
            config.ArcGridLineInfo[0].NumberDistances.Add(new NumberDistanceList.NumberDistancePair(1, 30, true));
            config.ArcGridLineInfo[0].NumberDistances.Add(new NumberDistanceList.NumberDistancePair(4, 90, true));
            config.ArcGridLineInfo[1].NumberDistances.Add(new NumberDistanceList.NumberDistancePair(1, 3000, true));
            // The dialog hears changes to the lists the configuration starts with.
            Assert.Equal(4, changes);
            // Regeneration rebuilds the lines from the edited lists before they are counted.
            config.RegenerateGridLinesAndLabels();
            Assert.Equal(4, config.GetAllLinesToGenerate().Count(l => l.ExtendAttributes.ExtendType == TypeOfExtension.Axes));
        }

        [Fact]
        public void ThePreviewBoxTakesInTheTopOfAClockwiseArc()
        {
            // The line runs from the origin to about (-707.1, 707.1) with a quarter-turn angle, so
            // its ends sit at y 0 and about 707. With IsClockWise set, the expected maximum Y of
            // 1000 lies above both ends, so it can only come from the arc's bulge.
            Line arc = new Line(new DPoint(0, 0), new DPoint(-1000 * Math.Sqrt(0.5), 1000 * Math.Sqrt(0.5)), Math.PI / 2);
            arc.ExtendAttributes.IsClockWise = true;
            Assert.Equal(1000, CalculateUtility.GetMXYFrom(arc, true).Y, 6);
        }

        [Fact]
        public void CancelInTheDialogOrAtThePointAddsNothing()
        {
            HostSession host = new HostSession();
            // With an empty answers string the dialog is cancelled before any prompt is reached.
            host.Run("CUSTOMCOLUMNGRIDCREATE", "", form => HostSession.Press(form, "btnCancel"));
            Assert.Empty(host.Entities);

            // This time the dialog is accepted with one bay each way, and ESC answers the point
            // prompt that follows.
            host.Run("CUSTOMCOLUMNGRIDCREATE", "ESC", form =>
            {
                HostSession.ClickPresets(HostSession.Page<GridTabRectangle>(form, 0), "3000");
                HostSession.ClickPresets(HostSession.Page<GridTabRectangle>(form, 2), "3000");
                HostSession.Press(form, "btnOK");
            });
            Assert.Empty(host.Entities);
        }
    }
}
