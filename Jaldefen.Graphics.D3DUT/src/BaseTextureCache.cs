using System;
using Jaldefen.Graphics.D3DUT.Interop;

namespace Jaldefen.Graphics.D3DUT
{
	/// <summary>
	/// Base cache object for textures. All texture caches inherit from this object.
	/// </summary>
	internal abstract class BaseTextureCache : ResourceCache
	{
		/// <summary>
		/// The texture level of detail.
		/// </summary>
		public int levelOfDetail = 0;
		/// <summary>
		/// The texture level count.
		/// </summary>
		public int levelCount = 1;
		/// <summary>
		/// The texture auto generate mip levels filter type.
		/// </summary>
		public TextureFilter autoGenerateFilterType = TextureFilter.None;

		public BaseTextureCache(DeviceCache device, IntPtr handle, Pool pool, ResourceType type) : base(device, handle, pool, type)
		{
			// retrieve the texture level count
			levelCount = InteropD3D.BaseTexture_GetLevelCount(handle);
		}
	}
}
