using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Xml.Linq;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Ribbon;
using Xunit;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace Tests.ArcGISDesktopMapping
{
  [Collection("Framework model")]
  public class InteractiveAnalysisToolTests
  {
    private static string RepositoryFolder([CallerFilePath] string testFile = "") =>
      Path.GetFullPath(Path.Combine(Path.GetDirectoryName(testFile), "..", ".."));

    // Job: taking up an analysis tool of the ribbon by its configured id makes its kind the gallery's selection;
    // the tool that works on the items made selects no kind.
    [Fact]
    public async Task AnAnalysisToolSelectsItsKindInTheGallery()
    {
      Model.Reset();
      var config = XDocument.Load(Path.Combine(RepositoryFolder(), "058_ArcGISDesktop", "src", "ADMapping.daml"));
      Model.CustomizationRegistry.AddConfiguration(config, Path.Combine(AppContext.BaseDirectory, "ArcGIS.Desktop.Mapping.dll"));
      try
      {
        await Model.SetCurrentToolAsync("esri_mapping_InteractiveViewshedTool");
        Assert.Equal(ExploratoryAnalysisType.Viewshed, InteractiveAnalysisGallery.Instance.SelectedType);
        await Model.SetCurrentToolAsync("esri_mapping_exploratoryAnalysisInteractionTool");
        Assert.Equal(ExploratoryAnalysisType.None, InteractiveAnalysisGallery.Instance.SelectedType);
      }
      finally
      {
        await Model.SetCurrentToolAsync(null);
      }
    }
  }
}
