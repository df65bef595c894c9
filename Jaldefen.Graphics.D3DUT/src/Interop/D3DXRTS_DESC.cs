/*
 * Render-target size and format description; Create zeroes Width, Height and DepthStencil, and
 * both Format fields stay at zero.
 */
namespace Jaldefen.Graphics.D3DUT.Interop;


internal struct D3DXRTS_DESC
{
    public uint Width;
    public uint Height;
    public Format Format;
    public int DepthStencil;
    public Format DepthStencilFormat;
    public static D3DXRTS_DESC Create()
    {
        return new D3DXRTS_DESC()
        {
            Width = 0,
            Height = 0,
            DepthStencil = 0,
        };
    }
}
