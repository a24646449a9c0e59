using System.Linq;
using System.Reflection;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using Xunit;

namespace Tests.ArcGISDesktopCore
{
  public class EsriHttpManagerTests
  {
    /// <summary>The engine's HTTP client: every get answers 200 with a header whose value holds colons.</summary>
    public class Engine : DispatchProxy
    {
      protected override object Invoke(MethodInfo method, object[] args)
      {
        if (method.Name == "Get")
        {
          args[2] = "{}";
          args[3] = 200;
          args[4] = "Location: https://portal.example.com/sharing\r\nX-Served-At: 15:37:31\r\n";
        }
        return null;
      }
    }

    // A header value that holds a colon, such as a URL or a time, is kept whole in the response.
    [Fact]
    public void HeaderValueWithColonsIsKept()
    {
      ServiceManager.Register<IEsriHttpClientService>(DispatchProxy.Create<IEsriHttpClientService, Engine>());
      try
      {
        var response = new EsriHttpManager().Get(default, "https://portal.example.com/sharing/rest");

        Assert.Equal("https://portal.example.com/sharing", response.Headers.GetValues("Location").Single());
        Assert.Equal("15:37:31", response.Headers.GetValues("X-Served-At").Single());
      }
      finally
      {
        ServiceManager.Register<IEsriHttpClientService>(null);
      }
    }
  }
}
