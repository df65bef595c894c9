using System;

namespace Jaldefen.Graphics.D3DUT.Interop
{
	/// <summary>
	/// Helpers shared by the calls into the native library.
	/// </summary>
	internal static class Common
	{
		/// <summary>
		/// True for a success code, which is never negative (as SUCCEEDED).
		/// </summary>
		internal static bool Success(int result)
		{
			return result >= 0;
		}

		/// <summary>
		/// The name of a known result code, else the code in hexadecimal.
		/// </summary>
		internal static string TranslateResultCode(int result)
		{
			return Enum.IsDefined(typeof(ResultCode), result) ? ((ResultCode)result).ToString() : "0x" + result.ToString("X8");
		}

		internal static int BoolToInt(bool value)
		{
			return value ? 1 : 0;
		}

		/// <summary>
		/// The size in bytes of one vertex of the given format.
		/// </summary>
		internal static int FVFStride(VertexFormats format)
		{
			int fvf = (int)format;
			int size = 0;
			switch (fvf & 0x400E)
			{
				case (int)VertexFormats.None: break;
				case (int)VertexFormats.Position: size = 12; break;
				case (int)VertexFormats.Transformed: case (int)VertexFormats.PositionW: size = 16; break;
				// position with 1 to 5 blend weights
				default: size = 12 + 4 * (((fvf & 0xE) - 4) / 2); break;
			}
			if ((format & VertexFormats.Normal) != 0) size += 12;
			if ((format & VertexFormats.PointSize) != 0) size += 4;
			if ((format & VertexFormats.Diffuse) != 0) size += 4;
			if ((format & VertexFormats.Specular) != 0) size += 4;
			for (int i = 0; i < ((fvf >> 8) & 0xF); i++)
			{
				// two bits per set of texture coordinates: 0 two floats, 1 three, 2 four, 3 one
				int coordinates = (fvf >> (16 + 2 * i)) & 3;
				size += coordinates == 3 ? 4 : 8 + 4 * coordinates;
			}
			return size;
		}
	}
}
