using System;
using Jaldefen.Graphics.D3DUT.Interop;

namespace Jaldefen.Graphics.D3DUT
{
	/// <summary>
	/// Devices state blocks are debug objects and used to help record and playback a series of device state changes.
	/// </summary>
	internal sealed class StateBlockCache : BaseDeviceObjectCache
	{
		internal StateBlockCache(DeviceCache device, IntPtr handle) : base (device, handle)
		{
		}
		/// <summary>
		/// Create a StateBlock cache object from a Device cache object and a handle.There is no public constructor
		/// for this type so you must create a cache with this static factory methods.
		/// </summary>
		/// <param name="device">The Device cache object for this cache.</param>
		/// <param name="handle">The StateBlock handle to create the cache from.</param>
		/// <returns>Returns a new cache object with the required information.</returns>
		public static StateBlockCache FromHandle(DeviceCache device, IntPtr handle)
		{
			return new StateBlockCache(device, handle);
		}
		/// <summary>
		/// Dispose the StateBlock cache object and this object's handle.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			// The handle is released after the base step and then cleared, which marks the cache
			// as disposed.
			base.Dispose (disposing);
			InteropD3D.StateBlock_Release(handle);
			handle = IntPtr.Zero;
		}
	}
}
