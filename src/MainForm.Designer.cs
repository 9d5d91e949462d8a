namespace Ash_Probe_Utility
{
    partial class MainForm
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
            this.DownloadBut = new System.Windows.Forms.Button();
            this.ConfigureBut = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // DownloadBut
            // 
            this.DownloadBut.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DownloadBut.Location = new System.Drawing.Point(35, 24);
            this.DownloadBut.Name = "DownloadBut";
            this.DownloadBut.Size = new System.Drawing.Size(200, 45);
            this.DownloadBut.TabIndex = 0;
            this.DownloadBut.Text = "&Download Data";
            this.DownloadBut.UseVisualStyleBackColor = true;
            this.DownloadBut.Click += new System.EventHandler(this.DownloadBut_Click);
            // 
            // ConfigureBut
            // 
            this.ConfigureBut.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ConfigureBut.Location = new System.Drawing.Point(35, 84);
            this.ConfigureBut.Name = "ConfigureBut";
            this.ConfigureBut.Size = new System.Drawing.Size(200, 45);
            this.ConfigureBut.TabIndex = 1;
            this.ConfigureBut.Text = "&Configure Unit";
            this.ConfigureBut.UseVisualStyleBackColor = true;
            this.ConfigureBut.Click += new System.EventHandler(this.ConfigureBut_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(185)))), ((int)(((byte)(29)))));
            this.ClientSize = new System.Drawing.Size(270, 153);
            this.Controls.Add(this.ConfigureBut);
            this.Controls.Add(this.DownloadBut);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.Text = "Ash Probe Utility";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button DownloadBut;
        private System.Windows.Forms.Button ConfigureBut;
    }
}
