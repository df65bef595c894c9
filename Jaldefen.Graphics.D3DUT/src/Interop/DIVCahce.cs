/*
 * Four private unsigned fields that nothing in the struct writes, so Create returns all zeros.
 */
namespace Jaldefen.Graphics.D3DUT.Interop;


internal struct DIVCahce
{
    private uint Pattern;
    private uint OptMethod;
    private uint CacheSize;
    private uint MagicNumber;
    public static DIVCahce Create()
    {
        return new DIVCahce();
    }
}
