//***************************************************************
// Library      : MVE
// File purpose : This module computes normals from a geometry.
//***************************************************************

using System;

namespace Examples
{
	using Jaldefen.Mve.Core;
	using Jaldefen.Mve.Visualization;
	using System.ComponentModel;

	/// <summary>
	/// Module that computes vertex normals for a TriangleMesh. Normals are placed in
	/// a new point attribute of name specified in the AttrName property.
	/// </summary>
	[ModuleInfo("Pavel Horak",
		"Module that computes vertex normals for a TriangleMesh. Normals are placed in" +
		" a new point attribute of name specified in the AttrName property.",
		IconName = "NormalComputer.ico")]
	[PortInfo("TriangleMesh","Input triangle mesh to be processed")]
	[PortInfo("Computed TriangleMesh","Shallow copy of the input mesh with added attribute that represents vertex normals.")]

	public class NormalComputer : Module
	{
		/// <summary>
		/// Starts true so the first Execute computes; both property setters raise it again.
		/// </summary>
		private bool paramsChanged = true;
		/// <summary>
		/// Caches the last computed mesh for reuse while nothing has changed.
		/// </summary>
		private TriangleMesh output = null;

		private String attrName = "Normal3D";
		private bool invertNormals = false;

		public NormalComputer()
		{
			AddInPort("TriangleMesh", typeof(TriangleMesh));
			AddOutPort("Computed TriangleMesh", typeof(TriangleMesh));
		}

		[Description("Gets or sets the attribute name that will contain the normals. Cannot be set to an empty string.")]
		public String AttrName
		{
			get { return attrName; }
			set 
			{
				if (value != "")
				{
					attrName = value;
					paramsChanged = true;
				}
				else
				{
					throw new MveException(this, "Attribute name for normals cannot be an empty strng.");
				}
			}
		}

		[DefaultValue(false)]
		[Description("Use this option if you are importing files originally made for right-handed coordinate systems.")]
		public bool InvertNormals
		{
			get { return invertNormals; }
			set
			{
				invertNormals = value;
				paramsChanged = true;
			}
		}

		public override void Execute()
		{
			// Recomputes when a parameter changed, the input data differs, or nothing is cached;
			// otherwise the else branch republishes the cached mesh.
			if (paramsChanged || !IsAllDataSame() || output == null)
			{
				TriangleMesh tm = (TriangleMesh) GetInput("TriangleMesh");

                // Reuses the cached output when the points are unchanged and every cell array
                // matches.
                if (this.output != null && paramsChanged == false && this.output.Points.ModificationTime == tm.Points.ModificationTime
                    && this.output.GetCellIds().Count == tm.GetCellIds().Count)
                {
                    bool cellsSame = true;
                    foreach (string cellId in this.output.GetCellIds())
                    {
                        // Matching counts plus Contains for each cached id means both meshes hold
                        // the same set of cell ids; any differing id or timestamp clears the flag.
                        if (!tm.GetCellIds().Contains(cellId) ||
                            this.output.GetCells(cellId).ModificationTime != tm.GetCells(cellId).ModificationTime)
                        {
                            cellsSame = false;
                        }
                    }
                    if (cellsSame)
                    {
                        SetOutput("Computed TriangleMesh", this.output, false);
                        return;
                    }
                }


				// Only the first triangle cell array of the mesh is used.
				UniformDataArray triangles = tm.GetCells(typeof(Triangle))[0];
				UniformDataArray normals = new UniformDataArray(typeof(Normal3D), tm.Points.Count);

				// Every vertex starts at zero so that face normals can be summed into it.
				for (int i = 0; i < normals.Count; i++) normals[i] = new Normal3D(0, 0, 0);

				int counter=0;
                foreach (Triangle t in triangles)
				{
					Point3D v21 = (Point3D) tm.Points[t.V2] - (Point3D) tm.Points[t.V1];
					Point3D v31 = (Point3D) tm.Points[t.V3] - (Point3D) tm.Points[t.V1];
					// The face normal is the cross product of two edges from V1, so its direction
					// follows the vertex winding order.
					Normal3D n = (Normal3D) v21.CrossProduct(v31);
					n.Normalize();

					// A normal containing NaN is skipped so that it cannot spoil the vertex sums;
					// each valid face adds its unit normal to all three of its vertices, which
					// weighs every face equally whatever its area.
					if (!double.IsNaN(n[0]) && !double.IsNaN(n[1]) && !double.IsNaN(n[2]))
					{
						normals[t.V1] = n + (Normal3D) normals[t.V1];
						normals[t.V2] = n + (Normal3D) normals[t.V2];
						normals[t.V3] = n + (Normal3D) normals[t.V3];

					}
					counter++;
					// Progress is reported every 1000 triangles; with 2500 triangles it reports
					// 0.4 and 0.8.
					if (counter % 1000 == 0) {ProgressInfo((float) counter / triangles.Count);}
				}

				for (int i = 0; i < normals.Count; i++)
				{
					Normal3D nrm = (Normal3D) normals[i];

					nrm.Normalize();
					// A vertex whose summed normal is NaN after normalizing gets (1, 0, 0)
					// instead.
					if (double.IsNaN(nrm[0]) || double.IsNaN(nrm[1]) || double.IsNaN(nrm[2])) nrm = new Normal3D(1, 0, 0);
					
					if (invertNormals)
					{
						normals[i] = new Normal3D(-nrm.Nx, -nrm.Ny, -nrm.Nz);
					}
					else
						normals[i] = nrm;
				}

				// A shallow copy of the input mesh receives the new attribute and becomes the
				// cached output.
				output = (TriangleMesh) tm.ShallowCopy();
				output.AddPointAttrs(attrName, normals);

				SetOutput("Computed TriangleMesh", output);
				// Cleared only after a full computation, so later runs with unchanged data take
				// the cached path.
				paramsChanged = false;
			}
			else
			{
				SetOutput("Computed TriangleMesh", output, true);
			}
		}
	}
}
