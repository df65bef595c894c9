/*
 * Three 256-entry channel tables of 16-bit values, inlined into the native struct when marshalled,
 * for 3 × 256 × 2 = 1536 bytes.
 */
namespace Jaldefen.Graphics.D3DUT.Interop;

using System.Runtime.InteropServices;

internal struct GammaRamp
{
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256, ArraySubType = UnmanagedType.U2)]
    public ushort[] red;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256, ArraySubType = UnmanagedType.U2)]
    public ushort[] green;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256, ArraySubType = UnmanagedType.U2)]
    public ushort[] blue;
    /// <summary>
    /// Allocates each channel at exactly 256 entries to match SizeConst; a default GammaRamp would
    /// instead hold three null arrays.
    /// </summary>
    public static GammaRamp Create()
    {
        return new GammaRamp()
        {
            red = new ushort[256],
            green = new ushort[256],
            blue = new ushort[256],
        };
    }
}
