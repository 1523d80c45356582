/*
 * Checks how the label collection numbers grid lines. A start label is parsed and set as the
 * initial label, then each Append adds one label after it: true for a main label, false for a sub
 * label under the current main label. The tests cover counting, skip characters, sorting styles,
 * the split character, prefixes and validation. They also check renumbering in an arbitrary
 * collection and the ring labels a radial configuration produces.
 */
using System;
using System.Linq;
using Autodesk.Aec.ColumnGridEx;
using Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.ConfigureData;
using Xunit;
using SortingStyle = Autodesk.Aec.Structural.DatabaseServices.LabelSortingStyle;

namespace ColumnGridEx.Tests
{
    public class LabelNumberingTests
    {
        /// <summary>
        /// Returns the initial label followed by one label per Append, joined by spaces, so the
        /// result has mains.Length + 1 labels. The skip list is a comma-separated string, as in
        /// "I,O", and '.' is the split character.
        /// </summary>
        private static string Sequence(string start, string skip, SortingStyle style, params bool[] mains)
        {
            StandardLabelInfoCollection labels = new StandardLabelInfoCollection(true, StandardLabelInfoCollection.ToCharArray(skip), '.', style);
            labels.SetInitialLabel(labels.Parse(start));
            foreach (bool main in mains)
            {
                labels.Append(main);
            }
            string[] texts = new string[labels.Count];
            for (int i = 0; i < labels.Count; i++)
            {
                texts[i] = labels[i].LabelString;
            }
            return string.Join(" ", texts);
        }

        [Fact]
        public void NumbersCountUpAndSkipCharacters()
        {
            // Numbers pass 9 into two digits without wrapping: 8, then three mains give 9, 10, 11.
            Assert.Equal("8 9 10 11", Sequence("8", "", SortingStyle.Std, true, true, true));
            // With "4" skipped, the label after 3 is 5.
            Assert.Equal("3 5 6", Sequence("3", "4", SortingStyle.Std, true, true));
        }

        [Fact]
        public void LettersFollowTheSortingStyle()
        {
            Assert.Equal("H J K", Sequence("H", "I,O", SortingStyle.Std, true, true));
            // After Y, with Z skipped, the Std style continues with A1, B1; NoNumAtStart continues
            // with AA, AB instead.
            Assert.Equal("Y A1 B1", Sequence("Y", "Z", SortingStyle.Std, true, true));
            Assert.Equal("Y AA AB", Sequence("Y", "Z", SortingStyle.NoNumAtStart, true, true));
        }

        [Fact]
        public void SubLabelsJoinTheMainLabelWithTheSplitCharacter()
        {
            // Each false adds the next sub label of the current main label (A.1, A.2), and a true
            // starts the next main label B, whose subs restart at .1.
            Assert.Equal("A A.1 A.2 B B.1", Sequence("A", "", SortingStyle.Std, false, false, true, false));

            // With the first constructor argument false, the sorting string puts the third
            // CreateLabel argument before the second, joined by '-'.
            StandardLabelInfoCollection subFirst = new StandardLabelInfoCollection(false, new char[0], '-', SortingStyle.Std);
            Assert.Equal("2-1", subFirst.CreateLabel("", "1", "2").LabelStringForSorting);
        }

        [Fact]
        public void PrefixIsKeptOnEveryLabel()
        {
            StandardLabelInfoCollection labels = new StandardLabelInfoCollection(true, new char[0], '.', SortingStyle.Std);
            LabelInfo start = labels.Parse("1");
            // The prefix set on the parsed start label carries over to each appended label, so 1
            // becomes G2.
            start.PrefixString = "G";
            labels.SetInitialLabel(start);
            labels.Append(true);
            Assert.Equal("G2", labels[1].LabelString);
        }

        [Fact]
        public void BadLabelsAreRefused()
        {
            StandardLabelInfoCollection labels = new StandardLabelInfoCollection(true, StandardLabelInfoCollection.ToCharArray("I,O"), '.', SortingStyle.Std);
            // IsValid reports a result for each kind of bad text rather than throwing.
            Assert.Equal(StandardLabelInfoCollection.LabelParseResult.Success, labels.IsValid("B.2"));
            Assert.Equal(StandardLabelInfoCollection.LabelParseResult.UseSkipChar, labels.IsValid("I"));
            Assert.Equal(StandardLabelInfoCollection.LabelParseResult.TooMuchDelimiter, labels.IsValid("A.1.2"));
            Assert.Equal(StandardLabelInfoCollection.LabelParseResult.BadFormat, labels.IsValid("1A"));
            // '-' is not this collection's split character, and Parse throws FormatException
            // instead of returning a result.
            Assert.Throws<FormatException>(() => labels.Parse("A-1"));
        }

        [Fact]
        public void ALineSetToSubAfterAnUnlabeledLineRenumbersTheLinesAfterIt()
        {
            StandardLabelInfoCollection settings = new StandardLabelInfoCollection(true, new char[0], '.', SortingStyle.Std);
            // Four lines labelled 1, none, 3 and 4; the unlabelled line gets a null label rather
            // than a parsed one.
            ArbitraryLabelInfo[] lines = new[] { "1", null, "3", "4" }.Select(text => new ArbitraryLabelInfo
            {
                GridLine = new Line(),
                SubLabelN = new SubArbitraryLabelInfo(0, text == null ? null : settings.Parse(text))
            }).ToArray();
            ArbitraryLabelInfoCollection labels = new ArbitraryLabelInfoCollection(lines, settings, true);
            // Turns the line at index 2 into a sub line: its label becomes 3.1, while the
            // unlabelled line stays null and 4 keeps its text.
            labels.ResetMainSubGridLine(2, false);
            Assert.Equal(new[] { "1", null, "3.1", "4" }, labels.Select(l => l.Label?.LabelString));
        }

        [Fact]
        public void RingsOfARadialGridAreNumberedInTheVerticalStyle()
        {
            Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument = new Autodesk.AutoCAD.ApplicationServices.Document();
            GridConfigurationRadialCreate config = new GridConfigurationRadialCreate();
            config.CustomSetting.StartLabelY = new StandardLabelInfoCollection(true, new char[0], '.', SortingStyle.NoNumAtStart).Parse("Y");
            config.CustomSetting.YLabelSortStyle = SortingStyle.NoNumAtStart;
            config.CustomSetting.XLabelSortStyle = SortingStyle.Std;
            // Each pair adds lines to the ring or spoke set; the two pairs on the second set give
            // 1 + 2 = 3 rings, matching the three labels asserted.
            config.ArcGridLineInfo[0].NumberDistances.Add(new NumberDistanceList.NumberDistancePair(1, 0, true));
            config.ArcGridLineInfo[0].NumberDistances.Add(new NumberDistanceList.NumberDistancePair(1, 90, true));
            config.ArcGridLineInfo[1].NumberDistances.Add(new NumberDistanceList.NumberDistancePair(1, 0, true));
            config.ArcGridLineInfo[1].NumberDistances.Add(new NumberDistanceList.NumberDistancePair(2, 3000, true));
            config.RegenerateGridLinesAndLabels();

            // The rings take the vertical start label Y and the NoNumAtStart style, giving Y, AA,
            // AB as in the plain sequence test.
            string[] rings = config.ArcGridLineInfo[1].GetAllGridLines().Select(l => l.ExtendAttributes.LeftTopLabel.Text).ToArray();
            Assert.Equal(new[] { "Y", "AA", "AB" }, rings);
        }
    }
}
