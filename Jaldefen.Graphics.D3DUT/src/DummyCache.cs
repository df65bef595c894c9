using System;

namespace Jaldefen.Graphics.D3DUT
{
	/// <summary>
	/// Empty cache object without a handle.
	/// </summary>
	internal sealed class DummyCache : BaseCache
	{
		/// <summary>
		/// No runtime and a zero handle, so Disposed is true from the start.
		/// </summary>
		public DummyCache() : base(null, IntPtr.Zero)
		{
		}
	}
}
