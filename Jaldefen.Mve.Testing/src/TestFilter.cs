using Jaldefen.Mve.Core;
using Jaldefen.Mve.Visualization;

namespace Jaldefen.Mve.Testing
{
    /// <summary>
    /// Class TestFilter is module which is used to transform data.
    /// </summary>
    public class TestFilter: Module
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public TestFilter()
        {
            // Add input and output port.
            this.AddInPort("in", typeof(Jaldefen.Mve.Visualization.UnstrGrid));
            this.AddOutPort("out", typeof(Jaldefen.Mve.Visualization.UnstrGrid));
        }

        /// <summary>
        /// Execute filter.
        /// </summary>
        public override void Execute()
        {
                   // Get input data.
            UnstrGrid data = (UnstrGrid)this.GetInput("in").DeepCopy();

            // Change first point.
            data.Points[0] = new Point3D(10, 0, 0);

            // Set output.
            this.SetOutput("out", data);
        }
    }
}
