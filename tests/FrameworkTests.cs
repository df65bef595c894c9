/*
 * Tests of the map framework that build map XML from module and link strings, load it from a
 * temporary file into a MapModule, run it with a Runtime, and then check Probe's static log and
 * inputs, the sink's port links or the exception message. Probe and IntToScalar are small modules
 * that the maps load by type name. The Runtime collection keeps these tests from running in
 * parallel with other tests in that collection, which matters because Probe's state is static.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Jaldefen.Mve.Core;
using Jaldefen.Mve.Numerics;
using Xunit;

namespace Jaldefen.Tests
{
	/// <summary>
	/// Test module: logs each run with whether its input changed, keeps the input, passes it on.
	/// </summary>
	public class Probe : Module
	{
		/// <summary>
		/// Shared by all Probe instances and listed in execution order; Run clears it so that each
		/// test sees only its own map.
		/// </summary>
		public static List<string> Log = new List<string>();
		/// <summary>
		/// Keyed by module name, so each run overwrites that module's earlier input and entries
		/// survive from test to test.
		/// </summary>
		public static Dictionary<string, IDataObject> Inputs = new Dictionary<string, IDataObject>();

		public Probe()
		{
			AddInPort("in", typeof(IDataObject), false);
			AddOutPort("out", typeof(IDataObject));
		}

		public override void Execute()
		{
			// Reports "same" only when IsAllDataSame finds every input flagged unchanged since the
			// last run.
			Log.Add(Name + (IsAllDataSame() ? " same" : " changed"));
			Inputs[Name] = GetInput("in");
			// Passes on the unchanged flag of "in", so downstream modules see the same flag that
			// this module received.
			SetOutput("out", GetInput("in"), IsDataSame("in"));
		}
	}

	/// <summary>
	/// Test module: converts an MveInt to a Scalar.
	/// </summary>
	public class IntToScalar : Module
	{
		public IntToScalar()
		{
			AddInPort("in", typeof(MveInt));
			AddOutPort("out", typeof(Scalar));
		}

		public override void Execute()
		{
			// The cast relies on the port accepting only MveInt.
			SetOutput("out", new Scalar(((MveInt)GetInput("in")).Value));
		}
	}

	[Collection("Runtime")]
	public class FrameworkTests
	{
		/// <summary>
		/// A module element; the library is the type's namespace.
		/// </summary>
		internal static string M(string name, string type, string inner = "")
		{
			// The lib attribute is the type up to its last dot, so "Examples.Sinus" gives
			// "Examples"; a type name without a dot makes Substring throw.
			return "<module name=\"" + name + "\" type=\"" + type + "\" lib=\"" + type.Substring(0, type.LastIndexOf('.')) + "\">" + inner + "</module>";
		}

		internal static string L(string from, string outPort, string to, string inPort)
		{
			return "<link from=\"" + from + "\" out=\"" + outPort + "\" to=\"" + to + "\" in=\"" + inPort + "\"/>";
		}

		/// <summary>
		/// Loads a map of these parts from a file and runs it, as RunMap does.
		/// </summary>
		internal static MapModule Run(int runs, params string[] parts)
		{
			Probe.Log.Clear();
			string file = Path.GetTempFileName();
			// The file is deleted in the finally block even when loading throws, as it does in the
			// error tests.
			File.WriteAllText(file, "<map runs=\"" + runs + "\">" + string.Join("", parts) + "</map>");
			MapModule map = new MapModule();
			try
			{
				map.LoadFromXML(file);
			}
			finally
			{
				File.Delete(file);
			}
			// With zero runs the map is only loaded; otherwise it runs NRuns as read back from the
			// file.
			if (runs > 0)
				new Runtime { Map = map }.Execute(map.NRuns);
			return map;
		}

		[Theory]
		[InlineData("gg", "graph", null)]
		[InlineData("gg", "Sample number", "Module cp: Link refused: gg.Sample number -> cp.input")]
		[InlineData("src", "String", "Module cp: Types do not fit (MveString to DataObject): src.String -> cp.input")]
		public void LinksCheckTypesThenTheTargetsHandlersMayRefuse(string from, string outPort, string error)
		{
			// Loading sits in a lambda so that Assert.Throws can catch load errors.
			Func<MapModule> load = () => Run(0, M("gg", "Examples.GenerateGraph"), M("src", "Jaldefen.Mve.Strings.StringSource"),
				M("cp", "Examples.ChangablePorts"), M("s", "Jaldefen.Tests.Sink"), L(from, outPort, "cp", "input"), L("cp", "output", "s", "in"));
			if (error != null)
			{
				Assert.Equal(error, Assert.Throws<MveException>(load).Message);
				return;
			}
			load();
			InPort sinkIn = Sink.Last.GetInPort("in");
			Module cp = sinkIn.Link.From.Owner;
			// Linking graph to cp's input gives cp's output the type VectorND.
			Assert.Equal(typeof(VectorND), sinkIn.Link.From.PortType);

			// Unlinking asks the target; ChangablePorts then removes its output, which drops that link.
			cp.GetInPort("input").Link.Disconnect();
			Assert.Null(cp.GetOutPort("output"));
			Assert.Null(sinkIn.Link);
		}

		[Fact]
		public void IsAllDataSameFollowsTheUnchangedFlagNotTheObject()
		{
			Run(2, M("src", "Jaldefen.Mve.Strings.StringSource", "<property name=\"Value\">a</property>"), M("p1", "Jaldefen.Tests.Probe"),
				M("sin", "Examples.Sinus", "<input port=\"in\" type=\"Jaldefen.Mve.Numerics.Scalar\" lib=\"Jaldefen.Mve.Core\">0.5</input>"),
				M("p2", "Jaldefen.Tests.Probe"), L("src", "String", "p1", "in"), L("sin", "out", "p2", "in"));
			// StringSource re-sends its string flagged unchanged; Sinus re-sends one Scalar as changed.
			Assert.Equal(new[] { "p1 changed", "p2 changed", "p1 same", "p2 changed" }, Probe.Log);
			// Sinus computes its output from the input default 0.5.
			Assert.Equal(Math.Sin(0.5), ((Scalar)Probe.Inputs["p2"]).Value);
		}

		[Fact]
		public void UpdateInputRerunsTheUpstreamChainForEachSample()
		{
			// gg's sample number goes round through IntToScalar and Sinus back to its own y input.
			Run(1, M("gg", "Examples.GenerateGraph", "<property name=\"NumSamps\">4</property>"), M("conv", "Jaldefen.Tests.IntToScalar"),
				M("sin", "Examples.Sinus"), M("p", "Jaldefen.Tests.Probe"),
				L("gg", "Sample number", "conv", "in"), L("conv", "out", "sin", "in"), L("sin", "out", "gg", "y"), L("gg", "graph", "p", "in"));
			// With NumSamps 4, each sample i goes through conv and sin, so graph[2] is sin(2).
			VectorND graph = (VectorND)Probe.Inputs["p"];
			for (int i = 0; i < 4; i++)
				Assert.Equal(Math.Sin(i), graph[i]);
		}

		[Fact]
		public void ModulesRunAfterTheModulesThatFeedThem()
		{
			Run(1, M("c", "Jaldefen.Tests.Probe"), M("b", "Jaldefen.Tests.Probe"), M("a", "Jaldefen.Tests.Probe"),
				L("b", "out", "c", "in"), L("a", "out", "b", "in"));
			// Modules are declared as c, b, a but run in link order a, b, c.
			Assert.Equal(new[] { "a changed", "b changed", "c changed" }, Probe.Log);
		}

		[Theory]
		[InlineData("Examples.Nope", "", "Unknown type Examples.Nope in library Examples.")]
		[InlineData("Nowhere.Sinus", "", "Library Nowhere not found.")]
		[InlineData("Examples.GenerateGraph", "<property name=\"NumSamps\">0</property>", "Module x: Number of samples must be positive.")]
		public void MapErrorsNameTheirCause(string type, string inner, string error)
		{
			// Errors raised by a module carry the "Module x:" prefix, while errors about the
			// library or the type do not.
			Assert.Equal(error, Assert.Throws<MveException>(() => Run(0, M("x", type, inner))).Message);
		}
	}
}
