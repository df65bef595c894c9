/*
 * Native mesh-container record whose fields are laid out in declaration order, so reordering them
 * changes what native code reads.
 */
namespace Jaldefen.Graphics.D3DUT.Interop;

using System;
using System.Runtime.InteropServices;

internal struct D3DXMESHCONTAINER
{
    /// <summary>
    /// Marshals Name as a pointer to a null-terminated ANSI string.
    /// </summary>
    [MarshalAs(UnmanagedType.LPStr)]
    public string Name;
    public D3DXMESHDATA MeshData;
    public IntPtr pMaterials;
    public IntPtr pEffects;
    public uint NumMaterials;
    public IntPtr pAdjacency;
    public IntPtr pSkinInfo;
    public IntPtr pNextMeshContainer;
    /// <summary>
    /// Returns an all-zero value with Name left null; the two explicit assignments only repeat the
    /// defaults.
    /// </summary>
    public static D3DXMESHCONTAINER Create()
    {
        return new D3DXMESHCONTAINER()
        {
            NumMaterials = 0,
            pAdjacency = IntPtr.Zero,
        };
    }
}
