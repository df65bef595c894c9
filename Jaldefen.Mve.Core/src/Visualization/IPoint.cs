using Jaldefen.Mve.Core;

namespace Jaldefen.Mve.Visualization
{
	/// <summary>
	/// A point whose coordinates are reached by index.
	/// </summary>
	public interface IPoint : IDataObject
	{
		/// <summary>
		/// The number of coordinates.
		/// </summary>
		int Length { get; }

		double this[int index] { get; set; }
	}
}
