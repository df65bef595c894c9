using System.Collections.Generic;
using System.Xml;
using Jaldefen.Mve.Core;

namespace Jaldefen.Mve.Visualization
{
	/// <summary>
	/// A set of points with named point attributes.
	/// </summary>
	[DataObject("A set of points with named point attributes.")]
	public class Mesh : DataObject
	{
		private UniformDataArray points;
		private Dictionary<string, UniformDataArray> pointAttrs = new Dictionary<string, UniformDataArray>();

		public UniformDataArray Points
		{
			get { return points; }
			set { points = value; }
		}

		/// <summary>
		/// The box of the current points.
		/// </summary>
		public BoundingBox BoundingBox
		{
			get
			{
				Point3D min = new Point3D(double.PositiveInfinity, double.PositiveInfinity, double.PositiveInfinity);
				Point3D max = new Point3D(double.NegativeInfinity, double.NegativeInfinity, double.NegativeInfinity);
				foreach (IPoint point in points)
					for (int i = 0; i < 3; i++)
					{
						if (point[i] < min[i]) min[i] = point[i];
						if (point[i] > max[i]) max[i] = point[i];
					}
				return new BoundingBox(min, max);
			}
		}

		/// <summary>
		/// Adds or replaces a point attribute.
		/// </summary>
		public void AddPointAttrs(string name, UniformDataArray values)
		{
			pointAttrs[name] = values;
		}

		/// <summary>
		/// The point attribute of that name, or null.
		/// </summary>
		public UniformDataArray GetPointAttrs(string name)
		{
			UniformDataArray values;
			pointAttrs.TryGetValue(name, out values);
			return values;
		}

		public ICollection<string> GetPointAttrsIds()
		{
			return pointAttrs.Keys;
		}

		protected override void CopyParts(bool deep)
		{
			if (deep)
				points = (UniformDataArray)points.DeepCopy();
			Dictionary<string, UniformDataArray> attrs = pointAttrs;
			pointAttrs = new Dictionary<string, UniformDataArray>();
			foreach (KeyValuePair<string, UniformDataArray> attr in attrs)
				pointAttrs[attr.Key] = deep ? (UniformDataArray)attr.Value.DeepCopy() : attr.Value;
		}

		public override IDataObject DeepCopy()
		{
			Mesh copy = (Mesh)MemberwiseClone();
			copy.CopyParts(true);
			return copy;
		}

		/// <summary>
		/// Reads one wrapping element per array: &lt;points&gt;, &lt;pointAttrs name="..."&gt;, and what
		/// subclasses add.
		/// </summary>
		public override void ReadData(XmlTextReader xmlTextReader)
		{
			while (NextChild(xmlTextReader))
			{
				string part = xmlTextReader.Name, id = xmlTextReader.GetAttribute("id"), name = xmlTextReader.GetAttribute("name");
				UniformDataArray array = new UniformDataArray();
				array.ReadData(xmlTextReader);
				AddPart(part, id, name, array);
			}
		}

		/// <summary>
		/// Stores an array read from the wrapping element named part.
		/// </summary>
		protected virtual void AddPart(string part, string id, string name, UniformDataArray array)
		{
			if (part == "points")
				points = array;
			else
				AddPointAttrs(name, array);
		}

		public override void WriteData(XmlTextWriter xmlTextWriter)
		{
			if (points != null)
				WritePart(xmlTextWriter, "points", points, null, null);
			foreach (KeyValuePair<string, UniformDataArray> attr in pointAttrs)
				WritePart(xmlTextWriter, "pointAttrs", attr.Value, null, attr.Key);
		}

		public override bool CheckConsistence()
		{
			foreach (UniformDataArray values in pointAttrs.Values)
				if (values.Count != points.Count || !values.CheckConsistence())
					return false;
			return points.CheckConsistence();
		}
	}
}
