using System;
using Jaldefen.Mve.Core;
using Jaldefen.Mve.Visualization;
using Jaldefen.Mve.Numerics;

namespace Jaldefen.Mve.Testing
{
    /// <summary>
    /// Class ElevationFilter represents Module for setups of elevation. It sets the
    /// normalized elevation along the selected axis to points. 
    /// It inherits from Module.
    /// </summary>
    public class ElevationFilter : Module
    {
        internal int axis; //The axis on which is the elevation depended.
        
        /// <summary>
        /// Constructor of class ElevationFilter.
        /// It adds input/output ports.
        /// </summary>
        public ElevationFilter()
        {
            // Add input and output ports.
            this.AddInPort("Mesh", typeof(Mesh));
            this.AddOutPort("Mesh", typeof(Mesh));
            this.PortConnecting += new Module.PortConnectingEventHandler(this.Connect);
        }


        /// <summary>
        /// Method Execute load input and it sets the normalized elevation
        /// along the selected axis to points.
        /// </summary>
        public override void Execute()
        {
            // Get input data.
            Mesh mesh = (Mesh)this.GetInput("Mesh");
            // Coordinates are read as Point3D in the loop below, so any other point type is
            // refused before work starts.
            if(mesh.Points.ElemType!=typeof(Point3D)){
                throw new MveException(this, "Only Point3D are allowed in ElevationFilter.");
            }

            // Create a copy of mesh
            Mesh Outputmesh = (Mesh)mesh.ShallowCopy();
            // Create point attributes for set elevation 
            UniformDataArray Result = new UniformDataArray(typeof(Scalar), mesh.Points.Count);
            //Set older of minimal bounding box
            double min = mesh.BoundingBox.MinPoint[axis];
            // Compute length of elevation along selected axis
            double length = mesh.BoundingBox.MaxPoint[axis] - min;

            // Set point attributes -> normalized elevation along selected axis
            for (int i = 0; i < mesh.Points.Count; i++)
            {
                // Maps the lowest point on the axis to 0 and the highest to 1; with min 2 and max
                // 6 a point at 5 gets 0.75. A mesh flat along the axis has length zero, and every
                // point gets 0.
                Result[i] = new Scalar(length == 0 ? 0 : (((Point3D)mesh.Points[i])[axis] - min) / length);
            }
            //Join point attributesm with result mesh
            Outputmesh.AddPointAttrs(typeof(Scalar).Name,Result);

            //Set output.
            this.SetOutput("Mesh", Outputmesh);
        }
        /// <summary>
        /// Method Connect us for demonstration, how can be this Module connected.
        /// </summary>
        private void Connect(object source, OutPort portFrom, InPort portTo, out bool allowed)
        {
            Console.WriteLine("Someone from module " + portFrom.Owner.Name + " is trying to connect on port " +
                portTo.Name + " in module " + this.Name + ".");
            // Change value to disable connection.
            allowed = true;
        }

        /// <summary>
        /// Method InvokeSetup gets an instance of the ModuleSetup
        /// class that can be used to populate the widow.
        /// </summary>
        /// <returns cref="Jaldefen.Mve.Core.ModuleSetup">
        ///  instance of the ModuleSetup class
        /// </returns>
        public override ModuleSetup InvokeSetup()
        {
            // The setup window receives this module, so it can read and change the module's state,
            // such as the axis.
            return new ElevationSetup(this);
        }
    }
}
