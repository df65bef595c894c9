/*
 * Private glyph metric floats plus an embedded D3DXVECTOR2 laid out inline; nothing in the struct
 * writes them, so Create returns zeros.
 */
namespace Jaldefen.Graphics.D3DUT.Interop;


internal struct GLYPHMETRICSFLOAT
{
    private float gmfBlackBoxX;
    private float gmfBlackBoxY;
    private D3DXVECTOR2 gmfptGlyphOrigin;
    private float gmfCellIncX;
    private float gmfCellIncY;
    public static GLYPHMETRICSFLOAT Create()
    {
        return new GLYPHMETRICSFLOAT();
    }
}
