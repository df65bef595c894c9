/*
 * Width, height, refresh rate and format of a display mode; Create returns every field at zero.
 */
namespace Jaldefen.Graphics.D3DUT.Interop;


internal struct DisplayMode
{
    public uint Width;
    public uint Height;
    public uint RefreshRate;
    public Format Format;
    public static DisplayMode Create()
    {
        return new DisplayMode();
    }
}
