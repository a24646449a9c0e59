using ArcGIS.Desktop.Framework.Utilities;
using Xunit;

namespace Tests.ArcGISDesktop
{
  // The framework's reflection helper: members found by name on the target's runtime type.
  public class ReflectionHelperTests
  {
    private class Target
    {
      private string Join(string text, object value) => text + (value ?? "none");
    }

    [Fact]
    public void CallTakesANullArgumentAsAnObject()
    {
      Assert.Equal("anone", new Target().Call("Join", "a", null));
    }
  }
}
