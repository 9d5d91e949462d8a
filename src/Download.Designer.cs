namespace Ash_Probe_Utility
{
    partial class Download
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
            this.Cancel = new System.Windows.Forms.Button();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.StatusDisplay = new System.Windows.Forms.TextBox();
            this.UserPrompt = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // Cancel
            // 
            this.Cancel.Location = new System.Drawing.Point(179, 256);
            this.Cancel.Name = "Cancel";
            this.Cancel.Size = new System.Drawing.Size(103, 38);
            this.Cancel.TabIndex = 0;
            this.Cancel.Text = "&Close";
            this.Cancel.UseVisualStyleBackColor = true;
            this.Cancel.Click += new System.EventHandler(this.Cancel_Click);
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // StatusDisplay
            // 
            this.StatusDisplay.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(19)))), ((int)(((byte)(66)))));
            this.StatusDisplay.Cursor = System.Windows.Forms.Cursors.Default;
            this.StatusDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.StatusDisplay.ForeColor = System.Drawing.Color.White;
            this.StatusDisplay.Location = new System.Drawing.Point(35, 12);
            this.StatusDisplay.Name = "StatusDisplay";
            this.StatusDisplay.ReadOnly = true;
            this.StatusDisplay.Size = new System.Drawing.Size(390, 26);
            this.StatusDisplay.TabIndex = 2;
            this.StatusDisplay.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // UserPrompt
            // 
            this.UserPrompt.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.UserPrompt.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.UserPrompt.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.UserPrompt.ForeColor = System.Drawing.Color.Blue;
            this.UserPrompt.Location = new System.Drawing.Point(35, 51);
            this.UserPrompt.Name = "UserPrompt";
            this.UserPrompt.Size = new System.Drawing.Size(390, 196);
            this.UserPrompt.TabIndex = 3;
            // 
            // Download
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(185)))), ((int)(((byte)(29)))));
            this.ClientSize = new System.Drawing.Size(461, 299);
            this.ControlBox = false;
            this.Controls.Add(this.UserPrompt);
            this.Controls.Add(this.StatusDisplay);
            this.Controls.Add(this.Cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "Download";
            this.Text = "Data Download";
            this.Load += new System.EventHandler(this.Download_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Download_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button Cancel;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.TextBox StatusDisplay;
        private System.Windows.Forms.Label UserPrompt;
    }
}
