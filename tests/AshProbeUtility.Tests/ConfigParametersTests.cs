/*
 * Drives the Configure Unit window end to end against a simulated unit, checking what its controls
 * show and which command lines reach the unit. Most tests go through Configure, which opens the
 * window from the main form and hands over a chain of bool-returning steps that read controls,
 * edit them and press buttons. The expected APS lines give worked examples of how combo indexes
 * become the numbers sent.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Ash_Probe_Utility.Tests
{
    public class ConfigParametersTests
    {
        const string Title = "Configure Unit Parameters";

        static string Status() => Ui.Text(Title, "StatusDisplay");

        static ComboBox Combo(string name) => Ui.Find<ComboBox>(Title, name);

        /// <summary>
        /// Used as the wait step after each read or refresh, since the status box reads "Connected"
        /// once the unit's info and parameters are loaded.
        /// </summary>
        internal static bool Connected() => Status() == "Connected";

        /// <summary>The indexes of the operating mode, date format, decimal places, intercept, slope, sigma and time up combos.</summary>
        static int[] Selected() =>
            new[] { "OperatingModeCombo", "DateFormatCombo", "AshDecimalPlacesCombo", "DefaultInterceptCombo", "DefaultSlopeCombo", "SigmaCombo", "MaxCountCombo" }
                .Select(c => Combo(c).SelectedIndex).ToArray();

        /// <summary>Opens Configure Unit from the main window with the unit attached and runs the steps.</summary>
        internal static void Configure(string kind, string option, params Func<bool>[] steps)
        {
            MainForm main = Ui.Start();
            using (new Probe(kind, option))
            {
                Ui.Drive(() => Ui.Click("ConfigureBut"), steps);
            }
            main.Close();
        }

        [Fact]
        public void ReadShowsTheUnitsInfoAndParameters()
        {
            Configure("pile", "",
                Connected,
                () =>
                {
                    Assert.Equal(new[] { "100234", "7.10", "12.45", "North Yard" },
                        new[] { "SerialNumDisplay", "SWVersionDisplay", "BatteryVoltageDisplay", "SwitchOnMessageText" }.Select(c => Ui.Text(Title, c)));
                    // On the pile unit, intercept, slope and sigma start at index 1 and the rest
                    // at index 0.
                    Assert.Equal(new[] { 0, 0, 0, 1, 1, 1, 0 }, Selected());
                    Assert.False(Ui.Find<Button>(Title, "WriteParamsBut").Enabled);
                    Assert.True(Ui.Find<Button>(Title, "CalibrationsBut").Enabled);
                    return Ui.Press(Title, "Close");
                });
            // A read sends just the port check and then the info, settings and calibration
            // queries, in that order; no data download command goes out.
            Assert.Equal(new[] { "AP101,", "AP?I", "AP?S", "AP?C" }, Ui.Sent());
        }

        /// <summary>The unit reads and sends a decimal point, also on a PC whose culture has a decimal comma.</summary>
        [Theory]
        [InlineData("en-GB")]
        [InlineData("de-DE")]
        public void WriteSendsTheChangesAndRefreshReadsThemBack(string culture)
        {
            // Runs under a decimal-comma culture too; the expected lines below still require
            // "-2.5" and "0.13".
            Ui.InCulture(culture, () => Configure("pile", "",
                Connected,
                () =>
                {
                    Combo("OperatingModeCombo").SelectedIndex = 1;
                    Combo("DateFormatCombo").SelectedIndex = 1;
                    Combo("SigmaCombo").SelectedIndex = 3;
                    return Ui.Type(Title, "SwitchOnMessageText", "Hello", "Write Parameters");
                },
                () => Status() == "Parameters updated",
                () => Ui.Press(Title, "Refresh"),
                Connected,
                () =>
                {
                    // Mode 1, date format 1 and sigma 3 come back after Refresh, so the values
                    // written were stored and read again.
                    Assert.Equal(new[] { 1, 1, 0, 1, 1, 3, 0 }, Selected());
                    Assert.Equal("Hello", Ui.Text(Title, "SwitchOnMessageText"));
                    // Original Pile Mode is written as operating mode 0, and read back as itself.
                    Combo("OperatingModeCombo").SelectedIndex = 2;
                    return Ui.Press(Title, "Write Parameters");
                },
                () => Status() == "Parameters updated",
                () => Ui.Press(Title, "Refresh"),
                Connected,
                () => Combo("OperatingModeCombo").SelectedIndex == 2 && Ui.Press(Title, "Close")));
            // Fields in order: mode index 1 sent as 15, date format index 1 sent as 6, decimal
            // places 1, intercept -2.5, slope 0.13, sigma 1.00, time up 300, then the message
            // padded to 40 characters.
            Assert.Contains("APS,15,6,1,-2.5,0.13,1.00,300," + "Hello".PadRight(40) + ",", Ui.Sent());
            Assert.Contains("APS,0,6,1,-2.5,0.13,1.00,300," + "Hello".PadRight(40) + ",", Ui.Sent());
        }

        [Fact]
        public void LabAshUnitGetsItsListsAndWritesItsProductCount()
        {
            Configure("labash", "",
                Connected,
                () =>
                {
                    // A Lab Ash unit gets its own lists: one operating mode, and a decimal-places
                    // combo that offers 18 to 72.
                    Assert.Equal(new object[] { "Lab Ash" }, Combo("OperatingModeCombo").Items.Cast<object>());
                    Assert.Equal(new object[] { "18", "36", "54", "72" }, Combo("AshDecimalPlacesCombo").Items.Cast<object>());
                    Assert.Equal(new object[] { "0.30", "0.40", "0.50", "0.60" }, Combo("DefaultSlopeCombo").Items.Cast<object>());
                    Assert.Equal(new[] { 0, 0, 1, 3, 1, 2, 2 }, Selected());
                    Assert.Equal("Supply Voltage:", Ui.Text(Title, "supplyLabel"));
                    Combo("AshDecimalPlacesCombo").SelectedIndex = 3;
                    return Ui.Press(Title, "Write Parameters");
                },
                () => Status() == "Parameters updated" && Ui.Press(Title, "Close"));
            // Index 3 of that combo goes out as 72, after the message where the product count is
            // written, while the decimal-places field stays 1.
            Assert.Contains("APS,30,5,1,2.5,0.40,0.75,500," + "Lab 1".PadRight(40) + ",72,", Ui.Sent());
        }

        [Fact]
        public void LabAshTsUnitWritesAProductCountOf2000()
        {
            string unit = Path.Combine(Path.GetTempPath(), "labash31");
            // Builds a mode 31 unit by copying labash.txt with only the APS mode changed from 30
            // to 31.
            File.WriteAllText(unit + ".txt", File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "labash.txt")).Replace("APS,30,", "APS,31,"));
            Configure(unit, "",
                Connected,
                () =>
                {
                    // Mode 31 is a Lab Ash unit too, with the Lab Ash slopes.
                    Assert.Equal(new object[] { "0.30", "0.40", "0.50", "0.60" }, Combo("DefaultSlopeCombo").Items.Cast<object>());
                    Assert.Equal(1, Combo("DefaultSlopeCombo").SelectedIndex);
                    return Ui.Type(Title, "SwitchOnMessageText", "Lab 2", "Write Parameters");
                },
                () => Status() == "Parameters updated" && Ui.Press(Title, "Close"));
            // Mode 31 sends 2000 in that field, where the mode 30 test sent the selected 72.
            Assert.Contains("APS,31,5,1,2.5,0.40,0.75,500," + "Lab 2".PadRight(40) + ",2000,", Ui.Sent());
        }

        [Fact]
        public void RefreshWithATruckUnitAfterALabAshUnitListsTheModesAgain()
        {
            MainForm main = Ui.Start();
            // Held outside a using block so it can be replaced mid-test; the finally block
            // disposes whichever unit the variable holds last.
            Probe probe = new Probe("labash");
            try
            {
                Ui.Drive(() => Ui.Click("ConfigureBut"),
                    Connected,
                    () =>
                    {
                        probe.Dispose();
                        probe = new Probe("truck");
                        return Ui.Press(Title, "Refresh");
                    },
                    () => Connected() && Ui.Text(Title, "SerialNumDisplay") == "150077",
                    () =>
                    {
                        // The list shown for the Lab Ash unit is replaced by all three modes, with
                        // Truck Mode selected.
                        Assert.Equal(new object[] { "Pile Mode", "Truck Mode", "Original Pile Mode" }, Combo("OperatingModeCombo").Items.Cast<object>());
                        Assert.Equal(1, Combo("OperatingModeCombo").SelectedIndex);
                        return Ui.Press(Title, "Close");
                    });
            }
            finally
            {
                probe.Dispose();
            }
            main.Close();
        }

        [Fact]
        public void OlderUnitCannotBeConfiguredAndCancelCloses()
        {
            // With --old the unit answers only the port check, so the parameter read fails; Cancel
            // on that prompt also closes Configure Unit.
            Configure("pile", "--old",
                () => Ui.Press("Failed to read parameters", "Cancel"));
            Assert.Null(Ui.Window(Title));
        }

        [Fact]
        public void ClosingWithUnwrittenChangesAsksFirst()
        {
            // Closing after an edit prompts; No leaves the window open with the edit kept, and the
            // second Close answers Yes.
            Configure("pile", "",
                Connected,
                () => Ui.Type(Title, "SwitchOnMessageText", "Edited", "Close"),
                () => Ui.Press("Updates Not Saved", "No"),
                () => Ui.Text(Title, "SwitchOnMessageText") == "Edited" && Ui.Press(Title, "Close"),
                () => Ui.Press("Updates Not Saved", "Yes"));
        }
    }
}
