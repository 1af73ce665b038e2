namespace LANNOLOR.Amelia.SimulationModule
{
    partial class SimulationRunMonitor
    {
        private System.ComponentModel.IContainer components = null;
        private Views.RunSimulationView.RunSimProgressBar progressBarLog;
        private System.Windows.Forms.TextBox textBoxTime;
        private System.Windows.Forms.TextBox textBoxMessage;
        private System.Windows.Forms.TextBox textBoxSpeed;
        private System.Windows.Forms.TextBox textBoxEndTime;
        private System.Windows.Forms.RichTextBox logRichTextBox;
        private System.Windows.Forms.Button buttonHalt;
        private System.Windows.Forms.Button buttonSuspendResume;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel2;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.textBoxTime = new System.Windows.Forms.TextBox();
            this.textBoxMessage = new System.Windows.Forms.TextBox();
            this.textBoxSpeed = new System.Windows.Forms.TextBox();
            this.textBoxEndTime = new System.Windows.Forms.TextBox();
            this.logRichTextBox = new System.Windows.Forms.RichTextBox();
            this.buttonHalt = new System.Windows.Forms.Button();
            this.buttonSuspendResume = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.progressBarLog = new LANNOLOR.Amelia.SimulationModule.Views.RunSimulationView.RunSimProgressBar();
            this.panel1.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // textBoxTime
            // 
            this.textBoxTime.Location = new System.Drawing.Point(4, 2);
            this.textBoxTime.Margin = new System.Windows.Forms.Padding(2);
            this.textBoxTime.Name = "textBoxTime";
            this.textBoxTime.ReadOnly = true;
            this.textBoxTime.Size = new System.Drawing.Size(175, 20);
            this.textBoxTime.TabIndex = 2;
            this.toolTip.SetToolTip(this.textBoxTime, "Time");
            // 
            // textBoxMessage
            // 
            this.textBoxMessage.Location = new System.Drawing.Point(183, 2);
            this.textBoxMessage.Margin = new System.Windows.Forms.Padding(2);
            this.textBoxMessage.Name = "textBoxMessage";
            this.textBoxMessage.ReadOnly = true;
            this.textBoxMessage.Size = new System.Drawing.Size(140, 20);
            this.textBoxMessage.TabIndex = 3;
            this.toolTip.SetToolTip(this.textBoxMessage, "Message");
            // 
            // textBoxSpeed
            // 
            this.textBoxSpeed.Location = new System.Drawing.Point(327, 2);
            this.textBoxSpeed.Margin = new System.Windows.Forms.Padding(2);
            this.textBoxSpeed.Name = "textBoxSpeed";
            this.textBoxSpeed.ReadOnly = true;
            this.textBoxSpeed.Size = new System.Drawing.Size(131, 20);
            this.textBoxSpeed.TabIndex = 4;
            this.toolTip.SetToolTip(this.textBoxSpeed, "Speed");
            // 
            // textBoxEndTime
            // 
            this.textBoxEndTime.Location = new System.Drawing.Point(462, 2);
            this.textBoxEndTime.Margin = new System.Windows.Forms.Padding(2);
            this.textBoxEndTime.Name = "textBoxEndTime";
            this.textBoxEndTime.ReadOnly = true;
            this.textBoxEndTime.Size = new System.Drawing.Size(150, 20);
            this.textBoxEndTime.TabIndex = 5;
            this.toolTip.SetToolTip(this.textBoxEndTime, "End time");
            // 
            // logRichTextBox
            // 
            this.logRichTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.logRichTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.logRichTextBox.Location = new System.Drawing.Point(0, 0);
            this.logRichTextBox.Name = "listBoxLog";
            this.logRichTextBox.Size = new System.Drawing.Size(754, 138);
            this.logRichTextBox.TabIndex = 6;
            this.logRichTextBox.ReadOnly = true;
            // 
            // buttonHalt
            // 
            this.buttonHalt.BackColor = System.Drawing.Color.DarkGray;
            this.buttonHalt.Enabled = false;
            this.buttonHalt.Location = new System.Drawing.Point(616, 1);
            this.buttonHalt.Margin = new System.Windows.Forms.Padding(2);
            this.buttonHalt.Name = "buttonHalt";
            this.buttonHalt.Size = new System.Drawing.Size(26, 20);
            this.buttonHalt.TabIndex = 7;
            this.toolTip.SetToolTip(this.buttonHalt, "Halt");
            this.buttonHalt.UseVisualStyleBackColor = false;
            this.buttonHalt.Click += new System.EventHandler(this.buttonHalt_Click);
            // 
            // buttonSuspendResume
            // 
            this.buttonSuspendResume.BackColor = System.Drawing.Color.LightGray;
            this.buttonSuspendResume.Enabled = false;
            this.buttonSuspendResume.Location = new System.Drawing.Point(646, 2);
            this.buttonSuspendResume.Margin = new System.Windows.Forms.Padding(2);
            this.buttonSuspendResume.Name = "buttonSuspendResume";
            this.buttonSuspendResume.Size = new System.Drawing.Size(26, 20);
            this.buttonSuspendResume.TabIndex = 8;
            this.toolTip.SetToolTip(this.buttonSuspendResume, "Suspend");
            this.buttonSuspendResume.UseVisualStyleBackColor = false;
            this.buttonSuspendResume.Click += new System.EventHandler(this.buttonSuspendResume_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.panel4);
            this.panel1.Controls.Add(this.panel3);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 138);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(754, 26);
            this.panel1.TabIndex = 10;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.progressBarLog);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel4.Location = new System.Drawing.Point(0, 0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(77, 26);
            this.panel4.TabIndex = 1;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.textBoxTime);
            this.panel3.Controls.Add(this.textBoxMessage);
            this.panel3.Controls.Add(this.textBoxSpeed);
            this.panel3.Controls.Add(this.buttonSuspendResume);
            this.panel3.Controls.Add(this.textBoxEndTime);
            this.panel3.Controls.Add(this.buttonHalt);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel3.Location = new System.Drawing.Point(77, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(677, 26);
            this.panel3.TabIndex = 0;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.logRichTextBox);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(754, 138);
            this.panel2.TabIndex = 11;
            // 
            // progressBarLog
            // 
            this.progressBarLog.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBarLog.Location = new System.Drawing.Point(2, 2);
            this.progressBarLog.Margin = new System.Windows.Forms.Padding(2);
            this.progressBarLog.Name = "progressBarLog";
            this.progressBarLog.Size = new System.Drawing.Size(71, 20);
            this.progressBarLog.TabIndex = 1;
            // 
            // SimulationRunMonitor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "SimulationRunMonitor";
            this.Size = new System.Drawing.Size(754, 164);
            this.panel1.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
