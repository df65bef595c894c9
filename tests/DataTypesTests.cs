/*
 * Tests for the data model: how shallow and deep copies of meshes and regular grids share or
 * duplicate their tables, arrays and items, how an array's modification time moves on every write,
 * and an XML round trip in which each data type reads its content and writes back exactly the same
 * text.
 */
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
		/// <summary>
		/// Builds a typed array of the given element type, one slot per item. With no items it
		/// returns an empty array of that type.
		/// </summary>
		private static UniformDataArray Array(Type type, params IDataObject[] items)
		{
			UniformDataArray array = new UniformDataArray(type, items.Length);
			for (int i = 0; i < items.Length; i++)
				array[i] = items[i];
			return array;
		}

		/// <summary>
		/// A one-triangle mesh: three points, point attribute "a", cell array "t" and cell
		/// attribute "c" on "t".
		/// </summary>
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
			// The static type is UnstrGrid, but the copy keeps the TriangleMesh runtime type, also
			// when it is called through Mesh.
			UnstrGrid shallow = mesh.ShallowCopy();
			Assert.IsType<TriangleMesh>(shallow);
			Assert.IsType<TriangleMesh>(((Mesh)mesh).ShallowCopy());
			Assert.Same(mesh.Points, shallow.Points);
			Assert.Same(mesh.GetCells("t"), shallow.GetCells("t"));
			Assert.Same(mesh.GetCellAttrs("t", "c"), shallow.GetCellAttrs("t", "c"));
			// Adds on the shallow copy replace or insert entries in its own tables only. The
			// original keeps its 3-item "a" and gains neither "u" nor "d".
			shallow.AddPointAttrs("a", Array(typeof(Scalar)));
			shallow.AddCells("u", Array(typeof(Triangle)));
			shallow.AddCellAttrs("t", "d", Array(typeof(Scalar)));
			Assert.Equal(3, mesh.GetPointAttrs("a").Count);
			Assert.DoesNotContain("u", mesh.GetCellIds());
			Assert.DoesNotContain("d", mesh.GetCellAttrsIds("t"));

			UnstrGrid deep = (UnstrGrid)mesh.DeepCopy();
			Assert.IsType<TriangleMesh>(deep);
			// The deep copy is changed both by replacing a slot and by mutating items in place.
			// The checks below show the original untouched in both cases.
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
			// A shallow grid copy also has its own attribute table but shares the arrays. A change
			// through a deep copy never reaches the original's colour.
			RegGrid2D gridShallow = (RegGrid2D)grid.ShallowCopy();
			gridShallow.AddCellAttrs("other", colors);
			Assert.Null(grid.GetCellAttrs("other"));
			Assert.Same(colors, gridShallow.GetCellAttrs("ColorRGBA"));
			((ColorRGBA)((RegGrid2D)grid.DeepCopy()).GetCellAttrs("ColorRGBA")[0, 0]).RedF = 0;
			Assert.Equal(1, ((ColorRGBA)colors[0, 0]).RedF);
		}

		[Fact]
		public void ModificationTimeChangesOnEveryWrite()
		{
			UniformDataArray array = new UniformDataArray(typeof(Scalar), 2);
			// Two arrays made one after the other get different stamps.
			Assert.NotEqual(array.ModificationTime, new UniformDataArray(typeof(Scalar), 2).ModificationTime);
			long time = array.ModificationTime;
			array[0] = new Scalar(1);
			Assert.NotEqual(time, array.ModificationTime);
			time = array.ModificationTime;
			// Writing an item back to its own slot still changes the time, so the stamp marks
			// writes, not changed values.
			array[0] = array[0];
			Assert.NotEqual(time, array.ModificationTime);
		}

		private const string ScalarArray = "<array type=\"Jaldefen.Mve.Numerics.Scalar\"";
		private const string Color = "<array type=\"Jaldefen.Mve.Visualization.ColorRGBA\"";

		[Theory]
		[InlineData(typeof(MveInt), "3")]
		[InlineData(typeof(VectorND), "1 2.5 3")]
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
			// The content is indented with newlines and followed by a sibling element. The reader
			// therefore has to skip whitespace and stop at </value> without consuming <next />.
			string map = "<map><value>" + content.Replace("><", ">\n  <") + "</value><next /></map>";
			XmlTextReader reader = new XmlTextReader(new StringReader(map));
			reader.ReadToFollowing("value");
			IDataObject data = (IDataObject)Activator.CreateInstance(type);
			data.ReadData(reader);
			// ReadData leaves the reader on the closing value tag.
			Assert.Equal(XmlNodeType.EndElement, reader.NodeType);
			Assert.Equal("value", reader.Name);

			StringWriter text = new StringWriter();
			XmlTextWriter writer = new XmlTextWriter(text);
			writer.WriteStartElement("value");
			// The written text goes through DeepCopy as well, and it must match the unindented
			// content, so the writer adds no whitespace between elements.
			data.DeepCopy().WriteData(writer);
			writer.WriteEndElement();
			writer.Flush();
			Assert.Equal("<value>" + content + "</value>", text.ToString());
		}
	}
}
