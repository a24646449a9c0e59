using System;
using System.Collections.Generic;
using ArcGIS.Core.CIM;
using ArcGIS.Internal.Desktop.Layouts.AIAssistant;
using Xunit;

namespace Tests.Layouts
{
  // The layout assistant reads the model's property asks: nested objects become the dotted keys the element code reads, except
  // under the keys kept whole (a position), the model's spellings map onto those keys, and its RGBA colors become CIM colors.
  public class AssistantJsonTests
  {
    [Fact]
    public void AskIsFlattenedMappedAndItsColorRead()
    {
      var synonyms = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase) { { "Graphic.Symbol.Width", "Graphic.Symbol.Size" } };
      var ask = JsonParser.NormalizePropertyAsk("{\"Graphic\":{\"Symbol\":{\"Width\":4,\"Color\":\"RGBA(255,0,0,0.5)\"}},\"Position\":{\"X\":1}}",
        false, new HashSet<string> { "Position" }, synonyms);

      Assert.Equal(4.0, JsonParser.GetValue<double>(ask, "Graphic.Symbol.Size").Item2);
      Assert.True(JsonParser.GetValue<Dictionary<string, object>>(ask, "Position").Item1);
      var color = (CIMRGBColor)JsonParser.JsonToColor((string)ask["Graphic.Symbol.Color"]);
      Assert.Equal(new[] { 255f, 0f, 0f, 50f }, new[] { color.R, color.G, color.B, color.Alpha });
      Assert.Equal("RGBA(255,0,0,0.5)", JsonParser.ColorToJson(color));
    }

    [Fact]
    public void ElementExtensionWithItsKeySynonymsStarts()
    {
      Assert.Contains("element_create", new ElementAssistantExtension().ModelInstructions);
    }
  }
}
