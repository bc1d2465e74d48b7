namespace MetroidRando
{
    partial class frmMain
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
            this.lblRom = new System.Windows.Forms.Label();
            this.txtRom = new System.Windows.Forms.TextBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.lblSeed = new System.Windows.Forms.Label();
            this.txtSeed = new System.Windows.Forms.TextBox();
            this.lblRules = new System.Windows.Forms.Label();
            this.cboRules = new System.Windows.Forms.ComboBox();
            this.chkRandomizeMorph = new System.Windows.Forms.CheckBox();
            this.chkSwapElevators = new System.Windows.Forms.CheckBox();
            this.chkFasterScrolling = new System.Windows.Forms.CheckBox();
            this.chkNewRng = new System.Windows.Forms.CheckBox();
            this.chkWriteLog = new System.Windows.Forms.CheckBox();
            this.btnRandomize = new System.Windows.Forms.Button();
            this.lblStatus = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblRom
            // 
            this.lblRom.AutoSize = true;
            this.lblRom.Location = new System.Drawing.Point(12, 15);
            this.lblRom.Name = "lblRom";
            this.lblRom.Text = "ROM file:";
            // 
            // txtRom
            // 
            this.txtRom.Location = new System.Drawing.Point(110, 12);
            this.txtRom.Name = "txtRom";
            this.txtRom.Size = new System.Drawing.Size(250, 20);
            this.txtRom.TabIndex = 0;
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new System.Drawing.Point(366, 10);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(75, 23);
            this.btnBrowse.TabIndex = 1;
            this.btnBrowse.Text = "Browse...";
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // lblSeed
            // 
            this.lblSeed.AutoSize = true;
            this.lblSeed.Location = new System.Drawing.Point(12, 44);
            this.lblSeed.Name = "lblSeed";
            this.lblSeed.Text = "Seed:";
            // 
            // txtSeed
            // 
            this.txtSeed.Location = new System.Drawing.Point(110, 41);
            this.txtSeed.Name = "txtSeed";
            this.txtSeed.Size = new System.Drawing.Size(120, 20);
            this.txtSeed.TabIndex = 2;
            // 
            // lblRules
            // 
            this.lblRules.AutoSize = true;
            this.lblRules.Location = new System.Drawing.Point(12, 73);
            this.lblRules.Name = "lblRules";
            this.lblRules.Text = "Item placement:";
            // 
            // cboRules
            // 
            this.cboRules.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboRules.Location = new System.Drawing.Point(110, 70);
            this.cboRules.Name = "cboRules";
            this.cboRules.Size = new System.Drawing.Size(120, 21);
            this.cboRules.TabIndex = 3;
            // 
            // chkRandomizeMorph
            // 
            this.chkRandomizeMorph.AutoSize = true;
            this.chkRandomizeMorph.Location = new System.Drawing.Point(15, 103);
            this.chkRandomizeMorph.Name = "chkRandomizeMorph";
            this.chkRandomizeMorph.TabIndex = 4;
            this.chkRandomizeMorph.Text = "Randomize morph ball";
            // 
            // chkSwapElevators
            // 
            this.chkSwapElevators.AutoSize = true;
            this.chkSwapElevators.Location = new System.Drawing.Point(15, 126);
            this.chkSwapElevators.Name = "chkSwapElevators";
            this.chkSwapElevators.TabIndex = 5;
            this.chkSwapElevators.Text = "Swap elevators";
            // 
            // chkFasterScrolling
            // 
            this.chkFasterScrolling.AutoSize = true;
            this.chkFasterScrolling.Location = new System.Drawing.Point(15, 149);
            this.chkFasterScrolling.Name = "chkFasterScrolling";
            this.chkFasterScrolling.TabIndex = 6;
            this.chkFasterScrolling.Text = "Faster scrolling";
            // 
            // chkNewRng
            // 
            this.chkNewRng.AutoSize = true;
            this.chkNewRng.Location = new System.Drawing.Point(220, 103);
            this.chkNewRng.Name = "chkNewRng";
            this.chkNewRng.TabIndex = 7;
            this.chkNewRng.Text = "New RNG";
            // 
            // chkWriteLog
            // 
            this.chkWriteLog.AutoSize = true;
            this.chkWriteLog.Location = new System.Drawing.Point(220, 126);
            this.chkWriteLog.Name = "chkWriteLog";
            this.chkWriteLog.TabIndex = 8;
            this.chkWriteLog.Text = "Write log";
            // 
            // btnRandomize
            // 
            this.btnRandomize.Location = new System.Drawing.Point(15, 180);
            this.btnRandomize.Name = "btnRandomize";
            this.btnRandomize.Size = new System.Drawing.Size(100, 25);
            this.btnRandomize.TabIndex = 9;
            this.btnRandomize.Text = "Randomize";
            this.btnRandomize.Click += new System.EventHandler(this.btnRandomize_Click);
            // 
            // lblStatus
            // 
            this.lblStatus.AutoEllipsis = true;
            this.lblStatus.Location = new System.Drawing.Point(121, 186);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(320, 20);
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(453, 217);
            this.Controls.Add(this.lblRom);
            this.Controls.Add(this.txtRom);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.lblSeed);
            this.Controls.Add(this.txtSeed);
            this.Controls.Add(this.lblRules);
            this.Controls.Add(this.cboRules);
            this.Controls.Add(this.chkRandomizeMorph);
            this.Controls.Add(this.chkSwapElevators);
            this.Controls.Add(this.chkFasterScrolling);
            this.Controls.Add(this.chkNewRng);
            this.Controls.Add(this.chkWriteLog);
            this.Controls.Add(this.btnRandomize);
            this.Controls.Add(this.lblStatus);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "frmMain";
            this.Text = "Item Randomizer";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblRom;
        internal System.Windows.Forms.TextBox txtRom;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.Label lblSeed;
        internal System.Windows.Forms.TextBox txtSeed;
        private System.Windows.Forms.Label lblRules;
        internal System.Windows.Forms.ComboBox cboRules;
        internal System.Windows.Forms.CheckBox chkRandomizeMorph;
        internal System.Windows.Forms.CheckBox chkSwapElevators;
        internal System.Windows.Forms.CheckBox chkFasterScrolling;
        internal System.Windows.Forms.CheckBox chkNewRng;
        internal System.Windows.Forms.CheckBox chkWriteLog;
        internal System.Windows.Forms.Button btnRandomize;
        internal System.Windows.Forms.Label lblStatus;
    }
}
