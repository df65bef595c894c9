namespace Jaldefen.Mve.Core
{
	/// <summary>
	/// A window that a module's setup fills with its controls.
	/// </summary>
	public class ModuleSetup : System.Windows.Forms.Form
	{
	}
}
