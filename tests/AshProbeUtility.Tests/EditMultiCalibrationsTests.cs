/*
 * Tests the calibration editor opened from Configure Unit Parameters. Calibrations puts a wait for
 * the connection and a press of the Calibrations button ahead of the caller's steps. Write sets
 * grid cells from row, column and value triples, then presses Write. Rows turns the grid into
 * comma-joined cell text, and the tests compare those lines with the APC commands in comms.log.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Ash_Probe_Utility.Tests
{
    public class EditMultiCalibrationsTests
    {
        const string Config = "Configure Unit Parameters";
        const string Title = "Edit Calibrations";

        static DataGridView Grid() => Ui.Find<DataGridView>(Title, "CalibrationsGrid");

        /// <summary>
        /// Each row becomes its cell values joined by commas, for example "1,Coal
        /// A,2.50,0.1300,0.80". An empty name gives two commas in a row, as in "3,,0.00".
        /// </summary>
        static string[] Rows() =>
            Grid().Rows.Cast<DataGridViewRow>().Select(r => string.Join(",", r.Cells.Cast<DataGridViewCell>().Select(c => c.Value))).ToArray();

        /// <summary>Opens Configure Unit, then Calibrations once the unit is read, and runs the steps.</summary>
        static void Calibrations(string kind, params Func<bool>[] steps)
        {
            // Connected comes first so the Calibrations button is pressed only after the unit has
            // been read. The caller's steps then run in order after it.
            ConfigParametersTests.Configure(kind, "", new Func<bool>[] { ConfigParametersTests.Connected, () => Ui.Press(Config, "Calibrations") }.Concat(steps).ToArray());
        }

        /// <summary>Sets cells of the editor, then presses Write.</summary>
        static Func<bool> Write(params object[] rowColumnValue) => () =>
        {
            // Returns false until the editor is open, so Drive retries on later ticks instead of
            // failing on the Grid lookup.
            if (Ui.Window(Title) == null)
            {
                return false;
            }
            // Arguments are read three at a time as row, column and value. Row and column must be
            // boxed ints, or the casts throw, and Drive rethrows that error.
            for (int i = 0; i < rowColumnValue.Length; i += 3)
            {
                Grid().Rows[(int)rowColumnValue[i]].Cells[(int)rowColumnValue[i + 1]].Value = rowColumnValue[i + 2];
            }
            return Ui.Press(Title, "Write");
        };

        [Fact]
        public void EditedCalibrationsAreWrittenAndReadBack()
        {
            Calibrations("pile",
                () => Ui.Window(Title) != null && Rows().SequenceEqual(new[] { "1,Coal A,2.50,0.1300,0.80", "2,Coal B,-1.25,0.1550,1.10", "3,,0.00,0.0000,0.00" }),
                Write(0, 2, "3.25", 1, 1, "Coal C", 1, 3, "0.16"),
                () => Ui.Text(Title, "StatusDisplay") == "Calibrations updated" && Ui.Press(Title, "Close"),
                () => Ui.Window(Title) == null && Ui.Press(Config, "Refresh"),
                ConfigParametersTests.Connected,
                () => Ui.Press(Config, "Calibrations"),
                () => Ui.Window(Title) != null && Rows().SequenceEqual(new[] { "1,Coal A,3.25,0.1300,0.80", "2,Coal C,-1.25,0.1600,1.10", "3,,0.00,0.0000,0.00" }),
                () => Ui.Press(Title, "Close"),
                () => Ui.Window(Title) == null && Ui.Press(Config, "Close"));
            // The slope typed as "0.16" is written as "0.1600". Each APC line lists slot,
            // intercept, slope, error and then the name, and all three slots are sent even when
            // unchanged.
            Assert.Equal(new[] { "APC,1,3.25,0.1300,0.80,Coal A,", "APC,2,-1.25,0.1600,1.10,Coal C,", "APC,3,0.00,0.0000,0.00,," },
                Ui.Sent().Where(c => c.StartsWith("APC,")));
        }

        [Fact]
        public void ValueThatIsNotANumberIsRefused()
        {
            Calibrations("pile",
                Write(1, 3, "abc"),
                () => Ui.Press("Invalid Calibration", "OK"),
                () => Ui.Press(Title, "Close"),
                () => Ui.Window(Title) == null && Ui.Press(Config, "Close"));
            // A refused value means no APC command is sent at all, not even for the rows that did
            // not change.
            Assert.DoesNotContain(Ui.Sent(), c => c.StartsWith("APC,"));
        }

        /// <summary>The unit reads and sends a decimal point, also on a PC whose culture has a decimal comma.</summary>
        [Theory]
        [InlineData("en-GB")]
        [InlineData("de-DE")]
        public void UnitBeforeVersion7GetsNoNames(string culture)
        {
            // The truck unit's APC lines carry no name field, so the rename in row 0 column 1
            // never reaches the unit.
            Ui.InCulture(culture, () => Calibrations("truck",
                Write(0, 1, "Renamed"),
                () => Ui.Text(Title, "StatusDisplay") == "Calibrations updated" && Ui.Press(Title, "Close"),
                () => Ui.Window(Title) == null && Ui.Press(Config, "Close")));
            // Under de-DE the values are still sent as "1.50" with a point.
            Assert.Equal(new[] { "APC,1,1.50,0.1200,0.70,", "APC,2,0.00,0.0000,0.00," }, Ui.Sent().Where(c => c.StartsWith("APC,")));
        }
    }
}
