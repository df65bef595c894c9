/*
 * Index buffer description of format, resource type, usage, pool and size; Create returns every
 * field at zero.
 */
namespace Jaldefen.Graphics.D3DUT.Interop;


internal struct IndexBufferDesc
{
    public Format Format;
    public ResourceType Type;
    public uint Usage;
    public Pool Pool;
    public uint Size;
    public static IndexBufferDesc Create()
    {
        return new IndexBufferDesc();
    }
}
