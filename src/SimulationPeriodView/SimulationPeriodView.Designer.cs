namespace LANNOLOR.Amelia.SimulationModule.SimulationPeriodView
{
    partial class SimulationPeriodView
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (_presenter != null)
                    _presenter.Dispose();
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBoxModelType = new System.Windows.Forms.GroupBox();
            this.label7 = new System.Windows.Forms.Label();
            this.tbSecond = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.tbMin = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.tbHour = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.tbDay = new System.Windows.Forms.TextBox();
            this.dateTimePickerEnd = new System.Windows.Forms.DateTimePicker();
            this.dateTimePickerStart = new System.Windows.Forms.DateTimePicker();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.buttonDefaultPeriod = new System.Windows.Forms.Button();
            this.groupBoxModelType.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxModelType
            // 
            this.groupBoxModelType.Controls.Add(this.label7);
            this.groupBoxModelType.Controls.Add(this.tbSecond);
            this.groupBoxModelType.Controls.Add(this.label6);
            this.groupBoxModelType.Controls.Add(this.tbMin);
            this.groupBoxModelType.Controls.Add(this.label5);
            this.groupBoxModelType.Controls.Add(this.tbHour);
            this.groupBoxModelType.Controls.Add(this.label4);
            this.groupBoxModelType.Controls.Add(this.label3);
            this.groupBoxModelType.Controls.Add(this.tbDay);
            this.groupBoxModelType.Controls.Add(this.dateTimePickerEnd);
            this.groupBoxModelType.Controls.Add(this.dateTimePickerStart);
            this.groupBoxModelType.Controls.Add(this.label2);
            this.groupBoxModelType.Controls.Add(this.label1);
            this.groupBoxModelType.Controls.Add(this.button1);
            this.groupBoxModelType.Controls.Add(this.buttonDefaultPeriod);
            this.groupBoxModelType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxModelType.Location = new System.Drawing.Point(0, 0);
            this.groupBoxModelType.Name = "groupBoxModelType";
            this.groupBoxModelType.Size = new System.Drawing.Size(587, 293);
            this.groupBoxModelType.TabIndex = 0;
            this.groupBoxModelType.TabStop = false;
            this.groupBoxModelType.Text = "Model type";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(461, 180);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(44, 13);
            this.label7.TabIndex = 14;
            this.label7.Text = "Second";
            // 
            // tbSecond
            // 
            this.tbSecond.Location = new System.Drawing.Point(397, 177);
            this.tbSecond.Name = "tbSecond";
            this.tbSecond.Size = new System.Drawing.Size(60, 20);
            this.tbSecond.TabIndex = 13;
            this.tbSecond.Validating += new System.ComponentModel.CancelEventHandler(this.textbox_Validating);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(354, 180);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(39, 13);
            this.label6.TabIndex = 12;
            this.label6.Text = "Minute";
            // 
            // tbMin
            // 
            this.tbMin.Location = new System.Drawing.Point(290, 177);
            this.tbMin.Name = "tbMin";
            this.tbMin.Size = new System.Drawing.Size(60, 20);
            this.tbMin.TabIndex = 11;
            this.tbMin.Validating += new System.ComponentModel.CancelEventHandler(this.textbox_Validating);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(245, 180);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(30, 13);
            this.label5.TabIndex = 10;
            this.label5.Text = "Hour";
            // 
            // tbHour
            // 
            this.tbHour.Location = new System.Drawing.Point(181, 177);
            this.tbHour.Name = "tbHour";
            this.tbHour.Size = new System.Drawing.Size(60, 20);
            this.tbHour.TabIndex = 9;
            this.tbHour.Validating += new System.ComponentModel.CancelEventHandler(this.textbox_Validating);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(137, 180);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(26, 13);
            this.label4.TabIndex = 8;
            this.label4.Text = "Day";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(3, 180);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(50, 13);
            this.label3.TabIndex = 7;
            this.label3.Text = "Duration:";
            // 
            // tbDay
            // 
            this.tbDay.Location = new System.Drawing.Point(73, 177);
            this.tbDay.Name = "tbDay";
            this.tbDay.Size = new System.Drawing.Size(60, 20);
            this.tbDay.TabIndex = 6;
            this.tbDay.Validating += new System.ComponentModel.CancelEventHandler(this.textbox_Validating);
            // 
            // dateTimePickerEnd
            // 
            this.dateTimePickerEnd.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePickerEnd.Location = new System.Drawing.Point(94, 130);
            this.dateTimePickerEnd.Name = "dateTimePickerEnd";
            this.dateTimePickerEnd.ShowUpDown = true;
            this.dateTimePickerEnd.Size = new System.Drawing.Size(147, 20);
            this.dateTimePickerEnd.TabIndex = 5;
            this.dateTimePickerEnd.ValueChanged += new System.EventHandler(this.dateTimePickerEnd_ValueChanged);
            // 
            // dateTimePickerStart
            // 
            this.dateTimePickerStart.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePickerStart.Location = new System.Drawing.Point(94, 101);
            this.dateTimePickerStart.Name = "dateTimePickerStart";
            this.dateTimePickerStart.ShowUpDown = true;
            this.dateTimePickerStart.Size = new System.Drawing.Size(147, 20);
            this.dateTimePickerStart.TabIndex = 4;
            this.dateTimePickerStart.ValueChanged += new System.EventHandler(this.dateTimePickerStart_ValueChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 136);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(79, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Simulation end:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 107);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(81, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Simulation start:";
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(157, 44);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(118, 28);
            this.button1.TabIndex = 1;
            this.button1.Text = "Apply default period";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // buttonDefaultPeriod
            // 
            this.buttonDefaultPeriod.Location = new System.Drawing.Point(6, 44);
            this.buttonDefaultPeriod.Name = "buttonDefaultPeriod";
            this.buttonDefaultPeriod.Size = new System.Drawing.Size(118, 28);
            this.buttonDefaultPeriod.TabIndex = 0;
            this.buttonDefaultPeriod.Text = "Default period";
            this.buttonDefaultPeriod.UseVisualStyleBackColor = true;
            // 
            // SimulationPeriodView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxModelType);
            this.Name = "SimulationPeriodView";
            this.Size = new System.Drawing.Size(587, 293);
            this.groupBoxModelType.ResumeLayout(false);
            this.groupBoxModelType.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBoxModelType;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button buttonDefaultPeriod;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox tbSecond;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox tbMin;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox tbHour;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tbDay;
        private System.Windows.Forms.DateTimePicker dateTimePickerEnd;
        private System.Windows.Forms.DateTimePicker dateTimePickerStart;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
    }
}
