using System.Collections.Generic;
using System.Text.Json;
using ArcGIS.Desktop.Internal.Core.Assistant;
using Xunit;

namespace Tests.ArcGISDesktopCore
{
  public class AssistantTests
  {
    // A function that asks the user to choose hands its request on as JSON; read back, it is the same kind of
    // request with its prompt, flags and typed controls.
    [Fact]
    public void UserRequest_IsReadBackWithItsControls()
    {
      var choice = new AIControlChoice { DisplayName = "Parcels", ReturnValue = "parcels" };
      var request = new AIUserRequest("Which layer?", new List<AIControlInfo>
      {
        new AIComboBoxInfo { Name = "layer", Label = "Layer", Items = new List<AIControlChoice> { choice }, SelectedItem = choice },
        new AITextBoxInfo { Name = "note", Label = "Note", Text = "x" },
      }) { PreserveResponse = true, MaintainFocus = false };

      var read = JsonSerializer.Deserialize<AIFunctionResult>(JsonSerializer.Serialize<AIFunctionResult>(request));

      var back = Assert.IsType<AIUserRequest>(read);
      Assert.Equal("Which layer?", back.UserPrompt);
      Assert.True(back.PreserveResponse);
      Assert.False(back.MaintainFocus);
      var combo = Assert.IsType<AIComboBoxInfo>(back.Controls[0]);
      Assert.True(choice.Equals(combo.SelectedItem));
      Assert.Equal("x", Assert.IsType<AITextBoxInfo>(back.Controls[1]).Text);
      Assert.Equal("The following items are missing: Layer, Note", back.GetErrorMessage());

      var error = Assert.IsType<AIFunctionError>(JsonSerializer.Deserialize<AIFunctionResult>(
        JsonSerializer.Serialize<AIFunctionResult>(new AIFunctionError("no layer", "Parcels"))));
      Assert.Equal("no layer", error.Result);
      Assert.Equal("Parcels", error.Context);
    }

    // A request whose controls are all missing, or a result of an unknown kind, is refused rather than read in part.
    [Fact]
    public void UserRequestWithoutControlsAndUnknownKind_AreRefused()
    {
      Assert.Throws<JsonException>(() => JsonSerializer.Deserialize<AIFunctionResult>(
        "{\"kind\":\"AIUserRequest\",\"Result\":\"Which?\",\"Controls\":[null]}"));
      Assert.Throws<JsonException>(() => JsonSerializer.Deserialize<AIFunctionResult>("{\"kind\":\"Other\",\"Result\":1}"));
    }

    // A result without a value is written with a JSON null and read back as null.
    [Fact]
    public void ResultWithoutValue_IsWrittenAsNull()
    {
      string json = JsonSerializer.Serialize<AIFunctionResult>(new AIFunctionResult(null, true));

      var back = JsonSerializer.Deserialize<AIFunctionResult>(json);
      Assert.Null(back.Result);
      Assert.True(back.PreserveResponse);
    }
  }
}
