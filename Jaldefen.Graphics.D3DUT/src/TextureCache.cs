using System;
using Jaldefen.Graphics.D3DUT.Interop;

namespace Jaldefen.Graphics.D3DUT
{
	/// <summary>
	/// Texture interface cache object, contains all the information of the Texture.
	/// </summary>
	internal sealed class TextureCache : BaseTextureCache
	{
		public bool[] locked;
		public GraphicsStream[] lockStream;
		public Surface[] surfaces;

		public TextureCache(DeviceCache device, IntPtr handle, Pool pool) : base(device, handle, pool, ResourceType.Textures)
		{
			locked = new bool[levelCount];
			lockStream = new GraphicsStream[levelCount];
			surfaces = new Surface[levelCount];

			// New arrays already hold false and null; the loop only makes the starting state
			// explicit.
			for (int i = 0; i < locked.Length; i++) 
			{
				locked[i] = false;
				lockStream[i] = null;
				surfaces[i] = null;
			}
		}
		/// <summary>
		/// Create a Texture cache object from a description. There is no public constructor
		/// for this type so you must create a cache with this static factory methods.
		/// </summary>
		/// <param name="device">The Device cache object for this cache.</param>
		/// <param name="width">The texture width.</param>
		/// <param name="height">The texture height.</param>
		/// <param name="numLevels">The top level mipmap count.</param>
		/// <param name="usage">The usage for this texture.</param>
		/// <param name="format">Pixel format format to use for the texture surface.</param>
		/// <param name="pool">The memory management pool to use for the texture.</param>
		/// <returns>Returns a new cache object with the required information.</returns>
		public static TextureCache FromDesc(DeviceCache device, int width, int height, int numLevels, Usage usage, Format format, Pool pool)
		{
			// create a new Texture
			IntPtr handle = IntPtr.Zero;
			int result = InteropD3D.D3DDevice_CreateTexture(device.handle, (uint)width, (uint)height, (uint)numLevels, (uint)usage, (Jaldefen.Graphics.D3DUT.Interop.Format)format, (Jaldefen.Graphics.D3DUT.Interop.Pool)pool, ref handle, IntPtr.Zero);
			if (result == (int)ResultCode.InvalidCall)
				throw new InvalidCallException(result);
			if (!Interop.Common.Success(result))
				throw new D3DUTException("Internal: " + Interop.Common.TranslateResultCode(result));
			return new TextureCache(device, handle, pool);
		}
		/// <summary>
		/// Create a Texture cache object from a Device cache object and a handle. There is no public constructor
		/// for this type so you must create a cache with this static factory methods.
		/// </summary>
		/// <param name="device">The Device cache object for this cache.</param>
		/// <param name="handle">The handle to the Texture object.</param>
		/// <param name="pool">The memory management pool to use for the texture.</param>
		/// <returns>Returns a new cache object with the required information.</returns>
		public static TextureCache FromHandle(DeviceCache device, IntPtr handle, Pool pool)
		{
			return new TextureCache(device, handle, pool);
		}
		/// <summary>
		/// Dispose the texture cache.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			// dispose any surfaces
			for (int i = 0; i < surfaces.Length; i++) 
				if (surfaces[i] != null)
					surfaces[i].Dispose();
			// release me
			base.Dispose(disposing);
			InteropD3D.Texture_Release(handle);
			handle = IntPtr.Zero;
		}
	}
}
