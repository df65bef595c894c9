/*
 * Mirrors Direct3D 9 and D3DX native enumerations, plus one menu item kind, as C# enums whose
 * members carry the native numbers explicitly, so a member converts to or from the native integer
 * by a plain cast. None has an access modifier, so all are internal to this assembly. IIDType
 * numbers the COM interfaces the native layer can hand back, while the rest name resource, render,
 * sampler and shader settings. Since every value is written out, reordering members or inserting
 * new ones never renumbers existing ones.
 */
namespace Jaldefen.Graphics.D3DUT.Interop
{
    /// <summary>
    /// Values run from 0 to 55 with no gaps: 0 to 16 cover the core Direct3D 9 interfaces and 17 to
    /// 55 the D3DX helper interfaces, each matched to its interface in the trailing comment.
    /// </summary>
    enum IIDType
    { //  description                     corresponding interface
        D3D = 0,						    //  IDirect3D9
        D3DDevice = 1,					    //  IDirect3DDevice9
        StateBlock = 2,					    //  IDirect3DStateBlock9
        SwapChain = 3,					    //  IDirect3DSwapChain9
        Resource = 4,					    //  IDirect3DResource9
        VertexDeclaration = 5,			    //  IDirect3DVertexDeclaration9
        VertexShader = 6,				    //  IDirect3DVertexShader9
        PixelShader = 7,				    //  IDirect3DPixelShader9
        BaseTexture = 8,				    //  IDirect3DBaseTexture9
        Texture = 9,					    //  IDirect3DTexture9
        VolumeTexture = 10,				    //  IDirect3DVolumeTexture9
        CubeTexture = 11,				    //  IDirect3DCubeTexture9
        VertexBuffer = 12,				    //  IDirect3DVertexBuffer9
        IndexBuffer = 13,				    //  IDirect3DIndexBuffer9
        Surface = 14,					    //  IDirect3DSurface9
        Volume = 15,					    //  IDirect3DVolume9
        Query = 16,						    //  IDirect3DQuery9

        D3DXMatrixStack = 17,               //  ID3DXMatrixStack
        D3DXBuffer = 18,                    //  ID3DXBuffer
        D3DXSprite = 19,                    //  ID3DXSprite
        D3DXFont = 20,                      //  ID3DXFont
        D3DXRenderToSurface = 21,           //  ID3DXRenderToSurface
        D3DXRenderToEnvMap = 22,            //  ID3DXRenderToEnvMap
        D3DXLine = 23,                      //  ID3DXLine
        D3DXFile = 24,                      //  ID3DXFile
        D3DXFileSaveObject = 25,            //  ID3DXFileSaveObject
        D3DXFileSaveData = 26,              //  ID3DXFileSaveData
        D3DXFileEnumObject = 27,            //  ID3DXFileEnumObject
        D3DXFileData = 28,                  //  ID3DXFileData
        D3DXBaseMesh = 29,                  //  ID3DXBaseMesh
        D3DXMesh = 30,                      //  ID3DXMesh
        D3DXPMesh = 31,                     //  ID3DXPMesh
        D3DXSPMesh = 32,                    //  ID3DXSPMesh
        D3DXPatchMesh = 33,                 //  ID3DXPatchMesh
        D3DXSkinInfo = 34,                  //  ID3DXSkinInfo
        D3DXPRTBuffer = 35,                 //  ID3DXPRTBuffer
        D3DXPRTCompBuffer = 36,             //  ID3DXPRTCompBuffer
        D3DXTextureGutterHelper = 37,       //  ID3DXTextureGutterHelper
        D3DXPRTEngine = 38,                 //  ID3DXPRTEngine
        D3DXConstantTable = 39,             //  ID3DXConstantTable
        D3DXTextureShader = 40,             //  ID3DXTextureShader
        D3DXFragmentLinker = 41,            //  ID3DXFragmentLinker
        D3DXInclude = 42,                   //  ID3DXInclude
        D3DXEffectPool = 43,                //  ID3DXEffectPool
        D3DXBaseEffect = 44,                //  ID3DXBaseEffect
        D3DXEffectStateManager = 45,        //  ID3DXEffectStateManager
        D3DXEffect = 46,                    //  ID3DXEffect
        D3DXEffectCompiler = 47,            //  ID3DXEffectCompiler
        D3DXAllocateHierarchy = 48,         //  ID3DXAllocateHierarchy
        D3DXLoadUserData = 49,              //  ID3DXLoadUserData, use interface ID3DXSkinInfo
        D3DXSaveUserData = 50,              //  ID3DXSaveUserData
        D3DXAnimationSet = 51,              //  ID3DXAnimationSet
        D3DXKeyframedAnimationSet = 52,     //  ID3DXKeyframedAnimationSet
        D3DXCompressedAnimationSet = 53,    //  ID3DXCompressedAnimationSet, use interface ID3DXBuffer
        D3DXAnimationCallbackHandler = 54,  //  ID3DXAnimationCallbackHandler
        D3DXAnimationController = 55        //  ID3DXAnimationController
    };

    /// <summary>
    /// Zero is D3DMCS_MATERIAL, so an unset field of this type takes its color from the material.
    /// </summary>
    enum MaterialColorSource
    {
        D3DMCS_MATERIAL = 0,         // Color from material is used
        D3DMCS_COLOR1 = 1,           // Diffuse vertex color is used
        D3DMCS_COLOR2 = 2,           // Specular vertex color is used
        D3DMCS_FORCE_DWORD = 0x7fffffff, // force 32-bit size enum
    };

    /// <summary>
    /// Not tied to a Direct3D constant; values 0 to 3 are contiguous, with Text as the zero
    /// default.
    /// </summary>
    enum MenuItemType
    {
        Text        = 0,
        Checkbutton = 1,
        Radiobutton = 2,
        Separator   = 3
    };

    enum PatchEdgeStyle
    {
        D3DPATCHEDGE_DISCRETE                     = 0,
        D3DPATCHEDGE_CONTINUOUS                   = 1,
        /// <summary>
        /// Like the other FORCE_DWORD members this equals int.MaxValue; a C# enum is already a
        /// 32-bit int by default, so it only mirrors the native constant and has no effect on size.
        /// </summary>
        D3DPATCHEDGE_FORCE_DWORD                  = 0x7fffffff
    };

    /// <summary>
    /// Zero is D3DPOOL_DEFAULT, so default(Pool) selects the default pool and still matches a named
    /// member.
    /// </summary>
    enum Pool {
        D3DPOOL_DEFAULT    = 0,
        D3DPOOL_MANAGED    = 1,
        D3DPOOL_SYSTEMMEM  = 2,
        D3DPOOL_SCRATCH    = 3,
        D3DPOOL_FORCE_DWORD  = 0x7fffffff
    };

    /// <summary>
    /// Values follow the native query type numbers instead of starting at zero: 7 is skipped and 0
    /// names no member, so default(QueryType) is not a named query.
    /// </summary>
    enum QueryType
    {
        D3DQUERYTYPE_VCACHE                  = 4,
        D3DQUERYTYPE_RESOURCEMANAGER         = 5,
        D3DQUERYTYPE_VERTEXSTATS             = 6,
        D3DQUERYTYPE_EVENT                   = 8,
        D3DQUERYTYPE_OCCLUSION               = 9,
    };

    /// <summary>
    /// Every value sits at bit 27 or above: 1 &lt;&lt; 28 is 0x10000000, the same as 2 &lt;&lt; 27,
    /// so the four types hold field values 0, 2, 3 and 4 at shift 27, giving 0x0, 0x10000000,
    /// 0x18000000 and 0x20000000.
    /// </summary>
    enum SamplerTextureType
    {
        D3DSTT_UNKNOWN                        = 0 << 28,
        D3DSTT_2D                             = 1 << 28,
        D3DSTT_CUBE                           = 3 << 27,
        D3DSTT_VOLUME                         = 4 << 27,
        D3DSTT_FORCE_DWORD                    = 0x7fffffff
    };

    /// <summary>
    /// Numbering starts at 1, so default(ShadeMode) holds 0, which names no member; StableLockType
    /// and TextureAddress below also start at 1 and behave the same way.
    /// </summary>
    enum ShadeMode {
        D3DSHADE_FLAT          = 1,
        D3DSHADE_GOURAUD       = 2,
        D3DSHADE_PHONG         = 3,
        D3DSHADE_FORCE_DWORD   = 0x7fffffff
    };

    enum StableLockType {
        D3DSBT_ALL           = 1,
        D3DSBT_PIXELSTATE    = 2,
        D3DSBT_VERTEXSTATE   = 3,
        D3DSBT_FORCE_DWORD   = 0x7fffffff
    };

    enum TextureAddress
    {
        D3DTADDRESS_WRAP          = 1,
        D3DTADDRESS_MIRROR        = 2,
        D3DTADDRESS_CLAMP         = 3,
        D3DTADDRESS_BORDER        = 4,
        D3DTADDRESS_MIRRORONCE    = 5,
        D3DTADDRESS_FORCE_DWORD   = 0x7fffffff
    };

    /// <summary>
    /// Values 4 and 5 are absent, so casting an arbitrary integer in the range 0 to 7 can yield an
    /// unnamed member.
    /// </summary>
    enum TextureFilterType
    {
        D3DTEXF_NONE            = 0,
        D3DTEXF_POINT           = 1,
        D3DTEXF_LINEAR          = 2,
        D3DTEXF_ANISOTROPIC     = 3,
        D3DTEXF_PYRAMIDALQUAD   = 6,
        D3DTEXF_GAUSSIANQUAD    = 7,
        D3DTEXF_FORCE_DWORD     = 0x7fffffff
    };

    /// <summary>
    /// Zero is D3DZB_FALSE, so an unset value leaves depth buffering off.
    /// </summary>
    enum ZBufferType
    {
        D3DZB_FALSE           = 0,
        D3DZB_TRUE            = 1,
        D3DZB_USEW            = 2,
        D3DZB_FORCE_DWORD     = 0x7fffffff
    };

    /// <summary>
    /// RELATIVE is the single bit 0x2000 (1 &lt;&lt; 13) and ABSOLUTE is zero, so the mode is one
    /// flag; VSAddressModeType below repeats these same two values.
    /// </summary>
    enum ShaderAdressModeType
    {
        D3DSHADER_ADDRMODE_ABSOLUTE           = 0,
        D3DSHADER_ADDRMODE_RELATIVE           = 0x2000,
        D3DSHADER_ADDRMODE_FORCE_DWORD        = 0x7fffffff
    };

    /// <summary>
    /// Offsets 0 and 1 select the position and face entries of the miscellaneous shader register
    /// type.
    /// </summary>
    enum ShaderMiscTypeOffsets
    {
        D3DSMO_POSITION                       = 0,
        D3DSMO_FACE                           = 1
    };

    enum VSAddressModeType
    {
        D3DVS_ADDRMODE_ABSOLUTE               = 0,
        D3DVS_ADDRMODE_RELATIVE               = 0x2000,
        D3DVS_ADDRMODE_FORCE_DWORD            = 0x7fffffff
    };

    /// <summary>
    /// Offsets 0 to 2 pick the position, fog and point-size entries of the vertex shader rasterizer
    /// output register.
    /// </summary>
    enum VSRastOutOffests
    {
        D3DSRO_POSITION                       = 0,
        D3DSRO_FOG                            = 1,
        D3DSRO_POINT_SIZE                     = 2,
        D3DSRO_FORCE_DWORD                    = 0x7fffffff
    };
}
