/*
 * Declares the types shared with the native library: the callback through which the native event
 * loop reports window events, enums whose numbers cross the boundary as plain ints, and structs
 * that are copied to and from native memory. CallbackHandler carries an event code plus three ints
 * whose meaning depends on that code. The structs marked LayoutKind.Sequential keep their fields
 * in declared order, so field order and types are their memory layout and must not change. Caps
 * and GUID offer Create factories; GUID needs one because its Data4 array must be allocated before
 * use.
 */
using System;
using System.Runtime.InteropServices;

namespace Jaldefen.Graphics.D3DUT.Interop
{
	/// <summary>
	/// The native event loop calls this for each event of the output window, on the thread in Runtime_Run.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate int CallbackHandler(IntPtr sender, CallbackCode code, int param1, int param2, int param3);

	internal delegate void HandleFunctionDelegate(IntPtr handle);

	/// <summary>
	/// The events of the output window. Mouse events carry x, y and the button (the wheel: its
	/// delta), key events the key, Resized the width and height, MenuItemSelected the item id.
	/// </summary>
	internal enum CallbackCode
	{
		/// <summary>
		/// Values start at 1, so a code of 0 from the native side names no member, yet the cast
		/// from int still succeeds and yields an unnamed value that matches no case.
		/// </summary>
		Resized = 1, Paint = 2, Idle = 3, MouseDown = 4, MouseUp = 5, MouseMove = 6, MouseWheel = 7,
		KeyDown = 8, KeyUp = 9, MenuItemSelected = 10
	}

	/// <summary>
	/// Passed to Runtime_CaptureInput together with a CaptureMode; Mouse, 0, is the only device
	/// named here and is also default(CaptureInputDevice).
	/// </summary>
	internal enum CaptureInputDevice
	{
		Mouse = 0
	}

	/// <summary>
	/// The numbers have gaps (9 is followed by 14, 60 by 128), so they cannot serve as a dense
	/// zero-based index; any table keyed by them must reach 209, the largest member.
	/// </summary>
	internal enum RenderStateType
	{
		D3DRS_ZENABLE = 7, D3DRS_FILLMODE = 8, D3DRS_SHADEMODE = 9, D3DRS_ZWRITEENABLE = 14, D3DRS_ALPHATESTENABLE = 15,
		D3DRS_LASTPIXEL = 16, D3DRS_SRCBLEND = 19, D3DRS_DESTBLEND = 20, D3DRS_CULLMODE = 22, D3DRS_ZFUNC = 23,
		D3DRS_ALPHAREF = 24, D3DRS_ALPHAFUNC = 25, D3DRS_DITHERENABLE = 26, D3DRS_ALPHABLENDENABLE = 27, D3DRS_FOGENABLE = 28,
		D3DRS_SPECULARENABLE = 29, D3DRS_FOGCOLOR = 34, D3DRS_FOGTABLEMODE = 35, D3DRS_FOGSTART = 36, D3DRS_FOGEND = 37,
		D3DRS_FOGDENSITY = 38, D3DRS_RANGEFOGENABLE = 48, D3DRS_STENCILENABLE = 52, D3DRS_STENCILFAIL = 53,
		D3DRS_STENCILZFAIL = 54, D3DRS_STENCILPASS = 55, D3DRS_STENCILFUNC = 56, D3DRS_STENCILREF = 57,
		D3DRS_STENCILMASK = 58, D3DRS_STENCILWRITEMASK = 59, D3DRS_TEXTUREFACTOR = 60,
		D3DRS_WRAP0 = 128, D3DRS_WRAP1 = 129, D3DRS_WRAP2 = 130, D3DRS_WRAP3 = 131, D3DRS_WRAP4 = 132, D3DRS_WRAP5 = 133,
		D3DRS_WRAP6 = 134, D3DRS_WRAP7 = 135, D3DRS_CLIPPING = 136, D3DRS_LIGHTING = 137, D3DRS_AMBIENT = 139,
		D3DRS_FOGVERTEXMODE = 140, D3DRS_COLORVERTEX = 141, D3DRS_LOCALVIEWER = 142, D3DRS_NORMALIZENORMALS = 143,
		D3DRS_DIFFUSEMATERIALSOURCE = 145, D3DRS_SPECULARMATERIALSOURCE = 146, D3DRS_AMBIENTMATERIALSOURCE = 147,
		D3DRS_EMISSIVEMATERIALSOURCE = 148, D3DRS_VERTEXBLEND = 151, D3DRS_CLIPPLANEENABLE = 152, D3DRS_POINTSIZE = 154,
		D3DRS_POINTSIZE_MIN = 155, D3DRS_POINTSPRITEENABLE = 156, D3DRS_POINTSCALEENABLE = 157, D3DRS_POINTSCALE_A = 158,
		D3DRS_POINTSCALE_B = 159, D3DRS_POINTSCALE_C = 160, D3DRS_MULTISAMPLEANTIALIAS = 161, D3DRS_MULTISAMPLEMASK = 162,
		D3DRS_PATCHEDGESTYLE = 163, D3DRS_DEBUGMONITORTOKEN = 165, D3DRS_POINTSIZE_MAX = 166,
		D3DRS_INDEXEDVERTEXBLENDENABLE = 167, D3DRS_COLORWRITEENABLE = 168, D3DRS_TWEENFACTOR = 170, D3DRS_BLENDOP = 171,
		D3DRS_POSITIONDEGREE = 172, D3DRS_NORMALDEGREE = 173, D3DRS_SCISSORTESTENABLE = 174, D3DRS_SLOPESCALEDEPTHBIAS = 175,
		D3DRS_ANTIALIASEDLINEENABLE = 176, D3DRS_MINTESSELLATIONLEVEL = 178, D3DRS_MAXTESSELLATIONLEVEL = 179,
		D3DRS_ADAPTIVETESS_X = 180, D3DRS_ADAPTIVETESS_Y = 181, D3DRS_ADAPTIVETESS_Z = 182, D3DRS_ADAPTIVETESS_W = 183,
		D3DRS_ENABLEADAPTIVETESSELLATION = 184, D3DRS_TWOSIDEDSTENCILMODE = 185, D3DRS_CCW_STENCILFAIL = 186,
		D3DRS_CCW_STENCILZFAIL = 187, D3DRS_CCW_STENCILPASS = 188, D3DRS_CCW_STENCILFUNC = 189, D3DRS_COLORWRITEENABLE1 = 190,
		D3DRS_COLORWRITEENABLE2 = 191, D3DRS_COLORWRITEENABLE3 = 192, D3DRS_BLENDFACTOR = 193, D3DRS_SRGBWRITEENABLE = 194,
		D3DRS_DEPTHBIAS = 195, D3DRS_WRAP8 = 198, D3DRS_WRAP9 = 199, D3DRS_WRAP10 = 200, D3DRS_WRAP11 = 201, D3DRS_WRAP12 = 202,
		D3DRS_WRAP13 = 203, D3DRS_WRAP14 = 204, D3DRS_WRAP15 = 205, D3DRS_SEPARATEALPHABLENDENABLE = 206,
		D3DRS_SRCBLENDALPHA = 207, D3DRS_DESTBLENDALPHA = 208, D3DRS_BLENDOPALPHA = 209
	}

	/// <summary>
	/// D3DFORMAT values: the colour, depth and index formats the library passes.
	/// </summary>
	internal enum Format
	{
		/// <summary>
		/// Unknown is 0, which is also default(Format), so an unset field reads as Unknown; Index16
		/// and Index32 describe index buffers, not colours.
		/// </summary>
		Unknown = 0, A8R8G8B8 = 21, X8R8G8B8 = 22, R5G6B5 = 23,
		D32 = 71, D15S1 = 73, D24S8 = 75, D24X8 = 77, D24X4S4 = 79, D16 = 80, Index16 = 101, Index32 = 102
	}

	/// <summary>
	/// Each member has the same number as the depth member of Format with that name, so a value
	/// casts between the two enums unchanged; D24S8, for example, is 75 in both.
	/// </summary>
	internal enum DepthFormat
	{
		Unknown = 0, D32 = 71, D15S1 = 73, D24S8 = 75, D24X8 = 77, D24X4S4 = 79, D16 = 80
	}

	/// <summary>
	/// There is no member for 0, so default(DevType) is an unnamed value.
	/// </summary>
	internal enum DevType
	{
		HAL = 1, REF = 2, SW = 3, NULLREF = 4
	}

	internal enum ResourceType
	{
		/// <summary>
		/// Surface through IndexBuffer run 1 to 7 without gaps, and 0 names no member.
		/// </summary>
		Surface = 1, Volume = 2, Texture = 3, VolumeTexture = 4, CubeTexture = 5, VertexBuffer = 6, IndexBuffer = 7
	}

	internal enum BackBufferType
	{
		/// <summary>
		/// Mono is 0, so default(BackBufferType) is Mono.
		/// </summary>
		Mono = 0, Left = 1, Right = 2
	}

	/// <summary>
	/// The device capabilities the native library reports: the adapter asked for and its limits.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct Caps
	{
		/// <summary>
		/// Every field is a uint in the order the native side lays them out; the public Caps
		/// wrapper casts each one to int when read.
		/// </summary>
		public uint AdapterOrdinal;
		public uint MaxActiveLights, MaxSimultaneousTextures, MaxStreams, NumSimultaneousRTs;

		/// <summary>
		/// Every field is a uint, so this returns the same all-zero value as default(Caps).
		/// </summary>
		public static Caps Create()
		{
			return new Caps();
		}
	}

	[StructLayout(LayoutKind.Sequential)]
	internal struct POINT
	{
		public int x, y;
	}

	[StructLayout(LayoutKind.Sequential)]
	internal struct GUID
	{
		/// <summary>
		/// Marshalled size is 4 + 2 + 2 + 8 = 16 bytes; Data4 is a managed array that ByValArray
		/// places inline as 8 bytes.
		/// </summary>
		public uint Data1;
		public ushort Data2, Data3;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
		public byte[] Data4;

		/// <summary>
		/// new GUID() leaves Data4 null; Create allocates its 8 bytes, all zero, so code can index
		/// or fill it before the struct is passed on.
		/// </summary>
		public static GUID Create()
		{
			return new GUID { Data4 = new byte[8] };
		}
	}

	/// <summary>
	/// D3DRESOURCESTATS.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct ResourceStats
	{
		/// <summary>
		/// bThrashing is an int used as a flag, nonzero meaning true, rather than a bool.
		/// </summary>
		public int bThrashing;
		public uint ApproxBytesDownloaded, NumEvicts, NumVidCreates, LastPri, NumUsed, NumUsedInVidMem, WorkingSet,
			WorkingSetBytes, TotalManaged, TotalBytes;
	}

	/// <summary>
	/// No StructLayout attribute, but a C# struct is sequential by default, so x then y stay in
	/// that order.
	/// </summary>
	internal struct D3DXVECTOR2
	{
		public float x, y;
	}

	internal struct D3DXVECTOR3
	{
		public float x, y, z;
	}

	/// <summary>
	/// D3DXEFFECTDEFAULTTYPE, D3DXMESHDATATYPE and D3DXPATCHMESHTYPE start at 1, so their default
	/// value 0 names no member; the other enums here start at 0.
	/// </summary>
	internal enum D3DXEFFECTDEFAULTTYPE { D3DXEDT_STRING = 1, D3DXEDT_FLOATS = 2, D3DXEDT_DWORD = 3 }
	internal enum D3DXEVENT_TYPE { D3DXEVENT_TRACKSPEED = 0, D3DXEVENT_TRACKWEIGHT = 1, D3DXEVENT_TRACKPOSITION = 2, D3DXEVENT_TRACKENABLE = 3, D3DXEVENT_PRIORITYBLEND = 4 }
	internal enum D3DXTRANSITION_TYPE { D3DXTRANSITION_LINEAR = 0, D3DXTRANSITION_EASEINEASEOUT = 1 }
	internal enum D3DXMESHDATATYPE { D3DXMESHTYPE_MESH = 1, D3DXMESHTYPE_PMESH = 2, D3DXMESHTYPE_PATCHMESH = 3 }
	internal enum D3DXPATCHMESHTYPE { D3DXPATCHMESH_RECT = 1, D3DXPATCHMESH_TRI = 2, D3DXPATCHMESH_NPATCH = 3 }
	internal enum D3DXPRIORITY_TYPE { D3DXPRIORITY_LOW = 0, D3DXPRIORITY_HIGH = 1 }
	internal enum BasisType { D3DBASIS_BEZIER = 0, D3DBASIS_BSPLINE = 1, D3DBASIS_CATMULL_ROM = 2 }
}
