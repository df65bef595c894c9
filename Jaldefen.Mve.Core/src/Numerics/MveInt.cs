/*
 * Holds one integer that a map reads and writes as invariant-culture text inside the wrapping
 * element, so 3 stays 3 whatever the machine's culture.
 */
using System.Xml;
using Jaldefen.Mve.Core;

namespace Jaldefen.Mve.Numerics
{
	/// <summary>
	/// One integer; written as its text, e.g. 3.
	/// </summary>
	[DataObject("An integer.")]
	public class MveInt : DataObject
	{
		public int Value;

		public MveInt() { }

		public MveInt(int value)
		{
			Value = value;
		}

		public override void ReadData(XmlTextReader xmlTextReader)
		{
			// ReadText leaves the reader on the element's end; Trim allows whitespace around the
			// digits, while empty or non-numeric text makes int.Parse throw.
			Value = int.Parse(ReadText(xmlTextReader).Trim(), System.Globalization.CultureInfo.InvariantCulture);
		}

		public override void WriteData(XmlTextWriter xmlTextWriter)
		{
			xmlTextWriter.WriteString(Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
		}

		public override IDataObject DeepCopy()
		{
			return new MveInt(Value);
		}
	}
}
