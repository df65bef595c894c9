/*
 * Four private floats that nothing in the struct assigns, so Create always yields all zeros.
 */
namespace Jaldefen.Graphics.D3DUT.Interop;


internal struct D3DXQUATERNION
{
    private float x;
    private float y;
    private float z;
    private float w;
    public static D3DXQUATERNION Create()
    {
        return new D3DXQUATERNION();
    }
}
