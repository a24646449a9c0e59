/*
 * Checks the ribbon button that toggles the subtype/domain descriptions of the active table. A
 * DispatchProxy subclass implements ITableOperations at run time, keeping one flag and answering
 * two of its members. The proxy is set as TablePaneViewModel.ActiveTableControl before the
 * configuration is loaded and the button is looked up by id. The static active table is cleared in
 * finally, so later tests in the collection do not see it.
 */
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

    // A table control that keeps only whether it shows subtype/domain descriptions.
    public class TableControl : DispatchProxy
    {
      /// <summary>
      /// Read through the proxy's property getter and flipped by its toggle method.
      /// </summary>
      public bool ShowSubtypeDomainDescriptions;

      /// <summary>
      /// Calls are told apart by method name; the property getter arrives as
      /// "get_ShowSubtypeDomainDescriptions", and any other member returns null.
      /// </summary>
      protected override object Invoke(MethodInfo method, object[] args)
      {
        if (method.Name == "get_ShowSubtypeDomainDescriptions")
          return ShowSubtypeDomainDescriptions;
        if (method.Name == "ToggleSubtypeDomainDescriptionsAsync")
        {
          ShowSubtypeDomainDescriptions = !ShowSubtypeDomainDescriptions;
          // A completed task lets an awaiting caller go on at once, with the flag already flipped.
          return System.Threading.Tasks.Task.CompletedTask;
        }
        return null;
      }
    }

    // Job: the ribbon's toggle button, found by its configuration's id, starts checked as the active table shows
    // subtype/domain descriptions, and a click switches the active table back to the stored values.
    [Fact]
    public void TheToggleButtonSwitchesTheActiveTablesSubtypeDomainDescriptions()
    {
      // Create returns the interface; casting through object reaches the proxy class and its
      // field.
      var table = DispatchProxy.Create<ITableOperations, TableControl>();
      ((TableControl)(object)table).ShowSubtypeDomainDescriptions = true;
      TablePaneViewModel.ActiveTableControl = table;
      try
      {
        Model.Reset();
        var config = XDocument.Load(Path.Combine(RepositoryFolder(), "014_ArcGIS", "src", "ADEditing.daml"));
        Model.CustomizationRegistry.AddConfiguration(config, Path.Combine(AppContext.BaseDirectory, "ArcGIS.Desktop.Editing.dll"));
        var button = Assert.IsType<ToggleShowSubtypeDomainDescriptionsButton>(Model.GetPlugInWrapper("esri_editing_ToggleShowSubtypeDomainDescriptionsButton"));
        // The button starts checked because the active table's flag is true.
        Assert.True(button.IsChecked);

        button.Execute(null);
        // One click flips the table's flag from true to false.
        Assert.False(table.ShowSubtypeDomainDescriptions);
      }
      finally
      {
        TablePaneViewModel.ActiveTableControl = null;
      }
    }
  }
}
