/*
 * Plane coefficients a, b, c and d as four floats in declaration order; Create returns them all
 * zero.
 */
namespace Jaldefen.Graphics.D3DUT.Interop;


internal struct D3DXPLANE
{
    public float a;
    public float b;
    public float c;
    public float d;
    public static D3DXPLANE Create()
    {
        return new D3DXPLANE();
    }
}
