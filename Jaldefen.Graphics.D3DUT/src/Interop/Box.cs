/*
 * Six unsigned fields in sequential layout for native interop; Create returns all zero.
 */
using System.Runtime.InteropServices;

namespace Jaldefen.Graphics.D3DUT.Interop
{
	[StructLayout(LayoutKind.Sequential)]
	internal struct Box
	{
	    uint Left;
	    uint Top;
	    uint Right;
	    uint Bottom;
	    uint Front;
	    uint Back;

		public static Box Create()
		{
			return new Box();
		}
	}
}
