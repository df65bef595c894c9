/*
 * Two unsigned fields in sequential layout for native interop; Create returns both zero.
 */
using System.Runtime.InteropServices;

namespace Jaldefen.Graphics.D3DUT.Interop
{
    [StructLayout(LayoutKind.Sequential)]
	// ReSharper disable once InconsistentNaming
	internal struct ClipStatus
	{
	    uint ClipUnion;
	    uint ClipIntersection;

		public static ClipStatus Create()
		{
			return new ClipStatus();
		}
	}
}
