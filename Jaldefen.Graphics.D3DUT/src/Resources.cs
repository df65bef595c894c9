using System;
using System.IO;

namespace Jaldefen.Graphics.D3DUT
{
	/// <summary>
	/// A surface: a back buffer, render target, depth-stencil or offscreen plain surface.
	/// </summary>
	public sealed class Surface : Base
	{
		internal Surface(SurfaceCache cache) : base(cache) { }

		internal override Base CreateShallowCopy()
		{
			return new Surface((SurfaceCache)cache);
		}

		/// <summary>
		/// The format, usage, pool and size of the surface.
		/// </summary>
		public SurfaceDescription Description
		{
			get { return ((SurfaceCache)cache).desc; }
		}
	}

	/// <summary>
	/// A texture of any kind.
	/// </summary>
	public abstract class BaseTexture : Base
	{
		internal BaseTexture(BaseTextureCache cache) : base(cache) { }

		/// <summary>
		/// The number of mipmap levels.
		/// </summary>
		public int LevelCount
		{
			get { return ((BaseTextureCache)cache).levelCount; }
		}
	}

	/// <summary>
	/// A two-dimensional texture.
	/// </summary>
	public sealed class Texture : BaseTexture
	{
		/// <summary>
		/// Creates a texture on the device; numLevels 0 makes every mipmap level down to 1x1.
		/// </summary>
		public Texture(Device device, int width, int height, int numLevels, Usage usage, Format format, Pool pool)
			: base(TextureCache.FromDesc((DeviceCache)device.cache, width, height, numLevels, usage, format, pool)) { }

		internal Texture(TextureCache cache) : base(cache) { }

		internal override Base CreateShallowCopy()
		{
			return new Texture((TextureCache)cache);
		}
	}

	/// <summary>
	/// A cube texture: six square faces.
	/// </summary>
	public sealed class CubeTexture : BaseTexture
	{
		/// <summary>
		/// Creates a cube texture on the device; levels 0 makes every mipmap level down to 1x1.
		/// </summary>
		public CubeTexture(Device device, int edgeLength, int levels, Usage usage, Format format, Pool pool)
			: base(CubeTextureCache.FromDesc((DeviceCache)device.cache, edgeLength, levels, usage, format, pool)) { }

		internal CubeTexture(CubeTextureCache cache) : base(cache) { }

		internal override Base CreateShallowCopy()
		{
			return new CubeTexture((CubeTextureCache)cache);
		}
	}

	/// <summary>
	/// A buffer of 16 or 32 bit vertex indices.
	/// </summary>
	public sealed class IndexBuffer : Base
	{
		/// <summary>
		/// Creates an index buffer of sizeInBytes bytes on the device.
		/// </summary>
		public IndexBuffer(Device device, int sizeInBytes, Usage usage, Pool pool, bool sixteenBitIndices)
			: base(IndexBufferCache.FromDesc((DeviceCache)device.cache, sizeInBytes, usage, pool, sixteenBitIndices)) { }

		internal IndexBuffer(IndexBufferCache cache) : base(cache) { }

		internal override Base CreateShallowCopy()
		{
			return new IndexBuffer((IndexBufferCache)cache);
		}

		public IndexBufferDescription Description
		{
			get { return ((IndexBufferCache)cache).desc; }
		}
	}

	/// <summary>
	/// A buffer of vertices of one vertex format.
	/// </summary>
	public sealed class VertexBuffer : Base
	{
		/// <summary>
		/// Creates a vertex buffer of sizeInBytes bytes on the device.
		/// </summary>
		public VertexBuffer(Device device, int sizeInBytes, Usage usage, VertexFormats vertexFormat, Pool pool)
			: base(VertexBufferCache.FromDesc((DeviceCache)device.cache, sizeInBytes, usage, vertexFormat, pool)) { }

		internal VertexBuffer(VertexBufferCache cache) : base(cache) { }

		internal override Base CreateShallowCopy()
		{
			return new VertexBuffer((VertexBufferCache)cache);
		}

		public VertexBufferDescription Description
		{
			get { return ((VertexBufferCache)cache).desc; }
		}
	}

	/// <summary>
	/// The states recorded between Device.BeginStateBlock and Device.EndStateBlock.
	/// </summary>
	public sealed class StateBlock : Base
	{
		internal StateBlock(StateBlockCache cache) : base(cache) { }

		internal override Base CreateShallowCopy()
		{
			return new StateBlock((StateBlockCache)cache);
		}
	}

	/// <summary>
	/// A stream over memory the caller owns and keeps in place (pinned) while the stream is used.
	/// </summary>
	public unsafe class GraphicsStream : UnmanagedMemoryStream
	{
		private IntPtr data;

		public GraphicsStream(IntPtr data, long length) : base((byte*)data, length, length, FileAccess.ReadWrite)
		{
			this.data = data;
		}

		/// <summary>
		/// The start of the memory.
		/// </summary>
		public IntPtr InternalDataPointer
		{
			get { return data; }
		}
	}
}
