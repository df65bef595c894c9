/*
 * Holds an RGBA colour as four floats and moves it to and from XML as four space-separated numbers
 * in red, green, blue, alpha order; copies take the four values.
 */
using System.Globalization;
using System.Xml;
using Jaldefen.Mve.Core;

namespace Jaldefen.Mve.Visualization
{
	/// <summary>
	/// A colour with components 0..1; written as "r g b a".
	/// </summary>
	[DataObject("A colour with red, green, blue and alpha components in the range 0..1.")]
	public class ColorRGBA : DataObject
	{
		public float RedF, GreenF, BlueF, AlphaF;

		public ColorRGBA() { }

		/// <summary>
		/// An opaque colour (alpha 1); the components are stored as given.
		/// </summary>
		public ColorRGBA(float red, float green, float blue)
			: this(red, green, blue, 1)
		{
		}

		public ColorRGBA(float red, float green, float blue, float alpha)
		{
			RedF = red;
			GreenF = green;
			BlueF = blue;
			AlphaF = alpha;
		}

		public override void ReadData(XmlTextReader xmlTextReader)
		{
			double[] numbers = ReadNumbers(xmlTextReader);
			// Each number is read as a double and narrowed to float; fewer than four numbers
			// throws, and values outside 0..1 are kept as read.
			RedF = (float)numbers[0];
			GreenF = (float)numbers[1];
			BlueF = (float)numbers[2];
			AlphaF = (float)numbers[3];
		}

		public override void WriteData(XmlTextWriter xmlTextWriter)
		{
			// The "R" format with the invariant culture writes text that parses back to the same
			// float.
			xmlTextWriter.WriteString(string.Join(" ", RedF.ToString("R", CultureInfo.InvariantCulture), GreenF.ToString("R", CultureInfo.InvariantCulture),
				BlueF.ToString("R", CultureInfo.InvariantCulture), AlphaF.ToString("R", CultureInfo.InvariantCulture)));
		}

		public override IDataObject DeepCopy()
		{
			return new ColorRGBA(RedF, GreenF, BlueF, AlphaF);
		}
	}
}
