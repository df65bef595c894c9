using System;

namespace Jaldefen.Mve.Core
{
	/// <summary>
	/// Describes a module for a map editor.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class ModuleInfoAttribute : Attribute
	{
		public readonly string Author;
		public readonly string Description;
		public string Category;
		public string IconName;
		/// <summary>
		/// The date the module was put together.
		/// </summary>
		public string Assemblied;

		public ModuleInfoAttribute(string author, string description)
		{
			Author = author;
			Description = description;
		}
	}
}
