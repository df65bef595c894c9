/*
 * Builds a file name from the Prefix string, the Number input and the Suffix string, optionally
 * left-padding the number with zeros. The result is rebuilt when a parameter setter has set
 * paramsChanged or when IsAllDataSame returns false. Otherwise the MveString kept in the output
 * field is sent again with the reuse flag set to true.
 */
using Jaldefen.Mve.Core;
using Jaldefen.Mve.Numerics;

namespace Jaldefen.Mve.Strings {
  [ModuleInfo("Jordan Example", "Module that composes a filename form a prefix, number and a suffix. Leading zeroes may be optionally added for the number to be of given length")]
  [PortInfo("Suffix", "An MveString port that determines the last part of the resulting filename.")]
  [PortInfo("Number", "An MveInt port that determines the number that will appear in the middle of the resulting filename.")]
  [PortInfo("Filename", "An MveString port that exposes the composed filename")]
  [PortInfo("Prefix", "An MveString port that determines the first part of the resulting filename.")]
  public class FileNameComposer : Module {
    // Internal flag for performance optimisation
    bool paramsChanged = true;

    // Variable holding the module parameters
    bool addLeadingZeros = false;
    /// <summary>
    /// Only read when addLeadingZeros is true.
    /// </summary>
    int numberLength = 3;

    MveString output;

    public FileNameComposer() {
      AddInPort("Prefix", typeof(MveString));
      AddInPort("Number", typeof(MveInt));
      AddInPort("Suffix", typeof(MveString));
      AddOutPort("Filename", typeof(MveString));
    }

    // Accessors of module parameters
    [System.ComponentModel.Description("Sets whether or not leading zeros should be added to the beginning of the number")]
    public bool AddLeadingZeros { 
      get { return addLeadingZeros; }
      set { addLeadingZeros = value; paramsChanged = true; } 
    }
    [System.ComponentModel.Description("Sets the total length of the number part of the filename. If AddLeadingZeros is set to true, then leading zeros will be added to each number so that the set length is matched, otherwise has no effect.")]
    public int NumberLength {
      get { return numberLength; }
      set { 
        // Values below 1 are rejected, so a padded number always keeps at least one character.
        if (value < 1)
          throw new MveException(this, "Number length must be greater or equal to one for the FileNameComposer module!");
        numberLength = value; 
        paramsChanged = true; 
      }
    }

    // Performing the computation
    public override void Execute() {
      if (paramsChanged || !IsAllDataSame()) {
        MveString prefix = (MveString)GetInput("Prefix");
        MveString suffix = (MveString)GetInput("Suffix");
        MveInt number = (MveInt)GetInput("Number");
        // This local string shadows the output field, which is why the result below is stored
        // through this.output.
        string output = "";
        // Append prefix
        output += prefix.Value;
        // Number with leading zeros
        string numberString = number.Value.ToString();
        // Example: number 7 with length 3 gives "007". The number 1234 runs the loop zero times
        // and stays "1234", never truncated. For -5 the sign counts toward the length, giving
        // "0-5".
        if (addLeadingZeros) {
          int actualLength = numberString.Length;
          string zeros = "";
          for (int i = 0; i < numberLength - actualLength; i++) {
            zeros += "0";
          }
          output += zeros;
        }
        output += numberString;
        // Append suffix
        output += suffix.Value;
        // Set output
        this.output = new MveString(output);
        SetOutput("Filename", this.output, false);

        // Cleared only after a successful build, so an exception from a cast above leaves the
        // module set to retry on the next run.
        paramsChanged = false;
      } else {
        // No local is in scope here, so output refers to the field cached by the last build.
        SetOutput("Filename", output, true);
      }
    }
  }
}
