using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Xml.Linq;
using ArcGIS.Desktop.Internal.Cad;
using ArcGIS.Desktop.Internal.Cad.Georeference;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ESRI.ArcGIS.ItemIndex;
using Xunit;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace Tests.ArcGISDesktopInternalCad
{
  // Placement checks of CAD and BIM items as the part runs them: through the module that its configuration
  // declares, on the engine's georeferencing service, answered here by a test service.
  [Collection("Framework model")]
  public class GeoRefServiceHelperTests
  {
    private static string RepositoryFolder([CallerFilePath] string testFile = "") =>
      Path.GetFullPath(Path.Combine(Path.GetDirectoryName(testFile), "..", ".."));

    // Answers the service's validation: the warnings go to the out parameter, or the call throws.
    public class GeoRefService : DispatchProxy
    {
      internal static Func<ItemInfoValue, esriGeoreferenceValidationWarning[]> Validate;
      protected override object Invoke(MethodInfo method, object[] args)
      {
        if (method.Name != nameof(IGeoRefService.ValidateLocationFromItemInfoValue))
          throw new NotSupportedException(method.Name);
        args[1] = Validate((ItemInfoValue)args[0]);
        return null;
      }
    }

    private static void LoadModule()
    {
      Model.Reset();
      var config = XDocument.Load(Path.Combine(RepositoryFolder(), "007_ArcGISDesktopInternalCad", "src", "Config.daml"));
      Model.CustomizationRegistry.AddConfiguration(config, Path.Combine(AppContext.BaseDirectory, "ArcGIS.Desktop.Cad.dll"));
      ServiceManager.Register(DispatchProxy.Create<IGeoRefService, GeoRefService>());
      Assert.IsType<CadModule>(Model.FindModule("esri_cad_module"));
    }

    // Job: validating an item's placement returns the warnings that the engine reports for that item.
    [Fact]
    public async Task ValidationReturnsTheEnginesWarningsForTheItem()
    {
      LoadModule();
      GeoRefService.Validate = item => item.catalogPath == @"C:\plans\tower.dwg"
        ? new[] { esriGeoreferenceValidationWarning.esriGeoreferenceMissingProjectedCoordinateSystemWarning }
        : Array.Empty<esriGeoreferenceValidationWarning>();

      var warnings = await GeoRefServiceHelper.ValidateLocationAsync(new ItemInfoValue { catalogPath = @"C:\plans\tower.dwg" });

      Assert.Equal(new[] { esriGeoreferenceValidationWarning.esriGeoreferenceMissingProjectedCoordinateSystemWarning }, warnings);
    }

    // A validation that fails in the engine gives no warnings instead of an error.
    [Fact]
    public async Task FailedValidationGivesNoWarnings()
    {
      LoadModule();
      GeoRefService.Validate = _ => throw new InvalidOperationException("no engine");

      var warnings = await GeoRefServiceHelper.ValidateLocationAsync(new ItemInfoValue { catalogPath = @"C:\plans\tower.dwg" });

      Assert.Empty(warnings);
    }
  }
}
