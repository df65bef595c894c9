/*
 * Name and TypeInfo are both 32-bit unsigned fields, so no string marshaling applies; Create sets
 * both to zero.
 */
namespace Jaldefen.Graphics.D3DUT.Interop;


internal struct D3DXSHADER_STRUCTMEMBERINFO
{
    public uint Name;
    public uint TypeInfo;
    public static D3DXSHADER_STRUCTMEMBERINFO Create()
    {
        return new D3DXSHADER_STRUCTMEMBERINFO()
        {
            Name = 0,
            TypeInfo = 0,
        };
    }
}
