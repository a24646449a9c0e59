using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using Geoprocessing.Controls;
using Xunit;

namespace Tests.GeoprocessingControls
{
  // The create locator tool's role field mapping asks the engine's field mapper which table field fits each role
  // field of each table.
  [Collection("Framework model")]
  public class GeocodingFieldMapTests
  {
    private sealed class FieldMapper : IGeocodingMLService
    {
      public readonly List<string> Classified = new List<string>();
      public void Initialize() { }
      public bool IsCLTFieldMapperAvailable() => true;
      public void ClassifyTableFields(string[] refDataPaths, IGeocodingProgressSync pSync)
      {
        pSync.OnBegin(refDataPaths.Length);
        Classified.AddRange(refDataPaths);
        pSync.OnEnd();
      }
      // The second role field has no match; a third index points past the table's fields.
      public int[] GetFieldMapping(string refDataPath, string[] roleFields) => new[] { 1, -1, 5 };
    }

    // An output field of the create locator tool, written to the value and read back, keeps its type, scale and
    // precision.
    [Fact]
    public void OutputField_WrittenAndReadBack_KeepsItsDefinition()
    {
      var written = new geocCLFieldMap.field("Rank \"Rank\" true true false 0 Short 0 5").ToString();
      var read = new geocCLFieldMap.field(written);
      Assert.Equal("Short Integer", read.type_name);
      Assert.Equal(written, read.ToString());
    }

    // Each role field gets the table field at the mapper's index; no match, or an index past the table's fields,
    // gives -1 and no field.
    [Fact]
    public void RoleFields_AreMappedToTheEngineChosenTableFields()
    {
      var mapper = new FieldMapper();
      ServiceManager.Register<IGeocodingMLService>(mapper);
      try
      {
        var tables = new Dictionary<string, (List<string> KeyFields, List<string> TableFields)>
        {
          ["c:\\data\\streets"] = (new List<string> { "Address", "City", "Zip" }, new List<string> { "FID", "ADDR", "TOWN" })
        };
        using var source = new CancelableProgressorSource();
        var mapped = geocGPHelper.MapFieldsAsync(tables, 3, source).GetAwaiter().GetResult();

        Assert.Equal(new[] { "c:\\data\\streets" }, mapper.Classified);
        var fields = mapped["c:\\data\\streets"];
        Assert.Equal(new[] { "Address", "City", "Zip" }, fields.Select(it => it.RoleField));
        Assert.Equal(new[] { 1, -1, -1 }, fields.Select(it => it.TableFieldIndex));
        Assert.Equal(new[] { "ADDR", null, null }, fields.Select(it => it.TableField));
      }
      finally
      {
        ServiceManager.Register<IGeocodingMLService>(null);
      }
    }
  }
}
