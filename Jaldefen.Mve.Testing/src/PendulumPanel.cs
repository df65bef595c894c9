/*
 * Shows a pendulum in a window. OnPaint places a stone bitmap at a height taken from the
 * Pendulum's pendulumPosition and draws a string from it up to a fixed pivot bar near the top.
 */
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Jaldefen.Mve.Visualization;
using Jaldefen.Mve.Numerics;

namespace Jaldefen.Mve.Testing
{
    public class PendulumPanel : System.Windows.Forms.Form
    {
        private System.ComponentModel.Container components = null;

        private Pendulum pendulum;
        private Bitmap stone;

        public PendulumPanel(Pendulum pendulum)
        {
            InitializeComponent();

            this.pendulum = pendulum;

            // Loads stone.bmp as a resource embedded next to this type, and Dispose frees it.
            this.stone = new Bitmap(this.GetType(), "stone.bmp");


            SetStyle(ControlStyles.UserPaint |
                ControlStyles.AllPaintingInWmPaint |
                ControlStyles.DoubleBuffer, true);

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            if (disposing)
            {
                this.stone.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(264, 494);
            this.Name = "PendulumPanel";
            this.Text = "PendulumPanel";
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Size size = this.ClientSize;
            int w = size.Width / 2;
            int h = size.Height / 2;

            int x = w;
            // Position 0 puts the stone at mid-height, and each unit moves it by a third of half
            // the height: at height 494, position 1.5 gives y = 370.
            int y = (int)(this.pendulum.pendulumPosition * h / (3.0) + h);

            Graphics g = e.Graphics;

            g.DrawImage(this.stone, x - 16, y - 16, 32, 32);
            g.DrawLine(Pens.Black, x, y - 13, w, 30);
            g.DrawLine(Pens.Black, w - 60, 30, w + 60, 30);
        }
    }
}
