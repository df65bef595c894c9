/*
 * Render-target description; Create zeroes Size, MipLevels and DepthStencil, and both Format
 * fields stay at their enum's zero value.
 */
namespace Jaldefen.Graphics.D3DUT.Interop;


internal struct D3DXRTE_DESC
{
    public uint Size;
    public uint MipLevels;
    public Format Format;
    public int DepthStencil;
    public Format DepthStencilFormat;
    public static D3DXRTE_DESC Create()
    {
        return new D3DXRTE_DESC()
        {
            Size = 0,
            MipLevels = 0,
            DepthStencil = 0,
        };
    }
}
