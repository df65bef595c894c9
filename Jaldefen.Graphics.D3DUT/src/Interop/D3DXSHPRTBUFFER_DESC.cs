/*
 * Five unsigned count and dimension fields for a buffer description; Create sets each to zero, the
 * same result as new D3DXSHPRTBUFFER_DESC().
 */
namespace Jaldefen.Graphics.D3DUT.Interop;


internal struct D3DXSHPRTBUFFER_DESC
{
    public uint NumSamples;
    public uint Order;
    public uint NumChannels;
    public uint Width;
    public uint Height;
    public static D3DXSHPRTBUFFER_DESC Create()
    {
        return new D3DXSHPRTBUFFER_DESC()
        {
            NumSamples = 0,
            Order = 0,
            NumChannels = 0,
            Width = 0,
            Height = 0,
        };
    }
}
