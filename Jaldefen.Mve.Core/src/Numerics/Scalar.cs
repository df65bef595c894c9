/*
 * Wraps one double as a data object that reads the first number of its element, writes the value
 * back as text and copies by value.
 */
using System.Xml;
using Jaldefen.Mve.Core;

namespace Jaldefen.Mve.Numerics
{
	/// <summary>
	/// One real number; written as its invariant text, e.g. 0.5.
	/// </summary>
	[DataObject("A real number.")]
	public class Scalar : DataObject
	{
		public double Value;

		public Scalar() { }

		public Scalar(double value)
		{
			Value = value;
		}

		public override void ReadData(XmlTextReader xmlTextReader)
		{
			// Only the first number read is kept; an empty read throws IndexOutOfRangeException.
			Value = ReadNumbers(xmlTextReader)[0];
		}

		public override void WriteData(XmlTextWriter xmlTextWriter)
		{
			xmlTextWriter.WriteString(Text(Value));
		}

		public override IDataObject DeepCopy()
		{
			return new Scalar(Value);
		}

		public static explicit operator double(Scalar scalar)
		{
			return scalar.Value;
		}

		public static implicit operator Scalar(double value)
		{
			return new Scalar(value);
		}
	}
}
