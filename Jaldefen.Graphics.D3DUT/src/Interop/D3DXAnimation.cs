using System;
using System.Runtime.InteropServices;

namespace Jaldefen.Graphics.D3DUT.Interop {
	/// <summary>
	/// Field order, including the doubles, must match the native layout.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	// ReSharper disable once InconsistentNaming
	internal struct D3DXEVENT_DESC {
		/// <summary>
		/// What kind of event is this?
		/// </summary>
		public D3DXEVENT_TYPE Type;
		/// <summary>
		/// The track index on which to do the work.
		/// </summary>
		public uint Track;
		/// <summary>
		/// The time the event will start.
		/// </summary>
		public double StartTime;
		/// <summary>
		/// The duration over which to perform the event.
		/// </summary>
		public double Duration;
		/// <summary>
		/// The blend transition to use for this event.
		/// </summary>
		public D3DXTRANSITION_TYPE Transition;
		/// <summary>
		/// The absolute value of the track speed or blend weight to use during the event.
		/// </summary>
		public float Weight;

		/// <summary>
		/// Only Track and Weight are set; the enum fields stay at their zero values.
		/// </summary>
		public static D3DXEVENT_DESC Create() {
			return new D3DXEVENT_DESC {
				Track = 0,
				Weight = 0
			};
		}
	}

	/// <summary>
	/// The callback data pointer is not owned by this struct.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	// ReSharper disable once InconsistentNaming
	internal struct D3DXKEY_CALLBACK {
		/// <summary>
		/// The time of the key. 
		/// </summary>
		public float Time;
		/// <summary>
		/// The user callback data associated with this key. 
		/// </summary>
		public IntPtr pCallbackData;

		/// <summary>
		/// pCallbackData stays IntPtr.Zero.
		/// </summary>
		public static D3DXKEY_CALLBACK Create() {
			return new D3DXKEY_CALLBACK {
				Time = 0
			};
		}
	}

	/// <summary>
	/// A time paired with a quaternion value.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	// ReSharper disable once InconsistentNaming
	internal struct D3DXKEY_QUATERNION {
		/// <summary>
		/// The time of the key. 
		/// </summary>
		public float Time;
		/// <summary>
		/// The value of the animation key. 
		/// </summary>
		public D3DXQUATERNION Value;

		/// <summary>
		/// Value keeps its default, all-zero contents.
		/// </summary>
		public static D3DXKEY_QUATERNION Create() {
			return new D3DXKEY_QUATERNION {
				Time = 0
			};
		}
	}

	/// <summary>
	/// A time paired with a three-component vector value.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	// ReSharper disable once InconsistentNaming
	internal struct D3DXKEY_VECTOR3 {
		/// <summary>
		/// The time of the key. 
		/// </summary>
		public float Time;
		/// <summary>
		/// The value of the animation key. 
		/// </summary>
		public D3DXVECTOR3 Value;

		/// <summary>
		/// Value keeps its default, all-zero contents.
		/// </summary>
		public static D3DXKEY_VECTOR3 Create() {
			return new D3DXKEY_VECTOR3 {
				Time = 0f
			};
		}
	}
}
