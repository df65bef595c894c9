using System;
using Jaldefen.Graphics.D3DUT.Interop;

namespace Jaldefen.Graphics.D3DUT
{
	/// <summary>
	/// VertexBuffer interface cache object, contains all the information of the VertexBuffer.
	/// </summary>
	internal sealed class VertexBufferCache : ResourceCache
	{
		public VertexBufferDescription desc;

		private VertexBufferCache(DeviceCache device, IntPtr handle, VertexBufferDescription desc) : base(device, handle, desc.Pool, ResourceType.VertexBuffer)
		{
			this.desc = desc;
		}

		/// <summary>
		/// Creates a vertex buffer on the device and reads back its description.
		/// </summary>
		public static VertexBufferCache FromDesc(DeviceCache device, int size, Usage usage, VertexFormats vertexFormat, Pool pool)
		{
			IntPtr handle = IntPtr.Zero;
			int result = InteropD3D.D3DDevice_CreateVertexBuffer(device.handle, (uint)size, (uint)usage, (uint)vertexFormat, (Interop.Pool)pool, ref handle, IntPtr.Zero);
			if (result == (int)ResultCode.InvalidCall)
				throw new InvalidCallException(result);
			if (!Common.Success(result))
				throw new D3DUTException("Internal: " + Common.TranslateResultCode(result));
			VertexBufferDescription desc = new VertexBufferDescription();
			InteropD3D.VertexBuffer_GetDesc(handle, ref desc);
			return new VertexBufferCache(device, handle, desc);
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			InteropD3D.VertexBuffer_Release(handle);
			handle = IntPtr.Zero;
		}
	}
}
