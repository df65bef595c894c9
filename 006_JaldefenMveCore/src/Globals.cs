using System;

namespace Jaldefen.Mve.Core
{
	/// <summary>
	/// Settings and services shared by the framework, the modules and the programs.
	/// </summary>
	public static class Globals
	{
		/// <summary>
		/// The name a map uses for the library that holds the type.
		/// </summary>
		public static string GetLibraryName(Type type)
		{
			return type.Assembly.GetName().Name;
		}
	}
}
