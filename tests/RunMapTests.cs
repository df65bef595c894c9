/*
 * Tests the RunMap entry point by invoking its non-public Main through reflection and capturing
 * what it writes to the console. Each test points the shared config file path at a fresh temp file
 * that sets ShowRunningTime to true, and Dispose restores the previous path and library paths and
 * deletes the file. The Runtime collection keeps these tests from running in parallel with others
 * in that collection, since they change static state and Console.Out.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using Jaldefen.Mve.Core;
using Jaldefen.Mve.RunMap;
using Xunit;

namespace Jaldefen.Tests
{
	/// <summary>
	/// Test module: sets ShowRunningTime to false in the config file while the map runs.
	/// </summary>
	public class SettingChanger : Jaldefen.Mve.Core.Module
	{
		/// <summary>
		/// Writes false to the config file from inside a running map, so the test can check that
		/// Main's value overrides it.
		/// </summary>
		public override void Execute()
		{
			new RMConfig().SetAppSettingsEntry("ShowRunningTime", false);
		}
	}

	[Collection("Runtime")]
	public class RunMapTests : IDisposable
	{
		private string config = Path.GetTempFileName();
		/// <summary>
		/// Field initializers run before the constructor body, so the original path is captured
		/// before it is replaced.
		/// </summary>
		private string previousConfig = AbstractConfig.ConfigFile;
		private string[] previousLibPaths = Globals.LibPaths;

		public RunMapTests()
		{
			File.WriteAllText(config, "<configuration><appSettings><add key=\"ShowRunningTime\" value=\"true\"/></appSettings></configuration>");
			AbstractConfig.ConfigFile = config;
		}

		public void Dispose()
		{
			AbstractConfig.ConfigFile = previousConfig;
			Globals.LibPaths = previousLibPaths;
			File.Delete(config);
		}

		/// <summary>
		/// Runs RunMap's Main and returns what it printed; fails if it does not return.
		/// </summary>
		private static string Main(params string[] args)
		{
			// Main is looked up by name in the assembly that holds RMConfig.
			MethodInfo main = typeof(RMConfig).Assembly.GetType("Jaldefen.Mve.RunMap.RunMapMain").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
			TextWriter console = Console.Out;
			StringWriter output = new StringWriter();
			Console.SetOut(output);
			try
			{
				// Main runs on a pool thread with a 60-second limit, so a hang fails the test
				// instead of blocking it.
				Assert.True(Task.Run(() => main.Invoke(null, new object[] { args })).Wait(60000), "Main did not return");
			}
			finally
			{
				// Restores the real console even when the assertion throws.
				Console.SetOut(console);
			}
			return output.ToString();
		}

		[Fact]
		public void MainRunsAMapPrintingRunningTimesAndKeepsTheSetting()
		{
			string map = Path.GetTempFileName();
			File.WriteAllText(map, "<map runs=\"2\">" + FrameworkTests.M("src", "Jaldefen.Mve.Strings.StringSource", "<property name=\"Value\">frame</property>") +
				FrameworkTests.M("names", "Jaldefen.Mve.Strings.FileNameComposer",
					"<input port=\"Number\" type=\"Jaldefen.Mve.Numerics.MveInt\" lib=\"Jaldefen.Mve.Core\">7</input>" +
					"<input port=\"Suffix\" type=\"Jaldefen.Mve.Strings.MveString\" lib=\"Jaldefen.Mve.Strings\"><![CDATA[.png]]></input>") +
				FrameworkTests.M("p", "Jaldefen.Tests.Probe") + FrameworkTests.M("change", "Jaldefen.Tests.SettingChanger") +
				FrameworkTests.L("src", "String", "names", "Prefix") + FrameworkTests.L("names", "Filename", "p", "in") + "</map>");
			string output = Main(map);
			File.Delete(map);
			// Split gives one more piece than there are matches, so runs="2" expects exactly two
			// timing lines.
			Assert.Equal(2, output.Split(new[] { "Module names ran " }, StringSplitOptions.None).Length - 1);
			Assert.Contains("Konec", output);
			// Strips the "MveString: " prefix; "frame" plus 7 plus ".png" gives frame7.png.
			Assert.Equal("frame7.png", Probe.Inputs["p"].ToString().Substring("MveString: ".Length));
			// Main saves the value it read (true) over the false the map wrote to the file.
			Assert.True(new RMConfig().GetAppSettingsBoolValue("ShowRunningTime", false));
		}

		[Fact]
		public void MainEndsWhenTheLastWindowClosedWhileTheMapRan()
		{
			string map = Path.GetTempFileName();
			// The closer module ends the window during a three-run map, and Main must still print
			// its final marker.
			File.WriteAllText(map, "<map runs=\"3\">" + FrameworkTests.M("p", "Jaldefen.Mve.Testing.Pendulum") + FrameworkTests.M("c", "Jaldefen.Tests.PendulumCloser") + "</map>");
			string output = Main(map);
			File.Delete(map);
			Assert.Contains("Konec", output);
		}

		[Theory]
		[InlineData(new string[0], "Usage example: \"RunMap.exe mymap.xml\"")]
		[InlineData(new[] { "missing-map.xml" }, "Could not find file")]
		public void MainReportsAWrongCallAndReturns(string[] args, string expected)
		{
			// No arguments print usage; a missing map prints the file error, and Main returns
			// either way.
			Assert.Contains(expected, Main(args));
		}

		[Fact]
		public void SettingsAndLibPathsRoundTripThroughTheConfigFile()
		{
			new RMConfig().SetAppSettingsEntry("ShowRunningTime", false);
			Assert.False(new RMConfig().GetAppSettingsBoolValue("ShowRunningTime", true));

			string dir = Path.GetDirectoryName(config);
			new CoreConfig().LibPaths = new[] { "libs", "/opt/mve" };
			// The relative entry is combined with the config file's directory, while the absolute
			// one stays unchanged.
			Assert.Equal(new[] { Path.Combine(dir, "libs"), "/opt/mve" }, Globals.LibPaths);
			// Clearing the global and building a new RMConfig shows the paths are reloaded from
			// the file.
			Globals.LibPaths = null;
			new RMConfig();
			Assert.Equal(new[] { Path.Combine(dir, "libs"), "/opt/mve" }, Globals.LibPaths);
		}
	}
}
