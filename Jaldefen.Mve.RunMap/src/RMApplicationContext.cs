/*
 * Keeps the message loop running after the main form closes, as long as another form is still
 * active.
 */
using System;
using System.Windows.Forms;

namespace Jaldefen.Mve.RunMap
{
    internal class RMApplicationContext : ApplicationContext
    {
        public RMApplicationContext(Form form)
        {
            MainForm = form;
        }

        protected override void OnMainFormClosed(object sender, EventArgs e)
        {
            // Another active form becomes the main form, so the loop runs on; if none is active,
            // the base behaviour ends the loop.
            if (Form.ActiveForm != null)
                MainForm = Form.ActiveForm;
            else base.OnMainFormClosed(sender, e);
        }
    }

}
