using System;
using System.Collections;

namespace Jaldefen.Graphics.D3DUT
{
	/// <summary>
	/// Base cache object for resources. All resource caches inherit from this object.
	/// </summary>
	internal abstract class ResourceCache : BaseDeviceObjectCache
	{
		public Pool pool;
		public ResourceType type; 
		/// <summary>
		/// The resource priority.
		/// </summary>
		public int priority;
		/// <summary>
		/// The resource private data.
		/// </summary>
		public Hashtable privateData = new Hashtable();

		/// <summary>
		/// Pool and type are fixed at creation; priority and privateData start at their defaults.
		/// </summary>
		protected ResourceCache(DeviceCache device, IntPtr handle, Pool pool, ResourceType type) : base(device, handle)
		{
			this.pool = pool;
			this.type = type;
		}
	}
}
