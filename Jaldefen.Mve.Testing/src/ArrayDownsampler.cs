/*
 * Averages a Scalar MveArray along one chosen dimension. Each run of DownsampleFactor consecutive
 * samples along SelectedDimension becomes one output sample, and every other dimension keeps its
 * length. The property setters check their values and set paramChanged. Execute rebuilds the
 * output only when the parameters, the input data or the cached array call for it, and otherwise
 * republishes the cached array. The rebuild walks every output index with incraseCoordinate acting
 * as an odometer.
 */
using System.ComponentModel;
using Jaldefen.Mve.Numerics;
using Jaldefen.Mve.Core;
using Jaldefen.Mve.Visualization;

namespace Jaldefen.Mve.Testing
{
    [ModuleInfo(
        "Jane Doe",
        "Module for downsampling MveArray of Scalar values.",
        Category = "VolumeVisualisation",
        IconName = "ArrayDownsampler.ico")]
    [PortInfo(
        "Input array",
        "MveArray of any kind of data and any dimension to be downsampled.")]
    [PortInfo(
        "Output array",
        "MveArray of downsampled input data.")]
    public class ArrayDownsampler : Module
    {
        /// <summary>
        /// Any value from zero up is accepted here, because the input's number of dimensions is
        /// only known in Execute, which rejects values that are too large.
        /// </summary>
        [Description("Integer value that sets the dimension to be downsampled.")]
        public int SelectedDimension
        {
            get { return this.selectedDimension; }
            set
            {
                if (value < 0)
                {
                    throw new MveException(this,"Selected dimension cannot be lower than zero.");
                }
                this.selectedDimension = value;
                this.paramChanged = true;
            }
        }

        /// <summary>
        /// Must be at least 1, so the divisions by the factor in Execute never divide by zero.
        /// </summary>
        [Description("Integer value that sets how many input samples will make one output sample")]
        public int DownsampleFactor
        {
            get { return this.downsampleFactor; }
            set {
                if (value < 1)
                {
                    throw new MveException(this, "Downsample factor cannot be lower than 1.");
                }
                this.downsampleFactor = value;
                this.paramChanged = true;
            }
        }

        private int downsampleFactor = 3;

        private int selectedDimension = 0;

        /// <summary>
        /// Starts true, so the first Execute always computes the output.
        /// </summary>
        private bool paramChanged = true;

        private MveArray output;

        public ArrayDownsampler()
        {
            this.AddInPort("Input array", typeof(MveArray));
            this.AddOutPort("Output array", typeof(MveArray));
        }

        /// <summary>
        /// Works like an odometer: the last position increments first, and when it reaches its
        /// length it resets to 0 and carries into the position to its left. Position 0 is never
        /// reset, so the while loop in Execute stops when it reaches its length. Each wrap of
        /// position 1 reports the fraction of position 0 that is done.
        /// </summary>
        private void incraseCoordinate(int[] coordinates, int[] dimensions, int position)
        {
            coordinates[position]++;
            if (coordinates[position] == dimensions[position])
            {
                if (position != 0)
                {
                    coordinates[position] = 0;
                    this.incraseCoordinate(coordinates, dimensions, position - 1);
                }
                if (position == 1)
                {
                    this.ProgressInfo(((float)coordinates[0] / dimensions[0]));
                }
            }
        }

        public override void Execute()
        {
            
            // Rebuilds if a parameter changed, if the input data differs or if nothing is cached
            // yet.
            if (this.paramChanged || !this.IsDataSame("Input array") || this.output == null)
            {
                MveArray inputArray = (MveArray)this.GetInput("Input array");

                if (inputArray.ElemType != typeof(Scalar))
                {
                    throw new MveException(this, "ArrayDownsampler is only applicable to Scalar arrays");
                }

                int[] outputDimensions = inputArray.Lengths;

                if (this.selectedDimension >= outputDimensions.Length)
                {
                    throw new MveException(this, "Selected downsample dimension must be lower than "+
                        "number of dimensions of input MveArray.");
                }

                // Integer division drops any remainder: a length of 10 with factor 3 gives 3, and
                // the tenth input sample is never read.
                outputDimensions[this.selectedDimension] = outputDimensions[this.selectedDimension] / this.downsampleFactor;
                           
                this.output = new MveArray(inputArray.ElemType, outputDimensions);

                int[] outputIndex = new int[outputDimensions.Length];
                int[] inputIndex = new int[outputDimensions.Length];
                
                while (outputIndex[0] < outputDimensions[0])
                {                    
                    Scalar downSampled = new Scalar(0);
                    
                    
                    inputIndex = (int[])outputIndex.Clone();
                    
                    // Output index k along the chosen dimension starts at input index k * factor,
                    // so with factor 3 output 2 starts at input 6.
                    inputIndex[this.selectedDimension] = inputIndex[this.selectedDimension] * this.downsampleFactor;

                    

                    // With factor 3, inputs 1,2,3,4,5,6 give the outputs 2 and 5.
                    for (int i = 0; i < this.downsampleFactor; i++)
                    {
                        downSampled = (Scalar)((float)downSampled + (float)(Scalar)inputArray[inputIndex]);
                        inputIndex[this.selectedDimension]++;
                    }

                    this.output[outputIndex] = (Scalar)((float)downSampled / this.downsampleFactor);

                    this.incraseCoordinate(outputIndex, this.output.Lengths, this.output.Lengths.Length-1);
                  
                }
                this.SetOutput("Output array", this.output);
                this.paramChanged = false;               
            }
            else
            {
              this.SetOutput("Output array", this.output, true);
            }
        }
    }
}
