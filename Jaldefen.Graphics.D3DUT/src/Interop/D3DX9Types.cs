using System;
using System.Runtime.InteropServices;

namespace Jaldefen.Graphics.D3DUT.Interop {
	// ReSharper disable once InconsistentNaming
	[StructLayout(LayoutKind.Sequential)]
	internal struct D3DXCOLOR {
		/// <summary>
		/// Four floats in r, g, b, a order; the sequential layout depends on this order.
		/// </summary>
		float r; /* the r,g,b,a values are here */
		float g;
		float b;
		float a;

		public static D3DXCOLOR Create() {
			return new D3DXCOLOR ();
		}
	}

	
	/// <summary>
	/// Creator is marshalled as an ANSI string pointer; Create leaves it null.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	// ReSharper disable once InconsistentNaming
	internal struct D3DXEFFECT_DESC {
		/// <summary>
		/// Creator string 
		/// </summary>
		[MarshalAs(UnmanagedType.LPStr)]
		public string Creator;
		/// <summary>
		/// Number of parameters
		/// </summary>
		public uint Parameters;
		/// <summary>
		/// Number of techniques 
		/// </summary>
		public uint Techniques;
		/// <summary>
		/// Number of function 
		/// </summary>
		public uint Functions;

		/// <summary>
		/// Only the counts are set; Creator stays null.
		/// </summary>
		public static D3DXEFFECT_DESC Create() {
			return new D3DXEFFECT_DESC {
				Parameters = 0,
				Techniques = 0,
				Functions = 0
			};
		}
	}

	/// <summary>
	/// The Name and pValue pointers are not owned here; NumBytes gives the size of the data at
	/// pValue.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	// ReSharper disable once InconsistentNaming
	internal struct D3DXEFFECTDEFAULT {
		/// <summary>
		/// Parameter name 
		/// </summary>
		[MarshalAs(UnmanagedType.LPStr)]
		public string pParamName;
		/// <summary>
		/// Default type
		/// </summary>
		public D3DXEFFECTDEFAULTTYPE Type;
		/// <summary>
		/// Size of the default binary data 
		/// </summary>
		public uint NumBytes;
		/// <summary>
		/// Default binary data 
		/// </summary>
		public IntPtr pValue;

		/// <summary>
		/// pValue stays IntPtr.Zero and the name stays null.
		/// </summary>
		public static D3DXEFFECTDEFAULT Create() {
			return new D3DXEFFECTDEFAULT {
				NumBytes = 0
			};
		}
	}

	/// <summary>
	/// pDefaults points to NumDefaults entries of D3DXEFFECTDEFAULT, and the two values must agree.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	// ReSharper disable once InconsistentNaming
	internal struct D3DXEFFECTINSTANCE {
		/// <summary>
		/// Filename passed into the Effect Loader 
		/// </summary>
		[MarshalAs(UnmanagedType.LPStr)]
		public string pEffectFilename;
		/// <summary>
		/// Number of defaults in pDefaults array 
		/// </summary>
		public uint NumDefaults;
		/// <summary>
		/// NumDefaults number of D3DXEFFECTDEFAULTs 
		/// </summary>
		public IntPtr pDefaults;

		public static D3DXEFFECTINSTANCE Create() {
			return new D3DXEFFECTINSTANCE {
				NumDefaults = 0
			};
		}
	}

	/// <summary>
	/// ANSI variant: FaceName is 32 signed bytes.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	// ReSharper disable once InconsistentNaming
	internal struct D3DXFONT_DESCA {
		/// <summary>
		/// The requested height, in logical units, of the font's character cell or character. 
		/// </summary>
		public int Height;
		/// <summary>
		/// The requested width, in logical units, of characters in the font. If Width is zero, the closest matching width is chosen.
		/// </summary>
		public uint Width;
		/// <summary>
		/// The requested weight (thickness) of the font to be returned. If Weight is zero, the closest matching thickness is chosen. [0, 1000.0f]
		/// </summary>
		public uint Weight;
		/// <summary>
		/// The requested number of levels in a MIP-mapped ID3DXFont. If MipLevels is D3DX_DEFAULT, the font's MIP chain maximum number of levels is used. If D3DX_FROM_FILE, the mip level is read from the file. [0, x]
		/// </summary>
		public uint MipLevels;
		/// <summary>
		/// A value that specifies whether the font is italic. 
		/// </summary>
		public int Italic;
		/// <summary>
		/// A byte that specifies the requested character set.
		/// </summary>
		public byte CharSet;
		/// <summary>
		/// A byte that specifies the output precision. The output precision defines how closely the output must match the requested font's height, width, character orientation, escapement, pitch, and font type.
		/// </summary>
		public byte OutputPrecision;
		/// <summary>
		/// A byte that specifies the output quality. The output quality defines how carefully Microsoft® DirectX® Graphics must attempt to match the logical-font attributes to those of an actual physical font.
		/// </summary>
		public byte Quality;
		/// <summary>
		/// A byte that specifies pitch and family.
		/// </summary>
		public byte PitchAndFamily;
		/// <summary>
		/// An array of TCHAR that contains a null-terminated string that specifies the typeface name of the font. The length of this string must not exceed LF_FACESIZE, including the NULL termination character.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
		public sbyte[] FaceName;

		/// <summary>
		/// FaceName is preallocated at its 32-element SizeConst for marshalling.
		/// </summary>
		public static D3DXFONT_DESCA Create() {
			return new D3DXFONT_DESCA {
				Height = 0,
				Width = 0,
				Weight = 0,
				MipLevels = 0,
				Italic = 0,
				CharSet = 0,
				OutputPrecision = 0,
				Quality = 0,
				PitchAndFamily = 0,
				FaceName = new sbyte[32]
			};
		}
	}

	/// <summary>
	/// Wide variant: FaceName is 32 two-byte chars; otherwise the same layout as the ANSI variant.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
	// ReSharper disable once InconsistentNaming
	internal struct D3DXFONT_DESCW	{
		/// <summary>
		/// The requested height, in logical units, of the font's character cell or character. 
		/// </summary>
		public int Height;
		/// <summary>
		/// The requested width, in logical units, of characters in the font. If Width is zero, the closest matching width is chosen.
		/// </summary>
		public uint Width;
		/// <summary>
		/// The requested weight (thickness) of the font to be returned. If Weight is zero, the closest matching thickness is chosen. [0, 1000.0f]
		/// </summary>
		public uint Weight;
		/// <summary>
		/// The requested number of levels in a MIP-mapped ID3DXFont. If MipLevels is D3DX_DEFAULT, the font's MIP chain maximum number of levels is used. If D3DX_FROM_FILE, the mip level is read from the file. [0, x]
		/// </summary>
		public uint MipLevels;
		/// <summary>
		/// A value that specifies whether the font is italic. 
		/// </summary>
		public int Italic;
		/// <summary>
		/// A byte that specifies the requested character set.
		/// </summary>
		public byte CharSet;
		/// <summary>
		/// A byte that specifies the output precision. The output precision defines how closely the output must match the requested font's height, width, character orientation, escapement, pitch, and font type.
		/// </summary>
		public byte OutputPrecision;
		/// <summary>
		/// A byte that specifies the output quality. The output quality defines how carefully Microsoft® DirectX® Graphics must attempt to match the logical-font attributes to those of an actual physical font.
		/// </summary>
		public byte Quality;
		/// <summary>
		/// A byte that specifies pitch and family.
		/// </summary>
		public byte PitchAndFamily;
		/// <summary>
		/// An array of TCHAR that contains a null-terminated string that specifies the typeface name of the font. The length of this string must not exceed LF_FACESIZE, including the NULL termination character.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
		public char[] FaceName;

		/// <summary>
		/// FaceName is preallocated at its 32-element SizeConst for marshalling.
		/// </summary>
		public static D3DXFONT_DESCW Create() {
			return new D3DXFONT_DESCW {
				Height = 0,
				Width = 0,
				Weight = 0,
				MipLevels = 0,
				Italic = 0,
				CharSet = 0,
				OutputPrecision = 0,
				Quality = 0,
				PitchAndFamily = 0,
				FaceName = new char[32]
			};
		}
	}

	[StructLayout(LayoutKind.Sequential)]
	// ReSharper disable once InconsistentNaming
	internal struct D3DXFUNCTION_DESC {
		/// <summary>
		/// Function name 
		/// </summary>
		[MarshalAs(UnmanagedType.LPStr)]
		public string Name;
		/// <summary>
		/// Number of Annotations 
		/// </summary>
		public uint Annotations;

		/// <summary>
		/// Name is initialised to an empty string, unlike the other descriptors that leave strings
		/// null.
		/// </summary>
		public static D3DXFUNCTION_DESC Create() {
			return new D3DXFUNCTION_DESC {
				Name = string.Empty,
				Annotations = 0
			};
		}
	}

	/// <summary>
	/// U and V are the hit coordinates within the face, and Dist is the distance along the ray.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	// ReSharper disable once InconsistentNaming
	internal struct D3DXINTERSECTINFO {

		/// <summary>
		/// Index of face intersected. 
		/// </summary>
		public uint FaceIndex;
		/// <summary>
		/// Barycentric Hit Coordinates 
		/// </summary>
		public float U;
		/// <summary>
		/// Barycentric Hit Coordinates 
		/// </summary>
		public float V;
		/// <summary>
		/// Ray-Intersection Parameter Distance 
		/// </summary>
		public float Dist;

		public static D3DXINTERSECTINFO Create() {
			return new D3DXINTERSECTINFO {
				FaceIndex = 0,
				U = 0,
				V = 0,
				Dist = 0
			};
		}
	}
}
