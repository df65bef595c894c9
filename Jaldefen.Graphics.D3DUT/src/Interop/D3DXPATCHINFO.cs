/*
 * Groups three enum fields describing a patch; Create returns each at its zero value.
 */
namespace Jaldefen.Graphics.D3DUT.Interop;


internal struct D3DXPATCHINFO
{
    public D3DXPATCHMESHTYPE PatchType;
    public DegreeType Degree;
    public BasisType Basis;
    public static D3DXPATCHINFO Create()
    {
        return new D3DXPATCHINFO();
    }
}
