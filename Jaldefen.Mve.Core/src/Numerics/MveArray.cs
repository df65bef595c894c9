using System;
using System.Xml;
using Jaldefen.Mve.Core;

namespace Jaldefen.Mve.Numerics
{
	/// <summary>
	/// An N-dimensional array of data objects of one type, stored in row-major order (the last
	/// index changes fastest).
	/// </summary>
	[DataObject("An N-dimensional array of data objects of one type.")]
	public class MveArray : DataObject
	{
		private Type elemType;
		private int[] lengths;
		private IDataObject[] data;

		public MveArray() { }

		public MveArray(Type elemType, int[] lengths)
		{
			this.elemType = elemType;
			this.lengths = (int[])lengths.Clone();
			int count = 1;
			foreach (int length in lengths)
				count *= length;
			data = new IDataObject[count];
		}

		public Type ElemType
		{
			get { return elemType; }
		}

		/// <summary>
		/// A copy of the length of each dimension.
		/// </summary>
		public int[] Lengths
		{
			get { return (int[])lengths.Clone(); }
		}

		public IDataObject this[int[] index]
		{
			get { return data[Offset(index)]; }
			set { data[Offset(index)] = value; }
		}

		private int Offset(int[] index)
		{
			int offset = 0;
			for (int i = 0; i < lengths.Length; i++)
				offset = offset * lengths[i] + index[i];
			return offset;
		}

		/// <summary>
		/// Reads &lt;array type="..." lengths="2 3"&gt; with one &lt;item&gt; per element.
		/// </summary>
		public override void ReadData(XmlTextReader xmlTextReader)
		{
			NextChild(xmlTextReader);
			elemType = FindType(xmlTextReader.GetAttribute("type"));
			double[] numbers = ParseNumbers(xmlTextReader.GetAttribute("lengths"));
			lengths = new int[numbers.Length];
			for (int i = 0; i < numbers.Length; i++)
				lengths[i] = (int)numbers[i];
			data = ReadItems(xmlTextReader, elemType);
			NextChild(xmlTextReader);
		}

		public override void WriteData(XmlTextWriter xmlTextWriter)
		{
			WriteArray(xmlTextWriter, elemType, data, "lengths", string.Join(" ", lengths));
		}

		public override IDataObject DeepCopy()
		{
			MveArray copy = new MveArray(elemType, lengths);
			for (int i = 0; i < data.Length; i++)
				copy.data[i] = data[i] == null ? null : data[i].DeepCopy();
			return copy;
		}

		public override bool CheckConsistence()
		{
			int count = 1;
			foreach (int length in lengths)
				count *= length;
			return count == data.Length && ItemsConsistent(data, elemType);
		}
	}
}
