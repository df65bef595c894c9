/*
 * Holds a width by height grid of data objects of one element type in a flat row-major array, read
 * from and written to an array element that carries type, width and height attributes.
 */
using System;
using System.Xml;
using Jaldefen.Mve.Core;

namespace Jaldefen.Mve.Visualization
{
	/// <summary>
	/// A width x height array of data objects of one type, stored row by row.
	/// </summary>
	[DataObject("A two-dimensional array of data objects of one type.")]
	public class UniformDataArray2D : DataObject
	{
		private Type elemType;
		private int width, height;
		private IDataObject[] data;

		public UniformDataArray2D() { }

		public UniformDataArray2D(Type elemType, int width, int height)
		{
			this.elemType = elemType;
			this.width = width;
			this.height = height;
			data = new IDataObject[width * height];
		}

		public int Width
		{
			get { return width; }
		}

		public int Height
		{
			get { return height; }
		}

		public IDataObject this[int x, int y]
		{
			// Example: with width 4, (1, 2) is index 9. Only the flat index is checked, so (4, 0)
			// reaches the same element as (0, 1).
			get { return data[y * width + x]; }
			set { data[y * width + x] = value; }
		}

		/// <summary>
		/// Reads &lt;array type="..." width="W" height="H"&gt; with one &lt;item&gt; per element,
		/// row by row.
		/// </summary>
		public override void ReadData(XmlTextReader xmlTextReader)
		{
			NextChild(xmlTextReader);
			elemType = FindType(xmlTextReader.GetAttribute("type"));
			// Width and height come from attributes while the element count comes from the items,
			// so they can disagree; CheckConsistence compares them.
			width = int.Parse(xmlTextReader.GetAttribute("width"));
			height = int.Parse(xmlTextReader.GetAttribute("height"));
			data = ReadItems(xmlTextReader, elemType);
			NextChild(xmlTextReader);
		}

		public override void WriteData(XmlTextWriter xmlTextWriter)
		{
			WriteArray(xmlTextWriter, elemType, data, "width", width.ToString(), "height", height.ToString());
		}

		public override IDataObject DeepCopy()
		{
			UniformDataArray2D copy = new UniformDataArray2D(elemType, width, height);
			for (int i = 0; i < data.Length; i++)
				copy.data[i] = data[i] == null ? null : data[i].DeepCopy();
			return copy;
		}

		public override bool CheckConsistence()
		{
			// Example: width 3 and height 2 need six elements.
			return data.Length == width * height && ItemsConsistent(data, elemType);
		}
	}
}
