using System.Xml;
using Jaldefen.Mve.Core;

namespace Jaldefen.Mve.Numerics
{
	/// <summary>
	/// A vector of any length; written as its components separated by spaces, e.g. 1 2 3.
	/// </summary>
	[DataObject("A vector of real numbers of any length.")]
	public class VectorND : DataObject
	{
		private double[] values;

		public VectorND()
		{
			values = new double[0];
		}

		/// <summary>
		/// Wraps the given values without copying them.
		/// </summary>
		public VectorND(double[] values)
		{
			this.values = values;
		}

		public double this[int index]
		{
			get { return values[index]; }
			set { values[index] = value; }
		}

		public override void ReadData(XmlTextReader xmlTextReader)
		{
			values = ReadNumbers(xmlTextReader);
		}

		public override void WriteData(XmlTextWriter xmlTextWriter)
		{
			string[] parts = new string[values.Length];
			for (int i = 0; i < values.Length; i++)
				parts[i] = Text(values[i]);
			xmlTextWriter.WriteString(string.Join(" ", parts));
		}

		public override IDataObject DeepCopy()
		{
			return new VectorND((double[])values.Clone());
		}
	}
}
