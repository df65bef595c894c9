/*
 * Declares the flat entry points of the native d3dut library: calls on the Direct3D 9 object
 * (adapters, display modes, format and capability checks), calls on the device (resource creation,
 * scenes, state, drawing, shader constants, surface copies), and Release and description calls on
 * surfaces, textures, buffers and state blocks. Each call takes the native pointer it works on as
 * its first argument. Results come back as return values or through ref parameters, which are
 * marshalled as pointers to the caller's variable. Callers test an HRESULT with Common.Success and
 * throw D3DUTException on failure, as the DeviceCache constructor does after
 * D3DDevice_GetDeviceCaps.
 */
using System;
using System.Runtime.InteropServices;

namespace Jaldefen.Graphics.D3DUT.Interop
{
	/// <summary>
	/// The Direct3D 9 calls of the native library. Each returns an HRESULT unless noted.
	/// </summary>
	internal static unsafe class InteropD3D
	{
		/// <summary>
		/// The platform loader resolves this name and adds the usual extension (d3dut.dll on
		/// Windows). Each entry below is declared Cdecl; if a declaration disagreed with the
		/// export, a 32-bit x86 call would leave the stack unbalanced.
		/// </summary>
		private const string Library = "d3dut";

		/// <summary>
		/// Returns the Direct3D object pointer itself, not an HRESULT; that pointer is the first
		/// argument of every D3D_ call and goes back through D3D_Release.
		/// </summary>
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern IntPtr D3D_Create();
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int D3D_Release(IntPtr d3d);
		/// <summary>
		/// Returns the count itself; adapter arguments below are valid from 0 to count − 1.
		/// </summary>
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern uint D3D_GetAdapterCount(IntPtr d3d);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int D3D_GetAdapterDisplayMode(IntPtr d3d, uint adapter, ref DisplayMode mode);
		/// <summary>
		/// Returns a monitor handle, not an HRESULT.
		/// </summary>
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern IntPtr D3D_GetAdapterMonitor(IntPtr d3d, uint adapter);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int D3D_GetDeviceCaps(IntPtr d3d, uint adapter, DevType deviceType, ref Caps caps);
		/// <summary>
		/// windowed takes 1 or 0, as Common.BoolToInt gives; lockable, discard and enable below
		/// take the same values.
		/// </summary>
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int D3D_CheckDeviceType(IntPtr d3d, uint adapter, DevType deviceType, Format displayFormat, Format backBufferFormat, int windowed);
		/// <summary>
		/// usage is Usage flags cast to uint, and adapterFormat is the format of the adapter's
		/// display mode.
		/// </summary>
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int D3D_CheckDeviceFormat(IntPtr d3d, uint adapter, DevType deviceType, Format adapterFormat, uint usage, ResourceType resourceType, Format checkFormat);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int D3D_CheckDepthStencilMatch(IntPtr d3d, uint adapter, DevType deviceType, Format adapterFormat, Format renderTargetFormat, Format depthStencilFormat);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int D3D_CheckDeviceFormatConversion(IntPtr d3d, uint adapter, DevType deviceType, Format sourceFormat, Format targetFormat);
		/// <summary>
		/// qualityLevels receives a count, and the multiSampleQuality passed to the create calls
		/// must be below it.
		/// </summary>
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int D3D_CheckDeviceMultiSampleType(IntPtr d3d, uint adapter, DevType deviceType, Format surfaceFormat, int windowed, MultiSampleType multiSampleType, ref uint qualityLevels);

		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int D3DDevice_Release(IntPtr device);
		/// <summary>
		/// Caps is filled through a pointer, so its managed layout must match the native struct;
		/// DeviceCache sizes its render-target, stream and texture arrays from the result.
		/// </summary>
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int D3DDevice_GetDeviceCaps(IntPtr device, ref Caps caps);
		/// <summary>
		/// Reports DeviceLost or DeviceNotReset from ResultCode while the device cannot be used;
		/// both codes are negative, so Common.Success is false for them.
		/// </summary>
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int D3DDevice_TestCooperativeLevel(IntPtr device);
		/// <summary>Returns the bytes of texture memory left.</summary>
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int D3DDevice_GetAvailableTextureMem(IntPtr device);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int D3DDevice_EvictManagedResources(IntPtr device);
		/// <summary>
		/// BeginScene and EndScene bracket the draw calls; Program clears, begins the scene, draws,
		/// ends the scene and only then presents.
		/// </summary>
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int D3DDevice_BeginScene(IntPtr device);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int D3DDevice_EndScene(IntPtr device);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int D3DDevice_BeginStateBlock(IntPtr device);
		/// <summary>
		/// stateBlock receives the block recorded since D3DDevice_BeginStateBlock, which must come
		/// first; StateBlock_Release gives it back.
		/// </summary>
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int D3DDevice_EndStateBlock(IntPtr device, ref IntPtr stateBlock);
		/// <summary>
		/// rects points to rectCount rectangles, and a count of 0 with a null pointer clears the
		/// whole target. flags is ClearFlags, e.g. Target | ZBuffer is 3; color is ARGB, so black
		/// is 0xFF000000; z runs from 0 to 1, with 1 the farthest.
		/// </summary>
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int D3DDevice_Clear(IntPtr device, uint rectCount, Rectangle* rects, uint flags, uint color, float z, uint stencil);
		/// <summary>
		/// With all four pointers IntPtr.Zero, the whole back buffer goes to the device's window.
		/// </summary>
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int D3DDevice_Present(IntPtr device, IntPtr sourceRect, IntPtr destRect, IntPtr destWindowOverride, IntPtr dirtyRegion);
		/// <summary>
		/// A levels value of 0 asks for every level down to 1×1, so 64×64 gives 7. In Direct3D 9,
		/// sharedHandle is reserved and must be IntPtr.Zero, in this call and in every Create call
		/// below.
		/// </summary>
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int D3DDevice_CreateTexture(IntPtr device, uint width, uint height, uint levels, uint usage, Format format, Pool pool, ref IntPtr texture, IntPtr sharedHandle);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int D3DDevice_CreateCubeTexture(IntPtr device, uint edgeLength, uint levels, uint usage, Format format, Pool pool, ref IntPtr cubeTexture, IntPtr sharedHandle);
		/// <summary>
		/// length is in bytes, so six 16-bit indices need 12; format is IndexSixteen or
		/// IndexThirtyTwo.
		/// </summary>
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int D3DDevice_CreateIndexBuffer(IntPtr device, uint length, uint usage, Format format, Pool pool, ref IntPtr indexBuffer, IntPtr sharedHandle);
		/// <summary>
		/// fvf is VertexFormats cast to uint, and length is in bytes, i.e. the vertex count times
		/// Common.FVFStride of that format.
		/// </summary>
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int D3DDevice_CreateVertexBuffer(IntPtr device, uint length, uint usage, uint fvf, Pool pool, ref IntPtr vertexBuffer, IntPtr sharedHandle);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int D3DDevice_CreateOffscreenPlainSurface(IntPtr device, uint width, uint height, Format format, Pool pool, ref IntPtr surface, IntPtr sharedHandle);
		/// <summary>
		/// multiSampleQuality must be below the qualityLevels that D3D_CheckDeviceMultiSampleType
		/// reports for the same type and format.
		/// </summary>
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int D3DDevice_CreateRenderTarget(IntPtr device, uint width, uint height, Format format, MultiSampleType multiSample, uint multiSampleQuality, int lockable, ref IntPtr surface, IntPtr sharedHandle);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int D3DDevice_CreateDepthStencilSurface(IntPtr device, uint width, uint height, Format format, MultiSampleType multiSample, uint multiSampleQuality, int discard, ref IntPtr surface, IntPtr sharedHandle);
		/// <summary>
		/// swapChain 0 is the device's implicit swap chain, and Mono is the type for non-stereo
		/// output.
		/// </summary>
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int D3DDevice_GetBackBuffer(IntPtr device, uint swapChain, uint backBuffer, BackBufferType type, ref IntPtr surface);
		/// <summary>
		/// As with every ref IntPtr result under COM rules, the surface carries a reference that
		/// Surface_Release must give back. renderTargetIndex is below the device's
		/// NumberSimultaneousRts, the size of DeviceCache's render-target array.
		/// </summary>
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int D3DDevice_GetRenderTarget(IntPtr device, int renderTargetIndex, ref IntPtr surface);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int D3DDevice_SetRenderTarget(IntPtr device, int renderTargetIndex, IntPtr surface);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int D3DDevice_GetDepthStencilSurface(IntPtr device, ref IntPtr surface);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int D3DDevice_SetDepthStencilSurface(IntPtr device, IntPtr surface);
		/// <summary>
		/// stage is below MaxSimultaneousTextures, the size of DeviceCache's texture array, and
		/// IntPtr.Zero unbinds the stage.
		/// </summary>
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int D3DDevice_SetTexture(IntPtr device, uint stage, IntPtr texture);
		/// <summary>
		/// stride is the byte distance between vertices, e.g. 20 for Transformed | Diffuse;
		/// streamNumber is below MaxStreams.
		/// </summary>
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int D3DDevice_SetStreamSource(IntPtr device, uint streamNumber, IntPtr vertexBuffer, uint offsetInBytes, uint stride);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int D3DDevice_SetStreamSourceFreq(IntPtr device, uint streamNumber, uint divider);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int D3DDevice_GetStreamSourceFreq(IntPtr device, uint streamNumber, ref uint divider);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int D3DDevice_SetIndices(IntPtr device, IntPtr indexBuffer);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int D3DDevice_SetFVF(IntPtr device, uint fvf);
		/// <summary>
		/// primitiveCount counts primitives for n vertices: n/3 for TriangleList, n − 2 for
		/// TriangleStrip and TriangleFan, n/2 for LineList, n − 1 for LineStrip, and n for
		/// PointList.
		/// </summary>
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int D3DDevice_DrawPrimitive(IntPtr device, PrimitiveType type, uint startVertex, uint primitiveCount);
		/// <summary>
		/// baseVertexIndex is signed and is added to each index before the vertex is fetched.
		/// </summary>
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int D3DDevice_DrawIndexedPrimitive(IntPtr device, PrimitiveType type, int baseVertexIndex, uint minVertexIndex, uint numVertices, uint startIndex, uint primCount);
		/// <summary>
		/// The vertex data must stay pinned for the call; for Program's triangle, primitiveCount is
		/// 1 and the stride is 20.
		/// </summary>
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int D3DDevice_DrawPrimitiveUP(IntPtr device, PrimitiveType type, uint primitiveCount, IntPtr vertexStreamZeroData, uint vertexStreamZeroStride);
		/// <summary>
		/// indexDataFormat tells 16-bit from 32-bit indices, and minVertexIndex and numVertices
		/// bound the vertices that the indices reach.
		/// </summary>
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int D3DDevice_DrawIndexedPrimitiveUP(IntPtr device, PrimitiveType type, uint minVertexIndex, uint numVertices, uint primitiveCount, IntPtr indexData, Format indexDataFormat, IntPtr vertexStreamZeroData, uint vertexStreamZeroStride);
		/// <summary>
		/// value is a DWORD: booleans are 1 or 0, enum-valued states take their numbers, colours
		/// are ARGB (Color.Red is 0xFFFF0000), and float states such as FogStart go as the float's
		/// bit pattern.
		/// </summary>
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int D3DDevice_SetRenderState(IntPtr device, RenderStateType state, int value);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int D3DDevice_SetSamplerState(IntPtr device, uint sampler, uint type, int value);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int D3DDevice_SetTextureStageState(IntPtr device, uint stage, uint type, int value);
		/// <summary>
		/// The matrix goes by pointer, so Matrix's layout must match the native one.
		/// </summary>
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int D3DDevice_SetTransform(IntPtr device, TransformType type, ref Matrix matrix);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int D3DDevice_SetLight(IntPtr device, uint index, ref Light light);
		/// <summary>
		/// enable is 1 or 0; DeviceCache's LightsCollection is sized to MaxActiveLights.
		/// </summary>
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int D3DDevice_LightEnable(IntPtr device, uint index, int enable);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int D3DDevice_SetMaterial(IntPtr device, ref Material material);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int D3DDevice_SetScissorRect(IntPtr device, ref Rectangle rect);
		/// <summary>
		/// Returns nothing, so there is no result to check.
		/// </summary>
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void D3DDevice_GetGammaRamp(IntPtr device, uint swapChain, ref GammaRamp ramp);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int D3DDevice_SetVertexShaderConstantB(IntPtr device, uint startRegister, int* constantData, uint count);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int D3DDevice_SetVertexShaderConstantI(IntPtr device, uint startRegister, int* constantData, uint count);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int D3DDevice_SetVertexShaderConstantF(IntPtr device, uint startRegister, float* constantData, uint count);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int D3DDevice_GetVertexShaderConstantB(IntPtr device, uint startRegister, int* constantData, uint count);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int D3DDevice_GetVertexShaderConstantI(IntPtr device, uint startRegister, int* constantData, uint count);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int D3DDevice_GetVertexShaderConstantF(IntPtr device, uint startRegister, float* constantData, uint count);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int D3DDevice_SetPixelShaderConstantB(IntPtr device, uint startRegister, int* constantData, uint count);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int D3DDevice_SetPixelShaderConstantI(IntPtr device, uint startRegister, int* constantData, uint count);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int D3DDevice_SetPixelShaderConstantF(IntPtr device, uint startRegister, float* constantData, uint count);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int D3DDevice_DeletePatch(IntPtr device, uint handle);
		/// <summary>
		/// color is ARGB, as in D3DDevice_Clear.
		/// </summary>
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int D3DDevice_ColorFill(IntPtr device, IntPtr surface, ref Rectangle rect, uint color);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int D3DDevice_StretchRect(IntPtr device, IntPtr sourceSurface, ref Rectangle sourceRect, IntPtr destSurface, ref Rectangle destRect, TextureFilterType filter);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int D3DDevice_UpdateSurface(IntPtr device, IntPtr sourceSurface, ref Rectangle sourceRect, IntPtr destSurface, ref POINT destPoint);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int D3DDevice_GetFrontBufferData(IntPtr device, uint swapChain, IntPtr destSurface);

		/// <summary>
		/// desc is filled through a pointer; Surface.Description exposes its Width, Height, Format
		/// and Usage, as Program prints.
		/// </summary>
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int Surface_GetDesc(IntPtr surface, ref SurfaceDescription desc);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int Surface_Release(IntPtr surface);
		/// <summary>Returns the level count.</summary>
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int BaseTexture_GetLevelCount(IntPtr baseTexture);
		/// <summary>
		/// Each Release pairs with the Create or Get call that handed out the pointer, and the
		/// pointer is not used after it.
		/// </summary>
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int Texture_Release(IntPtr texture);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int CubeTexture_Release(IntPtr cubeTexture);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int IndexBuffer_Release(IntPtr indexBuffer);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int VertexBuffer_GetDesc(IntPtr vertexBuffer, ref VertexBufferDescription desc);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int VertexBuffer_Release(IntPtr vertexBuffer);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int StateBlock_Release(IntPtr stateBlock);
	}
}
