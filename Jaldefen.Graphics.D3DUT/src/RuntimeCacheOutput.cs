using System;
using Jaldefen.Graphics.D3DUT.Interop;

namespace Jaldefen.Graphics.D3DUT
{
	internal sealed partial class RuntimeCache
	{
		/// <summary>
		/// The id the next menu item added under this runtime gets.
		/// </summary>
		public int nextMenuItemId = 1;

		/// <summary>
		/// Creates the native runtime with its output window. The output starts windowed at the
		/// given size, in the first adapter's desktop format, with the first depth format of
		/// depthSelection that adapter supports with it.
		/// </summary>
		public static RuntimeCache FromDesc(int width, int height, string title)
		{
			IntPtr handle = InteropGUI.Runtime_Create(width, height, title);
			if (handle == IntPtr.Zero)
				throw new D3DUTException("Cannot create the runtime.");
			RuntimeCache cache = new RuntimeCache(handle);
			cache.outputMode = OutputDisplayMode.Windowed;
			cache.outputSize = new Size(width, height);
			cache.outputFormat = Manager.Adapters[0].CurrentDisplayMode.Format;
			cache.outputDepthStencilFormat = DepthFormat.Unknown;
			cache.outputRefreshRate = 0;
			cache.outputMultiSample = MultiSampleType.None;
			cache.outputVSync = false;
			foreach (DepthFormat format in depthSelection)
			{
				if (Manager.CheckDeviceFormat(0, DeviceType.Hardware, cache.outputFormat, Usage.DepthStencil, ResourceType.Surface, format)
					&& Manager.CheckDepthStencilMatch(0, DeviceType.Hardware, cache.outputFormat, cache.outputFormat, format))
				{
					cache.outputDepthStencilFormat = format;
					break;
				}
			}
			return cache;
		}

		/// <summary>
		/// The output window reports its size. A report during a reset the library asked for
		/// (ignoreResizeEvent) is skipped, as that reset raises Resized itself. Otherwise a new
		/// size resets the output to it (which raises Resized); the same size is kept and raises
		/// Resized.
		/// </summary>
		internal void OnResize(int width, int height)
		{
			if (ignoreResizeEvent)
			{
				ignoreResizeEvent = false;
				return;
			}
			if (device != null && (width != outputSize.Width || height != outputSize.Height))
			{
				ResetOutput(outputMode, new Size(width, height), outputFormat, outputDepthStencilFormat, outputRefreshRate, outputMultiSample, outputVSync, true);
				return;
			}
			outputSize = new Size(width, height);
			if (Resized != null)
				Resized(internalProvider, new EventArgs());
		}
	}
}
