/*
 * Describes one effect pass; Name marshals as an ANSI string pointer and the other three fields as
 * 32-bit unsigned values.
 */
namespace Jaldefen.Graphics.D3DUT.Interop;

using System.Runtime.InteropServices;

internal struct D3DXPASS_DESC
{
    [MarshalAs(UnmanagedType.LPStr)]
    public string Name;
    public uint Annotations;
    public uint pVertexShaderFunction;
    public uint pPixelShaderFunction;
    /// <summary>
    /// Leaves Name null; the zero assignments match the defaults.
    /// </summary>
    public static D3DXPASS_DESC Create()
    {
        return new D3DXPASS_DESC()
        {
            Annotations = 0,
            pVertexShaderFunction = 0,
            pPixelShaderFunction = 0,
        };
    }
}
