using System;
using System.Collections;
using Jaldefen.Graphics.D3DUT.Interop;

namespace Jaldefen.Graphics.D3DUT
{
	/// <summary>
	/// This interface is the main runtime interface object, contains all the information of the runtime and child objects.
	/// </summary>
	internal sealed partial class RuntimeCache : BaseCache
	{
		public OutputDisplayMode outputMode;
		public Size outputSize;
		public Format outputFormat;
		public DepthFormat outputDepthStencilFormat;
		public int outputRefreshRate;
		public MultiSampleType outputMultiSample;
		public bool outputVSync;
		/// <summary>
		/// The most keys that can be held down at once; OnKeyDown asserts below this limit.
		/// </summary>
		public const int MaxKeyPressed = 128;

		/// <summary>
		/// Depth formats listed in order of preference.
		/// </summary>
		private static DepthFormat[] depthSelection = new DepthFormat[] { DepthFormat.D24S8, DepthFormat.D24X4S4, DepthFormat.D15S1, DepthFormat.D32, DepthFormat.D24X8, DepthFormat.D16 };
		private Runtime internalProvider = null;

		private CallbackHandler callback = null;
		public bool ignoreResizeEvent = false;
		public Device device = null;
		public MouseCursorType currentCursor = MouseCursorType.Arrow;
		public Hashtable menuItemTable = new Hashtable();
		public ArrayList attachedControls = new ArrayList();
		public Key[] keyPressed = new Key[MaxKeyPressed];
		public int keyPressedCnt = 0;

		/// <summary>
		/// Static, so it tracks whether any runtime exists, not a particular instance.
		/// </summary>
		public static bool instantied = false;

		public event DeviceCreatedEventHandler DeviceCreated;
		public event PaintEventHandler Paint;
		public event EventHandler Resized;
		public event IdleEventHandler Idle;
		public event MouseMoveEventHandler MouseMove;
		public event MouseUpEventHandler MouseUp;
		public event MouseDownEventHandler MouseDown;
		public event MouseWheelEventHandler MouseWheel;
		public event KeyEventHandler KeyUp;
		public event KeyEventHandler KeyDown;

		private RuntimeCache(IntPtr handle) : base(null, handle)
		{
			instantied = true;
			// route the native runtime events to this cache
			callback = new CallbackHandler(OnRuntimeEvent);
			// The delegate is kept in a field so it is not collected while native code still holds
			// it.
			InteropGUI.Runtime_SetCallback(handle, callback);
		}

		public override void RegisterProvider(Base obj)
		{
			// remember the first Runtime that registered itself, it's the internal provider
			if (internalProvider == null)
				internalProvider = obj as Runtime;
			base.RegisterProvider(obj);
		}

		public override void UnregisterProvider(Base obj)
		{			
			// if the internal provider is unregistering itself, find a new one
			if (object.ReferenceEquals(obj, internalProvider))
			{
				// Providers other than the current one remain, so one of them takes over as event
				// sender.
				if (refs.Count > 1)
				{
					IDictionaryEnumerator enm = refs.GetEnumerator();
					// Moves onto the first entry, then on until one that is not the current provider.
					enm.MoveNext();
					while (object.ReferenceEquals(enm.Value, internalProvider))
						enm.MoveNext();
	internalProvider = enm.Value as Runtime;
				}
				else
					internalProvider = null;
			}
			// call the base version			
			base.UnregisterProvider(obj);
		}

		protected override void Dispose(bool disposing)
		{
			if (device != null)
			{
				if (!device.Disposed)
					device.Dispose();
			}
			// The device is disposed before the runtime handle it was created from is released.
			device = null;
			internalProvider = null;
			base.Dispose (disposing);
			
			instantied = false;
			InteropGUI.Runtime_Release(handle);
			handle = IntPtr.Zero;
		}

		public void OnDeviceCreated(Device newDevice)
		{
			// The finally block makes sure the new device is stored even if disposing the old one
			// throws.
			try 
			{
				// if the current device is still around, get rid of it
				if (device != null) 
				{
					// get a copy of the handle
					DeviceCache oldCache = device.cache as DeviceCache;
					// set it to null, if this is the last call, cache gets disosed
					device.Dispose();
					// be sure, dispose it
					if (!oldCache.Disposed)
						oldCache.Dispose();
				}
			}
			finally 
			{
				// now set the value
				device = newDevice;
			}

			if (DeviceCreated != null)
				DeviceCreated(internalProvider, newDevice);
		}
		public void OnPaint()
		{
			// did the device get lost
			if (device != null) 
			{
				// no, no paint
				ResultCode result;
				device.CheckCooperativeLevel(out result);
				// A lost device that can be reset is rebuilt here instead of painting.
				if (ResultCode.DeviceNotReset == result) 
				{
					ResetOutput(false);
					return;
				}

				// do we have an event handler
				if ((result == ResultCode.Success) &&
					(Paint != null))
					Paint(internalProvider);
			}
		}
		public void OnIdle()
		{
			// do we have an event handler
			if (Idle != null)
				Idle(internalProvider);
		}
		public void OnMouseMove(MouseEventArgs e)
		{
			// do we have an event handler
			if (MouseMove != null)
				MouseMove(internalProvider, e);
		}
		public void OnMouseUp(MouseEventArgs e)
		{
			// do we have an event handler
			if (MouseUp != null)
				MouseUp(internalProvider, e);
			
			// check the control attached to this event
			foreach (AttachedRuntimeControl control in attachedControls) 
			{
				// Only the first control bound to this button runs.
				if (control.button == e.Button) 
				{
					control.Invoke();
					// once we invoked a control, we do not want to invoke another
					break;
				}
			}
		}
		public void OnMouseDown(MouseEventArgs e)
		{
			// do we have an event handler
			if (MouseDown != null)
				MouseDown(internalProvider, e);
		}
		public void OnMouseWheel(MouseEventArgs e)
		{
			// do we have an event handler
			if (MouseWheel != null)
				MouseWheel(internalProvider, e);
		}
		public void OnKeyUp(KeyEventArgs e)
		{
			// do we have an event handler
			if (KeyUp != null)
				KeyUp(internalProvider, e);

			// remove the pressed key from the pressedKeys array
			int i = 0;
			// Finds the key's slot; if i reaches keyPressedCnt the key was never recorded.
			for (; (i < keyPressedCnt) && (keyPressed[i] != e.KeyCode); i++) { }
			if (i < keyPressedCnt) 
			{
				// Shifts the later keys down one slot to keep the list packed. With keys [A,B,C]
				// and B released, the list becomes [A,C] and the count drops to 2.
				if (i < (keyPressedCnt - 1))
					for (int j = i; j < (keyPressedCnt - 1); j++)
						keyPressed[j] = keyPressed[j + 1];
				keyPressedCnt--;
			}
		}
		public void OnKeyDown(KeyEventArgs e)
		{
			System.Diagnostics.Trace.Assert(keyPressedCnt < MaxKeyPressed, "Too many pressed keys at one time.");

			bool found = false;
			// search if the key is already in the pressedKeys
			for (int i = 0; i < keyPressedCnt; i++)
				if (keyPressed[i] == e.KeyCode) 
				{
					found = true;
					break;
				}
			// add a new key to state list
			if (!found) 
			{
				keyPressed[keyPressedCnt] = e.KeyCode;
				keyPressedCnt++;

				// do we have an event handler
				if (KeyDown != null)
					KeyDown(internalProvider, e);

				// check the control attached to this event
				foreach (AttachedRuntimeControl control in attachedControls) 
				{
					if (control.keys != null) 
					{
						// check if it's the same count
						if (control.keys.Length == keyPressedCnt) 
						{
							// assume the keys are the same until we find out different keys
							bool same = true;

							for (int j = 0; (same) && (j < keyPressedCnt); j++) 
							{
								// get the key
								Key key = keyPressed[j];
								same = false;
							
								// look into the control keys
								foreach (Key controlKey in control.keys) 
								{
									if (controlKey == key) 
									{
										same = true;
										break;
									}
								}
							}
							
							// if the accelerators are the same, invoke
							if (same) 
							{
								control.Invoke();
								// reset all the pressed keys
								keyPressedCnt = 0;
								break;
							}
						}
					}
				}
			}
		}
		
		internal int OnRuntimeEvent(IntPtr sender, CallbackCode code, int param1, int param2, int param3)
		{
			switch (code) 
			{
				case CallbackCode.Resized:
					OnResize(param1, param2);
					break;
				case CallbackCode.Idle:
					OnIdle();
					break;
				case CallbackCode.Paint:
					OnPaint();
					break;
				case CallbackCode.MouseDown:
					OnMouseDown(new MouseEventArgs((MouseButton)param3, param1, param2, 0));
					break;
				case CallbackCode.MouseUp:
					OnMouseUp(new MouseEventArgs((MouseButton)param3, param1, param2, 0));
					break;
				case CallbackCode.MouseMove:
					OnMouseMove(new MouseEventArgs(MouseButton.None, param1, param2, 0));
					break;
				case CallbackCode.MouseWheel:
					OnMouseWheel(new MouseEventArgs(MouseButton.None, param1, param2, param3));
					break;
				case CallbackCode.KeyDown:
					OnKeyDown(new KeyEventArgs((Key)param1, false, false, false));
					break;
				case CallbackCode.KeyUp:
					OnKeyUp(new KeyEventArgs((Key)param1, false, false, false));
					break;
				case CallbackCode.MenuItemSelected:
					// param1 is the id passed to RegisterMenuItem; an unknown id gives null here
					// and the call below throws.
					MenuItem item = (MenuItem)menuItemTable[param1];
					item.OnClicked();
					break;
			}
			// The native side always gets 0 back, whatever event was handled.
			return 0;
		}

		/// <summary>
		/// Reset the output context.
		/// </summary>
		/// <param name="newOutputMode"></param>
		/// <param name="newOutputSize"></param>
		/// <param name="newOutputFormat"></param>
		/// <param name="newOutputDepthStencilFormat"></param>
		/// <param name="newOutputRefreshRate"></param>
		/// <param name="newOutputMultiSample"></param>
		/// <param name="newOutputVSync"></param>
		/// <param name="ignoreResizeEvent"></param>
		/// <remarks>If you request only the DeviceLost event to be fired the Resized event will fire. 
		/// The Resized event is only fired when the Device is Reset.</remarks>
		public void ResetOutput(OutputDisplayMode newOutputMode, Size newOutputSize, Format newOutputFormat, DepthFormat newOutputDepthStencilFormat, int newOutputRefreshRate, MultiSampleType newOutputMultiSample, bool newOutputVSync, bool ignoreResizeEvent)
		{
			this.ignoreResizeEvent = ignoreResizeEvent;
			// The device is told before the native reset so it can release what must not survive
			// one.
			device.PreReset();
			IntPtr deviceHandle;
			// deviceHandle comes back non-zero when a new device was created and zero when the
			// existing one was reset.
			int result = InteropGUI.Runtime_CreateResetOutput(handle, null, newOutputMode, newOutputSize.Width, newOutputSize.Height, (Interop.Format)newOutputFormat, (Interop.DepthFormat)newOutputDepthStencilFormat, newOutputRefreshRate, newOutputMultiSample, newOutputVSync ? 1 : 0, out deviceHandle);
			// The stored output settings change only after Success; any failure throws and leaves
			// the old settings in place.
			switch ((ResultCode)result) 
			{
				case ResultCode.DeviceLost:
					throw new DeviceLostException(result);
				case ResultCode.DriverInternalError:
					throw new DriverInternalErrorException(result);
				case ResultCode.OutOfMemory:
					throw new OutOfMemoryException();
				case ResultCode.OutOfVideoMemory:
					throw new OutOfVideoMemoryException(result);
				case ResultCode.InvalidCall:
					throw new InvalidCallException(result);
				case ResultCode.Success:
					break;
				default:
					throw new D3DUTException(Interop.Common.TranslateResultCode(result));
			}
			outputMode = newOutputMode;
			outputSize = newOutputSize;
			outputFormat = newOutputFormat;
			outputDepthStencilFormat = newOutputDepthStencilFormat;
			outputRefreshRate = newOutputRefreshRate;
			outputMultiSample = newOutputMultiSample;
			outputVSync = newOutputVSync;
			Console.Out.Flush();
			
			// generate the event, depending if the device was disposed or reset
			if (deviceHandle == IntPtr.Zero) 
			{
				// reset the device now so we can tell everyone if they want to dispose some objects
				device.PostReset();
			}
			else 
				OnDeviceCreated(new Device(DeviceCache.FromHandle(deviceHandle, this)));

			// if we ignore the resized event to be fired
			if (ignoreResizeEvent && (Resized != null))
				Resized(internalProvider, new EventArgs());	
		}

		/// <summary>
		/// Resets the output context using all the current settings.
		/// </summary>
		/// <param name="ignoreResizeEvent"></param>
		/// <remarks>If you request only the DeviceLost event to be fired the Resized event will fire. 
		/// The Resized event is only fired when the Device is Reset.</remarks>
		public void ResetOutput(bool ignoreResizeEvent)
		{
			// reset the output context
			ResetOutput(outputMode, outputSize, outputFormat, outputDepthStencilFormat, outputRefreshRate, outputMultiSample, outputVSync, ignoreResizeEvent);
		}

		public void RegisterMenuItem(MenuItem item, int id)
		{
			// Hashtable.Add throws if the id is already registered.
			menuItemTable.Add(id, item);
		}

		public void UnregisterMenuItem(int id)
		{
			menuItemTable.Remove(id);
		}
	}
}
