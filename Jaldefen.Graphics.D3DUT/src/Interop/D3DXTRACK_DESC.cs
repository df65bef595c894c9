/*
 * Animation-track description; Create zeroes Weight, Speed and Enable, while Priority and Position
 * keep their zero defaults.
 */
namespace Jaldefen.Graphics.D3DUT.Interop;


internal struct D3DXTRACK_DESC
{
    public D3DXPRIORITY_TYPE Priority;
    public float Weight;
    public float Speed;
    public double Position;
    public int Enable;
    public static D3DXTRACK_DESC Create()
    {
        return new D3DXTRACK_DESC()
        {
            Weight = 0,
            Speed = 0,
            Enable = 0,
        };
    }
}
