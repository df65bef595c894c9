/*
 * Public value types that callers see, mirroring or wrapping the native Direct3D structures. The
 * types marked LayoutKind.Sequential are handed to native calls as they are:
 * VertexBufferDescription, Matrix and Light go by ref to the get-description, set-transform and
 * set-light calls, and OutputDisplayModeDesc is written straight into a caller's buffer, so in
 * each of them field order and field types are the memory layout. Caps holds an Interop.Caps and
 * converts its uint fields to int on read. GammaRamp is filled from Interop.GammaRamp through
 * FromInterop.
 */
using System;
using System.Runtime.InteropServices;

namespace Jaldefen.Graphics.D3DUT
{
	/// <summary>
	/// What a device can do: its adapter and its limits.
	/// </summary>
	public struct Caps
	{
		/// <summary>
		/// The interop struct is kept whole; each property below casts one of its uint fields to
		/// int when read.
		/// </summary>
		private Interop.Caps caps;

		internal Caps(Interop.Caps caps)
		{
			this.caps = caps;
		}

		public int AdapterOrdinal { get { return (int)caps.AdapterOrdinal; } }
		public int MaxActiveLights { get { return (int)caps.MaxActiveLights; } }
		public int MaxSimultaneousTextures { get { return (int)caps.MaxSimultaneousTextures; } }
		public int MaxStreams { get { return (int)caps.MaxStreams; } }
		public int NumberSimultaneousRts { get { return (int)caps.NumSimultaneousRTs; } }
	}

	/// <summary>
	/// No StructLayout: AdapterInformation.CurrentDisplayMode fills it field by field from
	/// Interop.DisplayMode, casting each uint to int and the format to Format.
	/// </summary>
	public struct DisplayMode
	{
		public int Width;
		public int Height;
		public int RefreshRate;
		public Format Format;
	}

	/// <summary>
	/// A display mode of an output device, as enumerated by Runtime.EnumOutputModes.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct OutputDisplayModeDesc
	{
		/// <summary>
		/// Runtime_EnumOutputDisplayModeDescs writes an array of these into a pointer buffer, so
		/// the four fields must keep this order and their 4-byte size.
		/// </summary>
		public int Width;
		public int Height;
		public int RefreshRate;
		public Format Format;
	}

	/// <summary>
	/// The 256 entries of each colour channel of a gamma ramp.
	/// </summary>
	public struct GammaRamp
	{
		public ushort[] Red;
		public ushort[] Green;
		public ushort[] Blue;

		internal static GammaRamp FromInterop(Interop.GammaRamp ramp)
		{
			GammaRamp result = new GammaRamp();
			result.Red = ramp.red;
			result.Green = ramp.green;
			result.Blue = ramp.blue;
			return result;
		}
	}

	/// <summary>
	/// D3DSURFACE_DESC.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct SurfaceDescription
	{
		/// <summary>
		/// Eight fields in sequence; reordering them changes the layout the struct is read with.
		/// </summary>
		public Format Format;
		public ResourceType Type;
		public Usage Usage;
		public Pool Pool;
		public MultiSampleType MultiSampleType;
		public int MultiSampleQuality;
		public int Width;
		public int Height;
	}

	public struct IndexBufferDescription
	{
		public Format Format;
		public Pool Pool;
		public int Size;
		public Usage Usage;

		/// <summary>
		/// The format comes from the flag: true gives IndexSixteen, false IndexThirtyTwo. For
		/// example (true, pool, 600, usage) describes 600 bytes of 16-bit indices, that is 300
		/// indices.
		/// </summary>
		public IndexBufferDescription(bool sixteenBitIndices, Pool pool, int size, Usage usage)
		{
			Format = sixteenBitIndices ? Format.IndexSixteen : Format.IndexThirtyTwo;
			Pool = pool;
			Size = size;
			Usage = usage;
		}
	}

	/// <summary>
	/// D3DVERTEXBUFFER_DESC.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct VertexBufferDescription
	{
		/// <summary>
		/// VertexBufferCache.FromDesc passes this by ref to VertexBuffer_GetDesc, which fills it in
		/// this field order.
		/// </summary>
		public Format Format;
		public ResourceType Type;
		public Usage Usage;
		public Pool Pool;
		public int Size;
		public VertexFormats VertexFormat;
	}

	/// <summary>
	/// A 4x4 matrix, row by row (D3DMATRIX).
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct Matrix
	{
		/// <summary>
		/// Sixteen floats in row order, M11 to M14 and then M21 onward, 64 bytes in all.
		/// </summary>
		public float M11, M12, M13, M14, M21, M22, M23, M24, M31, M32, M33, M34, M41, M42, M43, M44;

		public static Matrix Identity
		{
			get
			{
				// new Matrix() zeroes all sixteen fields, so only the diagonal needs setting;
				// Transforms returns this matrix for a transform that was never set.
				Matrix identity = new Matrix();
				identity.M11 = identity.M22 = identity.M33 = identity.M44 = 1;
				return identity;
			}
		}
	}

	/// <summary>
	/// A colour of four floats (D3DCOLORVALUE).
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct ColorValue
	{
		public float Red, Green, Blue, Alpha;
	}

	/// <summary>
	/// D3DMATERIAL9.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct Material
	{
		/// <summary>
		/// ColorValue is four floats, so a Material takes 4 × 16 + 4 = 68 bytes.
		/// </summary>
		public ColorValue Diffuse, Ambient, Specular, Emissive;
		public float Power;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct Vector3
	{
		public float X, Y, Z;

		public Vector3(float x, float y, float z)
		{
			X = x;
			Y = y;
			Z = z;
		}
	}

	/// <summary>
	/// D3DLIGHT9.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct Light
	{
		/// <summary>
		/// LightsCollection passes this by ref to D3DDevice_SetLight; Position and Direction are
		/// Vector3 values laid inline, 12 bytes each.
		/// </summary>
		public LightType Type;
		public ColorValue Diffuse, Specular, Ambient;
		public Vector3 Position, Direction;
		public float Range, Falloff, Attenuation0, Attenuation1, Attenuation2, Theta, Phi;
	}
}
