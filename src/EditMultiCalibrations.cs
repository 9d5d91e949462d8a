using System;
using System.Drawing;
using System.Windows.Forms;

namespace Ash_Probe_Utility
{
	public partial class EditMultiCalibrations : Form
	{
		CComms comClass;
		comModeVals oldComMode;

		/// -------------------------------------------------
		/// <summary>
		/// Form to edit the calibrations read from the unit and write them back
		/// </summary>
		public EditMultiCalibrations(ref CComms comms)
		{
			InitializeComponent();

			comClass = comms;
			oldComMode = comClass.comMode;

			// One row per calibration the unit reported, at most the slots CComms holds.
			for (int i = 0; (i < comClass.apInfo.NumCalibrations) && (i < comClass.calibrationsData.Length); i++)
			{
				CalibrationsData cal = comClass.calibrationsData[i];
				CalibrationsGrid.Rows.Add(i + 1, cal.Name, cal.Intercept.ToString("F2"), cal.Slope.ToString("F4"), cal.AshError.ToString("F2"));
			}

			timer1.Interval = 100;	// Make sure timer1 is set to 100ms intervals
			timer1.Start();
		}

		void CloseBut_Click(object sender, EventArgs e)
		{
			Close();
		}

		void EditMultiCalibrations_FormClosing(object sender, FormClosingEventArgs e)
		{
			timer1.Stop();
		}

		void WriteBut_Click(object sender, EventArgs e)
		{
			CalibrationsData[] values = new CalibrationsData[CalibrationsGrid.Rows.Count];

			// Every row is checked before any is stored, so one bad value writes nothing.
			foreach (DataGridViewRow row in CalibrationsGrid.Rows)
			{
				CalibrationsData cal = new CalibrationsData();
				cal.Name = Convert.ToString(row.Cells[1].Value);

				if (!float.TryParse(Convert.ToString(row.Cells[2].Value), out cal.Intercept) ||
					!float.TryParse(Convert.ToString(row.Cells[3].Value), out cal.Slope) ||
					!float.TryParse(Convert.ToString(row.Cells[4].Value), out cal.AshError))
				{
					MessageBox.Show("Calibration " + (row.Index + 1) + " has a value that is not a number", "Invalid Calibration", MessageBoxButtons.OK);
					return;
				}
				values[row.Index] = cal;
			}

			values.CopyTo(comClass.calibrationsData, 0);

			StatusDisplay.Text = "Writing calibrations...";
			StatusDisplay.ForeColor = Color.White;

			comClass.WriteCalibrations();
		}

		void timer1_Tick(object sender, EventArgs e)
		{
			// As in ConfigParameters, only a change of mode is acted on.
			if (oldComMode != comClass.comMode)
			{
				oldComMode = comClass.comMode;
				if (comClass.comMode == comModeVals.WriteCalibrationsComplete)
				{
					StatusDisplay.Text = "Calibrations updated";
					StatusDisplay.ForeColor = Color.White;
				}
				else if (comClass.comMode == comModeVals.WriteFailed)
				{
					StatusDisplay.Text = "Failed to write calibrations";
					StatusDisplay.ForeColor = Color.Red;

					MessageBox.Show("Unable to write calibrations\r\rEnsure that the unit is still connected and powered on", "Save Data Error", MessageBoxButtons.OK);
				}
			}
		}
	}
}
