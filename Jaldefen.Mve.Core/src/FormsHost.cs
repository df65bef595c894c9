using System.Windows.Forms;

namespace Jaldefen.Mve.Core
{
	/// <summary>
	/// Hosts module windows on the forms thread; Application.Run takes it there.
	/// </summary>
	public class FormsHost : ApplicationContext
	{
		/// <summary>
		/// A hidden form of the forms thread, through which other threads reach it.
		/// </summary>
		private Form invoker = new Form();
		private int activeFormsCount;

		/// <summary>
		/// Must be created on the forms thread.
		/// </summary>
		public FormsHost()
		{
			System.IntPtr handle = invoker.Handle;
		}

		private bool closeWithLastForm;

		/// <summary>
		/// Ends the loop when the last shown form closes.
		/// </summary>
		public bool CloseWithLastForm
		{
			get { return closeWithLastForm; }
			set { closeWithLastForm = value; }
		}

		/// <summary>
		/// The forms shown through the host that are still open.
		/// </summary>
		public int ActiveFormsCount { get { return activeFormsCount; } }

		/// <summary>
		/// Ends the loop; may be called from any thread.
		/// </summary>
		public void Close()
		{
			invoker.BeginInvoke((MethodInvoker)ExitThread);
		}

		/// <summary>
		/// Shows the form on the forms thread and returns once it is shown.
		/// </summary>
		public void ShowForm(Form form)
		{
			invoker.Invoke((MethodInvoker)delegate
			{
				activeFormsCount++;
				form.FormClosed += delegate
				{
					activeFormsCount--;
					if (activeFormsCount == 0 && CloseWithLastForm)
						ExitThread();
				};
				form.Show();
			});
		}

		protected override void ExitThreadCore()
		{
			Globals.FormsHostEnded(this);
			// Mono posts the loop's quit message to the main form's thread, or without one to the
			// first thread that used Windows Forms, which need not be this one.
			MainForm = invoker;
			base.ExitThreadCore();
		}
	}
}
