/*
 * Holds 128 bits as two signed 64-bit halves, LowPart declared first; Create sets both to zero.
 */
namespace Jaldefen.Graphics.D3DUT.Interop;


internal struct FLOAT128
{
    public long LowPart;
    public long HighPart;
    public static FLOAT128 Create()
    {
        return new FLOAT128()
        {
            LowPart = 0,
            HighPart = 0,
        };
    }
}
