using Jaldefen.Mve.Core;

namespace Jaldefen.Mve.Visualization
{
	/// <summary>
	/// An unstructured grid whose cells are triangles.
	/// </summary>
	[DataObject("An unstructured grid whose cells are triangles.")]
	public class TriangleMesh : UnstrGrid
	{
	}
}
