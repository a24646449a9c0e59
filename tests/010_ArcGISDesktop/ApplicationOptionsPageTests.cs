using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Registry;
using Xunit;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace Tests.ArcGISDesktopCore
{
  [Collection("Framework model")]
  public class ApplicationOptionsPageTests
  {
    private static string CoreDaml([CallerFilePath] string testFile = "") =>
      Path.GetFullPath(Path.Combine(Path.GetDirectoryName(testFile), "..", "..", "010_ArcGISDesktop", "src", "ADCore.daml"));

    // The repair prompt's "open settings" opens the options sheet at the application page with the
    // ExpandRepairSettings property: the sheet holds that page, made as a page that receives the data.
    [Fact]
    public void RepairPromptsSettings_OpenTheApplicationPageOfTheOptionsSheet()
    {
      Model.Reset();
      Model.CustomizationRegistry.AddConfiguration(CoreDaml(), typeof(ArcGIS.Desktop.Core.CoreModule).Assembly.Location);

      var sheet = (PropertySheetRecord)Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypePropertySheet, "esri_core_optionsPropertySheet");
      var pageRecord = sheet.Pages.Single(p => p.ID == "esri_core_ApplicationOptionsPropertyPage");
      var page = Assert.IsAssignableFrom<Page>(CustomizationRegistry.CreateInstance(pageRecord));
      Assert.Equal("ArcGIS.Desktop.Core.ApplicationOptionsViewModel", page.GetType().FullName);
    }
  }
}
