/*
 * Writes a triangle mesh to a Wavefront OBJ text file: one v line per point, then one f line per
 * triangle from the mesh's first triangle cell array. The file name comes from the FileName
 * property unless the FileName port is linked, and a linked name replaces the stored one.
 * Coordinates are formatted with Globals.nfi.
 */
namespace Examples
{
	using Jaldefen.Mve.Core;
	using Jaldefen.Mve.Visualization;
	using Jaldefen.Mve.Strings;

	using System.IO;

	internal class ObjSaver: Module
	{
		private string fileName = "mesh.obj";

		//Init of module.
		public ObjSaver() :base()
		{
			AddInPort("Mesh",typeof(TriangleMesh));
			AddInPort("FileName",typeof(MveString), false);
		}

		public string FileName
		{
			get {return fileName;}
			set {fileName = value;}
		}

		public override void Execute()
		{
			if(GetInPort("FileName").Link!=null)
				fileName = ((MveString)GetInput("FileName")).Value;

			TriangleMesh iMesh = (TriangleMesh) GetInput("Mesh");

			StreamWriter output = new StreamWriter(fileName);

			try
			{
				UniformDataArray vertices = iMesh.Points;
				UniformDataArray triangles = iMesh.GetCells(typeof(Triangle))[0];

				for(int i=0; i<vertices.Count; i++)
				{
					Point3D p = (Point3D) vertices[i];
					output.WriteLine("v "+p.X.ToString(Globals.nfi)+" "+p.Y.ToString(Globals.nfi)+" "+p.Z.ToString(Globals.nfi));
				}

				for(int i=0; i<triangles.Count; i++)
				{
					Triangle t = (Triangle) triangles[i];
					// OBJ face indices count from 1, so vertex index 0 is written as 1.
					output.WriteLine("f "+(t.V1+1)+" "+(t.V2+1)+" "+(t.V3+1));
				}
			}
			finally
			{
				// Close flushes the buffered lines, and frees the file when writing fails.
				output.Close();
			}
		}
	}
}
