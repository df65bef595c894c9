using System;
using System.Xml;
using Jaldefen.Mve.Core;

namespace Jaldefen.Mve.Visualization
{
	/// <summary>
	/// A normal vector in 3D; written as "nx ny nz".
	/// </summary>
	[DataObject("A normal vector in 3D space.")]
	public class Normal3D : DataObject
	{
		public double Nx, Ny, Nz;

		public Normal3D() { }

		public Normal3D(double nx, double ny, double nz)
		{
			Nx = nx;
			Ny = ny;
			Nz = nz;
		}

		public double this[int index]
		{
			get
			{
				if (index == 0) return Nx;
				else if (index == 1) return Ny;
				else if (index == 2) return Nz;
				else throw new IndexOutOfRangeException();
			}
		}

		/// <summary>
		/// Scales the vector to unit length in place; a zero vector becomes NaN.
		/// </summary>
		public void Normalize()
		{
			double length = Math.Sqrt(Nx * Nx + Ny * Ny + Nz * Nz);
			Nx /= length;
			Ny /= length;
			Nz /= length;
		}

		public static Normal3D operator +(Normal3D a, Normal3D b)
		{
			return new Normal3D(a.Nx + b.Nx, a.Ny + b.Ny, a.Nz + b.Nz);
		}

		public override void ReadData(XmlTextReader xmlTextReader)
		{
			double[] numbers = ReadNumbers(xmlTextReader);
			Nx = numbers[0];
			Ny = numbers[1];
			Nz = numbers[2];
		}

		public override void WriteData(XmlTextWriter xmlTextWriter)
		{
			xmlTextWriter.WriteString(Text(Nx) + " " + Text(Ny) + " " + Text(Nz));
		}

		public override IDataObject DeepCopy()
		{
			return new Normal3D(Nx, Ny, Nz);
		}
	}
}
