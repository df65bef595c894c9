using System;
using System.Diagnostics;
using Jaldefen.Graphics.D3DUT.Interop;

namespace Jaldefen.Graphics.D3DUT
{
	/// <summary>
	/// Encapsulates the Direct3D context, the output window and other resources of the library.
	/// </summary>
	public sealed class Runtime : Base
    {
        /// <summary>
        /// Gets the device of this runtime, or null if no device has been created yet.
        /// </summary>
        public Device Device
        {
            get
            {
                // The cached device is shared by every wrapper over this cache; callers get a
                // fresh wrapper over the same cache rather than the cached object itself.
                Device device = ((RuntimeCache)cache).device;
                if (device == null)
                {
                    return null;
                }
                // Returning a shallow copy keeps callers from holding the exact instance stored in
                // the cache, while still sharing its state.
                return (Device)device.CreateShallowCopy();
            }
        }

        /// <summary>
        /// Wraps an existing cache, so several Runtime objects can share one native runtime and its
        /// event lists.
        /// </summary>
        internal Runtime(RuntimeCache cache) : base(cache)
        {
        }

        /// <summary>
        /// The copy shares the same RuntimeCache, so events, device and output settings stay common
        /// to both objects.
        /// </summary>
        internal override Base CreateShallowCopy()
        {
            return new Runtime((RuntimeCache)cache);
        }

        /// <summary>
        /// Creates a new Runtime instance encapsulating the Direct3D context and other resources of the library.
        /// </summary>
		public Runtime() : this(100, 100, "D3DUT output")
        {            
        }

        /// <summary>
        /// Creates a new Runtime instance encapsulating the Direct3D context and other resources of the library.
        /// </summary>
        /// <param name="width">Initial width of the output</param>
        /// <param name="height">Initial height of the output</param>
        /// <param name="title">The title of the output window</param>
        public Runtime(int width, int height, string title) :
            base(RuntimeCache.FromDesc(width, height, title))
        {
        }

		/// <summary>
		/// Initializes the GUI environment and starts processing events
		/// </summary>
		public void Run()
		{
			Trace.WriteLine("Running runtime.", "Info");

			// Run requires CreateDevice to have succeeded first; without a device the native loop
			// is never entered.
			if (((RuntimeCache)cache).device == null)
			{
				throw new D3DUTException("No device created.");
			}

			// Blocks inside the native event loop until Stop is called or the loop fails, and a
			// failure code is turned into an exception.
			int res = InteropGUI.Runtime_Run(cache.handle);
			if (!Common.Success(res))
			{
				throw new D3DUTException(res);
			}
		}

		/// <summary>
		/// Exits the GUI environment. The Run method will return.
		/// </summary>
		public void Stop()
		{
			Trace.WriteLine("Stopping runtime.", "Info");
			// The native result is ignored here, so Stop never throws for a failed stop request.
			InteropGUI.Runtime_Stop(cache.handle);
		}

		/// <summary>
		/// Device created event.
		/// </summary>
		public event DeviceCreatedEventHandler DeviceCreated
		{
			// Handlers are stored on the shared cache, so adding through one Runtime copy is seen
			// by all copies of it.
			add { ((RuntimeCache)cache).DeviceCreated += value; }
			remove { ((RuntimeCache)cache).DeviceCreated -= value; }
		}

		/// <summary>
		/// Paint event.
		/// </summary>
		public event PaintEventHandler Paint
		{
            add { ((RuntimeCache)cache).Paint += value; }
            remove { ((RuntimeCache)cache).Paint -= value; }
        }

		/// <summary>
		/// Resized event.
		/// </summary>
		public event EventHandler Resized
		{
            add { ((RuntimeCache)cache).Resized += value; }
            remove { ((RuntimeCache)cache).Resized -= value; }
        }

		/// <summary>
		/// Idle event.
		/// </summary>
		public event IdleEventHandler Idle
		{
            add { ((RuntimeCache)cache).Idle += value; }
            remove { ((RuntimeCache)cache).Idle -= value; }
        }

		/// <summary>
		/// Mouse move event.
		/// </summary>
		public event MouseMoveEventHandler MouseMove
		{
            add { ((RuntimeCache)cache).MouseMove += value; }
            remove { ((RuntimeCache)cache).MouseMove -= value; }
        }

		/// <summary>
		/// Mouse up event.
		/// </summary>
		public event MouseUpEventHandler MouseUp
		{
            add { ((RuntimeCache)cache).MouseUp += value; }
            remove { ((RuntimeCache)cache).MouseUp -= value; }
        }

		/// <summary>
		/// Mouse down event.
		/// </summary>
		public event MouseDownEventHandler MouseDown
		{
            add { ((RuntimeCache)cache).MouseDown += value; }
            remove { ((RuntimeCache)cache).MouseDown -= value; }
        }

		/// <summary>
		/// Mouse wheel event.
		/// </summary>
		public event MouseWheelEventHandler MouseWheel
		{
            add { ((RuntimeCache)cache).MouseWheel += value; }
            remove { ((RuntimeCache)cache).MouseWheel -= value; }
        }

		/// <summary>
		/// Key up event.
		/// </summary>
		public event KeyEventHandler KeyUp
		{
            add { ((RuntimeCache)cache).KeyUp += value; }
            remove { ((RuntimeCache)cache).KeyUp -= value; }
        }

		/// <summary>
		/// Key down event.
		/// </summary>
		public event KeyEventHandler KeyDown
		{
            add { ((RuntimeCache)cache).KeyDown += value; }
            remove { ((RuntimeCache)cache).KeyDown -= value; }
        }

		/// <summary>
		/// Gets or sets the size of the output window
		/// </summary>
		public Size Size
		{
            get
            {
                RuntimeCache state = (RuntimeCache)cache;
                return state.outputSize;
            }
            set
            {
                RuntimeCache state = (RuntimeCache)cache;

                // Zero is accepted for either dimension; only negative sizes are rejected.
                if (value.Width < 0 || value.Height < 0)
                {
                    throw new D3DUTException(String.Format("Invalid output size {0}", value.ToString()));
                }

                // The size is stored only in windowed mode; in fullscreen the resolution comes
                // from the display mode, so setting it throws instead.
                if (state.outputMode == OutputDisplayMode.Windowed)
                {
                    state.outputSize = value;
                    // The size is written to the cache before ResetOutput, which reads it from
                    // there.
                    state.ResetOutput(true);
                }
                else
                {
                    throw new D3DUTException("Cannot set output size when fullscreen.");
                }
            }
        }

		/// <summary>
		/// Causes the output window to repaint.
		/// </summary>
		public void Repaint()
		{
			((RuntimeCache)cache).OnPaint();
		}

        /// <summary>
        /// Gets or sets current mouse cursor type.
        /// </summary>
        public MouseCursorType MouseCursorType
        {
            get
            {
                return ((RuntimeCache)cache).currentCursor;
            }
            set
            {
                ((RuntimeCache)cache).currentCursor = value;
                // The cached value is updated before the native call, so the getter reports the
                // new cursor even if the native call fails.
                InteropGUI.Runtime_SetCursor(cache.handle, value);
            }
        }

        /// <summary>
        /// Captures mouse input. Mouse input then relies on the mouse move event.
        /// </summary>
        /// <param name="mode">The capture mode</param>
        public void CaptureMouse(CaptureMode mode)
        {
            InteropGUI.Runtime_CaptureInput(cache.handle, CaptureInputDevice.Mouse, mode);
        }

        /// <summary>
        /// Releases mouse input capture.
        /// </summary>
        public void ReleaseMouse()
        {
            // Release is a capture with mode None rather than a separate native call.
            InteropGUI.Runtime_CaptureInput(cache.handle, CaptureInputDevice.Mouse, CaptureMode.None);
        }

        /// <summary>
        /// Overloads the given mouse button with a menu.
        /// </summary>
        /// <param name="menu">The menu that will be invoked</param>
        /// <param name="button">The mouse button to overload</param>
        public void AttachMenu(Menu menu, MouseButton button)
        {
            RuntimeCache state = (RuntimeCache)cache;

            // MouseButton.None is the value that marks key-bound entries, so it cannot name a
            // button binding.
            if (button == MouseButton.None)
            {
                throw new D3DUTException("Invalid mouse button.");
            }

            AttachedRuntimeControl control = null;

            // The loop does not break, so if duplicates exist the last entry with this button is
            // the one reused.
            for (int i = 0; i < state.attachedControls.Count; ++i)
            {
                AttachedRuntimeControl cur = (AttachedRuntimeControl)state.attachedControls[i];
                if (button == cur.button)
                {
                    control = cur;
                }
            }

            // At most one menu per button is kept: a repeated attach replaces the menu instead of
            // adding an entry.
            if (control == null)
            {
                control = new AttachedRuntimeControl();
                control.button = button;
                state.attachedControls.Add(control);
            }

            // A null menu is stored as is; the entry stays in the list.
            control.menu = menu;
        }

        /// <summary>
        /// Overloads the given key(s) with a menu.
        /// <param name="menu">The menu that will be invoked</param>
        /// <param name="keys">The key or combination of keys to overload</param>
        /// </summary>
        public void AttachMenu(Menu menu, params Key[] keys)
        {
            RuntimeCache state = (RuntimeCache)cache;

            // A null array passed explicitly throws NullReferenceException here rather than this
            // exception.
            if (keys.Length == 0)
            {
                throw new D3DUTException("Invalid key combination.");
            }

            AttachedRuntimeControl control = null;

            //  Find whether the same key or key combination was already used
            for (int i = 0; i < state.attachedControls.Count; ++i)
            {
                AttachedRuntimeControl cur = (AttachedRuntimeControl)state.attachedControls[i];
                // Entries bound to a mouse button have null keys and are skipped. Only
                // combinations of the same length can match.
                if (cur.keys != null && cur.keys.Length == keys.Length)
                {
                    bool match = true;

                    // Order is ignored: every requested key must appear somewhere in the stored
                    // combination, so {Ctrl, A} matches {A, Ctrl}. With duplicated keys, {A, A}
                    // also matches {A, B}.
                    for (int k = 0; match && k < keys.Length; k++)
                    {
                        Key key = keys[k];
                        match = false;

                        for (int j = 0; j < cur.keys.Length; j++)
                        {
                            if (cur.keys[j] == key)
                            {
                                match = true;
                                break;
                            }
                        }
                    }

                    if (match)
                    {
                        control = cur;
                        break;
                    }
                }
            }

            if (control == null)
            {
                control = new AttachedRuntimeControl();
                // The caller's array is stored by reference, so later changes to it change the
                // binding.
                control.keys = keys;
                state.attachedControls.Add(control);
            }

            control.menu = menu;
        }
			
		//######################################################################
		#region FULLSCREEN MODE SWITCH

		/// <summary>
		/// Switches to the current desktop resolution and last used depth stencil buffer format
		/// </summary>
		public void SwitchToFullscreen()
		{
            RuntimeCache state = (RuntimeCache)cache;

            if (state.device == null)
            {
                throw new D3DUTException("No device.");
            }

            if (state.outputMode == OutputDisplayMode.MultiheadFullscreen)
            {
                throw new D3DUTException("Multihead not supported");
            }

            // Uses the current desktop mode of the adapter the device was created on.
            DisplayMode desktopMode = Manager.Adapters[state.device.DeviceCaps.AdapterOrdinal].CurrentDisplayMode;

            // Keeps the depth stencil format last used, so only the resolution and format change.
            SwitchToFullscreen(desktopMode, state.outputDepthStencilFormat);
		}

		/// <summary>
		/// Switches to the given mode and last used depth stencil buffer format
		/// </summary>
		/// <param name="mode">The video mode</param>
		public void SwitchToFullscreen(DisplayMode mode)
		{
            RuntimeCache state = (RuntimeCache)cache;

            if (state.device == null)
            {
                throw new D3DUTException("No device.");
            }

            if (mode.Format == Format.Unknown)
            {
                throw new D3DUTException("Unknown format.");
            }

            if (state.outputMode == OutputDisplayMode.MultiheadFullscreen)
            {
                throw new D3DUTException("Multihead not supported");
            }

			SwitchToFullscreen(mode, state.outputDepthStencilFormat);
		}

		/// <summary>
		/// Switches to specified mode
		/// </summary>
		/// <param name="mode">The new mode to be used</param>
		/// <param name="depthStencil">The depth stencil buffer format</param>
		public void SwitchToFullscreen(DisplayMode mode, DepthFormat depthStencil)
		{
            RuntimeCache state = (RuntimeCache)cache;

            if (state.device == null)
            {
                throw new D3DUTException("No device.");
            }

            if (mode.Format == Format.Unknown)
            {
                throw new D3DUTException("Unknown format.");
            }

            if (depthStencil == DepthFormat.Unknown)
            {
                throw new D3DUTException("Unknown depth format.");
            }

            if (state.outputMode == OutputDisplayMode.MultiheadFullscreen)
            {
                throw new D3DUTException("Multihead not supported");
            }

            // Multisampling and vsync carry over from the current output; only mode, size, format,
            // depth and refresh rate change.
            state.ResetOutput(OutputDisplayMode.Fullscreen, 
                new Size(mode.Width, mode.Height), 
                mode.Format,
                depthStencil,
                mode.RefreshRate,
                state.outputMultiSample,
                state.outputVSync,
                true);
        }

        #endregion //SWITCH FULLSCREEN
        //######################################################################
        #region WINDOWED MODE SWITCH

        /// <summary>
		/// Switches to the last used resolution (updated when users resize the window).
		/// </summary>
		public void SwitchToWindowed()
		{
            RuntimeCache state = (RuntimeCache)cache;

            if (state.device == null)
            {
                throw new D3DUTException("No device.");
            }

            if (state.outputMode == OutputDisplayMode.MultiheadFullscreen)
            {
                throw new D3DUTException("Multihead not supported");
            }

            SwitchToWindowed(state.outputDepthStencilFormat);
        }

		/// <summary>
		/// Switches to windowed mode and specified depth stencil buffer format
		/// </summary>
		public void SwitchToWindowed(DepthFormat depthStencil)
		{
            RuntimeCache state = (RuntimeCache)cache;

            Size size;

            // Leaving fullscreen halves the stored size, so a 1920x1080 fullscreen output becomes
            // a 960x540 window. In windowed mode the size is kept unchanged.
            if(state.outputMode == OutputDisplayMode.Windowed) {
                size = state.outputSize;
            } else {
                // The size is computed before the device checks below, but it is only used if they
                // pass.
                size = new Size(state.outputSize.Width >> 1, state.outputSize.Height >> 1);
            }

            if (state.device == null)
            {
                throw new D3DUTException("No device.");
            }

            if (state.outputMode == OutputDisplayMode.MultiheadFullscreen)
            {
                throw new D3DUTException("Multihead not supported");
            }

            // Format and refresh rate are taken from the current output settings, not from the
            // mode that was used in fullscreen.
            state.ResetOutput(OutputDisplayMode.Windowed,
                size,
                state.outputFormat,
                depthStencil,
                state.outputRefreshRate,
                state.outputMultiSample,
                state.outputVSync,
                true); 
        }

		#endregion //SWITCH WINDOWED

		#region Device enumeration
		//######################################################################

		/// <summary>
		/// Creates new device.
		/// </summary>
		public void CreateDevice()
		{
            RuntimeCache state = (RuntimeCache)cache;

            // Only one device per runtime; a second call throws instead of replacing it.
            if (state.device != null)
            {
                throw new D3DUTException("Cannot create new device: device already exists.");
            }

            // Set before the native call so the window resize caused by creating the output is not
            // reported as a user resize.
            state.ignoreResizeEvent = true;

            IntPtr pOut;

            // The empty string is passed as the device id argument; every other argument comes
            // from the cached output settings.
            int ret = InteropGUI.Runtime_CreateResetOutput(state.handle, "",
                state.outputMode,
                state.outputSize.Width,
                state.outputSize.Height,
                (Jaldefen.Graphics.D3DUT.Interop.Format)state.outputFormat,
                (Jaldefen.Graphics.D3DUT.Interop.DepthFormat)state.outputDepthStencilFormat,
                state.outputRefreshRate,
                state.outputMultiSample,
                state.outputVSync ? 1 : 0,
                out pOut);

            if (!Common.Success(ret))
            {
                throw new D3DUTException("Device create failed: " + Common.TranslateResultCode(ret));
            }

            // The native device handle is wrapped and handed to the cache, which raises
            // DeviceCreated.
            state.OnDeviceCreated(new Device(DeviceCache.FromHandle(pOut, state)));
		}

		/// <summary>
		/// Gets all device identifiers.
		/// </summary>
		/// <returns>A list of output device identifiers.</returns>
		public unsafe string[] GetOutputDeviceIDs()
		{
			// Starts at 1024 chars and doubles while the native call fails and reports a size
			// equal to the buffer length.
			char[] buffer = new char[1024];
			int size, ret;

			while (true)
			{
				// Each try pins the current buffer, so a retry passes the enlarged one.
				fixed (char* p = &buffer[0])
					ret = InteropGUI.Runtime_GetOutputDeviceIDs(Handle, p, buffer.Length, out size);
				if (Common.Success(ret) || size != buffer.Length)
					break;
				//insufficient buffer size
				buffer = new char[buffer.Length * 2];
			}

			if (!Common.Success(ret))
			{
				throw new D3DUTException("Cannot obtain output device IDs.", ret);
			}

			{
				int i, j;
				// Starts at -1: the list is a series of NUL-terminated strings followed by one
				// extra closing NUL. For example, "a\0b\0\0" has 3 NULs and yields 2 ids.
				int numNulls = -1;

				for (i = 0; i < size; i++)
				{
					if (buffer[i] == '\0')
					{
						numNulls++;
					}
				}

				// An empty list of just "\0" gives zero ids; a size of zero gives -1 and the array
				// allocation throws.
				string[] ids = new string[numNulls];

				i = 0;
				for (j = 0; j < numNulls; j++)
				{
					int begin = i;
					while (buffer[i] != '\0') i++;
					// Each id runs from the current index to the next NUL, and i then skips that
					// NUL.
					ids[j] = new string(buffer, begin, i - begin);
					i++;
				}

				return ids;
			}
		}

        /// <summary>
        /// Enumerates the display modes of the given output device.
        /// </summary>
        /// <param name="deviceID">The output device identifier</param>
        /// <param name="request">The requested mode description</param>
        /// <param name="flags">The search flags</param>
        /// <returns>The matching display mode descriptions.</returns>
        public unsafe OutputDisplayModeDesc[] EnumOutputModes(string deviceID, OutputDisplayModeDesc request, DisplayModeSearchFlags flags)
		{
			// Uses the same grow-by-doubling retry as GetOutputDeviceIDs, starting at 1024
			// entries.
			OutputDisplayModeDesc[] buffer = new OutputDisplayModeDesc[1024];
			int size, ret;

			while (true)
			{
				// The request is passed by ref, so the native side may change this local copy; the
				// caller's value is not affected. Each try pins the current buffer.
				fixed (OutputDisplayModeDesc* p = &buffer[0])
					ret = InteropGUI.Runtime_EnumOutputDisplayModeDescs(Handle, deviceID, ref request, flags, p, buffer.Length, out size);
				if (Common.Success(ret) || size != buffer.Length)
					break;
				//insufficient buffer size
				buffer = new OutputDisplayModeDesc[buffer.Length * 2];
			}

			if (!Common.Success(ret))
			{
				throw new D3DUTException("Cannot enumerate modes.", ret);
			}

			// The result is trimmed to the count the native call reported.
			OutputDisplayModeDesc[] modes = new OutputDisplayModeDesc[size];
			Array.Copy(buffer, modes, size);

			return modes;
		}
		#endregion
	}

    /// <summary>
    /// Represents a menu invocation attached to a given action (mouse button or keyboard key or combination).
    /// </summary>
    sealed class AttachedRuntimeControl
    {
        /// <summary>
        /// Invokes the menu
        /// </summary>
        public void Invoke()
        {
            // Throws NullReferenceException if no menu has been set.
            menu.Invoke();
        }

        /// <summary>
        /// The keys that invoke the menu
        /// </summary>
        public Key[] keys = null;

        /// <summary>
        /// The mouse button that invokes the menu
        /// </summary>
        public MouseButton button = MouseButton.None;

        /// <summary>
        /// The menu to invoke
        /// </summary>
        public Menu menu = null;
    }
}
