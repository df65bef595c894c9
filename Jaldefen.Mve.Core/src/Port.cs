using System;
using System.Collections.Generic;

namespace Jaldefen.Mve.Core
{
	/// <summary>
	/// A named, typed port of a module.
	/// </summary>
	public abstract class Port
	{
		private string name;
		private Type portType;
		private Module owner;

		internal Port(string name, Type portType, Module owner)
		{
			this.name = name;
			this.portType = portType;
			this.owner = owner;
		}

		public string Name { get { return name; } }
		/// <summary>
		/// The declared data type.
		/// </summary>
		public Type PortType { get { return portType; } }
		public Module Owner { get { return owner; } }
	}

	/// <summary>
	/// An input of a module; it reads what the linked out-port published.
	/// </summary>
	public class InPort : Port
	{
		internal bool Required;
		internal bool AutoUpdate;
		/// <summary>
		/// Constant data given by the map when the port is unlinked.
		/// </summary>
		internal IDataObject Data;
		/// <summary>
		/// The version of the linked out-port when the owner last ran; -1 before that.
		/// </summary>
		internal long SeenVersion = -1;
		private Link link;

		internal InPort(string name, Type portType, Module owner, bool required, bool autoUpdate)
			: base(name, portType, owner)
		{
			Required = required;
			AutoUpdate = autoUpdate;
		}

		/// <summary>
		/// The link into this port; null when unlinked.
		/// </summary>
		public Link Link { get { return link; } internal set { link = value; SeenVersion = -1; } }

		internal long Version { get { return link != null ? link.From.Version : 0; } }
	}

	/// <summary>
	/// An output of a module; it keeps the data last published.
	/// </summary>
	public class OutPort : Port
	{
		internal IDataObject Data;
		/// <summary>
		/// Counts the publishes of changed data.
		/// </summary>
		internal long Version;
		internal List<Link> Links = new List<Link>();

		internal OutPort(string name, Type portType, Module owner)
			: base(name, portType, owner)
		{
		}
	}
}
