using System;
using Jaldefen.Graphics.D3DUT.Interop;

namespace Jaldefen.Graphics.D3DUT
{
	/// <summary>
	/// AutoResource interface cache object, contains a few methods.
	/// </summary>
	internal class AutoResourceCache : BaseDeviceObjectCache, IAutoResource
	{
		/// <summary>
		/// Invoked through DynamicInvoke with the handle as the only argument.
		/// </summary>
		private HandleFunctionDelegate releaseFunction;
		private HandleFunctionDelegate onDeviceLost;
		private HandleFunctionDelegate onDeviceReset;

		public AutoResourceCache(DeviceCache device, HandleFunctionDelegate release, 
			HandleFunctionDelegate onDeviceLost, HandleFunctionDelegate onDeviceReset, IntPtr handle) : 
			base(device, handle)
		{
			releaseFunction = release;
			this.onDeviceLost = onDeviceLost;
			this.onDeviceReset = onDeviceReset;
			// Registration makes the device aware of this resource; Dispose undoes it before the
			// handle is released.
			this.device.RegisterAutoResource(this);
		}
		/// <summary>
		/// Dispose the cache and do the required handling.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			// tell the device that this is disposed
			device.UnregisterAutoResource(this);
			// dipose now
			base.Dispose(disposing);
			// release the handle
			if (releaseFunction != null)
				releaseFunction.DynamicInvoke(new object[] { handle });
			// Cleared even when there is no release function, so Disposed still turns true.
			handle = IntPtr.Zero;
		}
		/// <summary>
		/// Called when the device is lost.
		/// </summary>
		public void OnLostDevice()
		{
			// Throws if no lost-device callback was given.
			onDeviceLost.DynamicInvoke(new object[] { handle });
		}
		/// <summary>
		/// Called when the device is reset.
		/// </summary>
		public void OnResetDevice()
		{
			onDeviceReset.DynamicInvoke(new object[] { handle });
		}
	}
}
