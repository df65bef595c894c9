/*
 * Stores a regular grid as a width, a height and a table of named 2D cell attribute arrays.
 * Reading takes a size element and any number of other child elements, each read as one attribute
 * array; writing puts the size first. Copies get their own table, and CheckConsistence requires
 * every attribute to match the grid's width and height.
 */
using System.Collections.Generic;
using System.Xml;
using Jaldefen.Mve.Core;

namespace Jaldefen.Mve.Visualization
{
	/// <summary>
	/// A regular 2D grid of width x height cells with named cell attributes.
	/// </summary>
	[DataObject("A regular two-dimensional grid of cells with named cell attributes.")]
	public class RegGrid2D : DataObject
	{
		private int width, height;
		private Dictionary<string, UniformDataArray2D> cellAttrs = new Dictionary<string, UniformDataArray2D>();

		public RegGrid2D() { }

		public RegGrid2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		public int Width
		{
			get { return width; }
		}

		public int Height
		{
			get { return height; }
		}

		/// <summary>
		/// The cell attribute of that name, or null.
		/// </summary>
		public UniformDataArray2D GetCellAttrs(string name)
		{
			UniformDataArray2D values;
			cellAttrs.TryGetValue(name, out values);
			return values;
		}

		/// <summary>
		/// Adds or replaces a cell attribute.
		/// </summary>
		public void AddCellAttrs(string name, UniformDataArray2D values)
		{
			cellAttrs[name] = values;
		}

		/// <summary>
		/// MemberwiseClone has copied the sizes and the table reference, so a fresh table is built;
		/// a shallow copy shares the arrays but not the table.
		/// </summary>
		protected override void CopyParts(bool deep)
		{
			Dictionary<string, UniformDataArray2D> attrs = cellAttrs;
			cellAttrs = new Dictionary<string, UniformDataArray2D>();
			foreach (KeyValuePair<string, UniformDataArray2D> attr in attrs)
				cellAttrs[attr.Key] = deep ? (UniformDataArray2D)attr.Value.DeepCopy() : attr.Value;
		}

		/// <summary>
		/// Reads &lt;size&gt;W H&lt;/size&gt; and one &lt;cellAttrs name="..."&gt; per attribute.
		/// </summary>
		public override void ReadData(XmlTextReader xmlTextReader)
		{
			while (NextChild(xmlTextReader))
			{
				// Children can come in any order; every child not named size is taken as a cell
				// attribute, and a repeated name keeps the last one read.
				if (xmlTextReader.Name == "size")
				{
					double[] size = ReadNumbers(xmlTextReader);
					// The numbers are cast to int, so 3.7 becomes 3.
					width = (int)size[0];
					height = (int)size[1];
				}
				else
				{
					string name = xmlTextReader.GetAttribute("name");
					UniformDataArray2D values = new UniformDataArray2D();
					values.ReadData(xmlTextReader);
					AddCellAttrs(name, values);
				}
			}
		}

		public override void WriteData(XmlTextWriter xmlTextWriter)
		{
			xmlTextWriter.WriteElementString("size", width + " " + height);
			foreach (KeyValuePair<string, UniformDataArray2D> attr in cellAttrs)
				WritePart(xmlTextWriter, "cellAttrs", attr.Value, null, attr.Key);
		}

		public override IDataObject DeepCopy()
		{
			RegGrid2D copy = (RegGrid2D)MemberwiseClone();
			copy.CopyParts(true);
			return copy;
		}

		public override bool CheckConsistence()
		{
			foreach (UniformDataArray2D values in cellAttrs.Values)
				if (values.Width != width || values.Height != height || !values.CheckConsistence())
					return false;
			// A grid with no attributes counts as consistent.
			return true;
		}
	}
}
