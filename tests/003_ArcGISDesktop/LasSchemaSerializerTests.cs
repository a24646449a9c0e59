/*
 * Writes a LAS schema with two labels for class code 6 to a temporary file through
 * LasSchemaSerializer and reads it back. It checks the stamped version and which label survives.
 */
using System.Collections.Immutable;
using System.IO;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Analyst3D.LasCustomization.Data;
using Xunit;

namespace Tests.Analyst3D
{
  // A LAS schema written to a file reads back with its labels and colours, stamped with the current version.
  public class LasSchemaSerializerTests
  {
    [Fact]
    public async Task ASchemaFileReadsBackWithItsLabelsAndTheCurrentVersion()
    {
      var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "schema.json");
      // Both labels use class code 6, and the second has an empty colour.
      var schema = new LasSchema { Name = "Roofs", LabelSet = ImmutableList.Create(new ClassLabel(6, "Building", "#FF0000"), new ClassLabel(6, "Other", "")) };

      await LasSchemaSerializer.SerializeLasSchemaToFile(schema, path);
      var read = LasSchemaSerializer.DeserializeLasSchemaFromFile(path);

      Assert.Equal(LasSchemaSerializer.CurrentVersion, read.Version);
      // Single shows that the two labels for code 6 collapse into one dictionary entry.
      var label = Assert.Single(read.GetLabelSetAsDictionary()).Value;
      Assert.Equal("Building", label.Label);
      // "#FF0000" reads back as a colour whose red component is 255.
      Assert.Equal(255, label.DrawingColor.R);
    }
  }
}
