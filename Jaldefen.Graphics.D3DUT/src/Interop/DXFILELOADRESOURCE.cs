/*
 * Module handle plus name and type strings, both marshalled as pointers to null-terminated ANSI
 * text; Create sets the strings empty and leaves hModule zero.
 */
namespace Jaldefen.Graphics.D3DUT.Interop;

using System;
using System.Runtime.InteropServices;

internal struct DXFILELOADRESOURCE
{
    public IntPtr hModule;
    [MarshalAs(UnmanagedType.LPStr)]
    public string lpName;
    [MarshalAs(UnmanagedType.LPStr)]
    public string lpType;
    public static DXFILELOADRESOURCE Create()
    {
        return new DXFILELOADRESOURCE()
        {
            lpName = "",
            lpType = "",
        };
    }
}
