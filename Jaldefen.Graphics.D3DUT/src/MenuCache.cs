using System;
using System.Collections;
using Jaldefen.Graphics.D3DUT.Interop;

namespace Jaldefen.Graphics.D3DUT
{
	/// <summary>
	/// This interface is the main Menu interface object, contains all the information of a Menu.
	/// </summary>
	internal sealed class MenuCache : BaseCache
	{
		/// <summary>
		/// The Menu items.
		/// </summary>
		public ArrayList items = new ArrayList();
		
		private MenuCache(RuntimeCache runtime, IntPtr handle) : base(runtime, handle)
		{
		}
		/// <summary>
		/// Create an empty Menu from the parent Runtime.
		/// </summary>
		/// <param name="runtime">The parent Runtime.</param>
		/// <returns>A new MenuCache.</returns>
		public static MenuCache FromEmpty(RuntimeCache runtime)
		{
			// The native menu is created under the runtime's handle.
			return new MenuCache(runtime, InteropGUI.Menu_Create(runtime.handle));
		}
		/// <summary>
		/// Dispose the Menu cache and its handle.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			// The handle is released and cleared before base.Dispose runs, unlike the device
			// object caches.
			InteropGUI.Menu_Release(handle);
			handle = IntPtr.Zero;
			base.Dispose (disposing);
		}
	}
}
