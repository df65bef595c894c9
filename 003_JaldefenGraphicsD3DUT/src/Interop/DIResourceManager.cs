namespace Jaldefen.Graphics.D3DUT.Interop;

using System.Runtime.InteropServices;

/// <summary>
/// The stats array must hold exactly 7 entries to match SizeConst, so Create allocates it.
/// </summary>
internal struct DIResourceManager
{
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7)]
    public ResourceStats[] stats;
    public static DIResourceManager Create()
    {
        return new DIResourceManager()
        {
            stats = new ResourceStats[7],
        };
    }
}
