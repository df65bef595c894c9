using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Jaldefen.Mve.Core
{
	/// <summary>
	/// Runs a map.
	/// </summary>
	public class Runtime
	{
		private MapModule map;
		private bool displayModuleRunningTime;

		public MapModule Map
		{
			get { return map; }
			set { map = value; }
		}

		/// <summary>
		/// When true, each module's running time is printed.
		/// </summary>
		public bool DisplayModuleRunningTime
		{
			get { return displayModuleRunningTime; }
			set { displayModuleRunningTime = value; }
		}

		/// <summary>
		/// Runs every module of the map once per run, each after the modules that feed it.
		/// </summary>
		public void Execute(int nRuns)
		{
			List<Module> order = new List<Module>();
			HashSet<Module> visited = new HashSet<Module>();
			foreach (Module module in Map.modules)
				AddUpstream(module, order, visited);
			foreach (Module module in order)
				foreach (InPort port in module.inPorts.Values)
					if (port.Required && port.Link == null && port.Data == null)
						throw new MveException(module, "In-port " + port.Name + " is not linked.");

			for (int run = 0; run < nRuns; run++)
				foreach (Module module in order)
				{
					Stopwatch watch = Stopwatch.StartNew();
					module.Run();
					if (DisplayModuleRunningTime)
						Console.WriteLine("Module " + module.Name + " ran " +
							watch.Elapsed.TotalMilliseconds.ToString("0.###", Globals.nfi) + " ms");
				}
		}

		/// <summary>
		/// Adds the module to the order after the modules that feed it (links into in-ports
		/// without autoUpdate do not count); visited ones are skipped.
		/// </summary>
		internal static void AddUpstream(Module module, List<Module> order, HashSet<Module> visited)
		{
			if (!visited.Add(module))
				return;
			foreach (InPort port in module.inPorts.Values)
				if (port.Link != null && port.AutoUpdate)
					AddUpstream(port.Link.From.Owner, order, visited);
			order.Add(module);
		}
	}
}
