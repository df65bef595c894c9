using System;
using System.Collections;
using Jaldefen.Graphics.D3DUT.Interop;

namespace Jaldefen.Graphics.D3DUT
{
	/// <summary>
	/// This interface is the main MenuItem interface object, contains all the information of a MenuItem.
	/// </summary>
	internal sealed class MenuItemCache : BaseCache
	{
		/// <summary>
		/// The MenuItem label.
		/// </summary>
		public string label;
		/// <summary>
		/// The MenuItem type.
		/// </summary>
		public MenuItemType type;
		/// <summary>
		/// The MenuItem parameter value.
		/// </summary>
		public IntPtr param = IntPtr.Zero;
		/// <summary>
		/// Is the MenuItem enabled.
		/// </summary>
		public bool enabled = true;
		/// <summary>
		/// The MenuItem ID.
		/// </summary>
		public int id = -1;
		/// <summary>
		/// The MenuItem sub group.
		/// </summary>
		public IEnumerable group = null;
		/// <summary>
		/// The MenuItem sub Menu.
		/// </summary>
		public Menu subMenu = null;
		/// <summary>
		/// The MenuItem parent Menu.
		/// </summary>
		public Menu owner = null;
		/// <summary>
		/// MenuItem Clicked event.
		/// </summary>
		public event MenuItemEventHandler Clicked;
		
		private MenuItemCache(RuntimeCache runtime, IntPtr handle) : base (runtime, handle)
		{
		}
		/// <summary>
		/// Create a MenuItem from its descriptor.
		/// </summary>
		/// <param name="label">The display label.</param>
		/// <param name="type">The menu item type.</param>
		/// <param name="onClick">The item clicked event handler.</param>
		/// <param name="param">A user passed param.</param>
		/// <returns></returns>
		public static MenuItemCache FromDescr(string label, MenuItemType type, MenuItemEventHandler onClick, IntPtr param)
		{
			// Created with no runtime and no handle; both are filled in later, so the item begins
			// in the disposed state.
			MenuItemCache result = new MenuItemCache(null, IntPtr.Zero);
			result.label = label;
			result.type = type;
			result.param = param;
			// A null handler is allowed; the item then raises no Clicked until one is added.
			if (onClick != null)
				result.Clicked += onClick;
			return result;
		}
		/// <summary>
		/// The item has been clicked. Generate the Clicked event.
		/// </summary>
		/// <param name="sender"></param>
		public void OnClicked(MenuItem sender)
		{
			if (Clicked != null)
				Clicked(sender);
		}
		/// <summary>
		/// Dispose the MenuItem cache and its handle.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			// tell the runtime that the item is disposed 
			if ((runtime != null)&&(!runtime.Disposed))
				runtime.UnregisterMenuItem(id);
			// release the item only of the handle is still alive, disposing
			// the runtime releases all the handles
			if (handle != IntPtr.Zero)
				InteropGUI.MenuItem_Release(handle);
			// now dispose the MenuItem
			base.Dispose (disposing);
		}
	}
}
