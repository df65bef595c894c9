using System;
using Jaldefen.Graphics.D3DUT.Interop;

namespace Jaldefen.Graphics.D3DUT
{
	/// <summary>
	/// CubeTexture interface cache object, contains all the information of the CubeTexture.
	/// </summary>
	internal sealed class CubeTextureCache : BaseTextureCache
	{
		public const int FaceCount = 6;
		public bool[,] locked;
		public GraphicsStream[,] lockStream;
		public Surface[,] surfaces;

		private CubeTextureCache(DeviceCache device, IntPtr handle, Pool pool) : base(device, handle, pool, ResourceType.CubeTexture)
		{
			// Indexed [face, level], so a texture with 3 levels gets 6 x 3 = 18 slots in each
			// array.
			locked = new bool[FaceCount,levelCount];
			lockStream = new GraphicsStream[FaceCount,levelCount];
			surfaces = new Surface[FaceCount,levelCount];

			// New arrays already hold false and null; this loop only makes the starting state
			// explicit.
			for (int j = 0; j < levelCount; j++) 
			{
				for (int i = 0; i < FaceCount; i++) 
				{
					locked[i, j] = false;
					lockStream[i, j] = null;
					surfaces[i, j] = null;
				}
			}
		}
		/// <summary>
		/// Create a cube texture cache object from a description. There is no public constructor
		/// for this type so you must create a cache with this static factory methods.
		/// </summary>
		/// <param name="device">The device cache object for this cache.</param>
		/// <param name="edgeLength">The cube edge length.</param>
		/// <param name="levels">The top level mipmap count.</param>
		/// <param name="usage">The usage for this cube texture.</param>
		/// <param name="format">Pixel format format to use for the texture surface.</param>
		/// <param name="pool">The memory management pool to use for the texture.</param>
		/// <returns>Returns a new cache object with the required information.</returns>
		public static CubeTextureCache FromDesc(DeviceCache device, int edgeLength, int levels, Usage usage, Format format, Pool pool)
		{
			// create a new CubeTexture
			IntPtr handle = IntPtr.Zero;
			// The native call fills handle on success; on failure handle stays IntPtr.Zero.
			int result = InteropD3D.D3DDevice_CreateCubeTexture(device.handle, (uint)edgeLength, (uint)levels, (uint)usage, (Interop.Format)format, (Interop.Pool)pool, ref handle, IntPtr.Zero);
			if (result == (int)ResultCode.InvalidCall)
				throw new InvalidCallException(result);
			if (!Interop.Common.Success(result))
				throw new D3DUTException("Internal: " + Interop.Common.TranslateResultCode(result));

			// return the new cache object
			return new CubeTextureCache(device, handle, pool);
		}
		/// <summary>
		/// Create a cube texture cache object from a handle. There is no public constructor
		/// for this type so you must create a cache with this static factory methods.
		/// </summary>
		/// <param name="device">The device cache object for this cache.</param>
		/// <param name="handle">The handle to the device object.</param>
		/// <param name="pool">The memory management pool to use for the cube texture.</param>
		/// <returns>Returns a new cache object with the required information.</returns>
		public static CubeTextureCache FromHandle(DeviceCache device, IntPtr handle, Pool pool)
		{
			// Takes over the given handle; disposing this cache releases it.
			return new CubeTextureCache(device, handle, pool);
		}
		/// <summary>
		/// Dispose the cube texture cache.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			// dispose all the surfaces
			for (int j = 0; j < surfaces.GetLength(1); j++) 
				for (int i = 0; i < FaceCount; i++) 
					if (surfaces[i, j] != null)
						surfaces[i, j].Dispose();
			// release me
			base.Dispose(disposing);
			// Surfaces are disposed first, since they belong to this texture, and the texture is
			// released last.
			InteropD3D.CubeTexture_Release(handle);
			handle = IntPtr.Zero;
		}
	}
}
