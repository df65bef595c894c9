using System.Xml;
using Jaldefen.Mve.Core;

namespace Jaldefen.Mve.Visualization
{
	/// <summary>
	/// A triangle cell: three 0-based indices into a mesh's points; written as "v1 v2 v3".
	/// </summary>
	[DataObject("A triangle given by three indices into the points of a mesh.")]
	public class Triangle : DataObject
	{
		public int V1, V2, V3;

		public Triangle() { }

		public Triangle(int v1, int v2, int v3)
		{
			V1 = v1;
			V2 = v2;
			V3 = v3;
		}

		public override void ReadData(XmlTextReader xmlTextReader)
		{
			double[] numbers = ReadNumbers(xmlTextReader);
			V1 = (int)numbers[0];
			V2 = (int)numbers[1];
			V3 = (int)numbers[2];
		}

		public override void WriteData(XmlTextWriter xmlTextWriter)
		{
			xmlTextWriter.WriteString(V1 + " " + V2 + " " + V3);
		}

		public override IDataObject DeepCopy()
		{
			return new Triangle(V1, V2, V3);
		}
	}
}
