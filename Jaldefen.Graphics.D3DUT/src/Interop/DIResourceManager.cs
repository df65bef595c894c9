namespace Jaldefen.Graphics.D3DUT.Interop;

using System.Runtime.InteropServices;

/// <summary>
/// The stats array must hold exactly 8 entries, one for each resource type, to match SizeConst, so
/// Create allocates it.
/// </summary>
internal struct DIResourceManager
{
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
    public ResourceStats[] stats;
    public static DIResourceManager Create()
    {
        return new DIResourceManager()
        {
            stats = new ResourceStats[8],
        };
    }
}
