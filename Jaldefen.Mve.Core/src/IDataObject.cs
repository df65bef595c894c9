using System.Xml;

namespace Jaldefen.Mve.Core
{
	/// <summary>
	/// Data that flows between modules through their ports.
	/// </summary>
	public interface IDataObject
	{
		/// <summary>
		/// Reads the value; the reader stands on the wrapping element and is left on its end.
		/// </summary>
		void ReadData(XmlTextReader xmlTextReader);
		/// <summary>
		/// Writes the value only, as the content of the wrapping element.
		/// </summary>
		void WriteData(XmlTextWriter xmlTextWriter);
		/// <summary>
		/// Creates a copy that shares nothing with this object.
		/// </summary>
		IDataObject DeepCopy();
		/// <summary>
		/// Checks whether the inner state is correct.
		/// </summary>
		bool CheckConsistence();
		/// <summary>
		/// The libraries needed to load this object.
		/// </summary>
		string[] LibNames { get; }
	}
}
