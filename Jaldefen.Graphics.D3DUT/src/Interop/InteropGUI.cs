using System;
using System.Runtime.InteropServices;

namespace Jaldefen.Graphics.D3DUT.Interop
{
	/// <summary>
	/// The output window, its event loop and menus, in the native library. Strings cross as UTF-16.
	/// </summary>
	internal static unsafe class InteropGUI
	{
		private const string Library = "d3dut";

		/// <summary>Returns the runtime handle, zero on failure.</summary>
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)] internal static extern IntPtr Runtime_Create(int width, int height, string title);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int Runtime_Release(IntPtr runtime);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int Runtime_SetCallback(IntPtr runtime, CallbackHandler callback);
		/// <summary>Creates the device on the first call (returned in device) and resets it after (device is zero).</summary>
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)] internal static extern int Runtime_CreateResetOutput(IntPtr runtime, string deviceID, OutputDisplayMode mode, int width, int height, Format format, DepthFormat depthStencilFormat, int refreshRate, MultiSampleType multiSample, int vsync, out IntPtr device);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int Runtime_Run(IntPtr runtime);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int Runtime_Stop(IntPtr runtime);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int Runtime_SetCursor(IntPtr runtime, MouseCursorType cursor);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int Runtime_CaptureInput(IntPtr runtime, CaptureInputDevice device, CaptureMode mode);
		/// <summary>Writes the ids as NUL-terminated strings followed by one more NUL.</summary>
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int Runtime_GetOutputDeviceIDs(IntPtr runtime, char* buffer, int bufferLength, out int size);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)] internal static extern int Runtime_EnumOutputDisplayModeDescs(IntPtr runtime, string deviceID, ref OutputDisplayModeDesc request, DisplayModeSearchFlags flags, OutputDisplayModeDesc* buffer, int bufferLength, out int size);

		/// <summary>Returns the menu handle, zero on failure.</summary>
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern IntPtr Menu_Create(IntPtr runtime);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int Menu_Release(IntPtr menu);
		/// <summary>Appends an item with the given id; returns the item handle, zero on failure.</summary>
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)] internal static extern IntPtr Menu_AddItem(IntPtr menu, string label, MenuItemType type, int id, IntPtr param);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int Menu_Show(IntPtr menu);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int MenuItem_SetParam(IntPtr item, IntPtr param);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int MenuItem_Release(IntPtr item);
	}
}
