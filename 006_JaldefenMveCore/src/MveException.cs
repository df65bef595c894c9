using System;

namespace Jaldefen.Mve.Core
{
	/// <summary>
	/// An error raised by a module or a data object; it keeps its source.
	/// </summary>
	public class MveException : Exception
	{
		public readonly object SourceObject;

		public MveException(object source, string message)
			: base(message)
		{
			SourceObject = source;
		}
	}
}
