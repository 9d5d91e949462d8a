namespace Ash_Probe_Utility
{
	partial class ConfigParameters
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigParameters));
			this.CloseBut = new System.Windows.Forms.Button();
			this.RefreshBut = new System.Windows.Forms.Button();
			this.WriteParamsBut = new System.Windows.Forms.Button();
			this.CalibrationsBut = new System.Windows.Forms.Button();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.panel1 = new System.Windows.Forms.Panel();
			this.BatteryVoltageDisplay = new System.Windows.Forms.TextBox();
			this.SWVersionDisplay = new System.Windows.Forms.TextBox();
			this.SerialNumDisplay = new System.Windows.Forms.TextBox();
			this.StatusDisplay = new System.Windows.Forms.TextBox();
			this.supplyLabel = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.panel3 = new System.Windows.Forms.Panel();
			this.label7 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.DefaultSlopeCombo = new System.Windows.Forms.ComboBox();
			this.DefaultInterceptCombo = new System.Windows.Forms.ComboBox();
			this.label11 = new System.Windows.Forms.Label();
			this.SigmaCombo = new System.Windows.Forms.ComboBox();
			this.label12 = new System.Windows.Forms.Label();
			this.MaxCountCombo = new System.Windows.Forms.ComboBox();
			this.label13 = new System.Windows.Forms.Label();
			this.panel4 = new System.Windows.Forms.Panel();
			this.label14 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.OperatingModeCombo = new System.Windows.Forms.ComboBox();
			this.SwitchOnMessageText = new System.Windows.Forms.TextBox();
			this.label10 = new System.Windows.Forms.Label();
			this.GeneralParameters = new System.Windows.Forms.Panel();
			this.AshDecimalPlacesCombo = new System.Windows.Forms.ComboBox();
			this.DateFormatCombo = new System.Windows.Forms.ComboBox();
			this.AshPlacesLabel = new System.Windows.Forms.Label();
			this.label15 = new System.Windows.Forms.Label();
			this.panel1.SuspendLayout();
			this.panel3.SuspendLayout();
			this.panel4.SuspendLayout();
			this.GeneralParameters.SuspendLayout();
			this.SuspendLayout();
			// 
			// CloseBut
			// 
			this.CloseBut.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.CloseBut.Location = new System.Drawing.Point(100, 335);
			this.CloseBut.Name = "CloseBut";
			this.CloseBut.Size = new System.Drawing.Size(75, 27);
			this.CloseBut.TabIndex = 0;
			this.CloseBut.Text = "&Close";
			this.CloseBut.UseVisualStyleBackColor = true;
			this.CloseBut.Click += new System.EventHandler(this.CloseBut_Click);
			// 
			// RefreshBut
			// 
			this.RefreshBut.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.RefreshBut.Location = new System.Drawing.Point(215, 335);
			this.RefreshBut.Name = "RefreshBut";
			this.RefreshBut.Size = new System.Drawing.Size(104, 27);
			this.RefreshBut.TabIndex = 1;
			this.RefreshBut.Text = "&Refresh";
			this.RefreshBut.UseVisualStyleBackColor = true;
			this.RefreshBut.Click += new System.EventHandler(this.RefreshBut_Click);
			// 
			// WriteParamsBut
			// 
			this.WriteParamsBut.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.WriteParamsBut.Enabled = false;
			this.WriteParamsBut.Location = new System.Drawing.Point(359, 335);
			this.WriteParamsBut.Name = "WriteParamsBut";
			this.WriteParamsBut.Size = new System.Drawing.Size(104, 27);
			this.WriteParamsBut.TabIndex = 2;
			this.WriteParamsBut.Text = "&Write Parameters";
			this.WriteParamsBut.UseVisualStyleBackColor = true;
			this.WriteParamsBut.Click += new System.EventHandler(this.WriteParamsBut_Click);
			// 
			// CalibrationsBut
			// 
			this.CalibrationsBut.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.CalibrationsBut.Enabled = false;
			this.CalibrationsBut.Location = new System.Drawing.Point(503, 334);
			this.CalibrationsBut.Name = "CalibrationsBut";
			this.CalibrationsBut.Size = new System.Drawing.Size(104, 27);
			this.CalibrationsBut.TabIndex = 3;
			this.CalibrationsBut.Text = "&Calibrations";
			this.CalibrationsBut.UseVisualStyleBackColor = true;
			this.CalibrationsBut.Click += new System.EventHandler(this.CalibrationsBut_Click);
			// 
			// timer1
			// 
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(198)))), ((int)(((byte)(64)))));
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel1.Controls.Add(this.BatteryVoltageDisplay);
			this.panel1.Controls.Add(this.SWVersionDisplay);
			this.panel1.Controls.Add(this.SerialNumDisplay);
			this.panel1.Controls.Add(this.StatusDisplay);
			this.panel1.Controls.Add(this.supplyLabel);
			this.panel1.Controls.Add(this.label2);
			this.panel1.Controls.Add(this.label1);
			this.panel1.Location = new System.Drawing.Point(13, 13);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(674, 78);
			this.panel1.TabIndex = 4;
			// 
			// BatteryVoltageDisplay
			// 
			this.BatteryVoltageDisplay.Location = new System.Drawing.Point(554, 40);
			this.BatteryVoltageDisplay.Name = "BatteryVoltageDisplay";
			this.BatteryVoltageDisplay.ReadOnly = true;
			this.BatteryVoltageDisplay.Size = new System.Drawing.Size(100, 20);
			this.BatteryVoltageDisplay.TabIndex = 6;
			this.BatteryVoltageDisplay.TabStop = false;
			// 
			// SWVersionDisplay
			// 
			this.SWVersionDisplay.Location = new System.Drawing.Point(351, 40);
			this.SWVersionDisplay.Name = "SWVersionDisplay";
			this.SWVersionDisplay.ReadOnly = true;
			this.SWVersionDisplay.Size = new System.Drawing.Size(100, 20);
			this.SWVersionDisplay.TabIndex = 4;
			this.SWVersionDisplay.TabStop = false;
			// 
			// SerialNumDisplay
			// 
			this.SerialNumDisplay.Location = new System.Drawing.Point(119, 40);
			this.SerialNumDisplay.Name = "SerialNumDisplay";
			this.SerialNumDisplay.ReadOnly = true;
			this.SerialNumDisplay.Size = new System.Drawing.Size(100, 20);
			this.SerialNumDisplay.TabIndex = 2;
			this.SerialNumDisplay.TabStop = false;
			// 
			// StatusDisplay
			// 
			this.StatusDisplay.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(19)))), ((int)(((byte)(66)))));
			this.StatusDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.StatusDisplay.ForeColor = System.Drawing.Color.White;
			this.StatusDisplay.Location = new System.Drawing.Point(177, 5);
			this.StatusDisplay.Name = "StatusDisplay";
			this.StatusDisplay.ReadOnly = true;
			this.StatusDisplay.Size = new System.Drawing.Size(316, 23);
			this.StatusDisplay.TabIndex = 0;
			this.StatusDisplay.TabStop = false;
			this.StatusDisplay.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// supplyLabel
			// 
			this.supplyLabel.AutoSize = true;
			this.supplyLabel.Location = new System.Drawing.Point(470, 42);
			this.supplyLabel.Name = "supplyLabel";
			this.supplyLabel.Size = new System.Drawing.Size(82, 13);
			this.supplyLabel.TabIndex = 5;
			this.supplyLabel.Text = "Battery Voltage:";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(261, 42);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(90, 13);
			this.label2.TabIndex = 3;
			this.label2.Text = "Software Version:";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(21, 42);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(98, 13);
			this.label1.TabIndex = 1;
			this.label1.Text = "Unit Serial Number:";
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(509, 139);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(0, 13);
			this.label6.TabIndex = 1;
			// 
			// panel3
			// 
			this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel3.Controls.Add(this.label7);
			this.panel3.Controls.Add(this.label5);
			this.panel3.Controls.Add(this.DefaultSlopeCombo);
			this.panel3.Controls.Add(this.DefaultInterceptCombo);
			this.panel3.Controls.Add(this.label11);
			this.panel3.Location = new System.Drawing.Point(468, 97);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(219, 96);
			this.panel3.TabIndex = 6;
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(57, 70);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(71, 13);
			this.label7.TabIndex = 2;
			this.label7.Text = "Default Slope";
			this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(42, 41);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(86, 13);
			this.label5.TabIndex = 0;
			this.label5.Text = "Default Intercept";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// DefaultSlopeCombo
			// 
			this.DefaultSlopeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.DefaultSlopeCombo.FormattingEnabled = true;
			this.DefaultSlopeCombo.Items.AddRange(new object[] {
            "0.10",
            "0.13",
            "0.16",
            "0.19"});
			this.DefaultSlopeCombo.Location = new System.Drawing.Point(132, 67);
			this.DefaultSlopeCombo.Name = "DefaultSlopeCombo";
			this.DefaultSlopeCombo.Size = new System.Drawing.Size(72, 21);
			this.DefaultSlopeCombo.TabIndex = 3;
			this.DefaultSlopeCombo.TextChanged += new System.EventHandler(this.DataModified);
			this.DefaultSlopeCombo.SelectedIndexChanged += new System.EventHandler(this.DataModified);
			// 
			// DefaultInterceptCombo
			// 
			this.DefaultInterceptCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.DefaultInterceptCombo.FormattingEnabled = true;
			this.DefaultInterceptCombo.Items.AddRange(new object[] {
            "-5.0",
            "-2.5",
            "0.0",
            "+2.5"});
			this.DefaultInterceptCombo.Location = new System.Drawing.Point(132, 37);
			this.DefaultInterceptCombo.Name = "DefaultInterceptCombo";
			this.DefaultInterceptCombo.Size = new System.Drawing.Size(72, 21);
			this.DefaultInterceptCombo.TabIndex = 1;
			this.DefaultInterceptCombo.TextChanged += new System.EventHandler(this.DataModified);
			this.DefaultInterceptCombo.SelectedIndexChanged += new System.EventHandler(this.DataModified);
			// 
			// label11
			// 
			this.label11.AutoSize = true;
			this.label11.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label11.Location = new System.Drawing.Point(25, 3);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(171, 17);
			this.label11.TabIndex = 0;
			this.label11.Text = "Default Calibration Values";
			// 
			// SigmaCombo
			// 
			this.SigmaCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.SigmaCombo.FormattingEnabled = true;
			this.SigmaCombo.Items.AddRange(new object[] {
            "0.25",
            "0.50",
            "0.75",
            "1.00"});
			this.SigmaCombo.Location = new System.Drawing.Point(132, 39);
			this.SigmaCombo.Name = "SigmaCombo";
			this.SigmaCombo.Size = new System.Drawing.Size(72, 21);
			this.SigmaCombo.TabIndex = 2;
			this.SigmaCombo.TextChanged += new System.EventHandler(this.DataModified);
			this.SigmaCombo.SelectedIndexChanged += new System.EventHandler(this.DataModified);
			// 
			// label12
			// 
			this.label12.AutoSize = true;
			this.label12.Location = new System.Drawing.Point(16, 42);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(107, 13);
			this.label12.TabIndex = 1;
			this.label12.Text = "After Sigma Reaches";
			this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// MaxCountCombo
			// 
			this.MaxCountCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.MaxCountCombo.FormattingEnabled = true;
			this.MaxCountCombo.Items.AddRange(new object[] {
            "300",
            "400",
            "500",
            "600"});
			this.MaxCountCombo.Location = new System.Drawing.Point(132, 67);
			this.MaxCountCombo.Name = "MaxCountCombo";
			this.MaxCountCombo.Size = new System.Drawing.Size(72, 21);
			this.MaxCountCombo.TabIndex = 4;
			this.MaxCountCombo.TextChanged += new System.EventHandler(this.DataModified);
			this.MaxCountCombo.SelectedIndexChanged += new System.EventHandler(this.DataModified);
			// 
			// label13
			// 
			this.label13.AutoSize = true;
			this.label13.Location = new System.Drawing.Point(12, 70);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(111, 13);
			this.label13.TabIndex = 3;
			this.label13.Text = "After Period (seconds)";
			this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// panel4
			// 
			this.panel4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel4.Controls.Add(this.MaxCountCombo);
			this.panel4.Controls.Add(this.label13);
			this.panel4.Controls.Add(this.SigmaCombo);
			this.panel4.Controls.Add(this.label14);
			this.panel4.Controls.Add(this.label12);
			this.panel4.Location = new System.Drawing.Point(468, 209);
			this.panel4.Name = "panel4";
			this.panel4.Size = new System.Drawing.Size(219, 100);
			this.panel4.TabIndex = 7;
			// 
			// label14
			// 
			this.label14.AutoSize = true;
			this.label14.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label14.Location = new System.Drawing.Point(6, 5);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(205, 17);
			this.label14.TabIndex = 0;
			this.label14.Text = "When To Stop Probe Readings";
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(12, 161);
			this.label8.MinimumSize = new System.Drawing.Size(190, 0);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(190, 13);
			this.label8.TabIndex = 7;
			this.label8.Text = "Message";
			this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(2, 50);
			this.label9.MinimumSize = new System.Drawing.Size(200, 0);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(200, 13);
			this.label9.TabIndex = 1;
			this.label9.Text = "Operating Mode";
			this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// OperatingModeCombo
			// 
			this.OperatingModeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.OperatingModeCombo.FormattingEnabled = true;
			this.OperatingModeCombo.Items.AddRange(new object[] {
            "Pile Mode",
            "Truck Mode",
            "Original Pile Mode"});
			this.OperatingModeCombo.Location = new System.Drawing.Point(205, 46);
			this.OperatingModeCombo.Name = "OperatingModeCombo";
			this.OperatingModeCombo.Size = new System.Drawing.Size(194, 21);
			this.OperatingModeCombo.TabIndex = 2;
			this.OperatingModeCombo.TextChanged += new System.EventHandler(this.DataModified);
			this.OperatingModeCombo.SelectedIndexChanged += new System.EventHandler(this.DataModified);
			// 
			// SwitchOnMessageText
			// 
			this.SwitchOnMessageText.Location = new System.Drawing.Point(205, 158);
			this.SwitchOnMessageText.MaxLength = 40;
			this.SwitchOnMessageText.Name = "SwitchOnMessageText";
			this.SwitchOnMessageText.Size = new System.Drawing.Size(194, 20);
			this.SwitchOnMessageText.TabIndex = 8;
			this.SwitchOnMessageText.TextChanged += new System.EventHandler(this.DataModified);
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label10.Location = new System.Drawing.Point(146, 3);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(165, 17);
			this.label10.TabIndex = 0;
			this.label10.Text = "General Unit Parameters";
			// 
			// GeneralParameters
			// 
			this.GeneralParameters.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.GeneralParameters.Controls.Add(this.AshDecimalPlacesCombo);
			this.GeneralParameters.Controls.Add(this.DateFormatCombo);
			this.GeneralParameters.Controls.Add(this.AshPlacesLabel);
			this.GeneralParameters.Controls.Add(this.label15);
			this.GeneralParameters.Controls.Add(this.label10);
			this.GeneralParameters.Controls.Add(this.SwitchOnMessageText);
			this.GeneralParameters.Controls.Add(this.OperatingModeCombo);
			this.GeneralParameters.Controls.Add(this.label9);
			this.GeneralParameters.Controls.Add(this.label8);
			this.GeneralParameters.Location = new System.Drawing.Point(13, 97);
			this.GeneralParameters.Name = "GeneralParameters";
			this.GeneralParameters.Size = new System.Drawing.Size(437, 212);
			this.GeneralParameters.TabIndex = 5;
			// 
			// AshDecimalPlacesCombo
			// 
			this.AshDecimalPlacesCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.AshDecimalPlacesCombo.FormattingEnabled = true;
			this.AshDecimalPlacesCombo.Items.AddRange(new object[] {
            "1",
            "2"});
			this.AshDecimalPlacesCombo.Location = new System.Drawing.Point(205, 118);
			this.AshDecimalPlacesCombo.Name = "AshDecimalPlacesCombo";
			this.AshDecimalPlacesCombo.Size = new System.Drawing.Size(73, 21);
			this.AshDecimalPlacesCombo.TabIndex = 6;
			this.AshDecimalPlacesCombo.TextChanged += new System.EventHandler(this.DataModified);
			this.AshDecimalPlacesCombo.SelectedIndexChanged += new System.EventHandler(this.DataModified);
			// 
			// DateFormatCombo
			// 
			this.DateFormatCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.DateFormatCombo.FormattingEnabled = true;
			this.DateFormatCombo.Items.AddRange(new object[] {
            "DD/MM/YYYY",
            "MM/DD/YYYY"});
			this.DateFormatCombo.Location = new System.Drawing.Point(205, 84);
			this.DateFormatCombo.Name = "DateFormatCombo";
			this.DateFormatCombo.Size = new System.Drawing.Size(194, 21);
			this.DateFormatCombo.TabIndex = 4;
			this.DateFormatCombo.TextChanged += new System.EventHandler(this.DataModified);
			this.DateFormatCombo.SelectedIndexChanged += new System.EventHandler(this.DataModified);
			// 
			// AshPlacesLabel
			// 
			this.AshPlacesLabel.AutoSize = true;
			this.AshPlacesLabel.Location = new System.Drawing.Point(12, 122);
			this.AshPlacesLabel.MinimumSize = new System.Drawing.Size(190, 0);
			this.AshPlacesLabel.Name = "AshPlacesLabel";
			this.AshPlacesLabel.Size = new System.Drawing.Size(190, 13);
			this.AshPlacesLabel.TabIndex = 5;
			this.AshPlacesLabel.Text = "Number of Decimal Places to Display";
			this.AshPlacesLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label15
			// 
			this.label15.AutoSize = true;
			this.label15.Location = new System.Drawing.Point(12, 88);
			this.label15.MinimumSize = new System.Drawing.Size(190, 0);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(190, 13);
			this.label15.TabIndex = 3;
			this.label15.Text = "Date Format";
			this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ConfigParameters
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(185)))), ((int)(((byte)(29)))));
			this.ClientSize = new System.Drawing.Size(706, 368);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.CalibrationsBut);
			this.Controls.Add(this.WriteParamsBut);
			this.Controls.Add(this.RefreshBut);
			this.Controls.Add(this.CloseBut);
			this.Controls.Add(this.panel3);
			this.Controls.Add(this.panel4);
			this.Controls.Add(this.GeneralParameters);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ConfigParameters";
			this.ShowInTaskbar = false;
			this.Text = "Configure Unit Parameters";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ConfigParameters_FormClosing);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.panel3.ResumeLayout(false);
			this.panel3.PerformLayout();
			this.panel4.ResumeLayout(false);
			this.panel4.PerformLayout();
			this.GeneralParameters.ResumeLayout(false);
			this.GeneralParameters.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Button CloseBut;
		private System.Windows.Forms.Button RefreshBut;
		private System.Windows.Forms.Button WriteParamsBut;
		private System.Windows.Forms.Button CalibrationsBut;
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label supplyLabel;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox BatteryVoltageDisplay;
		private System.Windows.Forms.TextBox SWVersionDisplay;
		private System.Windows.Forms.TextBox SerialNumDisplay;
		private System.Windows.Forms.TextBox StatusDisplay;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.ComboBox DefaultInterceptCombo;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.ComboBox SigmaCombo;
		private System.Windows.Forms.ComboBox DefaultSlopeCombo;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.ComboBox MaxCountCombo;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.Panel panel4;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.ComboBox OperatingModeCombo;
		private System.Windows.Forms.TextBox SwitchOnMessageText;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Panel GeneralParameters;
		private System.Windows.Forms.ComboBox AshDecimalPlacesCombo;
		private System.Windows.Forms.ComboBox DateFormatCombo;
		private System.Windows.Forms.Label AshPlacesLabel;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label5;
	}
}
