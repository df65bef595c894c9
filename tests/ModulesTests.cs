/*
 * Helper modules and tests for the example modules. The tests build module maps from XML fragments
 * made by the small string helpers here and run them with Run, M and L from FrameworkTests. A Sink
 * module keeps the last instance made, so a test reads a module's output from Sink.Last, follows
 * the sink's link back to the producing module, and records whether its input stayed the same from
 * run to run. Because Sink.Last is static, the class sits in the "Runtime" collection.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using Examples;
using Jaldefen.Mve.Core;
using Jaldefen.Mve.Numerics;
using Jaldefen.Mve.Strings;
using Jaldefen.Mve.Testing;
using Jaldefen.Mve.Visualization;
using Xunit;
using static Jaldefen.Tests.FrameworkTests;
using Forms = System.Windows.Forms;

namespace Jaldefen.Tests
{
	/// <summary>
	/// Test module: closes the Pendulum windows on their own thread, as a user would.
	/// </summary>
	public class PendulumCloser : Module
	{
		public override void Execute()
		{
			// The open forms are copied to an array first, because closing a form changes
			// OpenForms during the loop. Invoke runs Close on the form's own thread.
			foreach (Forms.Form panel in Forms.Application.OpenForms.OfType<PendulumPanel>().ToArray())
				panel.Invoke((Forms.MethodInvoker)panel.Close);
		}
	}

	/// <summary>
	/// Test module: keeps the last instance made and whether its input was the same on each run.
	/// </summary>
	public class Sink : Module
	{
		/// <summary>
		/// The constructor sets this, so after a map is built it refers to that map's sink. Tests
		/// that run at the same time would overwrite each other's value.
		/// </summary>
		public static Sink Last;
		/// <summary>
		/// One entry for each Execute. After Run(2, …) it holds two entries, one for each run.
		/// </summary>
		public List<bool> Same = new List<bool>();

		public Sink()
		{
			AddInPort("in", typeof(IDataObject));
			Last = this;
		}

		public override void Execute()
		{
			Same.Add(IsAllDataSame());
		}
	}

	/// <summary>
	/// Test module: sends a new copy of its input mesh each run, with a new cell array "u".
	/// </summary>
	public class CellRenewer : Module
	{
		public CellRenewer()
		{
			AddInPort("in", typeof(TriangleMesh));
			AddOutPort("out", typeof(TriangleMesh));
		}

		public override void Execute()
		{
			// The shallow copy shares the points and "t" cells but has its own table. Each run
			// therefore sends a new mesh with a new "u" array and unchanged triangles.
			TriangleMesh mesh = (TriangleMesh)((TriangleMesh)GetInput("in")).ShallowCopy();
			mesh.AddCells("u", new UniformDataArray(typeof(MveInt), 0));
			SetOutput("out", mesh);
		}
	}

	[Collection("Runtime")]
	public class ModulesTests
	{
		/// <summary>
		/// Constant data for an in-port; type is the name below Jaldefen.Mve.
		/// </summary>
		private static string In(string port, string type, string content, string lib = "Jaldefen.Mve.Core")
		{
			// For example, In("in", "Numerics.Scalar", "0") gives an input element for port "in"
			// of type Jaldefen.Mve.Numerics.Scalar in library Jaldefen.Mve.Core, with content 0.
			// Types from other libraries, such as MveString, pass lib.
			return "<input port=\"" + port + "\" type=\"Jaldefen.Mve." + type + "\" lib=\"" + lib + "\">" + content + "</input>";
		}

		private static string P(string name, string value)
		{
			return "<property name=\"" + name + "\">" + value + "</property>";
		}

		private static string Arr(string type, string attributes, params string[] items)
		{
			// The attributes string must start with a space, for example " width=\"3\"
			// height=\"1\"". Items are joined as item elements in the order given.
			return "<array type=\"Jaldefen.Mve." + type + "\"" + attributes + "><item>" + string.Join("</item><item>", items) + "</item></array>";
		}

		private static string Points(params string[] points)
		{
			return "<points>" + Arr("Visualization.Point3D", "", points) + "</points>";
		}

		private static string Part(string part, string attributes, string array)
		{
			return "<" + part + " " + attributes + ">" + array + "</" + part + ">";
		}

		/// <summary>
		/// Runs the module "m" with the sink "s" on its out-port once; returns what the sink got.
		/// </summary>
		private static IDataObject Output(string type, string inner, string outPort, params string[] more)
		{
			// The extra fragments are appended to the map, for example a source module and its
			// link into "m".
			Run(1, M("m", type, inner), M("s", "Jaldefen.Tests.Sink"), L("m", outPort, "s", "in"), string.Join("", more));
			return Sink.Last.GetInput("in");
		}

		private static string Printed(Action action)
		{
			// Console output is swapped out only while the action runs and is restored in the
			// finally block, even when the action throws.
			TextWriter console = Console.Out;
			StringWriter output = new StringWriter();
			Console.SetOut(output);
			try
			{
				action();
			}
			finally
			{
				Console.SetOut(console);
			}
			return output.ToString();
		}

		private static void AssertPoint(double x, double y, double z, IDataObject point)
		{
			IPoint p = (IPoint)point;
			// Rounding to 12 places lets computed coordinates such as sin or cos results compare
			// equal to exact expected values.
			Assert.Equal(new[] { x, y, z }, new[] { Math.Round(p[0], 12), Math.Round(p[1], 12), Math.Round(p[2], 12) });
		}

		[Fact]
		public void ChangablePortsTakesTheScalarTypeOfItsInputAndDoesNothing()
		{
			string printed = Printed(() => Run(1, M("sin", "Examples.Sinus", In("in", "Numerics.Scalar", "0")), M("m", "Examples.ChangablePorts"),
				M("s", "Jaldefen.Tests.Sink"), L("sin", "out", "m", "input"), L("m", "output", "s", "in")));
			// The port of ChangablePorts feeding the sink takes the Scalar type of the Sinus
			// output linked into it.
			Assert.Equal(typeof(Scalar), Sink.Last.GetInPort("in").Link.From.PortType);
			Assert.Contains("Module m do nothing.", printed);
		}

		[Fact]
		public void ConvolutionWeighsTheNeighboursOfEachPixelByTheMask()
		{
			// With the mask's middle row 0.5 1 0.5, the left pixel gets 1 × red + 0.5 × its green
			// right-hand neighbour, which is (1, 0.5, 0). The right pixel gets 0.5 × red + 1 ×
			// green, which is (0.5, 1, 0). Neighbours outside the 2x1 image add nothing.
			RegGrid2D result = (RegGrid2D)Output("Examples.Convolution",
				In("Mask", "Visualization.UniformDataArray2D", Arr("Numerics.Scalar", " width=\"3\" height=\"3\"", "0", "0", "0", "0.5", "1", "0.5", "0", "0", "0")) +
				In("Image", "Visualization.RegGrid2D", "<size>2 1</size>" + Part("cellAttrs", "name=\"ColorRGBA\"",
					Arr("Visualization.ColorRGBA", " width=\"2\" height=\"1\"", "1 0 0 1", "0 1 0 1"))), "Result");
			ColorRGBA left = (ColorRGBA)result.GetCellAttrs("ColorRGBA")[0, 0], right = (ColorRGBA)result.GetCellAttrs("ColorRGBA")[1, 0];
			Assert.Equal(new[] { 2, 1 }, new[] { result.Width, result.Height });
			Assert.Equal(new[] { 1, 0.5f, 0, 0.5f, 1, 0 }, new[] { left.RedF, left.GreenF, left.BlueF, right.RedF, right.GreenF, right.BlueF });
		}

		[Fact]
		public void DebugLevelExampleWritesToTheConsoleTheDebugOutputAndTheLog()
		{
			string logFile = Globals.LogFile;
			// The log file and a trace listener are swapped in for this test. The finally block
			// puts both back.
			Globals.LogFile = Path.GetTempFileName();
			StringWriter debug = new StringWriter();
			TextWriterTraceListener listener = new TextWriterTraceListener(debug);
			Trace.Listeners.Add(listener);
			try
			{
				string printed = Printed(() => Run(1, M("dl", "Examples.DebugLevelExample")));
				// The listener buffers its text, so it is flushed before the debug output is read.
				listener.Flush();
				Assert.Contains("dl: Console message: this message goes to console window", printed);
				Assert.Contains("dl: Debug level 0 message: this message goes to Console", printed);
				Assert.Contains("dl: Debug message: this message goes to debug window", debug.ToString());
				Assert.Contains("dl: Debug level 1 message: this message goes to Debug", debug.ToString());
				string log = File.ReadAllText(Globals.LogFile);
				Assert.Contains("dl: Log message: this message goes to ", log);
				Assert.Contains("dl: Debug level 2 message: this message goes to Log", log);
			}
			finally
			{
				Trace.Listeners.Remove(listener);
				File.Delete(Globals.LogFile);
				Globals.LogFile = logFile;
			}
		}

		/// <summary>
		/// Two triangles, (0, 1, 2) in the z = 0 plane and (0, 3, 1) in the y = 0 plane, sharing
		/// points 0 and 1.
		/// </summary>
		private const string Triangles = "<cells id=\"t\"><array type=\"Jaldefen.Mve.Visualization.Triangle\"><item>0 1 2</item><item>0 3 1</item></array></cells>";

		[Fact]
		public void NormalComputerAddsVertexNormalsAndReusesThemWhenNothingChanged()
		{
			// A degenerate triangle (0, 1, 1) is appended and point 4 is unused. InvertNormals
			// flips every result.
			Run(2, M("m", "Examples.NormalComputer", P("AttrName", "n") + P("InvertNormals", "true") +
				In("TriangleMesh", "Visualization.TriangleMesh", Points("0 0 0", "1 0 0", "0 1 0", "0 0 1", "5 5 5") + Triangles.Replace("</array>", "<item>0 1 1</item></array>"))),
				M("s", "Jaldefen.Tests.Sink"), L("m", "Computed TriangleMesh", "s", "in"));
			UniformDataArray normals = ((TriangleMesh)Sink.Last.GetInput("in")).GetPointAttrs("n");
			// Points 0 and 1 are shared by both triangles, whose normals are z and y; the degenerate
			// third one adds nothing.
			Func<int, Point3D> normal = i => new Point3D(((Normal3D)normals[i]).Nx, ((Normal3D)normals[i]).Ny, ((Normal3D)normals[i]).Nz);
			// Triangle normals +z and +y become -z and -y. Point 0 sums them to (0, -1, -1), which
			// divided by √2 gives (0, -√0.5, -√0.5).
			AssertPoint(0, -Math.Round(Math.Sqrt(0.5), 12), -Math.Round(Math.Sqrt(0.5), 12), normal(0));
			AssertPoint(0, 0, -1, normal(2));
			AssertPoint(0, -1, 0, normal(3));
			// No triangle uses point 4: it falls back to the x axis.
			AssertPoint(-1, 0, 0, normal(4));
			// The second run sees the same input as the first, so Same is false, then true.
			Assert.Equal(new[] { false, true }, Sink.Last.Same);

			// A new input mesh whose triangles are the same but whose other cell array is new.
			Run(2, M("c", "Jaldefen.Tests.CellRenewer", In("in", "Visualization.TriangleMesh", Points("0 0 0", "1 0 0", "0 1 0", "0 0 1") + Triangles)),
				M("m", "Examples.NormalComputer"), M("s", "Jaldefen.Tests.Sink"), L("c", "out", "m", "TriangleMesh"), L("m", "Computed TriangleMesh", "s", "in"));
			Module computer = Sink.Last.GetInPort("in").Link.From.Owner;
			// The input mesh is new on each run, yet the computed mesh holds the very same "u"
			// array as the input instead of a copy.
			Assert.Same(((TriangleMesh)computer.GetInput("TriangleMesh")).GetCells("u"), ((TriangleMesh)Sink.Last.GetInput("in")).GetCells("u"));
		}

		[Fact]
		public void ObjSaverWritesTheMeshToTheLinkedFileName()
		{
			string file = Path.GetTempFileName();
			// The file name reaches ObjSaver through a link from a string source rather than as a
			// property.
			Run(1, M("name", "Jaldefen.Mve.Strings.StringSource", P("Value", file)),
				M("m", "Examples.ObjSaver", In("Mesh", "Visualization.TriangleMesh", Points("0 0 0", "1 0 0", "0 1 0.5", "0 0 1") + Triangles)),
				L("name", "String", "m", "FileName"));
			// Points are written as "v" lines and the triangles as 1-based "f" lines, so (0, 1, 2)
			// becomes "f 1 2 3". Carriage returns are removed so the check holds for either line
			// ending.
			Assert.Equal("v 0 0 0\nv 1 0 0\nv 0 1 0.5\nv 0 0 1\nf 1 2 3\nf 1 4 2\n", File.ReadAllText(file).Replace("\r", ""));
			File.Delete(file);
		}

		[Theory]
		[InlineData("Linear", false, 0.25)]
		[InlineData("Cosine", false, 0.14644660940672624)] // (1 - cos(pi / 4)) / 2
		[InlineData("Linear", true, 1)] // the linked Mix is sin(pi / 2)
		public void PointInterpolatorBlendsThePointsOfTwoGrids(string interpolator, bool linkMix, double weight)
		{
			UnstrGrid grid = (UnstrGrid)Output("Examples.PointInterpolator", P("Interpolator", interpolator) + P("Mix", "0.25") +
				In("Mesh A", "Visualization.UnstrGrid", Points("0 0 0", "2 0 0")) + In("Mesh B", "Visualization.UnstrGrid", Points("4 8 0", "2 0 4")),
				"Output mesh", linkMix ? M("sin", "Examples.Sinus", In("in", "Numerics.Scalar", "1.5707963267948966")) + L("sin", "out", "m", "Mix") : "");
			// The weight is the fraction moved from A toward B. Point 0 goes from (0, 0, 0) toward
			// (4, 8, 0), giving (4w, 8w, 0), and point 1 from (2, 0, 0) toward (2, 0, 4), giving
			// (2, 0, 4w). A linked Mix replaces the 0.25 property.
			AssertPoint(Math.Round(4 * weight, 12), Math.Round(8 * weight, 12), 0, grid.Points[0]);
			AssertPoint(2, 0, Math.Round(4 * weight, 12), grid.Points[1]);
		}

		[Fact]
		public void PointInterpolatorBlendsAnewWhenItsInterpolatorChanges()
		{
			MapModule map = Run(1, M("m", "Examples.PointInterpolator", P("Mix", "0.25") +
				In("Mesh A", "Visualization.UnstrGrid", Points("0 0 0")) + In("Mesh B", "Visualization.UnstrGrid", Points("4 0 0"))),
				M("s", "Jaldefen.Tests.Sink"), L("m", "Output mesh", "s", "in"));
			Module interpolator = Sink.Last.GetInPort("in").Link.From.Owner;
			System.Reflection.PropertyInfo property = interpolator.GetType().GetProperty("Interpolator");
			// The property is changed by reflection on the live module. Running the same map again
			// then yields the Cosine weight, 4 × 0.1464….
			property.SetValue(interpolator, Enum.Parse(property.PropertyType, "Cosine"));
			new Runtime { Map = map }.Execute(1);
			AssertPoint(Math.Round(4 * 0.14644660940672624, 12), 0, 0, ((UnstrGrid)Sink.Last.GetInput("in")).Points[0]);
		}

		[Fact]
		public void UnstrGrid2TriangleMeshKeepsTheTriangleCellsAndAllPointAttributes()
		{
			TriangleMesh mesh = (TriangleMesh)Output("Examples.UnstrGrid2TriangleMesh", In("UnstrGrid", "Visualization.UnstrGrid",
				Points("0 0 0", "1 0 0", "0 1 0") + Part("pointAttrs", "name=\"a\"", Arr("Numerics.Scalar", "", "1", "2", "3")) +
				Part("cells", "id=\"t\"", Arr("Visualization.Triangle", "", "0 1 2")) + Part("cells", "id=\"v\"", Arr("Numerics.MveInt", "", "1")) +
				Part("cellAttrs", "id=\"t\" name=\"c\"", Arr("Numerics.Scalar", "", "7"))), "TriangleMesh");
			// Of the two cell arrays, only the triangle array "t" survives; the MveInt cells "v"
			// are dropped. Its cell attribute and the point attribute come along.
			Assert.Equal(new[] { "t" }, mesh.GetCellIds());
			Assert.Equal(7, ((Scalar)mesh.GetCellAttrs("t", "c")[0]).Value);
			Assert.Equal(3, ((Scalar)mesh.GetPointAttrs("a")[2]).Value);
			AssertPoint(0, 1, 0, mesh.Points[2]);
		}

		[Fact]
		public void MveStringWritesItselfAsCdataReadsItBackAndComparesByText()
		{
			StringWriter text = new StringWriter();
			XmlTextWriter writer = new XmlTextWriter(text);
			writer.WriteStartElement("s");
			new MveString("a<b").WriteData(writer);
			writer.WriteEndElement();
			writer.Flush();
			// The text is written as a CDATA section, so "<" needs no escaping.
			Assert.Equal("<s><![CDATA[a<b]]></s>", text.ToString());

			XmlTextReader reader = new XmlTextReader(new StringReader(text.ToString()));
			reader.Read();
			MveString read = new MveString();
			read.ReadData(reader);
			Assert.True(read == new MveString("a<b") && read.Equals(new MveString("a<b")) && read != new MveString("a"));
			// A CDATA section cannot contain "]]>", so writing such text throws.
			Assert.Contains("cannot be serialized", Assert.Throws<MveException>(() => new MveString("a]]>").WriteData(writer)).Message);
		}

		[Fact]
		public void FileNameComposerPadsTheNumberOfTheStringSourcesPrefix()
		{
			Output("Jaldefen.Mve.Strings.FileNameComposer", P("AddLeadingZeros", "true") + In("Number", "Numerics.MveInt", "7") +
				In("Suffix", "Strings.MveString", "<![CDATA[.png]]>", "Jaldefen.Mve.Strings"), "Filename",
				M("src", "Jaldefen.Mve.Strings.StringSource", P("Value", "img")), L("src", "String", "m", "Prefix"));
			// The prefix comes from the linked string source and the number 7 is padded to 007.
			Assert.Equal("img007.png", ((MveString)Sink.Last.GetInput("in")).Value);
		}

		[Fact]
		public void DirectoryListerGivesTheNthSortedFileRescansOnReloadAndLogsTheDirectory()
		{
			string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
			Directory.CreateDirectory(dir);
			// Files are made in the order c, b. The lister's zero-based number 1 still picks c,
			// because it counts in sorted order (b, c).
			File.WriteAllText(Path.Combine(dir, "c"), "");
			File.WriteAllText(Path.Combine(dir, "b"), "");
			string logFile = Globals.LogFile;
			Globals.LogFile = Path.GetTempFileName();
			try
			{
				string lister = M("m", "Jaldefen.Mve.Strings.DirectoryLister", P("DirName", dir) + P("Reload", "true") + In("File number", "Numerics.MveInt", "1"));
				MapModule map = Run(1, lister, M("s", "Jaldefen.Tests.Sink"), L("m", "File name", "s", "in"));
				Assert.Equal(Path.Combine(dir, "c"), ((MveString)Sink.Last.GetInput("in")).Value);
				File.WriteAllText(Path.Combine(dir, "a"), "");
				// With "a" added and Reload set, the next run sees a, b, c, so number 1 is now b.
				new Runtime { Map = map }.Execute(1);
				Assert.Equal(Path.Combine(dir, "b"), ((MveString)Sink.Last.GetInput("in")).Value);
				Assert.Contains("m: Directory: " + dir, File.ReadAllText(Globals.LogFile));

				// Changing the number to 3 needs a fourth file, and the directory has only three.
				Assert.Equal("Module m: The directory contains less than 4 files.", Assert.Throws<MveException>(() =>
					Run(1, lister.Replace(">1<", ">3<"))).Message);
			}
			finally
			{
				File.Delete(Globals.LogFile);
				Globals.LogFile = logFile;
				Directory.Delete(dir, true);
			}
		}

		[Fact]
		public void ArrayDownsamplerAveragesGroupsAlongTheSelectedDimension()
		{
			// The items fill the 2x3 array with the last index varying fastest. Averaging
			// dimension 1 makes (1, 2, 6) → 3 and (4, 5, 9) → 6, and that dimension shrinks to
			// length 1.
			MveArray result = (MveArray)Output("Jaldefen.Mve.Testing.ArrayDownsampler", P("SelectedDimension", "1") +
				In("Input array", "Numerics.MveArray", Arr("Numerics.Scalar", " lengths=\"2 3\"", "1", "2", "6", "4", "5", "9")), "Output array");
			Assert.Equal(new[] { 2, 1 }, result.Lengths);
			Assert.Equal(new[] { 3.0, 6.0 }, new[] { ((Scalar)result[new[] { 0, 0 }]).Value, ((Scalar)result[new[] { 1, 0 }]).Value });
		}

		[Fact]
		public void ElevationFilterNormalizesTheElevationAlongTheAxisChosenInItsSetup()
		{
			MapModule map = Run(0, M("m", "Jaldefen.Mve.Testing.ElevationFilter", In("Mesh", "Visualization.UnstrGrid", Points("0 2 0", "1 6 0", "9 5 0"))),
				M("s", "Jaldefen.Tests.Sink"), L("m", "Mesh", "s", "in"));
			ElevationFilter filter = (ElevationFilter)Sink.Last.GetInPort("in").Link.From.Owner;
			// The setup dialog is disposed after the radio button is checked, and the next run
			// uses the chosen axis. With the second button the y values 2, 6, 5 map through (y −
			// 2) / 4 to 0, 1, 0.75.
			using (ModuleSetup setup = filter.InvokeSetup())
				((Forms.RadioButton)setup.Controls[1]).Checked = true;
			new Runtime { Map = map }.Execute(1);
			UniformDataArray elevation = ((Mesh)Sink.Last.GetInput("in")).GetPointAttrs("Scalar");
			Assert.Equal(new[] { 0, 1, 0.75 }, new[] { ((Scalar)elevation[0]).Value, ((Scalar)elevation[1]).Value, ((Scalar)elevation[2]).Value });

			// The mesh is flat along Z.
			using (ModuleSetup setup = filter.InvokeSetup())
				((Forms.RadioButton)setup.Controls[2]).Checked = true;
			new Runtime { Map = map }.Execute(1);
			elevation = ((Mesh)Sink.Last.GetInput("in")).GetPointAttrs("Scalar");
			Assert.Equal(new[] { 0.0, 0, 0 }, new[] { ((Scalar)elevation[0]).Value, ((Scalar)elevation[1]).Value, ((Scalar)elevation[2]).Value });
		}

		[Fact]
		public void TestFilterMovesTheFirstPointOfADeepCopy()
		{
			// The output's first point is moved to (10, 0, 0) while the input grid keeps (1, 1,
			// 1), so the module changed a deep copy.
			UnstrGrid grid = (UnstrGrid)Output("Jaldefen.Mve.Testing.TestFilter", In("in", "Visualization.UnstrGrid", Points("1 1 1", "2 2 2")), "out");
			AssertPoint(10, 0, 0, grid.Points[0]);
			AssertPoint(2, 2, 2, grid.Points[1]);
			AssertPoint(1, 1, 1, ((UnstrGrid)Sink.Last.GetInPort("in").Link.From.Owner.GetInput("in")).Points[0]);
		}

		[Fact]
		public void UniformArray2RegGridWrapsTheArrayInAGridOfItsWidthAndHeight()
		{
			RegGrid2D grid = (RegGrid2D)Output("Jaldefen.Mve.Testing.UniformArray2RegGrid", P("AttrName", "v") +
				In("Input array", "Visualization.UniformDataArray2D", Arr("Numerics.Scalar", " width=\"3\" height=\"1\"", "1", "2", "3")), "Output grid");
			Assert.Equal(new[] { 3, 1 }, new[] { grid.Width, grid.Height });
			// Cell (2, 0) of the 3x1 grid holds the array's third value.
			Assert.Equal(3, ((Scalar)grid.GetCellAttrs("v")[2, 0]).Value);
		}

		[Fact]
		public void PendulumShowsItsPanelOnTheFormsThreadAndSwingsOneStepPerRun()
		{
			// Forms get their own STA thread running the host. CloseWithLastForm ends that thread
			// once the panel closes, and the Join at the end waits for it.
			Thread forms = new Thread(() =>
			{
				Globals.FormsHost = new FormsHost();
				Globals.FormsHost.CloseWithLastForm = true;
				Forms.Application.Run(Globals.FormsHost);
			});
			forms.SetApartmentState(ApartmentState.STA);
			forms.Start();
			Pendulum pendulum = new Pendulum();
			List<double> positions = new List<double>();
			for (int i = 0; i < 3; i++)
			{
				pendulum.Execute();
				positions.Add(pendulum.pendulumPosition);
			}
			// Three runs still show only one panel.
			Assert.Equal(1, Globals.FormsHost.ActiveFormsCount);
			Assert.Equal(3, positions.Distinct().Count());
			// Each run moves the pendulum to a new position, always within -3..3.
			Assert.All(positions, p => Assert.InRange(p, -3, 3));
			Forms.Form panel = Forms.Application.OpenForms.OfType<PendulumPanel>().Single();
			panel.Invoke((Forms.MethodInvoker)panel.Close);
			Assert.True(forms.Join(10000));
		}

		[Fact]
		public void ModulesRefuseBadParametersAndData()
		{
			Action<string, string, string> refused = (type, inner, error) =>
			{
				// Every refusal is an MveException whose message starts with the module's name.
				string message = Assert.Throws<MveException>(() => Run(1, M("m", type, inner))).Message;
				Assert.StartsWith("Module m: ", message);
				Assert.Contains(error, message);
			};
			string square = Points("0 0 0", "1 0 0");
			// Convolution refuses a 2x2 mask; the 3x3 mask above is accepted.
			refused("Examples.Convolution", In("Mask", "Visualization.UniformDataArray2D", Arr("Numerics.Scalar", " width=\"2\" height=\"2\"", "1", "1", "1", "1")) +
				In("Image", "Visualization.RegGrid2D", "<size>1 1</size>" + Part("cellAttrs", "name=\"ColorRGBA\"", Arr("Visualization.ColorRGBA", " width=\"1\" height=\"1\"", "1 0 0 1"))),
				"Incorrect mask format.");
			refused("Examples.NormalComputer", P("AttrName", ""), "Attribute name for normals cannot be an empty");
			refused("Examples.PointInterpolator", In("Mesh A", "Visualization.UnstrGrid", square) + In("Mesh B", "Visualization.UnstrGrid", Points("0 0 0")),
				"different number of points");
			refused("Jaldefen.Mve.Strings.FileNameComposer", P("NumberLength", "0"), "Number length must be greater or equal to one");
			refused("Jaldefen.Mve.Testing.ArrayDownsampler", P("DownsampleFactor", "0"), "Downsample factor cannot be lower than 1.");
			string array = Arr("Numerics.Scalar", " lengths=\"1 3\"", "1", "2", "3");
			// The array has two dimensions ("1 3"), so dimension 2 is out of range.
			refused("Jaldefen.Mve.Testing.ArrayDownsampler", P("SelectedDimension", "2") + In("Input array", "Numerics.MveArray", array),
				"Selected downsample dimension must be lower than number of dimensions");
			refused("Jaldefen.Mve.Testing.ArrayDownsampler", In("Input array", "Numerics.MveArray", array.Replace("Scalar", "MveInt")),
				"only applicable to Scalar arrays");
			// A Mesh whose points are Scalars is refused; ElevationFilter takes only Point3D
			// points.
			refused("Jaldefen.Mve.Testing.ElevationFilter", In("Mesh", "Visualization.Mesh", Part("points", "", Arr("Numerics.Scalar", "", "1", "2"))),
				"Only Point3D are allowed");
			refused("Jaldefen.Mve.Testing.UniformArray2RegGrid", P("AttrName", ""), "Output attribute name cannot be an empty string.");
		}
	}
}
