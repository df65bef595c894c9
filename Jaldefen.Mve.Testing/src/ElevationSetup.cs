/*
 * Builds a window with one radio button per axis, starting on the filter's current axis, and
 * writes the chosen axis index straight into the filter when the user changes the choice.
 */
using System;
using System.Windows.Forms;
using Jaldefen.Mve.Core;

namespace Jaldefen.Mve.Testing
{
    /// <summary>
    /// Setup window of the ElevationFilter: the user picks the axis X, Y or Z.
    /// </summary>
    public class ElevationSetup : ModuleSetup
    {
        private ElevationFilter filter;

        public ElevationSetup(ElevationFilter filter)
        {
            this.filter = filter;
            this.Text = "Elevation axis";
            string[] names = { "X", "Y", "Z" };
            for (int i = 0; i < names.Length; i++)
            {
                RadioButton button = new RadioButton();
                button.Text = names[i];
                button.Tag = i;
                button.Top = 10 + 25 * i;
                button.Left = 10;
                // Checked is set before the handler is attached, so the initial state does not
                // write to the filter.
                button.Checked = filter.axis == i;
                button.CheckedChanged += new EventHandler(this.OnAxisChanged);
                this.Controls.Add(button);
            }
        }

        private void OnAxisChanged(object sender, EventArgs e)
        {
            RadioButton button = (RadioButton)sender;
            // CheckedChanged also fires on the button being unchecked; only the newly checked one
            // writes.
            if (button.Checked)
                this.filter.axis = (int)button.Tag;
        }
    }
}
