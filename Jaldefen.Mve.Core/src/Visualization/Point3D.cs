/*
 * Holds a 3D point as X, Y and Z, reachable by index 0 to 2 through IPoint, with vector
 * difference, cross product, conversion to Normal3D and XML text in x y z order.
 */
using System;
using System.Xml;
using Jaldefen.Mve.Core;

namespace Jaldefen.Mve.Visualization
{
	/// <summary>
	/// A point in 3D; written as "x y z".
	/// </summary>
	[DataObject("A point in 3D space.")]
	public class Point3D : DataObject, IPoint
	{
		public double X, Y, Z;

		public Point3D() { }

		public Point3D(double x, double y, double z)
		{
			X = x;
			Y = y;
			Z = z;
		}

		public int Length
		{
			get { return 3; }
		}

		public double this[int index]
		{
			get
			{
				// Any index other than 0, 1 or 2 throws, for reading and for writing.
				if (index == 0) return X;
				else if (index == 1) return Y;
				else if (index == 2) return Z;
				else throw new IndexOutOfRangeException();
			}
			set
			{
				if (index == 0) X = value;
				else if (index == 1) Y = value;
				else if (index == 2) Z = value;
				else throw new IndexOutOfRangeException();
			}
		}

		public static Point3D operator -(Point3D a, Point3D b)
		{
			return new Point3D(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
		}

		public Point3D CrossProduct(Point3D other)
		{
			// Example: (1, 0, 0) crossed with (0, 1, 0) gives (0, 0, 1).
			return new Point3D(Y * other.Z - Z * other.Y, Z * other.X - X * other.Z, X * other.Y - Y * other.X);
		}

		public static explicit operator Normal3D(Point3D point)
		{
			// The components are copied as they are, without normalizing.
			return new Normal3D(point.X, point.Y, point.Z);
		}

		public override void ReadData(XmlTextReader xmlTextReader)
		{
			// Only the first three numbers are used; fewer throw.
			double[] numbers = ReadNumbers(xmlTextReader);
			X = numbers[0];
			Y = numbers[1];
			Z = numbers[2];
		}

		public override void WriteData(XmlTextWriter xmlTextWriter)
		{
			xmlTextWriter.WriteString(Text(X) + " " + Text(Y) + " " + Text(Z));
		}

		public override IDataObject DeepCopy()
		{
			return new Point3D(X, Y, Z);
		}
	}
}
