using System;
using System.Xml;

using Jaldefen.Mve.Core;

namespace Jaldefen.Mve.Strings {
  /// <summary>
  /// MVE representation of string
  /// </summary>
  [DataObject("An MVE representation of a string. Encapsulates a single string and implements the IDataObject interface.")]
  public class MveString : IDataObject {
    public string Value;

    public MveString() { }
    public MveString(string val) { Value = val; }

    public void ReadData(XmlTextReader xmlTextReader) {
      // Expects the value as a single CDATA node, as written by WriteData; the reader is left
      // after its end.
      xmlTextReader.Read(); // Read the beginning of the CDATA section
      Value = xmlTextReader.Value;
      xmlTextReader.Read(); // Read the end of the CDATA section
    }
    public void WriteData(XmlTextWriter xmlTextWriter) {
      // CDATA cannot contain its own terminator, so such strings are refused rather than written
      // as broken XML.
      if (Value != null && Value.IndexOf("]]>") != -1)
        throw new MveException(this, "String that contains ']]>' as a substring cannot be serialized to XML");

      xmlTextWriter.WriteCData(Value);
    }

    /// <summary>
    /// Created a deep copy the current instanece of MveString.
    /// </summary>
    public IDataObject DeepCopy() {
      return new MveString(Value);
    }

    /// <summary>
    /// Checks whether the current instance of MveString is self-consistent
    /// (has correct inner state). As MveString does not hold any references
    /// or pointers, this is trivial.
    /// </summary>
    /// <returns>true, if MveString is self-consistent</returns>
    public bool CheckConsistence() {
      return true;
    }

    public override string ToString() {
      return "MveString: " + Value;
    }

    /// <summary>
    /// Hides object.Equals(a, b); true only when both are MveString with equal text, so two nulls
    /// compare unequal.
    /// </summary>
    public static new bool Equals(object a, object b) {
      return (a is MveString && b is MveString && ((MveString) a).Value == ((MveString) b).Value);
    }

    public override bool Equals(object obj) {
      return MveString.Equals(this, obj);
    }

    public override int GetHashCode() {
      return Value == null ? 0 : Value.GetHashCode();
    }

    public string[] LibNames {
      get {
        return new string[] { Globals.GetLibraryName(GetType()) };
      }
    }

    public static implicit operator string(MveString s) {
      return s.Value;
    }
    public static implicit operator MveString(string s) {
      return new MveString(s);
    }

    /// <summary>
    /// Through Equals, a == b is false when either side is null, even both.
    /// </summary>
    public static bool operator == (MveString a, MveString b) {
      return MveString.Equals(a, b);
    }
    public static bool operator != (MveString a, MveString b) {
      return !(a == b);
    }
  }
}
