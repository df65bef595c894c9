/*
 * Per-component float tolerances, with eight texture-coordinate entries stored inline in the
 * native struct by ByValArray.
 */
namespace Jaldefen.Graphics.D3DUT.Interop;

using System.Runtime.InteropServices;

internal struct D3DXWELDEPSILONS
{
    public float Position;
    public float BlendWeights;
    public float Normal;
    public float PSize;
    public float Specular;
    public float Diffuse;
    /// <summary>
    /// The marshaller copies Texcoord as exactly 8 inline floats, so the managed array must be
    /// allocated to that length.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
    public float[] Texcoord;
    public float Tangent;
    public float Binormal;
    public float TessFactor;
    /// <summary>
    /// Every float starts at zero; Texcoord needs the explicit new float[8] because an array field
    /// would otherwise be null.
    /// </summary>
    public static D3DXWELDEPSILONS Create()
    {
        return new D3DXWELDEPSILONS()
        {
            Position = 0,
            BlendWeights = 0,
            Normal = 0,
            PSize = 0,
            Specular = 0,
            Diffuse = 0,
            Texcoord = new float[8],
            Tangent = 0,
            Binormal = 0,
            TessFactor = 0,
        };
    }
}
