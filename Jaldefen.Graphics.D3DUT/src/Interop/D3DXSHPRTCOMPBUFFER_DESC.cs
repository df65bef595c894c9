/*
 * Six unsigned fields describing a compressed buffer's sample, cluster, PCA, order and channel
 * counts; Create sets every one to zero, matching the default value.
 */
namespace Jaldefen.Graphics.D3DUT.Interop;


internal struct D3DXSHPRTCOMPBUFFER_DESC
{
    public uint SampleSize;
    public uint NumSamples;
    public uint NumClusters;
    public uint NumPCA;
    public uint Order;
    public uint NumChannels;
    public static D3DXSHPRTCOMPBUFFER_DESC Create()
    {
        return new D3DXSHPRTCOMPBUFFER_DESC()
        {
            SampleSize = 0,
            NumSamples = 0,
            NumClusters = 0,
            NumPCA = 0,
            Order = 0,
            NumChannels = 0,
        };
    }
}
