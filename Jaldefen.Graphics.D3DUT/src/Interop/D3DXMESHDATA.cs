/*
 * Pairs a mesh-data type tag with a raw pointer; Create returns both at zero.
 */
namespace Jaldefen.Graphics.D3DUT.Interop;

using System;

internal struct D3DXMESHDATA
{
    public D3DXMESHDATATYPE Type;
    public IntPtr pMesh;
    public static D3DXMESHDATA Create()
    {
        return new D3DXMESHDATA();
    }
}
