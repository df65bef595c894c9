using System;
using System.Windows.Forms;
using Jaldefen.Mve.Core;

namespace Jaldefen.Mve.Testing
{
    /// <summary>
    /// Module Pendulum swings a weight up and down, one step each run, and shows it in a PendulumPanel.
    /// </summary>
    public class Pendulum : Module
    {
        /// <summary>
        /// Position of the weight: 0 is the middle of the panel, -3 and 3 its top and bottom.
        /// </summary>
        public double pendulumPosition;
        private double time;
        private PendulumPanel panel;

        /// <summary>
        /// Amplitude of the swing.
        /// </summary>
        private const double Amplitude = 2.5;
        /// <summary>
        /// Time step of one run.
        /// </summary>
        private const double Step = 0.2;

        public override void Execute()
        {
            this.pendulumPosition = Amplitude * Math.Cos(this.time);
            this.time += Step;
            if (this.panel == null)
            {
                // The window lives on the forms thread, so it stays open after the map has run.
                this.panel = new PendulumPanel(this);
                Globals.FormsHost.ShowForm(this.panel);
            }
            else if (!this.panel.IsDisposed)
            {
                // The user may close the window between the check and the call; the map runs on.
                try
                {
                    this.panel.BeginInvoke(new MethodInvoker(this.panel.Invalidate));
                }
                catch (InvalidOperationException)
                {
                }
            }
        }
    }
}
