//***************************************************************
// File purpose :   Module generates a graph by sampling a connected function.
//***************************************************************

namespace Examples
{
    using Jaldefen.Mve.Core;
	using Jaldefen.Mve.Numerics;
	using System.ComponentModel;

	[PortInfo("graph", "Output generated graph.")]
	[PortInfo("y", "Input dependent variable.")]
	[PortInfo("x", "Output indepenedent variable.")]
	[ModuleInfo("Martin Kral",
		"Module creates given number of samples of connected function.",
		Category="Examples")]
	public class GenerateGraph: Module
	{
		/// <summary>
		/// Holds the sample count, 100 by default; the setter rejects zero and negative values.
		/// </summary>
		private int numSamps = 100;

		/// <summary>
		/// Constructor of samples generator.
		/// </summary>
		public GenerateGraph()
		{
			AddOutPort("graph",typeof(VectorND));
			AddOutPort("Sample number",typeof(MveInt),false);
			AddInPort("y",typeof(Scalar),true,false);
		}

		/// <summary>
		/// Number of asked samples.
		/// </summary>
		[Description("Number of asked samples.")]
		public int NumSamps
		{
			get {return numSamps;}
			set {
				if(value>0)
					numSamps=value;
				else
					throw new MveException(this,"Number of samples must be positive.");
			}
		}

		/// <summary>
		/// Execute of module.
		/// </summary>
		public override void Execute()
		{
			// The result length is fixed from numSamps when Execute starts.
			VectorND result=new VectorND(new double[numSamps]);
			// A single MveInt object is reused, and only its Value changes on each pass.
			MveInt sampleNumber=new MveInt();
		
			for(int i=0;i<numSamps;i++)
			{
				// The index is published before UpdateInput, so the connected function recomputes
				// y for this sample; for numSamps 3, y is evaluated at 0, 1 and 2.
				sampleNumber.Value=i;
				this.SetOutput("Sample number",sampleNumber);
				UpdateInput("y");
				Scalar y=(Scalar)GetInput("y");
				result[i]=y.Value;
			}
			SetOutput("graph",result);
		}
	}
}
