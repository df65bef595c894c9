/*
 * Names the numbers that the library hands to Direct3D 9 and to its output window: formats, pools,
 * usages, primitive and vertex layouts, state types, transforms, comparison and blend modes,
 * result codes, and mouse, capture and key codes. Values keep their native numbering, so a member
 * casts straight to the int, uint or enum parameter of an InteropD3D call. The enums marked
 * [Flags] combine with |, and the others each hold one value.
 */
using System;

namespace Jaldefen.Graphics.D3DUT
{
	// Direct3D 9's values wherever a value goes to the native library.

	/// <summary>
	/// D3DFORMAT: colour and index formats.
	/// </summary>
	public enum Format { Unknown = 0, A8R8G8B8 = 21, X8R8G8B8 = 22, R5G6B5 = 23, IndexSixteen = 101, IndexThirtyTwo = 102 }

	/// <summary>
	/// Depth and stencil formats are D3DFORMAT numbers kept in their own enum; a value still casts
	/// to Format where a native call takes a Format, e.g. D24S8 as 75.
	/// </summary>
	public enum DepthFormat { Unknown = 0, D32 = 71, D15S1 = 73, D24S8 = 75, D24X8 = 77, D24X4S4 = 79, D16 = 80 }

	public enum ResourceType { Surface = 1, Volume = 2, Textures = 3, VolumeTexture = 4, CubeTexture = 5, VertexBuffer = 6, IndexBuffer = 7 }

	public enum TextureFilter { None = 0, Point = 1, Linear = 2, Anisotropic = 3, PyramidalQuad = 6, GaussianQuad = 7 }

	public enum Pool { Default = 0, Managed = 1, SystemMemory = 2, Scratch = 3 }

	public enum DeviceType { Hardware = 1, Reference = 2, Software = 3 }

	public enum BackBufferType { Mono = 0, Left = 1, Right = 2 }

	/// <summary>
	/// Bits combine: Usage.RenderTarget | Usage.Dynamic is 0x201, which native calls receive as a
	/// uint.
	/// </summary>
	[Flags]
	public enum Usage { None = 0, RenderTarget = 0x1, DepthStencil = 0x2, WriteOnly = 0x8, Dynamic = 0x200 }

	public enum MultiSampleType { None = 0, NonMaskable = 1, TwoSamples = 2, FourSamples = 4, EightSamples = 8, SixteenSamples = 16 }

	public enum PrimitiveType { PointList = 1, LineList = 2, LineStrip = 3, TriangleList = 4, TriangleStrip = 5, TriangleFan = 6 }

	/// <summary>
	/// D3DFVF: what a vertex holds.
	/// </summary>
	[Flags]
	public enum VertexFormats
	{
		/// <summary>
		/// Bits 1–3 together with 0x4000 hold a single position kind (Position, Transformed,
		/// PositionBlend1–5 or PositionW), so these are never or-ed with each other;
		/// Common.FVFStride reads them through mask 0x400E. Example: Transformed | Diffuse is 0x44,
		/// which gives 16 bytes of position plus 4 of colour, 20 in all.
		/// </summary>
		None = 0, Position = 0x2, Transformed = 0x4, PositionBlend1 = 0x6, PositionBlend2 = 0x8, PositionBlend3 = 0xA,
		PositionBlend4 = 0xC, PositionBlend5 = 0xE, PositionW = 0x4002, Normal = 0x10, PointSize = 0x20, Diffuse = 0x40,
		/// <summary>
		/// Texture1 to Texture8 form a count in bits 8–11, not separate bits: Texture1 | Texture2
		/// equals Texture3, so a format carries exactly one of them.
		/// </summary>
		Specular = 0x80, Texture1 = 0x100, Texture2 = 0x200, Texture3 = 0x300, Texture4 = 0x400,
		Texture5 = 0x500, Texture6 = 0x600, Texture7 = 0x700, Texture8 = 0x800
	}

	/// <summary>
	/// Only some render states are named here, and the gaps between the numbers come from keeping
	/// Direct3D's numbering.
	/// </summary>
	public enum RenderStates
	{
		ZEnable = 7, FillMode = 8, ShadeMode = 9, ZBufferWriteEnable = 14, AlphaTestEnable = 15, SourceBlend = 19,
		DestinationBlend = 20, CullMode = 22, ZBufferFunction = 23, AlphaBlendEnable = 27, FogEnable = 28, FogColor = 34,
		FogStart = 36, FogEnd = 37, StencilEnable = 52, Lighting = 137, Ambient = 139, PointSize = 154,
		ScissorTestEnable = 174
	}

	public enum SamplerStageStates
	{
		AddressU = 1, AddressV = 2, AddressW = 3, BorderColor = 4, MagFilter = 5, MinFilter = 6, MipFilter = 7,
		MipMapLevelOfDetailBias = 8, MaxMipLevel = 9, MaxAnisotropy = 10, SrgbTexture = 11, ElementIndex = 12, DMapOffset = 13
	}

	public enum TextureStageStates
	{
		ColorOperation = 1, ColorArgument1 = 2, ColorArgument2 = 3, AlphaOperation = 4, AlphaArgument1 = 5,
		AlphaArgument2 = 6, BumpEnvironmentMaterial00 = 7, BumpEnvironmentMaterial01 = 8, BumpEnvironmentMaterial10 = 9,
		BumpEnvironmentMaterial11 = 10, TextureCoordinateIndex = 11, BumpEnvironmentLuminanceScale = 22,
		BumpEnvironmentLuminanceOffset = 23, TextureTransform = 24, ColorArgument0 = 26, AlphaArgument0 = 27,
		ResultArgument = 28, Constant = 32
	}

	public enum TransformType
	{
		/// <summary>
		/// World is 256, above the texture transforms 16–23, and World1 to World3 follow it for the
		/// extra vertex-blending matrices.
		/// </summary>
		View = 2, Projection = 3, Texture0 = 16, Texture1 = 17, Texture2 = 18, Texture3 = 19, Texture4 = 20,
		Texture5 = 21, Texture6 = 22, Texture7 = 23, World = 256, World1 = 257, World2 = 258, World3 = 259
	}

	[Flags]
	public enum ClearFlags { Target = 1, ZBuffer = 2, Stencil = 4 }

	/// <summary>
	/// Compare, StencilOperation, Blend, BlendOperation, Cull, FillMode, ShadeMode, DeviceType,
	/// PrimitiveType and LightType all start at 1, so the default value 0 of these types is no
	/// member.
	/// </summary>
	public enum Compare { Never = 1, Less = 2, Equal = 3, LessEqual = 4, Greater = 5, NotEqual = 6, GreaterEqual = 7, Always = 8 }

	public enum StencilOperation { Keep = 1, Zero = 2, Replace = 3, IncrementSaturation = 4, DecrementSaturation = 5, Invert = 6, Increment = 7, Decrement = 8 }

	public enum Blend
	{
		Zero = 1, One = 2, SourceColor = 3, InvSourceColor = 4, SourceAlpha = 5, InvSourceAlpha = 6, DestinationAlpha = 7,
		InvDestinationAlpha = 8, DestinationColor = 9, InvDestinationColor = 10
	}

	public enum BlendOperation { Add = 1, Subtract = 2, RevSubtract = 3, Min = 4, Max = 5 }

	public enum Cull { None = 1, Clockwise = 2, CounterClockwise = 3 }

	public enum FillMode { Point = 1, WireFrame = 2, Solid = 3 }

	public enum ShadeMode { Flat = 1, Gouraud = 2, Phong = 3 }

	public enum FogMode { None = 0, Exp = 1, Exp2 = 2, Linear = 3 }

	public enum ColorSource { Material = 0, Color1 = 1, Color2 = 2 }

	[Flags]
	public enum ColorWriteEnable { Red = 1, Green = 2, Blue = 4, Alpha = 8 }

	public enum DegreeType { Linear = 1, Quadratic = 2, Cubic = 3, Quintic = 5 }

	public enum PatchEdge { Discrete = 0, Continuous = 1 }

	public enum VertexBlend { Disable = 0, OneWeights = 1, TwoWeights = 2, ThreeWeights = 3, Tweening = 255, ZeroWeights = 256 }

	[Flags]
	public enum WrapCoordinates { None = 0, Zero = 1, One = 2, Two = 4, Three = 8 }

	public enum LightType { Point = 1, Spot = 2, Directional = 3 }

	/// <summary>
	/// HRESULT codes of Direct3D.
	/// </summary>
	public enum ResultCode
	{
		/// <summary>
		/// Every code except Success is negative as an int, so Common.Success returns false for
		/// each of them. Common.TranslateResultCode turns a member into its name, e.g. DeviceLost,
		/// and turns any other code into 0x followed by eight hex digits.
		/// </summary>
		Success = 0,
		InvalidCall = unchecked((int)0x8876086C),
		OutOfVideoMemory = unchecked((int)0x8876017C),
		OutOfMemory = unchecked((int)0x8007000E),
		NotAvailable = unchecked((int)0x8876086A),
		DeviceLost = unchecked((int)0x88760868),
		DeviceNotReset = unchecked((int)0x88760869),
		DriverInternalError = unchecked((int)0x88760827)
	}

	// The output window's own values (the native library's).

	public enum OutputDisplayMode { Windowed = 0, Fullscreen = 1, MultiheadFullscreen = 2 }

	public enum MouseCursorType { Arrow = 0, Wait = 1, Cross = 2, Hand = 3 }

	public enum MouseButton { None = 0, Left = 1, Right = 2, Middle = 3 }

	/// <summary>
	/// How the mouse is captured: not, while it is inside the window, or wholly.
	/// </summary>
	public enum CaptureMode { None = 0, Normal = 1, Exclusive = 2 }

	/// <summary>
	/// Which fields of the requested mode an enumerated mode must match.
	/// </summary>
	[Flags]
	public enum DisplayModeSearchFlags { None = 0, Size = 1, Format = 2, RefreshRate = 4 }

	/// <summary>
	/// Keys, by their virtual-key codes.
	/// </summary>
	public enum Key
	{
		None = 0, Back = 8, Tab = 9, Enter = 13, Shift = 16, Control = 17, Alt = 18, Escape = 27, Space = 32,
		Left = 37, Up = 38, Right = 39, Down = 40, Delete = 46,
		/// <summary>
		/// Digit and letter keys equal their characters' codes: (int)Key.D0 is '0' (48), and
		/// (int)Key.A is 'A' (65).
		/// </summary>
		D0 = 48, D1 = 49, D2 = 50, D3 = 51, D4 = 52, D5 = 53, D6 = 54, D7 = 55, D8 = 56, D9 = 57,
		A = 65, B = 66, C = 67, D = 68, E = 69, F = 70, G = 71, H = 72, I = 73, J = 74, K = 75, L = 76, M = 77,
		N = 78, O = 79, P = 80, Q = 81, R = 82, S = 83, T = 84, U = 85, V = 86, W = 87, X = 88, Y = 89, Z = 90,
		F1 = 112, F2 = 113, F3 = 114, F4 = 115, F5 = 116, F6 = 117, F7 = 118, F8 = 119, F9 = 120, F10 = 121, F11 = 122, F12 = 123
	}
}
