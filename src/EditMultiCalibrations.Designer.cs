namespace Ash_Probe_Utility
{
	partial class EditMultiCalibrations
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
			this.CloseBut = new System.Windows.Forms.Button();
			this.WriteBut = new System.Windows.Forms.Button();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.StatusDisplay = new System.Windows.Forms.TextBox();
			this.CalibrationsGrid = new System.Windows.Forms.DataGridView();
			this.NumberCol = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.NameCol = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.InterceptCol = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.SlopeCol = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.AshErrorCol = new System.Windows.Forms.DataGridViewTextBoxColumn();
			((System.ComponentModel.ISupportInitialize)(this.CalibrationsGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// CloseBut
			// 
			this.CloseBut.Location = new System.Drawing.Point(150, 335);
			this.CloseBut.Name = "CloseBut";
			this.CloseBut.Size = new System.Drawing.Size(75, 27);
			this.CloseBut.TabIndex = 2;
			this.CloseBut.Text = "&Close";
			this.CloseBut.UseVisualStyleBackColor = true;
			this.CloseBut.Click += new System.EventHandler(this.CloseBut_Click);
			// 
			// WriteBut
			// 
			this.WriteBut.Location = new System.Drawing.Point(265, 335);
			this.WriteBut.Name = "WriteBut";
			this.WriteBut.Size = new System.Drawing.Size(104, 27);
			this.WriteBut.TabIndex = 1;
			this.WriteBut.Text = "&Write";
			this.WriteBut.UseVisualStyleBackColor = true;
			this.WriteBut.Click += new System.EventHandler(this.WriteBut_Click);
			// 
			// timer1
			// 
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// StatusDisplay
			// 
			this.StatusDisplay.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(19)))), ((int)(((byte)(66)))));
			this.StatusDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.StatusDisplay.ForeColor = System.Drawing.Color.White;
			this.StatusDisplay.Location = new System.Drawing.Point(102, 13);
			this.StatusDisplay.Name = "StatusDisplay";
			this.StatusDisplay.ReadOnly = true;
			this.StatusDisplay.Size = new System.Drawing.Size(316, 23);
			this.StatusDisplay.TabIndex = 3;
			this.StatusDisplay.TabStop = false;
			this.StatusDisplay.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// CalibrationsGrid
			// 
			this.CalibrationsGrid.AllowUserToAddRows = false;
			this.CalibrationsGrid.AllowUserToDeleteRows = false;
			this.CalibrationsGrid.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(198)))), ((int)(((byte)(64)))));
			this.CalibrationsGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.NumberCol,
            this.NameCol,
            this.InterceptCol,
            this.SlopeCol,
            this.AshErrorCol});
			this.CalibrationsGrid.Location = new System.Drawing.Point(13, 48);
			this.CalibrationsGrid.Name = "CalibrationsGrid";
			this.CalibrationsGrid.RowHeadersVisible = false;
			this.CalibrationsGrid.Size = new System.Drawing.Size(494, 275);
			this.CalibrationsGrid.TabIndex = 0;
			// 
			// NumberCol
			// 
			this.NumberCol.HeaderText = "No.";
			this.NumberCol.Name = "NumberCol";
			this.NumberCol.ReadOnly = true;
			this.NumberCol.Width = 50;
			// 
			// NameCol
			// 
			this.NameCol.HeaderText = "Name";
			this.NameCol.Name = "NameCol";
			this.NameCol.Width = 140;
			// 
			// InterceptCol
			// 
			this.InterceptCol.HeaderText = "Intercept";
			this.InterceptCol.Name = "InterceptCol";
			// 
			// SlopeCol
			// 
			this.SlopeCol.HeaderText = "Slope";
			this.SlopeCol.Name = "SlopeCol";
			// 
			// AshErrorCol
			// 
			this.AshErrorCol.HeaderText = "Ash Error";
			this.AshErrorCol.Name = "AshErrorCol";
			// 
			// EditMultiCalibrations
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(185)))), ((int)(((byte)(29)))));
			this.ClientSize = new System.Drawing.Size(520, 374);
			this.Controls.Add(this.CalibrationsGrid);
			this.Controls.Add(this.StatusDisplay);
			this.Controls.Add(this.WriteBut);
			this.Controls.Add(this.CloseBut);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "EditMultiCalibrations";
			this.ShowInTaskbar = false;
			this.Text = "Edit Calibrations";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.EditMultiCalibrations_FormClosing);
			((System.ComponentModel.ISupportInitialize)(this.CalibrationsGrid)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Button CloseBut;
		private System.Windows.Forms.Button WriteBut;
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.TextBox StatusDisplay;
		private System.Windows.Forms.DataGridView CalibrationsGrid;
		private System.Windows.Forms.DataGridViewTextBoxColumn NumberCol;
		private System.Windows.Forms.DataGridViewTextBoxColumn NameCol;
		private System.Windows.Forms.DataGridViewTextBoxColumn InterceptCol;
		private System.Windows.Forms.DataGridViewTextBoxColumn SlopeCol;
		private System.Windows.Forms.DataGridViewTextBoxColumn AshErrorCol;
	}
}
