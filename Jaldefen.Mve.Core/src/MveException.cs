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

		/// <summary>
		/// Names the module when a module is the source.
		/// </summary>
		public override string Message
		{
			get { return SourceObject is Module ? "Module " + ((Module)SourceObject).Name + ": " + base.Message : base.Message; }
		}
	}
}
