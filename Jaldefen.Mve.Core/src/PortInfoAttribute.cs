using System;

namespace Jaldefen.Mve.Core
{
	/// <summary>
	/// Describes one port of a module for a map editor.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class PortInfoAttribute : Attribute
	{
		public readonly string PortName;
		public readonly string Description;

		public PortInfoAttribute(string portName, string description)
		{
			PortName = portName;
			Description = description;
		}
	}
}
