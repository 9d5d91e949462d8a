using System;
using System.IO;
using System.Windows.Forms;

namespace Ash_Probe_Utility
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Creates the data folder that CComms writes temp.csv and comms.log into, and carries
        /// settings over from an earlier version once.
        /// </summary>
        public MainForm()
        {
            InitializeComponent();

            Directory.CreateDirectory(Environment.ExpandEnvironmentVariables(@"%Appdata%\Renlador Belvatro\Ash Probe Utility"));

            if (Properties.Settings.Default.UpgradeSettings)
            {
                Properties.Settings.Default.Upgrade();
                Properties.Settings.Default.UpgradeSettings = false;
                Properties.Settings.Default.Save();
            }

            ConfigureBut.Enabled = Properties.Settings.Default.AllowConfiguration;
        }

        private void DownloadBut_Click(object sender, EventArgs e)
        {
            new Download().ShowDialog();
        }

        private void ConfigureBut_Click(object sender, EventArgs e)
        {
            new ConfigParameters().ShowDialog();
        }

        /// <summary>
        /// Keeps what the run set, such as the switch to minimal functionality mode, for the next
        /// start.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            Properties.Settings.Default.Save();
        }
    }
}
