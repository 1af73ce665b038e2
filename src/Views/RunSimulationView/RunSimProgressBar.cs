/*
 * Progress bar that paints itself. With UserPaint set, OnPaint draws the themed empty bar when
 * visual styles are available. It then fills a ForeColor rectangle whose width follows Value
 * divided by Maximum, inset by 2 pixels.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;


namespace LANNOLOR.Amelia.SimulationModule.Views.RunSimulationView
{
    public class RunSimProgressBar : ProgressBar
    {
        private const int WM_PAINT = 0xF;

        private Graphics graphics;
        private bool graphicsCreated;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public RunSimProgressBar()
        {
            SetStyle(ControlStyles.UserPaint, true);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);

            // This Graphics lives as long as the window handle and is disposed in
            // OnHandleDestroyed; painting uses the Graphics passed to OnPaint.
            graphics = Graphics.FromHwnd(Handle);
            
            graphicsCreated = true;
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            base.OnHandleDestroyed(e);

            graphics.Dispose();

            graphicsCreated = false;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle rec = ClientRectangle;
           
            // Example: a 204-pixel client area with Value 50 and Maximum 100 gives 102 - 4 = 98
            // pixels. Drawn from x = 2, a full bar leaves 2 pixels free at each side, as the
            // height does below.
            rec.Width = (int)(rec.Width * ((double)Value / Maximum)) - 4; 

            if (ProgressBarRenderer.IsSupported)
                ProgressBarRenderer.DrawHorizontalBar(e.Graphics, ClientRectangle);

            rec.Height = rec.Height - 4;

            using (Brush b = new SolidBrush(ForeColor))
            {
                e.Graphics.FillRectangle(b, 2, 2, rec.Width, rec.Height);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }

}
