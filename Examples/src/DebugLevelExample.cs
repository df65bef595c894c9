//***************************************************************
// Library      : MVE
// File purpose : This module shows how to use the Module.Write* methods
//				  to write to console, to debuger or into the log file.
//***************************************************************

using System;
using System.IO;
using System.Reflection;

namespace Examples
{
	using Jaldefen.Mve.Core;
	using Jaldefen.Mve.Visualization;

	/// <summary>
	/// This module shows how to use the Module.Write* methods
	/// to write to Console, to Debuger or into the Log file.
	/// </summary>
	[ModuleInfo("Ondrej Marek",
	"Module shows how to use the Module.Write* method to .",
	Assemblied="2007-06-25",
	Category="Example")]
	class DebugLevelExample : Module
	{
		public override void Execute()
		{
		      // The Write* shortcuts below are paired with equivalent Write calls using an
		      // explicit target.
		      WriteConsole("Console message",
		      "this message goes to console window");

		      WriteDebug("Debug message",
		      "this message goes to debug window");

		      WriteLog("Log message",
		      "this message goes to ");

			  Write(Globals.WriteTarget.Console,
				"Console message",
				"this message goes to console window");

			  Write(Globals.WriteTarget.Debug,
				"Debug message",
				"this message goes to debug window");

			  Write(Globals.WriteTarget.Log,
				"Log message",
				"this message goes to ");


			  // Debug-level overloads choose a target by level; the level value is also appended
			  // to the message text.
			  Write(Globals.DebugLevel0,
				"Debug level 0 message",
				"this message goes to "+Globals.DebugLevel0);

			  Write(Globals.DebugLevel1,
				"Debug level 1 message",
				"this message goes to "+Globals.DebugLevel1);

			  Write(Globals.DebugLevel2,
				"Debug level 2 message",
				"this message goes to "+Globals.DebugLevel2);
		  }
	}
}
