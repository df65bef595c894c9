using System.Runtime.InteropServices;

namespace Jaldefen.Graphics.D3DUT.Interop
{
	/// <summary>
	/// The D3DADAPTER_IDENTIFIER9 structure contains Microsoft® Direct3D® 9 adapter information.
	/// <para><c>See MSDN: D3DADAPTER_IDENTIFIER9</c></para>
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	// ReSharper disable once InconsistentNaming
	internal struct AdapterIdentifier
	{
		/// <summary>
		/// A string that contains the name of the driver. This name can be used to programmatically choose among alternative drivers for multiple graphics cards.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
		public byte[] Driver;
		/// <summary>
		/// A string that contains the description of the display adapter with which the specified Direct3D9 object is associated. This information can be displayed to the end user.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
		public byte[] Description;
		/// <summary>
		/// A string that contains the device name for the display device as used by a GDI application. See EnumDisplayDevices.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
		public byte[] DeviceName;
		/// <summary>
		/// The lowest 32 bits of the version number of the driver for the display device.. 
		/// </summary>
		public uint DriverVersionLowPart;
		/// <summary>
		/// The highest 32 bits of the version number of the driver for the display device.. 
		/// </summary>
		public uint DriverVersionHighPart;
		/// <summary>
		/// The PCI vendor identifier or zero if unknown.
		/// </summary>
		public uint VendorId;
		/// <summary>
		/// The PCI identifier of the device or zero if unknown.
		/// </summary>
		public uint DeviceId;
		/// <summary>
		///  The PCI identifier of the device's subsystem or zero if unknown.
		/// </summary>
		public uint SubSysId;
		/// <summary>
		/// The PCI identifier of the device's revision level or zero if unknown.
		/// </summary>
		public uint Revision;
		/// <summary>
		/// A GUID that describes the Direct3D9 driver for the adapter. Applications that save state information, such as user settings, when setting up a device can use these GUIDs to identify outdated drivers.
		/// </summary>
		public GUID DeviceIdentifier;
		/// <summary>
		/// Determines whether the system has been has been Windows Hardware Quality Labwas (WHQL) certified for the display driver. 
		/// </summary>
		public uint WHQLLevel;

		/// <summary>
		/// Arrays are preallocated at their SizeConst lengths; ByValArray marshalling requires
		/// arrays at least that long.
		/// </summary>
		public static AdapterIdentifier Create()
		{
			// Driver and Description hold 512 bytes each and DeviceName holds 32, matching the
			// native fixed-size buffers; field order must stay as declared for the sequential
			// layout.
			return new AdapterIdentifier
			{
				Driver = new byte[512],
				Description = new byte[512],
				DeviceName = new byte[32],
				DeviceIdentifier = GUID.Create()
			};
		}
	}
}
