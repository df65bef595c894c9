/*
 * Holds a fixed-length array of data objects with one declared element type and a modification
 * time that changes when an element is replaced or the array is read. Elements are read from and
 * written to an array element with a type attribute and one item per element.
 */
using System;
using System.Collections;
using System.Xml;
using Jaldefen.Mve.Core;

namespace Jaldefen.Mve.Visualization
{
	/// <summary>
	/// A one-dimensional array of data objects of one type; the elements start null.
	/// </summary>
	[DataObject("An array of data objects of one type.")]
	public class UniformDataArray : DataObject, IEnumerable
	{
		private Type elemType;
		private IDataObject[] data;
		private long modificationTime = NextModificationTime();

		public UniformDataArray() { }

		public UniformDataArray(Type elemType, int count)
		{
			this.elemType = elemType;
			data = new IDataObject[count];
		}

		public Type ElemType
		{
			get { return elemType; }
		}

		public int Count
		{
			get { return data.Length; }
		}

		/// <summary>
		/// Changes on every write to the array.
		/// </summary>
		public long ModificationTime
		{
			get { return modificationTime; }
		}

		public IDataObject this[int index]
		{
			get { return data[index]; }
			set
			{
				data[index] = value;
				// Only replacing an element counts; changing the fields of an element in place
				// leaves the time as it is.
				modificationTime = NextModificationTime();
			}
		}

		public IEnumerator GetEnumerator()
		{
			// Enumerates in index order and includes null elements.
			return data.GetEnumerator();
		}

		/// <summary>
		/// Reads &lt;array type="..."&gt; with one &lt;item&gt; per element.
		/// </summary>
		public override void ReadData(XmlTextReader xmlTextReader)
		{
			NextChild(xmlTextReader);
			elemType = FindType(xmlTextReader.GetAttribute("type"));
			data = ReadItems(xmlTextReader, elemType);
			NextChild(xmlTextReader);
			modificationTime = NextModificationTime();
		}

		public override void WriteData(XmlTextWriter xmlTextWriter)
		{
			WriteArray(xmlTextWriter, elemType, data);
		}

		public override IDataObject DeepCopy()
		{
			UniformDataArray copy = new UniformDataArray(elemType, data.Length);
			for (int i = 0; i < data.Length; i++)
				copy.data[i] = data[i] == null ? null : data[i].DeepCopy();
			return copy;
		}

		public override bool CheckConsistence()
		{
			return ItemsConsistent(data, elemType);
		}
	}
}
