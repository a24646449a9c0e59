using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Catalog.GraphicTooltips.TopologyRule;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Internal.Editing;
using Xunit;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace Tests.ArcGISDesktopEditing
{
  [Collection("Framework model")]
  public class TableAndErrorInspectorTests
  {
    private static string RepositoryFolder([CallerFilePath] string testFile = "") =>
      Path.GetFullPath(Path.Combine(Path.GetDirectoryName(testFile), "..", ".."));

    // A table control that keeps only whether it shows field aliases.
    public class TableControl : DispatchProxy
    {
      public bool ShowFieldAlias;

      protected override object Invoke(MethodInfo method, object[] args)
      {
        if (method.Name == "get_ShowFieldAlias")
          return ShowFieldAlias;
        if (method.Name == "ToggleFieldAlias")
          ShowFieldAlias = !ShowFieldAlias;
        return null;
      }
    }

    // Job: the ribbon's toggle button, found by its configuration's id, starts checked as the active table shows
    // aliases, and a click switches the active table back to field names.
    [Fact]
    public void TheToggleButtonSwitchesTheActiveTablesFieldAliases()
    {
      var table = DispatchProxy.Create<ITableOperations, TableControl>();
      ((TableControl)(object)table).ShowFieldAlias = true;
      TablePaneViewModel.ActiveTableControl = table;
      try
      {
        Model.Reset();
        var config = XDocument.Load(Path.Combine(RepositoryFolder(), "014_ArcGIS", "src", "ADEditing.daml"));
        Model.CustomizationRegistry.AddConfiguration(config, Path.Combine(AppContext.BaseDirectory, "ArcGIS.Desktop.Editing.dll"));
        var button = Assert.IsType<ToggleShowSubtypeDomainDescriptionsButton>(Model.GetPlugInWrapper("esri_editing_ToggleShowSubtypeDomainDescriptionsButton"));
        Assert.True(button.IsChecked);

        button.Execute(null);
        Assert.False(table.ShowFieldAlias);
      }
      finally
      {
        TablePaneViewModel.ActiveTableControl = null;
      }
    }
  }
}
