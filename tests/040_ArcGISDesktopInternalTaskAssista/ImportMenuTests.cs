/*
 * Builds a fr folder with two subfolders under the program's Resources/Tasks folder and sets the
 * UI culture to fr-CA. It then pops up the import dynamic menu, expecting a separator followed by
 * one item per subfolder. The culture is restored and the folder deleted in finally.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using ArcGIS.Desktop.Framework.Contracts;
using Xunit;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace Tests.ArcGISDesktopTaskAssistant
{
  [Collection("Framework model")]
  public class ImportMenuTests
  {
    private static string RepositoryFolder([CallerFilePath] string testFile = "") =>
      Path.GetFullPath(Path.Combine(Path.GetDirectoryName(testFile), "..", ".."));

    // Job: the import menu lists the folders of the task files that come with the program for the user's language,
    // falling back from the region's folder to the language's.
    [Fact]
    public void TheImportMenuListsTheLanguagesTaskFolders()
    {
      Model.Reset();
      Model.CustomizationRegistry.AddConfiguration(XDocument.Load(Path.Combine(RepositoryFolder(), "040_ArcGISDesktopInternalTaskAssista", "src", "Config.daml")),
        Path.Combine(AppContext.BaseDirectory, "ArcGIS.Desktop.TaskAssistant.dll"));
      // No fr-CA folder is created, so finding these folders under fr-CA shows the fall back from
      // the region's folder to the language's.
      string language = Path.Combine(AppContext.BaseDirectory, "Resources", "Tasks", "fr");
      Directory.CreateDirectory(Path.Combine(language, "Editing"));
      Directory.CreateDirectory(Path.Combine(language, "Review"));
      var culture = CultureInfo.CurrentUICulture;
      CultureInfo.CurrentUICulture = new CultureInfo("fr-CA");
      try
      {
        var menu = Assert.IsAssignableFrom<DynamicMenu>(Model.GetPlugInWrapper("esri_taskassistant_ImportDynamicMenu"));
        menu.Popup();
        Assert.True(menu.Items[0].IsSeparator);
        // Captions after the separator are sorted before comparing, so the order the menu produces
        // is not checked.
        Assert.Equal(new[] { "Editing", "Review" }, menu.Items.Skip(1).Select(i => i.Caption).OrderBy(c => c));
      }
      finally
      {
        CultureInfo.CurrentUICulture = culture;
        Directory.Delete(language, true);
      }
    }
  }
}
