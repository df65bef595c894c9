using System;
using System.IO;
using System.Xml;
using Jaldefen.Mve.Core;
using Jaldefen.Mve.Numerics;
using Jaldefen.Mve.Visualization;
using Xunit;

namespace Jaldefen.Tests
{
	public class DataTypesTests
	{
		private static UniformDataArray Array(Type type, params IDataObject[] items)
		{
			UniformDataArray array = new UniformDataArray(type, items.Length);
			for (int i = 0; i < items.Length; i++)
				array[i] = items[i];
			return array;
		}

		private static TriangleMesh MakeMesh()
		{
			TriangleMesh mesh = new TriangleMesh();
			mesh.Points = Array(typeof(Point3D), new Point3D(0, 0, 0), new Point3D(1, 0, 0), new Point3D(0, 1, 0));
			mesh.AddPointAttrs("a", Array(typeof(Scalar), new Scalar(0), new Scalar(1), new Scalar(2)));
			mesh.AddCells("t", Array(typeof(Triangle), new Triangle(0, 1, 2)));
			mesh.AddCellAttrs("t", "c", Array(typeof(Scalar), new Scalar(7)));
			return mesh;
		}

		[Fact]
		public void ShallowCopyCopiesTablesAndSharesArraysWhileDeepCopySharesNothing()
		{
			TriangleMesh mesh = MakeMesh();
			UnstrGrid shallow = mesh.ShallowCopy();
			Assert.IsType<TriangleMesh>(shallow);
			Assert.IsType<TriangleMesh>(((Mesh)mesh).ShallowCopy());
			Assert.Same(mesh.Points, shallow.Points);
			Assert.Same(mesh.GetCells("t"), shallow.GetCells("t"));
			Assert.Same(mesh.GetCellAttrs("t", "c"), shallow.GetCellAttrs("t", "c"));
			shallow.AddPointAttrs("a", Array(typeof(Scalar)));
			shallow.AddCells("u", Array(typeof(Triangle)));
			shallow.AddCellAttrs("t", "d", Array(typeof(Scalar)));
			Assert.Equal(3, mesh.GetPointAttrs("a").Count);
			Assert.DoesNotContain("u", mesh.GetCellIds());
			Assert.DoesNotContain("d", mesh.GetCellAttrsIds("t"));

			UnstrGrid deep = (UnstrGrid)mesh.DeepCopy();
			Assert.IsType<TriangleMesh>(deep);
			deep.Points[0] = new Point3D(10, 0, 0);
			((Point3D)deep.Points[1]).X = 5;
			((Scalar)deep.GetPointAttrs("a")[0]).Value = 5;
			((Triangle)deep.GetCells("t")[0]).V1 = 2;
			((Scalar)deep.GetCellAttrs("t", "c")[0]).Value = 5;
			Assert.Equal(0, ((Point3D)mesh.Points[0]).X);
			Assert.Equal(1, ((Point3D)mesh.Points[1]).X);
			Assert.Equal(0, ((Scalar)mesh.GetPointAttrs("a")[0]).Value);
			Assert.Equal(0, ((Triangle)mesh.GetCells("t")[0]).V1);
			Assert.Equal(7, ((Scalar)mesh.GetCellAttrs("t", "c")[0]).Value);

			RegGrid2D grid = new RegGrid2D(1, 1);
			UniformDataArray2D colors = new UniformDataArray2D(typeof(ColorRGBA), 1, 1);
			colors[0, 0] = new ColorRGBA(1, 0, 0);
			grid.AddCellAttrs("ColorRGBA", colors);
			RegGrid2D gridShallow = (RegGrid2D)grid.ShallowCopy();
			gridShallow.AddCellAttrs("other", colors);
			Assert.Null(grid.GetCellAttrs("other"));
			Assert.Same(colors, gridShallow.GetCellAttrs("ColorRGBA"));
			((ColorRGBA)((RegGrid2D)grid.DeepCopy()).GetCellAttrs("ColorRGBA")[0, 0]).RedF = 0;
			Assert.Equal(1, ((ColorRGBA)colors[0, 0]).RedF);
		}

		[Fact]
		public void ModificationTimeChangesOnEveryWriteAndLengthsIsACopy()
		{
			UniformDataArray array = new UniformDataArray(typeof(Scalar), 2);
			Assert.NotEqual(array.ModificationTime, new UniformDataArray(typeof(Scalar), 2).ModificationTime);
			long time = array.ModificationTime;
			array[0] = new Scalar(1);
			Assert.NotEqual(time, array.ModificationTime);
			time = array.ModificationTime;
			array[0] = array[0];
			Assert.NotEqual(time, array.ModificationTime);

			UniformDataArray2D array2D = new UniformDataArray2D(typeof(Scalar), 2, 2);
			array2D[1, 0] = new Scalar(1);
			Assert.Null(array2D[0, 1]);

			MveArray mveArray = new MveArray(typeof(Scalar), new int[] { 2, 3 });
			mveArray[new int[] { 1, 2 }] = new Scalar(4);
			Assert.Equal(4, ((Scalar)mveArray[new int[] { 1, 2 }]).Value);
			mveArray.Lengths[0] = 9;
			Assert.Equal(new int[] { 2, 3 }, mveArray.Lengths);
		}

		[Fact]
		public void OperatorsConversionsAndIndexers()
		{
			Assert.Equal(0.25f, (float)new Scalar(0.25));
			Assert.Equal(1.5, ((Scalar)1.5f).Value);
			Point3D difference = new Point3D(3, 2, 1) - new Point3D(1, 1, 1);
			Assert.Equal(new double[] { 2, 1, 0 }, new double[] { difference[0], difference[1], difference[2] });
			Point3D cross = new Point3D(1, 0, 0).CrossProduct(new Point3D(0, 1, 0));
			Assert.Equal(new double[] { 0, 0, 1 }, new double[] { cross.X, cross.Y, cross.Z });
			Normal3D normal = (Normal3D)new Point3D(3, 0, 4);
			normal.Normalize();
			Assert.Equal(new double[] { 0.6, 0, 0.8 }, new double[] { normal[0], normal[1], normal[2] });
			Normal3D sum = normal + new Normal3D(1, 1, 1);
			Assert.Equal(new double[] { 1.6, 1, 1.8 }, new double[] { sum.Nx, sum.Ny, sum.Nz });
			Normal3D zero = new Normal3D(0, 0, 0);
			zero.Normalize();
			Assert.True(double.IsNaN(zero[0]) && double.IsNaN(zero[1]) && double.IsNaN(zero[2]));
			IPoint point = new Point3D();
			point[2] = 5;
			Assert.Equal(5, ((Point3D)point).Z);
			VectorND vector = new VectorND(new double[2]);
			vector[1] = 3;
			Assert.Equal(3, vector[1]);
		}

		[Fact]
		public void BoundingBoxFollowsTheCurrentPoints()
		{
			Mesh mesh = new TriangleMesh();
			mesh.Points = Array(typeof(Point3D), new Point3D(1, 5, -2), new Point3D(3, -1, 0));
			BoundingBox box = mesh.BoundingBox;
			Assert.Equal(new double[] { 1, -1, -2, 3, 5, 0 }, new double[] { box.MinPoint[0], box.MinPoint[1], box.MinPoint[2], box.MaxPoint.X, box.MaxPoint.Y, box.MaxPoint.Z });
			mesh.Points[0] = new Point3D(-4, 0, 0);
			Assert.Equal(-4, mesh.BoundingBox.MinPoint.X);
		}

		private const string ScalarArray = "<array type=\"Jaldefen.Mve.Numerics.Scalar\"";
		private const string Color = "<array type=\"Jaldefen.Mve.Visualization.ColorRGBA\"";

		[Theory]
		[InlineData(typeof(Scalar), "0.5")]
		[InlineData(typeof(MveInt), "3")]
		[InlineData(typeof(VectorND), "1 2.5 3")]
		[InlineData(typeof(Point3D), "1 2 -3")]
		[InlineData(typeof(Normal3D), "0 0 1")]
		[InlineData(typeof(ColorRGBA), "1 0.5 0 1")]
		[InlineData(typeof(Triangle), "0 1 2")]
		[InlineData(typeof(UniformDataArray), ScalarArray + "><item>1</item><null /></array>")]
		[InlineData(typeof(UniformDataArray2D), ScalarArray + " width=\"2\" height=\"1\"><item>1</item><item>2</item></array>")]
		[InlineData(typeof(MveArray), ScalarArray + " lengths=\"1 2\"><item>1</item><item>2</item></array>")]
		[InlineData(typeof(RegGrid2D), "<size>1 1</size><cellAttrs name=\"ColorRGBA\">" + Color + " width=\"1\" height=\"1\"><item>1 0 0 1</item></array></cellAttrs>")]
		[InlineData(typeof(TriangleMesh), "<points><array type=\"Jaldefen.Mve.Visualization.Point3D\"><item>0 0 0</item><item>1 0 0</item><item>0 1 0</item></array></points>"
			+ "<pointAttrs name=\"Scalar\">" + ScalarArray + "><item>0</item><item>1</item><item>2</item></array></pointAttrs>"
			+ "<cells id=\"t\"><array type=\"Jaldefen.Mve.Visualization.Triangle\"><item>0 1 2</item></array></cells>"
			+ "<cellAttrs id=\"t\" name=\"c\">" + Color + "><item>1 0 0 1</item></array></cellAttrs>")]
		public void XmlRoundTripInTheWrittenForm(Type type, string content)
		{
			string map = "<map><value>" + content.Replace("><", ">\n  <") + "</value><next /></map>";
			XmlTextReader reader = new XmlTextReader(new StringReader(map));
			reader.ReadToFollowing("value");
			IDataObject data = (IDataObject)Activator.CreateInstance(type);
			data.ReadData(reader);
			Assert.Equal(XmlNodeType.EndElement, reader.NodeType);
			Assert.Equal("value", reader.Name);
			Assert.True(data.CheckConsistence());

			StringWriter text = new StringWriter();
			XmlTextWriter writer = new XmlTextWriter(text);
			writer.WriteStartElement("value");
			data.DeepCopy().WriteData(writer);
			writer.WriteEndElement();
			writer.Flush();
			Assert.Equal("<value>" + content + "</value>", text.ToString());
		}
	}
}
