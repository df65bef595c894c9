using System;
using System.Collections.Generic;
using System.Xml;
using Jaldefen.Mve.Core;

namespace Jaldefen.Mve.Visualization
{
	/// <summary>
	/// A mesh with cell arrays by id, each with its own named cell attributes.
	/// </summary>
	[DataObject("An unstructured grid: points, cell arrays by id, point and cell attributes.")]
	public class UnstrGrid : Mesh
	{
		private Dictionary<string, UniformDataArray> cells = new Dictionary<string, UniformDataArray>();
		private Dictionary<string, Dictionary<string, UniformDataArray>> cellAttrs = new Dictionary<string, Dictionary<string, UniformDataArray>>();

		/// <summary>
		/// A copy of the same type with its own attribute and cell tables that shares the arrays.
		/// </summary>
		public new UnstrGrid ShallowCopy()
		{
			return (UnstrGrid)base.ShallowCopy();
		}

		public ICollection<string> GetCellIds()
		{
			return cells.Keys;
		}

		public UniformDataArray GetCells(string id)
		{
			return cells[id];
		}

		/// <summary>
		/// All cell arrays whose elements are of that type.
		/// </summary>
		public List<UniformDataArray> GetCells(Type elemType)
		{
			List<UniformDataArray> found = new List<UniformDataArray>();
			foreach (UniformDataArray array in cells.Values)
				if (array.ElemType == elemType)
					found.Add(array);
			return found;
		}

		/// <summary>
		/// Adds or replaces a cell array; its cell attributes are kept.
		/// </summary>
		public void AddCells(string id, UniformDataArray array)
		{
			cells[id] = array;
			if (!cellAttrs.ContainsKey(id))
				cellAttrs[id] = new Dictionary<string, UniformDataArray>();
		}

		public ICollection<string> GetCellAttrsIds(string cellId)
		{
			return cellAttrs[cellId].Keys;
		}

		public UniformDataArray GetCellAttrs(string cellId, string attrId)
		{
			return cellAttrs[cellId][attrId];
		}

		/// <summary>
		/// Adds or replaces an attribute of the existing cell array cellId.
		/// </summary>
		public void AddCellAttrs(string cellId, string attrId, UniformDataArray values)
		{
			cellAttrs[cellId][attrId] = values;
		}

		protected override void CopyParts(bool deep)
		{
			base.CopyParts(deep);
			Dictionary<string, UniformDataArray> oldCells = cells;
			Dictionary<string, Dictionary<string, UniformDataArray>> oldAttrs = cellAttrs;
			cells = new Dictionary<string, UniformDataArray>();
			cellAttrs = new Dictionary<string, Dictionary<string, UniformDataArray>>();
			foreach (KeyValuePair<string, UniformDataArray> cell in oldCells)
			{
				AddCells(cell.Key, deep ? (UniformDataArray)cell.Value.DeepCopy() : cell.Value);
				foreach (KeyValuePair<string, UniformDataArray> attr in oldAttrs[cell.Key])
					AddCellAttrs(cell.Key, attr.Key, deep ? (UniformDataArray)attr.Value.DeepCopy() : attr.Value);
			}
		}

		/// <summary>
		/// Besides the mesh's parts, reads &lt;cells id="..."&gt; and &lt;cellAttrs id="..." name="..."&gt;.
		/// </summary>
		protected override void AddPart(string part, string id, string name, UniformDataArray array)
		{
			if (part == "cells")
				AddCells(id, array);
			else if (part == "cellAttrs")
				AddCellAttrs(id, name, array);
			else
				base.AddPart(part, id, name, array);
		}

		public override void WriteData(XmlTextWriter xmlTextWriter)
		{
			base.WriteData(xmlTextWriter);
			foreach (KeyValuePair<string, UniformDataArray> cell in cells)
				WritePart(xmlTextWriter, "cells", cell.Value, cell.Key, null);
			foreach (KeyValuePair<string, Dictionary<string, UniformDataArray>> attrs in cellAttrs)
				foreach (KeyValuePair<string, UniformDataArray> attr in attrs.Value)
					WritePart(xmlTextWriter, "cellAttrs", attr.Value, attrs.Key, attr.Key);
		}

		public override bool CheckConsistence()
		{
			foreach (KeyValuePair<string, UniformDataArray> cell in cells)
			{
				if (!cell.Value.CheckConsistence())
					return false;
				foreach (UniformDataArray values in cellAttrs[cell.Key].Values)
					if (values.Count != cell.Value.Count || !values.CheckConsistence())
						return false;
			}
			return base.CheckConsistence();
		}
	}
}
