/*
 * Two unsigned ints followed by one byte; under default alignment the native size is 12 bytes (4 +
 * 4 + 1, padded to a multiple of 4).
 */
namespace Jaldefen.Graphics.D3DUT.Interop;


internal struct D3DXSHPRTSPLITMESHVERTDATA
{
    public uint uVertRemap;
    public uint uSubCluster;
    public byte ucVertStatus;
    public static D3DXSHPRTSPLITMESHVERTDATA Create()
    {
        return new D3DXSHPRTSPLITMESHVERTDATA()
        {
            uVertRemap = 0,
            uSubCluster = 0,
            ucVertStatus = 0,
        };
    }
}
