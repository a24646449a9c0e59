using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using ArcGIS.Desktop.Framework.Registry;
using Xunit;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace Tests.Maritime
{
  [Collection("Framework model")]
  public class SelectionTreeTests
  {
    private static string RepositoryFolder([CallerFilePath] string testFile = "") =>
      Path.GetFullPath(Path.Combine(Path.GetDirectoryName(testFile), "..", ".."));

    // The selection tree's context menu (the id its view model makes the menu by) holds the five buttons
    // whose clicks the view model takes over by name: flash, zoom, pan, select only, unselect.
    [Fact]
    public void TreeContextMenu_HoldsTheButtonsTheTreeHandles()
    {
      Model.Reset();
      var config = XDocument.Load(Path.Combine(RepositoryFolder(), "028_ArcGISDesktop", "src", "Config.daml"));
      Model.CustomizationRegistry.AddConfiguration(config, Path.Combine(AppContext.BaseDirectory, "ArcGIS.Desktop.Maritime.dll"));

      var menu = Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypeCommand, "esri_maritime_treecontextmenu");
      var refs = menu.GetContent().Elements().Select(e => (string)e.Attribute("refID")).ToArray();
      Assert.Equal(new[] { "flash", "zoom", "pan", "selectonly", "unselect" }.Select(s => "esri_maritime_treecontext" + s), refs);
      Assert.All(refs, id => Assert.NotNull(Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypeCommand, id)));
    }
  }
}
