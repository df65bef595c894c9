using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Jaldefen.Mve.Core
{
	/// <summary>
	/// A processing unit of a map: reads its in-ports, publishes to its out-ports.
	/// </summary>
	public abstract class Module
	{
		/// <summary>
		/// Raised on the target module before a link is made; any handler can refuse it.
		/// </summary>
		public delegate void PortConnectingEventHandler(object source, OutPort portFrom, InPort portTo, out bool allowed);
		/// <summary>
		/// Raised on the target module before a link into it is removed; any handler can refuse it.
		/// </summary>
		public delegate void PortDisconnectingEventHandler(object source, InPort portTo, out bool allowed);

		public event PortConnectingEventHandler PortConnecting;
		public event PortDisconnectingEventHandler PortDisconnecting;

		internal Dictionary<string, InPort> inPorts = new Dictionary<string, InPort>();
		internal Dictionary<string, OutPort> outPorts = new Dictionary<string, OutPort>();
		private string name;

		protected Module()
		{
		}

		/// <summary>
		/// The instance name from the map.
		/// </summary>
		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		/// <summary>
		/// The module's work for one run.
		/// </summary>
		public abstract void Execute();

		/// <summary>
		/// Returns the module's setup window; none by default.
		/// </summary>
		public virtual ModuleSetup InvokeSetup()
		{
			return null;
		}

		protected void AddInPort(string name, Type type)
		{
			AddInPort(name, type, true, true);
		}

		protected void AddInPort(string name, Type type, bool required)
		{
			AddInPort(name, type, required, true);
		}

		/// <summary>
		/// Adds an in-port; an optional one may stay unlinked, one without autoUpdate is not
		/// refreshed before Execute (the module pulls it with UpdateInput).
		/// </summary>
		protected void AddInPort(string name, Type type, bool required, bool autoUpdate)
		{
			inPorts.Add(name, new InPort(name, type, this, required, autoUpdate));
		}

		protected void AddOutPort(string name, Type type)
		{
			outPorts.Add(name, new OutPort(name, type, this));
		}

		/// <summary>
		/// Adds an out-port; required changes nothing, as an out-port may always stay unlinked.
		/// </summary>
		protected void AddOutPort(string name, Type type, bool required)
		{
			AddOutPort(name, type);
		}

		public bool ContainsOutPort(string name)
		{
			return outPorts.ContainsKey(name);
		}

		/// <summary>
		/// Removes the out-port and drops its links.
		/// </summary>
		public void RemoveOutPort(string name)
		{
			foreach (Link link in outPorts[name].Links)
				link.To.Link = null;
			outPorts.Remove(name);
		}

		/// <summary>
		/// Returns the out-port, or null when absent.
		/// </summary>
		public OutPort GetOutPort(string name)
		{
			OutPort port;
			outPorts.TryGetValue(name, out port);
			return port;
		}

		/// <summary>
		/// Returns the in-port, or null when absent.
		/// </summary>
		public InPort GetInPort(string name)
		{
			InPort port;
			inPorts.TryGetValue(name, out port);
			return port;
		}

		/// <summary>
		/// The data the linked out-port last published, or the map's constant data.
		/// </summary>
		public IDataObject GetInput(string name)
		{
			InPort port = inPorts[name];
			return port.Link != null ? port.Link.From.Data : port.Data;
		}

		public void SetOutput(string name, IDataObject data)
		{
			SetOutput(name, data, false);
		}

		/// <summary>
		/// Publishes the data; unchanged tells the readers it is the same as last time.
		/// </summary>
		public void SetOutput(string name, IDataObject data, bool unchanged)
		{
			OutPort port = outPorts[name];
			port.Data = data;
			if (!unchanged)
				port.Version++;
		}

		/// <summary>
		/// True when the port's source published no changed data since this module last ran.
		/// </summary>
		public bool IsDataSame(string name)
		{
			InPort port = inPorts[name];
			return port.SeenVersion == port.Version;
		}

		public bool IsAllDataSame()
		{
			foreach (string name in inPorts.Keys)
				if (!IsDataSame(name))
					return false;
			return true;
		}

		/// <summary>
		/// Runs the modules upstream of the in-port again now, without this module.
		/// </summary>
		public void UpdateInput(string name)
		{
			InPort port = inPorts[name];
			if (port.Link == null)
				return;
			List<Module> chain = new List<Module>();
			HashSet<Module> visited = new HashSet<Module>();
			visited.Add(this);
			Runtime.AddUpstream(port.Link.From.Owner, chain, visited);
			foreach (Module module in chain)
				module.Run();
		}

		/// <summary>
		/// Executes the module and marks its inputs as seen.
		/// </summary>
		internal void Run()
		{
			Execute();
			foreach (InPort port in inPorts.Values)
				port.SeenVersion = port.Version;
		}

		internal bool OnPortConnecting(OutPort portFrom, InPort portTo)
		{
			if (PortConnecting != null)
				foreach (PortConnectingEventHandler handler in PortConnecting.GetInvocationList())
				{
					bool allowed;
					handler(this, portFrom, portTo, out allowed);
					if (!allowed)
						return false;
				}
			return true;
		}

		internal bool OnPortDisconnecting(InPort portTo)
		{
			if (PortDisconnecting != null)
				foreach (PortDisconnectingEventHandler handler in PortDisconnecting.GetInvocationList())
				{
					bool allowed;
					handler(this, portTo, out allowed);
					if (!allowed)
						return false;
				}
			return true;
		}

		/// <summary>
		/// Reports the progress (0..1) of the current run on the console.
		/// </summary>
		public void ProgressInfo(float fraction)
		{
			Console.WriteLine(Name + ": " + (fraction * 100).ToString("0", Globals.nfi) + " %");
		}

		public void WriteConsole(string caption, string message)
		{
			Write(Globals.WriteTarget.Console, caption, message);
		}

		public void WriteDebug(string caption, string message)
		{
			Write(Globals.WriteTarget.Debug, caption, message);
		}

		public void WriteLog(string caption, string message)
		{
			Write(Globals.WriteTarget.Log, caption, message);
		}

		/// <summary>
		/// Writes "module: caption: message" to the console, the debug output or the log file.
		/// </summary>
		public void Write(Globals.WriteTarget target, string caption, string message)
		{
			string text = Name + ": " + caption + ": " + message;
			if (target == Globals.WriteTarget.Console)
				Console.WriteLine(text);
			else if (target == Globals.WriteTarget.Debug)
				Trace.WriteLine(text);
			else
				Globals.WriteLog(text);
		}
	}
}
