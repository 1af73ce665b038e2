namespace LANNOLOR.Amelia.SimulationModule
{
    partial class RunSimulationView
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.RichTextBox logRichTextBox;
        private Views.RunSimulationView.RunSimProgressBar progressBarLog;

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.logRichTextBox = new System.Windows.Forms.RichTextBox();
            this.progressBarLog = new LANNOLOR.Amelia.SimulationModule.Views.RunSimulationView.RunSimProgressBar();
            this.SuspendLayout();
            // 
            // logRichTextBox
            // 
            this.logRichTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.logRichTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.logRichTextBox.Location = new System.Drawing.Point(0, 0);
            this.logRichTextBox.Name = "logRichTextBox";
            this.logRichTextBox.ReadOnly = true;
            this.logRichTextBox.Size = new System.Drawing.Size(754, 142);
            this.logRichTextBox.TabIndex = 0;
            // 
            // progressBarLog
            // 
            this.progressBarLog.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.progressBarLog.ForeColor = System.Drawing.Color.Green;
            this.progressBarLog.Location = new System.Drawing.Point(0, 142);
            this.progressBarLog.Name = "progressBarLog";
            this.progressBarLog.Size = new System.Drawing.Size(754, 22);
            this.progressBarLog.TabIndex = 1;
            // 
            // RunSimulationView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.logRichTextBox);
            this.Controls.Add(this.progressBarLog);
            this.Name = "RunSimulationView";
            this.Size = new System.Drawing.Size(754, 164);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
