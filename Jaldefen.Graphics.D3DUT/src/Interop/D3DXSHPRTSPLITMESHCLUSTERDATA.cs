/*
 * Six unsigned fields grouped as start and length pairs for vertices, faces and clusters; Create
 * sets all six to zero, which is identical to the struct's default value.
 */
namespace Jaldefen.Graphics.D3DUT.Interop;


internal struct D3DXSHPRTSPLITMESHCLUSTERDATA
{
    public uint uVertStart;
    public uint uVertLength;
    public uint uFaceStart;
    public uint uFaceLength;
    public uint uClusterStart;
    public uint uClusterLength;
    public static D3DXSHPRTSPLITMESHCLUSTERDATA Create()
    {
        return new D3DXSHPRTSPLITMESHCLUSTERDATA()
        {
            uVertStart = 0,
            uVertLength = 0,
            uFaceStart = 0,
            uFaceLength = 0,
            uClusterStart = 0,
            uClusterLength = 0,
        };
    }
}
