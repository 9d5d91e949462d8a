/*
 * Checks that a port scan finds the simulated pile unit, reads its serial number, and saves the
 * port and baud it connected on as the settings for next time.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Ash_Probe_Utility.Tests
{
    public class CCommsTests
    {
        [Fact]
        public void ScanReadsTheUnitAndSavesItsPortAndSpeed()
        {
            Ui.Defaults();
            using (new Probe("pile"))
            using (CComms comms = new CComms(1))
            {
                comms.ScanPorts();
                // Polls for up to 20 seconds, pumping UI messages each pass, so a scan that never
                // finishes fails the asserts below rather than hanging.
                DateTime end = DateTime.Now.AddSeconds(20);
                while (comms.comMode != comModeVals.ReadingParametersComplete && DateTime.Now < end)
                {
                    Application.DoEvents();
                }
                Assert.Equal("100234", comms.apInfo.SerialNumber);
                // Ports are counted from 1: if the probe's port is third in the list, the expected
                // port is 3.
                int port = comms.ports.ToList().IndexOf(Probe.Port) + 1;
                Assert.Equal(port, comms.ConnectedPort);
                Assert.Equal(port, Properties.Settings.Default.LastUsedPort);
                Assert.Equal(38400, Properties.Settings.Default.LastUsedBaud);
            }
        }
    }
}
