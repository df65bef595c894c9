using Xunit;
public class TmpTest { [Fact] public void T() { Assert.Equal("Jaldefen.Mve.Core", Jaldefen.Mve.Core.Globals.GetLibraryName(typeof(Jaldefen.Mve.Core.Globals))); } }
