/*
 * Pairs a raw memory pointer with a uint size; Create leaves lpMemory zero and sets dSize to zero.
 */
namespace Jaldefen.Graphics.D3DUT.Interop;

using System;

internal struct DXFILELOADMEMORY
{
    public IntPtr lpMemory;
    public uint dSize;
    public static DXFILELOADMEMORY Create()
    {
        return new DXFILELOADMEMORY()
        {
            dSize = 0,
        };
    }
}
