using System;

namespace Jaldefen.Graphics.D3DUT
{
	/// <summary>
	/// Base cache object for device dependent objects. All device dependent caches inherit from this object.
	/// </summary>
	internal abstract class BaseDeviceObjectCache : BaseCache
	{
		public DeviceCache device = null;

		/// <summary>
		/// Takes the runtime from the device, so device must not be null.
		/// </summary>
		public BaseDeviceObjectCache(DeviceCache device, IntPtr handle) : base(device.runtime, handle)
		{
			this.device = device;
		}
	}
}
