/*
 * Pairs a usage code with its index as two unsigned ints; Create sets both to zero.
 */
namespace Jaldefen.Graphics.D3DUT.Interop;


internal struct D3DXSEMANTIC
{
    public uint Usage;
    public uint UsageIndex;
    public static D3DXSEMANTIC Create()
    {
        return new D3DXSEMANTIC()
        {
            Usage = 0,
            UsageIndex = 0,
        };
    }
}
