using Jaldefen.Mve.Core;
using Jaldefen.Mve.Visualization;
using Jaldefen.Mve.Numerics;

namespace Jaldefen.Mve.Testing
{
    /// <summary>
    /// Class UniformArray2RegGrid represents Module for conversion from 2D
    /// regular array to regular grid with same structure.
    /// It inherits from Module.
    /// </summary>
    public class UniformArray2RegGrid: Module
    {
        // Output regular grid.
        private RegGrid2D output;

        private string attrName = "values"; // Name of output attribute.
        // Property for handling name of output attribute.
        public string AttrName
        {
            get
            {
                return this.attrName;
            }
            set
            {
                // An empty name is refused, and the stored name and the dirty flag stay unchanged;
                // null is not checked here.
                if (value == "")
                {
                    throw new MveException(this, "Output attribute name cannot " +
                        "be an empty string.");
                }
                this.attrName = value;
                // Marks the cached grid stale so the next Execute rebuilds it under the new
                // attribute name instead of reusing it.
                this.paramsChanged = true;
            }
        }

        /// <summary>
        /// Starts true so the first Execute always builds the grid, even when the input reports
        /// unchanged data.
        /// </summary>
        private bool paramsChanged = true; // Will be true if changed optional parameters.


        /// <summary>
        /// Constructor of class UniformArray2RegGrid.
        /// It adds input/output ports.
        /// </summary>
        public UniformArray2RegGrid()
        {
            // Add input and output ports.
            this.AddInPort("Input array", typeof(UniformDataArray2D));
            // The grid has the array's Width and Height, so the array fits as its cell attribute.
            this.AddOutPort("Output grid", typeof(RegGrid2D));
        }

        /// <summary>
        /// Method Execute load input and create output regular grid.
        /// Data are copyed from input array to output regular grid.
        /// </summary>
        public override void Execute()
        {
            // If input data changed or the regural grid is null or optional parameters changed, we have to regenerate output.
            if (!this.IsDataSame("Input array") || this.output == null || this.paramsChanged)
            {
                // Get input data
                UniformDataArray2D uniformArray = (UniformDataArray2D)this.GetInput("Input array");
                // Create output regural grid.
                this.output = new RegGrid2D(uniformArray.Width, uniformArray.Height);
                // Create output attribute of the name attrName defined by user.
                this.output.AddCellAttrs(this.attrName, uniformArray);
                // Set output regural grid.
                this.SetOutput("Output grid", this.output);
                // Change optional parameters status.
                this.paramsChanged = false;
            }
            else
            {
                // Set cached output.
                this.SetOutput("Output grid", this.output, true);
            }
        }
    }
}
