/*
 * Describes a technique by name plus pass and annotation counts.
 */
namespace Jaldefen.Graphics.D3DUT.Interop;

using System.Runtime.InteropServices;

internal struct D3DXTECHNIQUE_DESC
{
    /// <summary>
    /// Marshals Name as an ANSI string pointer.
    /// </summary>
    [MarshalAs(UnmanagedType.LPStr)]
    public string Name;
    public uint Passes;
    public uint Annotations;
    /// <summary>
    /// Starts Name as an empty string rather than null, and zeroes both counts.
    /// </summary>
    public static D3DXTECHNIQUE_DESC Create()
    {
        return new D3DXTECHNIQUE_DESC()
        {
            Name = "",
            Passes = 0,
            Annotations = 0,
        };
    }
}
