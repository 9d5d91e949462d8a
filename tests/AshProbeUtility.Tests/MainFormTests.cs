/*
 * With no Probe running, Download shows "No unit connected" and Configure shows "Unable to connect
 * to unit", and each window is closed before the next click.
 */
using Xunit;

namespace Ash_Probe_Utility.Tests
{
    public class MainFormTests
    {
        [Fact]
        public void ButtonsOpenDownloadAndConfigure()
        {
            MainForm main = Ui.Start();
            Ui.Drive(() => Ui.Click("DownloadBut"),
                () => Ui.Text("Data Download", "StatusDisplay") == "No unit connected",
                () => Ui.Press("Data Download", "Close"));
            Ui.Drive(() => Ui.Click("ConfigureBut"),
                () => Ui.Text("Configure Unit Parameters", "StatusDisplay") == "Unable to connect to unit",
                () => Ui.Press("Configure Unit Parameters", "Close"));
            main.Close();
        }
    }
}
