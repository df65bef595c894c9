using System;
using System.Runtime.InteropServices;

namespace Jaldefen.Graphics.D3DUT.Interop {
	// ReSharper disable once InconsistentNaming
	[StructLayout(LayoutKind.Sequential)]
	internal struct D3DXATTRIBUTERANGE {

		/// <summary>
		/// Attribute group identifier.
		/// </summary>
		public uint AttribId;
		/// <summary>
		/// Face offset relative to the start of the index buffer.
		/// </summary>
		public uint FaceStart;
		/// <summary>
		/// Number of faces.
		/// </summary>
		public uint FaceCount;
		/// <summary>
		/// Vertex offset relative to the start of the vertex buffer.
		/// </summary>
		public uint VertexStart;
		/// <summary>
		/// Number of vertices.
		/// </summary>
		public uint VertexCount;

		/// <summary>
		/// Returns an empty range: zero faces and zero vertices.
		/// </summary>
		public static D3DXATTRIBUTERANGE Create() {
			return new D3DXATTRIBUTERANGE {
				AttribId = 0,
				FaceStart = 0,
				FaceCount = 0,
				VertexStart = 0,
				VertexCount = 0
			};
		}
	}

	// ReSharper disable once InconsistentNaming
	[StructLayout(LayoutKind.Sequential)]
	internal struct D3DXATTRIBUTEWEIGHTS {
		/// <summary>
		/// Weight for position wrap. [0, 1.0f]
		/// </summary>
		public float Position;
		/// <summary>
		/// Weight for boundary wrap. [0, 1.0f]
		/// </summary>
		public float Boundary;
		/// <summary>
		/// Weight for normal wrap. [0, 1.0f]
		/// </summary>
		public float Normal;
		/// <summary>
		/// Weight for diffuse color wrap. [0, 1.0f]
		/// </summary>
		public float Diffuse;
		/// <summary>
		/// Weight for specular color wrap. [0, 1.0f]
		/// </summary>
		public float Specular;
		/// <summary>
		/// Weight for texture coordinate wrap. [0, 1.0f]
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
		public float[] Texcoord;
		/// <summary>
		/// Weight for tangent wrap. [0, 1.0f]
		/// </summary>
		public float Tangent;
		/// <summary>
		/// Weight for binormal wrap. [0, 1.0f]
		/// </summary>
		public float Binormal;

		/// <summary>
		/// Texcoord must be allocated with 8 elements for the ByValArray marshalling, or
		/// marshalling fails.
		/// </summary>
		public static D3DXATTRIBUTEWEIGHTS Create() {
			return new D3DXATTRIBUTEWEIGHTS {
				Position = 0,
				Boundary = 0,
				Normal = 0,
				Diffuse = 0,
				Specular = 0,
				Texcoord = new float[8],
				Tangent = 0,
				Binormal = 0
			};
		}
	}

    // ReSharper disable once InconsistentNaming
    [StructLayout(LayoutKind.Sequential)]
    internal struct D3DXBONECOMBINATION {
        /// <summary>
        /// Attribute group identifier.
        /// </summary>
        public uint AttribId;
        /// <summary>
        /// Face offset relative to the start of the index buffer.
        /// </summary>
        public uint FaceStart;
        /// <summary>
        /// Number of faces.
        /// </summary>
        public uint FaceCount;
        /// <summary>
        /// Vertex offset relative to the start of the vertex buffer.
        /// </summary>
        public uint VertexStart;
        /// <summary>
        /// Number of vertices.
        /// </summary>
        public uint VertexCount;

		/// <summary>
		/// Follows the five range fields, so it sits at the end of the sequential layout.
		/// </summary>
		public IntPtr BoneId;

		/// <summary>
		/// All fields zeroed, the same as the default struct value.
		/// </summary>
		public static D3DXBONECOMBINATION Create() {
			return new D3DXBONECOMBINATION {
				AttribId = 0,
				FaceStart = 0,
				FaceCount = 0,
				VertexStart = 0,
				VertexCount = 0,
				BoneId = IntPtr.Zero
			};
		}
	}
}
