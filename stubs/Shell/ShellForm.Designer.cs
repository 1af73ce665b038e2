namespace LANNOLOR.Amelia.Shell
{
    partial class ShellForm
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem projectMenuItem;
        private System.Windows.Forms.ToolStripMenuItem validateMenuItem;
        private System.Windows.Forms.ToolStripMenuItem simulationPeriodMenuItem;
        private System.Windows.Forms.ToolStripMenuItem closeProjectMenuItem;
        private System.Windows.Forms.FlowLayoutPanel runPagePanel;
        private Microsoft.Practices.CompositeUI.SmartParts.TabWorkspace contentWorkspace;
        private Microsoft.Practices.CompositeUI.SmartParts.TabWorkspace dockWorkspace;
        private System.Windows.Forms.TabPage logViewPage;
        private System.Windows.Forms.TextBox logTextBox;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel statusLabel;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.projectMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.validateMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.simulationPeriodMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.closeProjectMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.runPagePanel = new System.Windows.Forms.FlowLayoutPanel();
            this.contentWorkspace = new Microsoft.Practices.CompositeUI.SmartParts.TabWorkspace();
            this.dockWorkspace = new Microsoft.Practices.CompositeUI.SmartParts.TabWorkspace();
            this.logViewPage = new System.Windows.Forms.TabPage();
            this.logTextBox = new System.Windows.Forms.TextBox();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.menuStrip.SuspendLayout();
            this.dockWorkspace.SuspendLayout();
            this.logViewPage.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.projectMenuItem });
            this.menuStrip.Name = "menuStrip";
            // 
            // projectMenuItem
            // 
            this.projectMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.validateMenuItem,
            this.simulationPeriodMenuItem,
            this.closeProjectMenuItem});
            this.projectMenuItem.Name = "projectMenuItem";
            this.projectMenuItem.Text = "Project";
            // 
            // validateMenuItem
            // 
            this.validateMenuItem.Name = "validateMenuItem";
            this.validateMenuItem.Text = "Validate";
            this.validateMenuItem.Click += new System.EventHandler(this.validateMenuItem_Click);
            // 
            // simulationPeriodMenuItem
            // 
            this.simulationPeriodMenuItem.Name = "simulationPeriodMenuItem";
            this.simulationPeriodMenuItem.Text = "Simulation period";
            this.simulationPeriodMenuItem.Click += new System.EventHandler(this.simulationPeriodMenuItem_Click);
            // 
            // closeProjectMenuItem
            // 
            this.closeProjectMenuItem.Name = "closeProjectMenuItem";
            this.closeProjectMenuItem.Text = "Close project";
            this.closeProjectMenuItem.Click += new System.EventHandler(this.closeProjectMenuItem_Click);
            // 
            // runPagePanel
            // 
            this.runPagePanel.AutoSize = true;
            this.runPagePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.runPagePanel.Name = "runPagePanel";
            // 
            // contentWorkspace
            // 
            this.contentWorkspace.Dock = System.Windows.Forms.DockStyle.Fill;
            this.contentWorkspace.Name = "contentWorkspace";
            // 
            // dockWorkspace
            // 
            this.dockWorkspace.Controls.Add(this.logViewPage);
            this.dockWorkspace.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.dockWorkspace.Name = "dockWorkspace";
            this.dockWorkspace.Size = new System.Drawing.Size(900, 240);
            // 
            // logViewPage
            // 
            this.logViewPage.Controls.Add(this.logTextBox);
            this.logViewPage.Name = "logViewPage";
            this.logViewPage.Text = "LogView";
            // 
            // logTextBox
            // 
            this.logTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.logTextBox.Multiline = true;
            this.logTextBox.Name = "logTextBox";
            this.logTextBox.ReadOnly = true;
            this.logTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.statusLabel });
            this.statusStrip.Name = "statusStrip";
            // 
            // statusLabel
            // 
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Text = "Ready";
            // 
            // ShellForm
            // 
            this.ClientSize = new System.Drawing.Size(900, 640);
            this.Controls.Add(this.contentWorkspace);
            this.Controls.Add(this.dockWorkspace);
            this.Controls.Add(this.runPagePanel);
            this.Controls.Add(this.menuStrip);
            this.Controls.Add(this.statusStrip);
            this.MainMenuStrip = this.menuStrip;
            this.Name = "ShellForm";
            this.Text = "Shell";
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.dockWorkspace.ResumeLayout(false);
            this.logViewPage.ResumeLayout(false);
            this.logViewPage.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
