using System;
using System.Runtime.InteropServices;


namespace Jaldefen.Graphics.D3DUT.Interop {
	/// <summary>
	/// A material paired with an ANSI texture file name pointer.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	// ReSharper disable once InconsistentNaming
	internal struct D3DXMATERIAL {
		/// <summary>
		/// Material data. MatD3D, the Direct3D attributes of the material. 
		/// </summary>
		public Material MatD3D;
		/// <summary>
		/// Name of the texture filename. 
		/// </summary>
		[MarshalAs(UnmanagedType.LPStr)]
		public string pTextureFilename;

		/// <summary>
		/// Returns default values; pTextureFilename is null.
		/// </summary>
		public static D3DXMATERIAL Create() {
			return new D3DXMATERIAL ();
		}
	}

	/// <summary>
	/// Name is marshalled as an ANSI string pointer.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	// ReSharper disable once InconsistentNaming
	internal struct D3DXFRAGMENT_DESC {
		/// <summary>
		/// Fragment Name 
		/// </summary>
		[MarshalAs(UnmanagedType.LPStr)]
		public string Name;
		/// <summary>
		/// Shader target (e.g. vs_1_1, ps_1_1, tx_1_0) 
		/// </summary>
		public uint Target;

		/// <summary>
		/// Name stays null.
		/// </summary>
		public static D3DXFRAGMENT_DESC Create() {
			return new D3DXFRAGMENT_DESC {
				Target = 0
			};
		}
	}

	/// <summary>
	/// The child, sibling and mesh container links are raw native pointers and are not followed
	/// here.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	// ReSharper disable once InconsistentNaming
	internal struct D3DXFRAME {

		/// <summary>
		/// Frame name. 
		/// </summary>
		[MarshalAs(UnmanagedType.LPStr)]
		public string Name;
		/// <summary>
		/// Local transformation matrix. 
		/// </summary>
		public Matrix TransformationMatrix;
		/// <summary>
		/// To connect to pMeshContainer list. 
		/// </summary>
		public IntPtr pMeshContainer;
		/// <summary>
		/// Sibling frame. 
		/// </summary>
		public IntPtr pFrameSibling;
		/// <summary>
		/// Child frame. 
		/// </summary>
		public IntPtr pFrameFirstChild;

		/// <summary>
		/// Name is initialised to an empty string; the pointers stay IntPtr.Zero.
		/// </summary>
		public static D3DXFRAME Create() {
			return new D3DXFRAME {
				Name = ""
			};
		}
	}

	/// <summary>
	/// Creator is marshalled as an ANSI string pointer.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	// ReSharper disable once InconsistentNaming
	internal struct D3DXCONSTANTTABLE_DESC {

		/// <summary>
		/// HLSL compiler version info string 
		/// </summary>
		[MarshalAs(UnmanagedType.LPStr)]
		public string Creator;
		/// <summary>
		/// Shader version 
		/// </summary>
		public uint Version;
		/// <summary>
		/// Number of constants 
		/// </summary>
		public uint Constants;

		/// <summary>
		/// Creator stays null.
		/// </summary>
		public static D3DXCONSTANTTABLE_DESC Create() {
			return new D3DXCONSTANTTABLE_DESC {
				Version = 0,
				Constants = 0
			};
		}
	}

	/// <summary>
	/// dSize gives the byte count at lpMemory, so the two must describe the same block.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct D3DXF_FILELOADMEMORY {
		/// <summary>
		/// Pointer to data for the file to load 
		/// </summary>
		public IntPtr lpMemory;
		/// <summary>
		/// Size of data pointed to by lpMemory 
		/// </summary>
		public uint dSize;

		/// <summary>
		/// lpMemory stays IntPtr.Zero.
		/// </summary>
		public static D3DXF_FILELOADMEMORY Create() {
			return new D3DXF_FILELOADMEMORY {
				dSize = 0
			};
		}
	}

	/// <summary>
	/// Both names are marshalled as ANSI string pointers.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct D3DXF_FILELOADRESOURCE	{
		/// <summary>
		///  HMODULE of the module to load the resource from 
		/// </summary>
		public IntPtr hModule;
		/// <summary>
		/// Resource name to load the resource from
		/// </summary>
		[MarshalAs(UnmanagedType.LPStr)]
		public string lpName;
		/// <summary>
		/// Resource type to load the resource from
		/// </summary>
		[MarshalAs(UnmanagedType.LPStr)]
		public string lpType;

		/// <summary>
		/// Returns default values; hModule is IntPtr.Zero and both names are null.
		/// </summary>
		public static D3DXF_FILELOADRESOURCE Create() {
			return new D3DXF_FILELOADRESOURCE ();
		}
	}
}
