using System;

namespace Jaldefen.Mve.Core
{
	/// <summary>
	/// Describes a data type for a map editor.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class DataObjectAttribute : Attribute
	{
		public readonly string Description;

		public DataObjectAttribute(string description)
		{
			Description = description;
		}
	}
}
