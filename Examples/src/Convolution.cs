//***************************************************************
// File purpose :   Performs convolution.
//***************************************************************

namespace Examples
{
    using Jaldefen.Mve.Core;
	using Jaldefen.Mve.Numerics;
	using Jaldefen.Mve.Visualization;

    [PortInfo("Mask", "Input convolution mask.")]
    [PortInfo("Image", "An image, with which a convolution going to be performed.")]	
	[PortInfo("Result", "Resulting image.")]
	[ModuleInfo("Martin Kral",
		"Module performs a convolution of a image.")]
	public class Convolution: Module
	{
		/// <summary>
		/// Init of module.
		/// </summary>
		public Convolution()
		{
			//Init inputs and outputs.
			AddInPort("Mask", typeof(UniformDataArray2D));
			AddInPort("Image", typeof(RegGrid2D));
			AddOutPort("Result", typeof(RegGrid2D));
		}

		/// <summary>
		/// Execute of module.
		/// </summary>
		public override void Execute()
		{
			UniformDataArray2D mask = (UniformDataArray2D)GetInput("Mask");
			RegGrid2D image = (RegGrid2D)GetInput("Image");
			RegGrid2D result = new RegGrid2D(image.Width, image.Height);
			// Colors are read from the image cell attribute named after ColorRGBA, and the result
			// gets a new array of the same size under that name.
			UniformDataArray2D rgbaData = image.GetCellAttrs(typeof(ColorRGBA).Name);
			UniformDataArray2D rgbaDatar = new UniformDataArray2D(typeof(ColorRGBA),image.Width,image.Height);
			result.AddCellAttrs(typeof(ColorRGBA).Name,rgbaDatar);
			// The mask must be square with an odd side so that it has a center element; a 4x4 or
			// 3x5 mask is rejected.
			if (mask.Width != mask.Height || mask.Width % 2 != 1)
				throw new MveException(this,"Incorrect mask format.");
			// Half the side, rounded down: a 5x5 mask gives 2, so mask index mW covers image
			// offsets -2 to +2.
			int mask_Size=mask.Width/2;

			int x,y;
			//Iterate over all pixels in image.
			for(int w=0;w<image.Width;w++)
				for(int h=0;h<image.Height;h++)
				{
					// The sums restart at zero for each output pixel.
					float rR=0,rG=0,rB=0;
					//Iterate over all elements in mask.
					for(int mW=0;mW<mask.Width;mW++)
						for(int mH=0;mH<mask.Height;mH++)
						{
							x=w+mW-mask_Size;
							y=h+mH-mask_Size;
							// Mask taps that fall outside the image are skipped, so border pixels
							// sum fewer weighted samples.
							if(x<0||y<0||x>=image.Width||y>=image.Height) //x and y points to out of image space.
								continue;
							ColorRGBA col=(ColorRGBA)rgbaData[x,y];
							float mV=(float)((Scalar)mask[mW,mH]);
							rR+=col.RedF*mV;
							rG+=col.GreenF*mV;
							rB+=col.BlueF*mV;

						}
					// The sums are stored without dividing by the mask total, so the mask weights
					// alone set the output brightness.
					rgbaDatar[w,h]=new ColorRGBA(rR,rG,rB);
				}
			SetOutput("Result",result);
		}
	}
}
