using System;
using Jaldefen.Graphics.D3DUT.Interop;

namespace Jaldefen.Graphics.D3DUT
{
	/// <summary>
	/// IndexBuffer interface cache object, contains all the information of the IndexBuffer.
	/// </summary>
	internal sealed class IndexBufferCache : ResourceCache
	{
		public IndexBufferDescription desc;
		/// <summary>
		/// The IndexBuffer stream if locked.
		/// </summary>
		public GraphicsStream lockStream = null;
		
		private IndexBufferCache(IndexBufferDescription desc, IntPtr handle, DeviceCache device) : base(device, handle, desc.Pool, ResourceType.IndexBuffer)
		{
			this.desc = desc;
		}
		/// <summary>
		/// Create a IndexBuffer cache object from a description. There is no public constructor
		/// for this type so you must create a cache with this static factory methods.
		/// </summary>
		/// <param name="device">The device cache object for this cache.</param>
		/// <param name="size">The size of the index buffer.</param>
		/// <param name="usage">Type of usage for the index buffer.</param>
		/// <param name="pool">Pool to store the index buffer in.</param>
		/// <param name="sixteenBitIndices">Use sixteen bit indices.</param>
		/// <returns>Returns a new cache object with the required information.</returns>
		public static IndexBufferCache FromDesc(DeviceCache device, int size, Usage usage, Pool pool, bool sixteenBitIndices)
		{
			// create a new IndexBuffer
			IntPtr handle = IntPtr.Zero;
			int result = InteropD3D.D3DDevice_CreateIndexBuffer(device.handle, (uint)size, (uint)usage, (Interop.Format)(sixteenBitIndices ? Format.IndexSixteen : Format.IndexThirtyTwo), (Interop.Pool)pool, ref handle, IntPtr.Zero);
			if (result == (int)ResultCode.InvalidCall)
				throw new InvalidCallException(result);
			if (!Interop.Common.Success(result))
				throw new D3DUTException("Internal: " + Interop.Common.TranslateResultCode(result));

			// return the new cache object
			return new IndexBufferCache(new IndexBufferDescription(sixteenBitIndices, pool, size, usage), handle, device);
		}
		/// <summary>
		/// Create a IndexBuffer cache object from a description. There is no public constructor
		/// for this type so you must create a cache with this static factory methods.
		/// </summary>
		/// <param name="device">The device cache object for this cache.</param>
		/// <param name="type">The type of the index buffer.</param>
		/// <param name="numberIndices">The number of indices.</param>
		/// <param name="usage">Type of usage for the index buffer.</param>
		/// <param name="pool">Pool to store the index buffer in.</param>
		/// <returns>Returns a new cache object with the required information.</returns>
		public static IndexBufferCache FromDesc(DeviceCache device, Type type, int numberIndices, Usage usage, Pool pool)
		{
			bool sixteenBitIndices = false;
			int size = 0;
			// check the type
			if (type == typeof(int) || type == typeof(uint))
			{
				sixteenBitIndices = false;
				size = 4 * numberIndices;
			}
			else if (type == typeof(short) || type == typeof(ushort))
			{
				sixteenBitIndices = true;
				// Any other type leaves size at 0 and selects 32-bit indices.
				size = 2 * numberIndices;
			}
			// create the IndeBuffer object
			return FromDesc(device, size, usage, pool, sixteenBitIndices);
		}
		/// <summary>
		/// Dispose the indexbuffer cache.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			// An open lock stream is closed before the buffer it maps is released.
			if (lockStream != null)
				lockStream.Close();
			base.Dispose(disposing);
			InteropD3D.IndexBuffer_Release(handle);
			handle = IntPtr.Zero;
		}
	}
}
