/*
 * Module with no inputs that emits the Value property as an MveString, building a new object only
 * after Value has been set and re-sending the cached one otherwise.
 */
using System;

using Jaldefen.Mve.Core;

namespace Jaldefen.Mve.Strings {
  [ModuleInfo("Jordan Example", "A source of constant string. Use the Value property to set the string value.")]
  [PortInfo("String", "Output MveString.")]
  public class StringSource : Module {
    // Internal flag for performance optimisation
    bool paramsChanged = true;

    string str;

    MveString output;

    public StringSource() {
      AddOutPort("String", typeof(MveString));
    }

    [System.ComponentModel.Description("String value that will appear as output. Should not contain the ]]> sequence as it cannot be exported to XML.")]
    public string Value { get { return str; } set { str = value; paramsChanged = true; } }

    // Performing the computation
    public override void Execute() {
      // Until Value is assigned, str is null, so the first run emits an MveString whose Value is
      // null.
      if (paramsChanged) {
        output = new MveString(str);
        SetOutput("String", output, false);

        paramsChanged = false;
      } else {
        SetOutput("String", output, true);
      }
    }
  }

}
