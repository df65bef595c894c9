using System;
using System.Collections;
using Jaldefen.Graphics.D3DUT.Interop;

namespace Jaldefen.Graphics.D3DUT
{
	internal sealed partial class DeviceCache
	{
		/// <summary>
		/// Sizes the cache from the device's caps, makes its state managers and brings it to the
		/// device's defaults.
		/// </summary>
		private DeviceCache(RuntimeCache runtime, IntPtr handle) : base(runtime, handle)
		{
			Interop.Caps caps = Interop.Caps.Create();
			int result = InteropD3D.D3DDevice_GetDeviceCaps(handle, ref caps);
			if (!Common.Success(result))
				throw new D3DUTException(result);
			deviceCaps = new Caps(caps);
			deviceCapsValid = true;
			autoResources = new Hashtable();
			renderTargets = new Surface[deviceCaps.NumberSimultaneousRts];
			streamSources = new VertexBuffer[deviceCaps.MaxStreams];
			textures = new BaseTexture[deviceCaps.MaxSimultaneousTextures];
			renderStates = new RenderStateManager(this);
			samplerStates = new SamplerStateManagerCollection(this, textures.Length);
			textureStates = new TextureStateManagerCollection(this, textures.Length);
			lights = new LightsCollection(this, deviceCaps.MaxActiveLights);
			transforms = new Transforms(this);
			SetCacheDefaults();
		}

		/// <summary>
		/// Brings the cache to the state of a new or reset device: default render, sampler and
		/// texture-stage states, identity transforms, no lights, a zero material and no vertex
		/// format, the device's own render target and depth-stencil surface, and a scissor
		/// rectangle over the whole render target.
		/// </summary>
		public void SetCacheDefaults()
		{
			renderStates.SetDefault();
			samplerStates.SetDefault();
			textureStates.SetDefault();
			transforms.SetDefault();
			lights.SetDefault();
			material = new Material();
			vertexFormat = VertexFormats.None;
			SetDefaultRenderTargets();
			SurfaceDescription target = renderTargets[0].Description;
			scissorRect = new Rectangle(0, 0, target.Width, target.Height);
		}
	}
}
