//***************************************************************
// Library      : MVE
// File purpose : This sample module computes y = sin(x).
//***************************************************************

namespace Examples
{
	using System;
	using Jaldefen.Mve.Core;
	using Jaldefen.Mve.Numerics;

	/// <summary>
	/// Module calculates sinus of given number.
	/// </summary>	
	[PortInfo("in","Independent variable")]
	[PortInfo("out","Dependent variable")]
	[ModuleInfo("Martin Kral","Module calculates sinus of given number.",
		IconName="Sinus.ico", Category="Example")]
	public class Sinus: Module
	{
		/// <summary>
		/// Result of sinus.
		/// </summary>
		private Scalar y=new Scalar();

		public Sinus()
		{
			AddInPort("in",typeof(Scalar));
			AddOutPort("out",typeof(Scalar));
		}

		/// <summary>
		/// Executes this module.
		/// </summary>
		public override void Execute()
		{
			Scalar x=(Scalar)GetInput("in");
			// The same Scalar instance is reused for every output, so downstream readers see it
			// change in place.
			y.Value=Math.Sin(x.Value);
			SetOutput("out",y);
		}
	}
}
