/*
 * Material record with three ColorValue fields, two int flags and a float; Create zeroes the flags
 * and RelativeIndexOfRefraction, while the colours keep default values.
 */
namespace Jaldefen.Graphics.D3DUT.Interop;


internal struct D3DXSHMATERIAL
{
    public ColorValue Diffuse;
    public int bMirror;
    public int bSubSurf;
    public float RelativeIndexOfRefraction;
    public ColorValue Absorption;
    public ColorValue ReducedScattering;
    public static D3DXSHMATERIAL Create()
    {
        return new D3DXSHMATERIAL()
        {
            bMirror = 0,
            bSubSurf = 0,
            RelativeIndexOfRefraction = 0,
        };
    }
}
