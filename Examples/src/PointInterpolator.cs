/*
 * Blends two unstructured grids point by point into a new grid built on a shallow copy of Mesh A.
 * Each coordinate becomes A*(1-t)+B*t, where t is Mix for Linear or a cosine-eased Mix for Cosine.
 * The blend is recomputed only when the input data changes or a property setter raises
 * paramsChanged; otherwise the cached result is republished. A linked Mix port overrides the Mix
 * property.
 */
using System;

namespace Examples
{
	using Jaldefen.Mve.Core;
	using Jaldefen.Mve.Numerics;
	using Jaldefen.Mve.Visualization;

	internal class PointInterpolator: Module
	{
		public enum interpolator {Linear, Cosine};

		/// <summary>
		/// Defaults to Linear, the first enum value.
		/// </summary>
		private interpolator interp;
		private bool paramsChanged = true;

		private double mix = 0.5;
		

		private UnstrGrid result;

		//Init of module.
		public PointInterpolator() :base()
		{
			AddInPort("Mesh A",typeof(UnstrGrid));
			AddInPort("Mesh B",typeof(UnstrGrid));

			AddInPort("Mix",typeof(Scalar), false);

			AddOutPort("Output mesh",typeof(UnstrGrid));
		}

		public interpolator Interpolator
		{
			get {return interp;}
			set {interp=value; paramsChanged=true;}
		}

		public double Mix
		{
			get {return mix;}
			set {mix=value; paramsChanged=true;}
		}

		//Execute of module
		public override void Execute()
		{
			if(!this.IsAllDataSame() || this.paramsChanged)
			{

				if(GetInPort("Mix").Link!=null)
					mix = ((Scalar)GetInput("Mix")).Value;

				UnstrGrid A = (UnstrGrid)GetInput("Mesh A");
				UnstrGrid B = (UnstrGrid)GetInput("Mesh B");

				// Points are paired by index, so both meshes need equal point counts and point
				// types.
				if(A.Points.Count!=B.Points.Count)
					throw new MveException(this, "Interpolating meshes with different number of points. Number of points must be equal.");

				if(A.Points.ElemType!=B.Points.ElemType)
					throw new MveException(this,"Interpolating meshes with different Point type. Point type must be equal.");

				this.result = A.ShallowCopy();

				UniformDataArray newPoints = new UniformDataArray(A.Points.ElemType, A.Points.Count);
			
				// Cosine easing: mix 0 gives 0, 0.5 gives 0.5, 1 gives 1, and 0.25 gives
				// (1-0.7071)/2, about 0.146.
				double c = (-Math.Cos(this.mix*Math.PI)+1)/2;

				for(int i=0; i<newPoints.Count; i++)
				{
					// The deep copy supplies a point of the right type and length whose components
					// are then overwritten.
					IPoint ip = (IPoint) A.Points[i].DeepCopy();

					for(int j=0; j<ip.Length; j++)
					{
						if(this.interp==interpolator.Linear)
							ip[j] = ((IPoint) A.Points[i])[j]*(1-mix) + ((IPoint) B.Points[i])[j]*mix;
						else
							ip[j] = ((IPoint) A.Points[i])[j]*(1-c) + ((IPoint) B.Points[i])[j]*c;
					}

					newPoints[i] = ip;
				}

				this.result.Points = newPoints;
				SetOutput("Output mesh",this.result);
				this.paramsChanged = false;
			}
			else
				SetOutput("Output mesh",this.result, true);
		}
	}
}
