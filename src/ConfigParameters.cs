/*
 * Reads a unit's configuration through one shared CComms object, shows it in the form's combos and
 * text box, and writes edited values back. The constructor starts a port scan and a 100 ms timer;
 * the tick handler reacts only when comClass.comMode differs from the last mode it handled, then
 * fills the controls or reports a scan, read or write failure. Every edit sets a modified flag
 * that enables writing and makes closing ask for confirmation. The write handler builds a
 * parameter set from the current selections and hands it to comClass. The calibrations button
 * pauses the timer while a second form uses the same comClass.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Ash_Probe_Utility
{
	public partial class ConfigParameters : Form
	{
		/// <summary>
		/// The single communications object for this form; the calibrations form receives it by
		/// reference, so both see the same comMode and parameters.
		/// </summary>
		CComms comClass = new CComms(1);
		/// <summary>
		/// Last comMode the tick handler acted on, so that each mode change is handled once rather
		/// than on every tick.
		/// </summary>
		comModeVals oldComMode;
		/// <summary>
		/// Set to 300 when a scan or write starts and cleared to 0 on read completion or write
		/// failure; if it counts down to zero, the status reports a connection failure.
		/// </summary>
		int timeout;
		/// <summary>
		/// True once any editable control changes. Cleared after a successful read, a refresh or a
		/// completed write, and checked when the form closes.
		/// </summary>
		bool dataModified;

		/// -------------------------------------------------
		/// <summary>
		/// Form to allow any unit parameters to be configured
		/// </summary>
		public ConfigParameters()
		{
			// Must run first, because it creates timer1 and StatusDisplay, which are used below.
			InitializeComponent();

			// Starts the connection; the outcome arrives only through comClass.comMode, which the
			// timer polls.
			comClass.ScanPorts();	// scan for port

			timer1.Interval = 100;	// Make sure timer1 is set to 100ms intervals
			timer1.Start();
		
			StatusDisplay.Text = "Connecting to unit...";
			StatusDisplay.ForeColor = Color.White;
			timeout = 300;
		}

		void ConfigParameters_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Only Yes lets the close go ahead; No and Cancel both cancel it, leaving the comms
			// object and timer running.
			if (dataModified)
			{
				if (MessageBox.Show("Parameters have been changed.\r\rAre you sure you want to close this window without writing the changes to the unit?", "Updates Not Saved", MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
				{
					e.Cancel = true;
					return;
				}
			}

			// Reached only when the close proceeds, so a cancelled close keeps communications
			// alive.
			comClass.Dispose();
			timer1.Stop();	// halt communications, when closing parent form.
		}

		void CloseBut_Click(object sender, EventArgs e)
		{
			Close();
		}

		void timer1_Tick(object sender, EventArgs e)
		{
			if (oldComMode != comClass.comMode)	// if our communications mode has changed
			{
				oldComMode = comClass.comMode;
				// A successful read fills every control from apInfo and apParams, but only if
				// DataDownloaded shows the unit info actually arrived.
				if (comClass.comMode == comModeVals.ReadingParametersComplete)
				{
					timeout = 0;
					StatusDisplay.Text = "Connected";
					StatusDisplay.ForeColor = Color.White;
					if (comClass.apInfo.DataDownloaded)
					{
						SerialNumDisplay.Text = comClass.apInfo.SerialNumber;
						// F2 gives two decimals, e.g. a version of 4.3 shows as "4.30".
						SWVersionDisplay.Text = comClass.apInfo.SWVersion.ToString("F2");
						BatteryVoltageDisplay.Text = comClass.apInfo.BatteryVoltage.ToString("F2");

						// The unit's codes map to list positions: 15 is Truck (1), 21 is Pile (0),
						// and any other code is Original Pile (2). The write handler maps the
						// positions back the same way, except that 2 is written as 0. A Lab Ash unit
						// read before leaves its single entry, so the list is filled again first.
						OperatingModeCombo.Items.Clear();
						OperatingModeCombo.Items.AddRange(new object[] { "Pile Mode", "Truck Mode", "Original Pile Mode" });
						// The mode list is chosen from apParams.OperatingMode, while the Lab Ash
						// label and list changes below test apInfo.OperatingMode.
						switch (comClass.apParams.OperatingMode)	// get operating mode from unit
						{
							case 15:	// Truck Mode unit
								OperatingModeCombo.SelectedIndex = 1;
								break;
							case 21:	// Pile Mode unit
								OperatingModeCombo.SelectedIndex = 0;
								break;
							case 30:	// Lab Ash unit
							case 31:	// Lab Ash unit
								OperatingModeCombo.Items.Clear();
								OperatingModeCombo.Items.Add("Lab Ash");
								OperatingModeCombo.SelectedIndex = 0;
								break;
							default:	// Original Pile Mode unit
								OperatingModeCombo.SelectedIndex = 2;
								break;
						}

						// Codes 5 and 6 map to list positions 0 and 1, so 6 selects "MM/DD/YYYY";
						// any other code leaves the current selection untouched.
						if ((comClass.apParams.DateFormat >= 5) && (comClass.apParams.DateFormat <= 6))
						{
							DateFormatCombo.SelectedIndex = (comClass.apParams.DateFormat - 5);
						}

						// For mode 30 the decimal-places combo is reused for a product count; a
						// NumProducts other than 18, 36, 54 or 72 leaves nothing selected.
						if (comClass.apInfo.OperatingMode == 30) // Lab Ash unit
						{
							AshPlacesLabel.Text = "Numer of Products";
							AshDecimalPlacesCombo.Items.Clear();
							AshDecimalPlacesCombo.Items.Add("18");
							AshDecimalPlacesCombo.Items.Add("36");
							AshDecimalPlacesCombo.Items.Add("54");
							AshDecimalPlacesCombo.Items.Add("72");

							if (comClass.apParams.NumProducts == 18)
							{
								AshDecimalPlacesCombo.SelectedIndex = 0;
							}
							else if (comClass.apParams.NumProducts == 36)
							{
								AshDecimalPlacesCombo.SelectedIndex = 1;
							}
							else if (comClass.apParams.NumProducts == 54)
							{
								AshDecimalPlacesCombo.SelectedIndex = 2;
							}
							else if (comClass.apParams.NumProducts == 72)
							{
								AshDecimalPlacesCombo.SelectedIndex = 3;
							}

							supplyLabel.Text = "Supply Voltage:";
						}

						// Modes 30 and 31 both get the 0.30–0.60 slope list. Each match is an
						// exact float comparison, so any other stored slope leaves no item
						// selected.
						if ((comClass.apInfo.OperatingMode == 30) || (comClass.apInfo.OperatingMode == 31)) // Lab Ash unit
						{
							DefaultSlopeCombo.Items.Clear();
							DefaultSlopeCombo.Items.Add("0.30");
							DefaultSlopeCombo.Items.Add("0.40");
							DefaultSlopeCombo.Items.Add("0.50");
							DefaultSlopeCombo.Items.Add("0.60");

							if (comClass.apParams.DefaultSlope == 0.3f)
							{
								DefaultSlopeCombo.SelectedIndex = 0;
							}
							else if (comClass.apParams.DefaultSlope == 0.4f)
							{
								DefaultSlopeCombo.SelectedIndex = 1;
							}
							else if (comClass.apParams.DefaultSlope == 0.5f)
							{
								DefaultSlopeCombo.SelectedIndex = 2;
							}
							else if (comClass.apParams.DefaultSlope == 0.6f)
							{
								DefaultSlopeCombo.SelectedIndex = 3;
							}
						}

						// Every other mode restores the decimal-places list; AshDecimalPlaces 1 or
						// 2 selects index 0 or 1, e.g. 2 selects "2".
						if (comClass.apInfo.OperatingMode != 30)
						{
							AshPlacesLabel.Text = "Number of Decimal Places to Display";
							AshDecimalPlacesCombo.Items.Clear();
							AshDecimalPlacesCombo.Items.Add("1");
							AshDecimalPlacesCombo.Items.Add("2");
							
							if ((comClass.apParams.AshDecimalPlaces >= 1) && (comClass.apParams.AshDecimalPlaces <= 2))
							{
								AshDecimalPlacesCombo.SelectedIndex = comClass.apParams.AshDecimalPlaces - 1;
							}

							// Mode 31 is a Lab Ash unit too, which keeps the Lab Ash slopes above.
							if (comClass.apInfo.OperatingMode != 31)
							{
								DefaultSlopeCombo.Items.Clear();
								DefaultSlopeCombo.Items.Add("0.10");
								DefaultSlopeCombo.Items.Add("0.13");
								DefaultSlopeCombo.Items.Add("0.16");
								DefaultSlopeCombo.Items.Add("0.19");

								if (comClass.apParams.DefaultSlope == 0.1f)
								{
									DefaultSlopeCombo.SelectedIndex = 0;
								}
								else if (comClass.apParams.DefaultSlope == 0.13f)
								{
									DefaultSlopeCombo.SelectedIndex = 1;
								}
								else if (comClass.apParams.DefaultSlope == 0.16f)
								{
									DefaultSlopeCombo.SelectedIndex = 2;
								}
								else if (comClass.apParams.DefaultSlope == 0.19f)
								{
									DefaultSlopeCombo.SelectedIndex = 3;
								}
							}

							supplyLabel.Text = "Battery Voltage:";
						}

						// Trim strips the padding the write handler adds to reach 40 characters.
						SwitchOnMessageText.Text = comClass.apParams.SwitchOnMessage.Trim();

						// Intercept, sigma and time-up use the same exact-match scheme; an
						// unlisted value leaves its combo unselected.
						if (comClass.apParams.DefaultIntercept == -5.0f)
						{
							DefaultInterceptCombo.SelectedIndex = 0;
						}
						else if (comClass.apParams.DefaultIntercept == -2.5f)
						{
							DefaultInterceptCombo.SelectedIndex = 1;
						}
						else if (comClass.apParams.DefaultIntercept == 0.0f)
						{
							DefaultInterceptCombo.SelectedIndex = 2;
						}
						else if (comClass.apParams.DefaultIntercept == 2.5f)
						{
							DefaultInterceptCombo.SelectedIndex = 3;
						}

						if (comClass.apParams.DefaultSigma == 0.25f)
						{
							SigmaCombo.SelectedIndex = 0;
						}
						else if (comClass.apParams.DefaultSigma == 0.5f)
						{
							SigmaCombo.SelectedIndex = 1;
						}
						else if (comClass.apParams.DefaultSigma == 0.75f)
						{
							SigmaCombo.SelectedIndex = 2;
						}
						else if (comClass.apParams.DefaultSigma == 1.0f)
						{
							SigmaCombo.SelectedIndex = 3;
						}

						if (comClass.apParams.TimeUp == 300)
						{
							MaxCountCombo.SelectedIndex = 0;
						}
						else if (comClass.apParams.TimeUp == 400)
						{
							MaxCountCombo.SelectedIndex = 1;
						}
						else if (comClass.apParams.TimeUp == 500)
						{
							MaxCountCombo.SelectedIndex = 2;
						}
						else if (comClass.apParams.TimeUp == 600)
						{
							MaxCountCombo.SelectedIndex = 3;
						}				

						// The selections above fire DataModified, so the flag and the write button
						// are reset only after all controls are filled.
						CalibrationsBut.Enabled = true;
						WriteParamsBut.Enabled = false;
						dataModified = false;
					}
				}
				else if (comClass.comMode == comModeVals.ScanFailed)
				{
					StatusDisplay.Text = "Unable to connect to unit";
					StatusDisplay.ForeColor = Color.Red;
				}
				else if (comClass.comMode == comModeVals.ReadFailed)
				{
					StatusDisplay.Text = "Connected to unit but unable to read parameters";
					StatusDisplay.ForeColor = Color.Red;

					// When unit info was downloaded, the message depends on SWVersion: at or above
					// 4.29 the user is told to retry with Refresh; below it they may cancel, which
					// closes the form.
					if (comClass.apInfo.DataDownloaded)
					{
						if (comClass.apInfo.SWVersion >= 4.29f)
						{
							MessageBox.Show("The connected Ash Probe has failed to load it's parameters but is running version " + comClass.apInfo.SWVersion.ToString("F2") + " software, which does have this facility\r\rUse the Refresh button to try again", "Failed to read parameters", MessageBoxButtons.OK);
						}
						else
						{
							DialogResult result = MessageBox.Show("The connected Ash Probe is not capable of allowing it's parameters to be read and configured remotely\r\rIt is running version " + comClass.apInfo.SWVersion.ToString("F2") + " software which may not have this facility", "Failed to read parameters", MessageBoxButtons.OKCancel);

							if (result == DialogResult.Cancel)
							{
								// Close runs FormClosing, which can still ask about unsaved
								// changes.
								Close();
							}
						}
					}
					else
					{
						DialogResult result = MessageBox.Show("The connected Ash Probe is not capable of allowing it's parameters to be read and configured remotely\r\rIt is running an earlier version of the software which does not have this facility", "Failed to read parameters", MessageBoxButtons.OKCancel);

						if (result == DialogResult.Cancel)
						{
							Close();
						}
					}
				}
				else if (comClass.comMode == comModeVals.AwaitingDownload)
				{
					// Treated like a read failure of an older unit, with the option to close the
					// form.
					StatusDisplay.Text = "Connected to unit but unable to read parameters";
					StatusDisplay.ForeColor = Color.Red;

					DialogResult result = MessageBox.Show("The connected Ash Probe is not capable of allowing it's parameters to be read and configured remotely\r\rIt is running an earlier version of the software which does not have this facility", "Failed to read parameters", MessageBoxButtons.OKCancel);

					if (result == DialogResult.Cancel)
					{
						Close();
					}
				}
				else if (comClass.comMode == comModeVals.WritingParametersComplete)
				{
					StatusDisplay.Text = "Parameters updated";
					StatusDisplay.ForeColor = Color.White;

					// The written values now match the unit, so there is nothing unsaved.
					dataModified = false;
					WriteParamsBut.Enabled = false;
				}
				else if (comClass.comMode == comModeVals.WriteFailed)
				{
					StatusDisplay.Text = "Failed to write parameters";
					StatusDisplay.ForeColor = Color.Red;

					// Clearing the countdown stops a later connection-failure message from
					// replacing this one.
					timeout = 0;
					MessageBox.Show("Unable to save configuration data\r\rEnsure that the unit is still connected and powered on", "Save Data Error", MessageBoxButtons.OK);
				}

				// This countdown sits inside the mode-change branch, so it drops by one for each
				// handled change while a scan or write is pending.
				if (timeout > 0)
				{
					timeout--;

					if (timeout <= 0)
					{
						StatusDisplay.Text = "Unable to connect to unit";
						StatusDisplay.ForeColor = Color.Red;
					}
				}
			}
		}

		void RefreshBut_Click(object sender, EventArgs e)
		{
			// Each combo gets both an empty Text and no selection; these assignments fire
			// DataModified, so the flag is cleared after them.
			OperatingModeCombo.Text = "";
			OperatingModeCombo.SelectedIndex = -1;
			DateFormatCombo.Text = "";
			DateFormatCombo.SelectedIndex = -1;
			AshDecimalPlacesCombo.Text = "";
			AshDecimalPlacesCombo.SelectedIndex = -1;
			SwitchOnMessageText.Text = "";
			DefaultInterceptCombo.Text = "";
			DefaultInterceptCombo.SelectedIndex = -1;
			DefaultSlopeCombo.Text = "";
			DefaultSlopeCombo.SelectedIndex = -1;
			SigmaCombo.Text = "";
			SigmaCombo.SelectedIndex = -1;
			MaxCountCombo.Text = "";
			MaxCountCombo.SelectedIndex = -1;

			dataModified = false;
			WriteParamsBut.Enabled = false;

			StatusDisplay.Text = "Connecting to unit...";
			StatusDisplay.ForeColor = Color.White;
			timeout = 300;

			// The new scan's result is picked up by the timer like the first one.
			comClass.ScanPorts();	// scan for port
		}

		void DataModified(object sender, EventArgs e)
		{
			// This handler is wired to every editable control's TextChanged, and to the combos'
			// SelectedIndexChanged, so programmatic changes count as edits too.
			dataModified = true;
			WriteParamsBut.Enabled = true;
		}

		void WriteParamsBut_Click(object sender, EventArgs e)
		{
			// Starts from the last parameters read, so values this form does not show are written
			// back as they were.
			AshProbeParameters tempParams = comClass.apParams;

			// The branch is chosen from the unit info's mode, not from the combo: Lab Ash units
			// keep their mode code whatever the combo shows.
			if (comClass.apInfo.OperatingMode == 30) // Lab Ash
			{
				tempParams.OperatingMode = 30;
				tempParams.AshDecimalPlaces = 1;

				if (AshDecimalPlacesCombo.SelectedIndex >= 0)
				{
					// The list items are all whole numbers, so the parse succeeds; with no
					// selection the count defaults to 18.
					int.TryParse(AshDecimalPlacesCombo.Text, out tempParams.NumProducts);
				}
				else
				{
					tempParams.NumProducts = 18;
				}
			}
            else if (comClass.apInfo.OperatingMode == 31) // Lab Ash
            {
                tempParams.OperatingMode = 31;
                // Mode 31 always writes 2000 products, and the combo gives the decimal places
                // instead.
                tempParams.NumProducts = 2000;

                if (AshDecimalPlacesCombo.SelectedIndex >= 0)
                {
                    tempParams.AshDecimalPlaces = AshDecimalPlacesCombo.SelectedIndex + 1;
                }
            }
            else
			{
				// Inverse of the read mapping: index 1 writes 15, index 2 writes 0, and index 0 or
				// no selection (-1) writes 21.
				switch (OperatingModeCombo.SelectedIndex)	// get OperatingModeCombo
				{
					case 1:	// Truck Mode unit
						tempParams.OperatingMode = 15;
						break;
					case 2: // Original Pile Mode unit
						tempParams.OperatingMode = 0;
						break;
					default:	// Pile Mode unit
						tempParams.OperatingMode = 21;
						break;
				}

				if (AshDecimalPlacesCombo.SelectedIndex >= 0)
				{
					tempParams.AshDecimalPlaces = AshDecimalPlacesCombo.SelectedIndex + 1;
				}
			}

			if (DateFormatCombo.SelectedIndex >= 0)
			{
				// Inverse of the read mapping, e.g. index 1 becomes code 6.
				tempParams.DateFormat = DateFormatCombo.SelectedIndex + 5;
			}

			// Padding to 40 matches the text box's MaxLength of 40, so the message is sent at full
			// width.
			tempParams.SwitchOnMessage = SwitchOnMessageText.Text.PadRight(40, ' ');

			if (DefaultInterceptCombo.SelectedIndex >= 0)
			{
				// InvariantCulture makes the '.' in items such as "-2.5" parse the same under any
				// regional setting.
				float.TryParse(DefaultInterceptCombo.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out tempParams.DefaultIntercept);
			}

			if (DefaultSlopeCombo.SelectedIndex >= 0)
			{
				float.TryParse(DefaultSlopeCombo.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out tempParams.DefaultSlope);
			}

			if (SigmaCombo.SelectedIndex >= 0)
			{
				float.TryParse(SigmaCombo.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out tempParams.DefaultSigma);
			}

			if (MaxCountCombo.SelectedIndex >= 0)
			{
				int.TryParse(MaxCountCombo.Text, out tempParams.TimeUp);
			}

			StatusDisplay.Text = "Writing parameters to unit...";
			StatusDisplay.ForeColor = Color.White;
			// The write result comes back through WritingParametersComplete or WriteFailed in the
			// tick handler.
			timeout = 300;

			comClass.WriteParameters(tempParams);
			// Disabled until the next edit, so the same values are not sent twice while a write is
			// pending.
			WriteParamsBut.Enabled = false;
		}

		void CalibrationsBut_Click(object sender, EventArgs e)
		{
			// Stopping the timer keeps this form from reacting to mode changes that the
			// calibrations form causes on the shared comClass.
			timer1.Stop();	// halt communications while the calibrations window is open

			EditMultiCalibrations calibForm = new EditMultiCalibrations(ref comClass);
			calibForm.ShowDialog();	// show invoking window in dialog mode

			// Catching up with the current mode means changes made during the dialog are not
			// handled again once the timer resumes.
			oldComMode = comClass.comMode;

			timer1.Start();	// resume communications
		}
	}
} 
