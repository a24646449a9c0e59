/*
 * Serializes an ArcadeCodeRequest holding a popup context and reads the JSON back to check its
 * kind discriminator and the context's profile_id.
 */
using System.Text.Json;
using ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest;
using ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.ArcadeCodeGeneration;
using Xunit;

namespace Tests.ArcGISDesktopCore
{
  public class ArcadeCodeRequestTests
  {
    // A popup Arcade request is sent with its popup profile, like the other profiles.
    [Fact]
    public void PopupRequest_IsWrittenWithItsProfile()
    {
      var request = new ArcadeCodeRequest { Context = new PopupArcadeContext() };

      // The request is serialized through its base type RequestContext, so the kind property is
      // checked as it is written for the base.
      using var json = JsonDocument.Parse(JsonSerializer.Serialize<RequestContext>(request));

      Assert.Equal("ArcadeCodeRequest", json.RootElement.GetProperty("kind").GetString());
      Assert.Equal("popup", json.RootElement.GetProperty("context").GetProperty("profile_id").GetString());
    }
  }
}
