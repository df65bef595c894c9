namespace Jaldefen.Mve.Visualization
{
	/// <summary>
	/// The smallest axis-aligned box that holds a set of points.
	/// </summary>
	public class BoundingBox
	{
		public readonly Point3D MinPoint, MaxPoint;

		public BoundingBox(Point3D minPoint, Point3D maxPoint)
		{
			MinPoint = minPoint;
			MaxPoint = maxPoint;
		}
	}
}
