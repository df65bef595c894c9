//***************************************************************
// Library      : MVE
// File purpose : This sample module shows how to change ports.
//***************************************************************

namespace Examples
{
	using System;
	using Jaldefen.Mve.Core;
	using Jaldefen.Mve.Numerics;

	/// <summary>
	/// Sample module. This module has one OutPort and can accept either a VectorND or a Scalar
	/// at its InPort. When a single Scalar is accepted as Link source then this module
	/// will add a OutPort of the Scalar type. The similar situation happens when a
	/// VectorND is accepted. In this case this module will an output port of type VectorND.
	/// At least, this module removes the old OutPorts (for both cases, when the VectorND or
	/// Scalar is asked at input) from self InPorts collection.
	/// </summary>
	/// <example>
	/// After this module will be dragged onto flow frame you can see, that it looks like already
	/// mentioned above. At any time it can accept determined PortTypes (Just Scalar, VectorND),
	/// and it is able to refresh itself accordingly to just occurring situation. To simulate this
	/// conditions, create simple graph. It can be source:DoSomething and this module. You con NOT
	/// connect this module to itself. In example, we connect this module to module named source via
	/// Scalar InPort. Then you can see, that there are changes in mouse drug user prompt.
	/// When you drug the Link result in acceptable case, i.e. the destination Port is accepted. At
	/// this moment this module calls the method in place InPort.PortConnecting event. So this
	/// module knows, that it may be accepted. When this event occurs, the module refresh itself
	/// by adding the new OutPort to its OutPorts collection and removes old one from this same
	/// OutPorts collection. This can be done, because this module has just one OutPort, which is
	/// constant, and One InPort, which can be change, according with type which it is connected to.
	/// </example>
	/// <remarks>
	/// This module has two limitation. First: you cannot create cycles, i.e. you have to use the
	/// data-flow principle. Second: you cannot bind this module OutPort onto the itself InPort with
	/// keeping Link (not only a green plus). This module shows, how can be program constructed to
	/// fulfill the input Ports and then add corresponding output Port of given type.
	/// This example will be use to determine module, which can accept dependent variable (either
	/// VectorND or Scalar), and compute the final output, i.e. the dependent variable multiply
	/// with some arbitrary number. Note, that for input VectorND the output is also VectorND,
	/// for Scalar input the output makes Scalar too.
	/// </remarks>
	[ModuleInfo("Martin Kral","Sample module. Example of varying ports.", Category="Example")]
	[PortInfo("input","Only Scalar and VectorND can be connected.")]
	public class ChangablePorts: Module
	{
		public ChangablePorts()
		{
			// Declared as DataObject so any link reaches OnConnect, which decides whether to
			// accept it.
			AddInPort("input",typeof(DataObject));
			// These handlers swap the output port type to match whatever gets linked to the input.
			PortConnecting+=new Module.PortConnectingEventHandler(this.OnConnect);
			PortDisconnecting+=new PortDisconnectingEventHandler(this.OnDisconnect);
		}

		/// <summary>
		/// How to respond to the PortConnecting event so that the module refreshes itself.
		/// </summary>
		/// <param name="source">The object which raised this event.</param>
		/// <param name="portFrom">The OutPort where the link was made.</param>
		/// <param name="portTo">The InPort where the link was made.</param>
		/// <param name="allowed">
		/// You can block the incomming connection (the link) by setting this parameter to false.
		/// </param>
		private void OnConnect(object source, OutPort portFrom, InPort portTo, out bool allowed)
		{
			allowed=true;
			// Matching is by the type's simple name, so only these two names are accepted.
			switch(portFrom.PortType.Name)
			{
				case "Scalar":
				{
					// Any previous output port is removed first because a port name can exist only
					// once; this also drops links from the old port.
					if(ContainsOutPort("output")) RemoveOutPort("output");
					// For a scalar input the output is a Scalar port.
					AddOutPort("output",typeof(Scalar));
					break;
				}
				case "VectorND":
				{
					if(ContainsOutPort("output")) RemoveOutPort("output");
					AddOutPort("output",typeof(VectorND));
					break;
				}
				// Any other source type refuses the link and leaves the current ports unchanged.
				default: allowed=false;
					break;
			}
		}

		/// <summary>
		/// How to respond to the PortDisconnecting event so that the module refreshes itself.
		/// </summary>
		/// <param name="source">The object which raised this event.</param>
		/// <param name="portTo">The OutPort where the link was made.</param>
		/// <param name="allowed">
		/// You can block the incomming connection (the link) by setting this parameter to false.
		/// </param>
		private void OnDisconnect(object source, InPort portTo, out bool allowed)
		{
			allowed=true;
			// With no input linked there is no known output type, so the output port is removed.
			if(GetOutPort("output")!=null)
				RemoveOutPort("output");
		}

		/// <summary>
		/// Executes this module. This solving method now does nothing important for this example.
		/// </summary>
		public override void Execute()
		{	
			// Execute does no data work; the example is only about the port changes.
			Console.WriteLine("Module "+Name+" do nothing.");
		}
	}
}
