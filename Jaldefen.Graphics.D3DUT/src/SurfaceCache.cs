using System;
using Jaldefen.Graphics.D3DUT.Interop;

namespace Jaldefen.Graphics.D3DUT
{
	/// <summary>
	/// Surface interface cache object, contains all the information of the Surface.
	/// </summary>
	internal sealed class SurfaceCache : ResourceCache
	{
		public SurfaceDescription desc = new SurfaceDescription();
		public bool locked = false;
		public GraphicsStream lockStream = null;

		private SurfaceCache(DeviceCache device, IntPtr handle, SurfaceDescription desc) : base(device, handle, desc.Pool, ResourceType.Surface)
		{
			this.desc = desc;
		}
		/// <summary>
		/// Create a Surface cache object from a Device cache object and a handle. There is no public constructor
		/// for this type so you must create a cache with this static factory methods.
		/// </summary>
		/// <param name="device">The Device cache object for this cache.</param>
		/// <param name="handle">The handle to the Surface object.</param>
		/// <returns>Returns a new cache object with the required information.</returns>
		public static SurfaceCache FromHandle(DeviceCache device, IntPtr handle)
		{
			SurfaceDescription desc = new SurfaceDescription();
			
			// fill the descriptor
			InteropD3D.Surface_GetDesc(handle, ref desc);
			// return the new cache
			return new SurfaceCache(device, handle, desc);
		}
		/// <summary>
		/// Dispose the surface cache.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			base.Dispose (disposing);
			// The release happens after the base step, so the handle can still be read during it.
			InteropD3D.Surface_Release(handle);
			handle = IntPtr.Zero;
		}
	}
}
