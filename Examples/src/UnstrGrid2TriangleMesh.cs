/*
 * Builds a triangle mesh from an unstructured grid by taking over its points, every cell array
 * whose element type is Triangle together with that array's cell attributes, and all point
 * attributes. Cell arrays of any other type are left out. The result is cached, and a new mesh is
 * built only when the input data changes or nothing has been built yet.
 */
namespace Examples
{
	using Jaldefen.Mve.Core;
	using Jaldefen.Mve.Visualization;

	internal class UnstrGrid2TriangleMesh: Module
	{
		private TriangleMesh result;

		//Init of module.
		public UnstrGrid2TriangleMesh() :base()
		{
			AddInPort("UnstrGrid",typeof(UnstrGrid));

			AddOutPort("TriangleMesh",typeof(TriangleMesh));
		}

		//Execute of module
		public override void Execute()
		{
			if(!this.IsAllDataSame() || this.result==null)
			{
				UnstrGrid iUnstrGrid = (UnstrGrid)GetInput("UnstrGrid");
				this.result = new TriangleMesh();

				this.result.Points = iUnstrGrid.Points;

				foreach(string cellId in iUnstrGrid.GetCellIds())
				{
					UniformDataArray ct = iUnstrGrid.GetCells(cellId);

					// Triangle is the only cell type kept, so a grid without triangle cells gives
					// a mesh with points and point attributes but no cells.
					if(ct.ElemType==typeof(Triangle))
					{
						this.result.AddCells(cellId, ct);
					
						foreach(string cellAttrId in iUnstrGrid.GetCellAttrsIds(cellId))
						{
							this.result.AddCellAttrs(cellId, cellAttrId, iUnstrGrid.GetCellAttrs(cellId, cellAttrId));
						}
					}
				}

				foreach(string pointAttrId in iUnstrGrid.GetPointAttrsIds())
				{
					this.result.AddPointAttrs(pointAttrId, iUnstrGrid.GetPointAttrs(pointAttrId));
				}

				SetOutput("TriangleMesh",this.result, false);
			}
			else
				SetOutput("TriangleMesh",this.result, true);
		}
	}
}
