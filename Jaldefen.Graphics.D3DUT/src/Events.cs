/*
 * Declares the delegate types for events, whose sender is the Runtime (for MenuItemEventHandler,
 * the MenuItem), together with the mouse and key argument classes and the exception types the
 * library throws. Each exception constructor that takes an int turns a result code into a message
 * through Common.TranslateResultCode and keeps the code in ErrorCode. The subclasses add no
 * members and pass their arguments to these constructors.
 */
using System;

namespace Jaldefen.Graphics.D3DUT
{
	public delegate void DeviceCreatedEventHandler(Runtime sender, Device device);
	public delegate void PaintEventHandler(Runtime sender);
	public delegate void IdleEventHandler(Runtime sender);
	public delegate void MouseMoveEventHandler(Runtime sender, MouseEventArgs e);
	public delegate void MouseUpEventHandler(Runtime sender, MouseEventArgs e);
	public delegate void MouseDownEventHandler(Runtime sender, MouseEventArgs e);
	public delegate void MouseWheelEventHandler(Runtime sender, MouseEventArgs e);
	public delegate void KeyEventHandler(Runtime sender, KeyEventArgs e);
	public delegate void MenuItemEventHandler(MenuItem sender);

	public class MouseEventArgs : EventArgs
	{
		private MouseButton button;
		private int x, y, delta;

		public MouseEventArgs(MouseButton button, int x, int y, int delta)
		{
			this.button = button;
			this.x = x;
			this.y = y;
			this.delta = delta;
		}

		public MouseButton Button { get { return button; } }
		public int X { get { return x; } }
		public int Y { get { return y; } }
		/// <summary>
		/// The wheel's turn.
		/// </summary>
		public int Delta { get { return delta; } }
	}

	public class KeyEventArgs : EventArgs
	{
		private Key keyCode;

		public KeyEventArgs(Key keyCode, bool alt, bool control, bool shift)
		{
			this.keyCode = keyCode;
		}

		public Key KeyCode { get { return keyCode; } }
	}

	/// <summary>
	/// A failure of the library or the device; ErrorCode holds the device's result code, if any.
	/// </summary>
	public class D3DUTException : Exception
	{
		private int errorCode;

		/// <summary>
		/// With a message alone, ErrorCode stays 0, the Success value.
		/// </summary>
		public D3DUTException(string message) : base(message) { }
		/// <summary>
		/// The message becomes the code's ResultCode name, or its hex digits: DeviceLost gives
		/// "DeviceLost", while an unknown code such as 0x80004005 gives "0x80004005".
		/// </summary>
		public D3DUTException(int code) : this(Interop.Common.TranslateResultCode(code), code) { }

		public D3DUTException(string message, int code) : base(message)
		{
			errorCode = code;
		}

		public int ErrorCode { get { return errorCode; } }
	}

	public class InvalidCallException : D3DUTException
	{
		public InvalidCallException(string message) : base(message) { }
		public InvalidCallException(int code) : base(code) { }
	}

	public class OutOfVideoMemoryException : D3DUTException
	{
		public OutOfVideoMemoryException(int code) : base(code) { }
	}

	public class NotAvailableException : D3DUTException
	{
		public NotAvailableException(int code) : base(code) { }
	}

	public class DeviceLostException : D3DUTException
	{
		public DeviceLostException(int code) : base(code) { }
	}

	public class DriverInternalErrorException : D3DUTException
	{
		public DriverInternalErrorException(int code) : base(code) { }
	}

	/// <summary>
	/// A resource that must let go of its device objects when the device is lost and make them again after the reset.
	/// </summary>
	internal interface IAutoResource
	{
		/// <summary>
		/// Called when the device is lost, to let go of its device objects; OnResetDevice makes
		/// them again after the reset, so the two calls alternate.
		/// </summary>
		void OnLostDevice();
		void OnResetDevice();
	}
}
