using System;
using System.Collections;
using Jaldefen.Graphics.D3DUT.Interop;

namespace Jaldefen.Graphics.D3DUT
{
	/// <summary>
	/// Device interface cache object, contains all the information of the Device.
	/// </summary>
	internal sealed partial class DeviceCache : BaseCache
	{
		/// <summary>
		/// The Device RenderState.
		/// </summary>
		public RenderStateManager renderStates;
		/// <summary>
		/// The Device sampler states.
		/// </summary>
		public SamplerStateManagerCollection samplerStates;
		/// <summary>
		/// The Device texture states.
		/// </summary>
		public TextureStateManagerCollection textureStates;
		/// <summary>
		/// The Device lights.
		/// </summary>
		public LightsCollection lights;
		/// <summary>
		/// The Device transforms.
		/// </summary>
		public Transforms transforms;
		/// <summary>
		/// The Device VertexFormat.
		/// </summary>
		public VertexFormats vertexFormat;
		/// <summary>
		/// The Device VertexBuffer.
		/// </summary>
		public VertexBuffer[] streamSources;
		/// <summary>
		/// The Device IndexBuffer.
		/// </summary>
		public IndexBuffer indexBuffer;
		/// <summary>
		/// The Device texture.
		/// </summary>
		public BaseTexture[] textures;
		/// <summary>
		/// The Device render target. ie. the Surface where everything is drawn.
		/// </summary>
		public Surface[] renderTargets;
		/// <summary>
		/// The Device Depth/stencil render target.
		/// </summary>
		public Surface depthStencilRT;
		/// <summary>
		/// The Device scissoring rectangle.
		/// </summary>
		public Rectangle scissorRect;
		/// <summary>
		/// The Device capabilities.
		/// </summary>
		public Caps deviceCaps;
		/// <summary>
		/// Are the Device capabilities valid.
		/// </summary>
		public bool deviceCapsValid;
		/// <summary>
		/// The current Device material.
		/// </summary>
		public Material material;
		/// <summary>
		/// The Device Lost event.
		/// </summary>
		public event EventHandler DeviceLost;
		/// <summary>
		/// The Device Reset event.
		/// </summary>
		public event EventHandler DeviceReset;
		/// <summary>
		/// The Device auto resources list.
		/// </summary>
		public Hashtable autoResources;

		/// <summary>
		/// Generate the DeviceLost events.
		/// </summary>
		/// <param name="sender">The Device that received the event.</param>
		public void OnDeviceLost(Device sender)
		{
			// Listeners are raised with the public Device as sender, not with this cache.
			if (DeviceLost != null)
					DeviceLost(sender, new EventArgs());
		}
		/// <summary>
		/// Generate the DeviceReset events.
		/// </summary>
		/// <param name="sender">The Device that received the event.</param>
		public void OnDeviceReset(Device sender)
		{			
			if (DeviceReset != null)
				DeviceReset(sender, new EventArgs());
		}
		/// <summary>
		/// Reset all the Device resources.
		/// </summary>
		public void ResetCache()
		{
			// reset all render targets
			for (int i = 0; i < renderTargets.Length; i++) 
			{
				// Each slot is disposed and nulled so that SetDefaultRenderTargets can fill it
				// again after a reset.
				if (renderTargets[i] != null) 
				{
					// dispose the back buffer
					renderTargets[i].Dispose();
					renderTargets[i] = null;
				}
			}
			// reset the depth stencil
			if (depthStencilRT != null) 
			{
				// dispose the depth stencil
				depthStencilRT.Dispose();
				depthStencilRT = null;
			}
			// reset all textures
			for (int i = 0; i < textures.Length; i++) 
			{
				// Bound textures, stream sources and the index buffer are dropped as well, so no
				// stale binding outlives the reset.
				if (textures[i] != null) 
				{
					textures[i].Dispose();
					textures[i] = null;
				}
			}
			// reset all stream sources
			for (int i = 0; i < streamSources.Length; i++) 
			{
				if (streamSources[i] != null) 
				{
					streamSources[i].Dispose();
					streamSources[i] = null;
				}
			}
			// reset the index buffer
			if (indexBuffer != null) 
			{
				indexBuffer.Dispose();
				indexBuffer = null;
			}
		}
		/// <summary>
		/// Set the default Device resources when the device is reset.
		/// </summary>
		public void SetDefaultRenderTargets()
		{
			IntPtr handle = IntPtr.Zero;

			for (int i = 0; i < renderTargets.Length; i++) 
			{
				// Cleared on each pass so that an empty slot is not mistaken for the previous
				// slot's surface.
				handle = IntPtr.Zero;
				InteropD3D.D3DDevice_GetRenderTarget(this.handle, i, ref handle);
				// A zero handle means no target is bound at this index, and the slot is left
				// untouched.
				if (handle != IntPtr.Zero)
					renderTargets[i] = new Surface(SurfaceCache.FromHandle(this, handle));
			}
			// retrieve the stencil/depth surfaces
			handle = IntPtr.Zero;
			InteropD3D.D3DDevice_GetDepthStencilSurface(this.handle, ref handle);
			if (handle != IntPtr.Zero)
				depthStencilRT = new Surface(SurfaceCache.FromHandle(this, handle));
		}
		/// <summary>
		/// Dispose the Device cache and its handle.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			// Managed wrappers are only touched during an explicit Dispose; in the finalizer they
			// may already be collected.
			if (disposing) 
				ResetCache();
			base.Dispose(disposing);
			if (disposing) 
			{
				// Forces pending finalizers of dependent resources to release their native handles
				// before the device itself is released.
				System.GC.Collect();
				System.GC.WaitForPendingFinalizers();
			}
			InteropD3D.D3DDevice_Release(handle);
			handle = IntPtr.Zero;
		}
		/// <summary>
		/// Create a new Device from a Device handle.
		/// </summary>
		/// <param name="handle">The Device handle.</param>
		/// <param name="runtime">The parent Runtime.</param>
		/// <returns>A new DeviceCache.</returns>
		public static DeviceCache FromHandle(IntPtr handle, RuntimeCache runtime)
		{
			return new DeviceCache(runtime, handle);
		}
		/// <summary>
		/// Register an auto resource.
		/// </summary>
		/// <param name="resource"></param>
		public void RegisterAutoResource(IAutoResource resource)
		{
			// Hashtable.Add throws if the same resource is registered twice.
			autoResources.Add(resource, resource);
		}
		/// <summary>
		/// Unregister an auto resource.
		/// </summary>
		/// <param name="resource"></param>
		public void UnregisterAutoResource(IAutoResource resource)
		{
			autoResources.Remove(resource);
		}
	}
}
