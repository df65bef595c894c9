/*
 * Two private unsigned triangle counters; nothing in the struct sets them, so Create returns
 * zeros.
 */
namespace Jaldefen.Graphics.D3DUT.Interop;


internal struct DIVertexStats
{
    private uint NumRenderedTriangles;
    private uint NumExtraClippingTriangles;
    public static DIVertexStats Create()
    {
        return new DIVertexStats();
    }
}
