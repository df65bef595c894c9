using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Xml;

namespace Jaldefen.Mve.Core
{
	/// <summary>
	/// A map: modules with their properties, constant inputs and links, loaded from XML.
	/// </summary>
	public class MapModule
	{
		internal List<Module> modules = new List<Module>();
		private int nRuns = 1;

		static MapModule()
		{
			AppDomain.CurrentDomain.AssemblyResolve += delegate(object sender, ResolveEventArgs e)
			{
				return LoadLibrary(new AssemblyName(e.Name).Name);
			};
		}

		/// <summary>
		/// How many times the map runs.
		/// </summary>
		public int NRuns { get { return nRuns; } }

		/// <summary>
		/// Loads the map: map(runs), module(name, type, lib) with property(name) and input(port, type,
		/// lib) children, and link(from, out, to, in), made in document order.
		/// </summary>
		public void LoadFromXML(string path)
		{
			XmlTextReader reader = new XmlTextReader(path);
			try
			{
				Module module = null;
				while (reader.Read())
				{
					if (reader.NodeType != XmlNodeType.Element)
						continue;
					switch (reader.Name)
					{
						case "map":
							if (reader.GetAttribute("runs") != null)
								nRuns = int.Parse(reader.GetAttribute("runs"));
							break;
						case "module":
							module = (Module)Activator.CreateInstance(FindType(reader));
							module.Name = reader.GetAttribute("name");
							modules.Add(module);
							break;
						case "property":
							SetProperty(module, reader.GetAttribute("name"), reader.ReadString());
							break;
						case "input":
							string portName = reader.GetAttribute("port");
							InPort port = CheckPort(module.GetInPort(portName), module, portName);
							IDataObject data = (IDataObject)Activator.CreateInstance(FindType(reader));
							data.ReadData(reader);
							port.Data = data;
							break;
						case "link":
							Module from = GetModule(reader.GetAttribute("from"));
							Module to = GetModule(reader.GetAttribute("to"));
							string outName = reader.GetAttribute("out"), inName = reader.GetAttribute("in");
							Link.Connect(CheckPort(from.GetOutPort(outName), from, outName),
								CheckPort(to.GetInPort(inName), to, inName));
							break;
					}
				}
			}
			finally
			{
				reader.Close();
			}
		}

		private Module GetModule(string name)
		{
			foreach (Module module in modules)
				if (module.Name == name)
					return module;
			throw new MveException(this, "Unknown module " + name + " in the map.");
		}

		private static T CheckPort<T>(T port, Module module, string name) where T : Port
		{
			if (port == null)
				throw new MveException(module, "No port " + name + ".");
			return port;
		}

		/// <summary>
		/// Sets a property from its invariant text; a setter's MveException is thrown as such.
		/// </summary>
		private void SetProperty(Module module, string name, string text)
		{
			PropertyInfo property = module.GetType().GetProperty(name);
			if (property == null)
				throw new MveException(module, "Unknown property " + name + ".");
			object value = TypeDescriptor.GetConverter(property.PropertyType).ConvertFromInvariantString(text);
			try
			{
				property.SetValue(module, value, null);
			}
			catch (TargetInvocationException e)
			{
				if (e.InnerException is MveException)
					throw e.InnerException;
				throw;
			}
		}

		/// <summary>
		/// Finds the type named by the element's type attribute in the library named by its lib
		/// attribute; internal types count.
		/// </summary>
		private Type FindType(XmlReader reader)
		{
			string typeName = reader.GetAttribute("type");
			string lib = reader.GetAttribute("lib");
			Assembly assembly = LoadLibrary(lib);
			if (assembly == null)
				throw new MveException(this, "Library " + lib + " not found.");
			foreach (Type type in assembly.GetTypes())
				if (type.FullName == typeName)
					return type;
			throw new MveException(this, "Unknown type " + typeName + " in library " + lib + ".");
		}

		/// <summary>
		/// Returns the loaded library of that name, or loads name.dll from Globals.LibPaths or the
		/// program's folder; null when not found.
		/// </summary>
		private static Assembly LoadLibrary(string name)
		{
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
				if (assembly.GetName().Name == name)
					return assembly;
			List<string> dirs = new List<string>(Globals.LibPaths);
			dirs.Add(AppDomain.CurrentDomain.BaseDirectory);
			foreach (string dir in dirs)
			{
				string file = Path.Combine(dir, name + ".dll");
				if (File.Exists(file))
					return Assembly.LoadFrom(file);
			}
			return null;
		}
	}
}
