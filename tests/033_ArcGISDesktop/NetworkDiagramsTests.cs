using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using ArcGIS.Core.Data.NetworkDiagrams;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams;
using ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams.ServiceContracts;
using Xunit;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace Tests.ArcGISDesktopNetworkDiagrams
{
  [Collection("Framework model")]
  public class NetworkDiagramsTests
  {
    private static string RepositoryFolder([CallerFilePath] string testFile = "") =>
      Path.GetFullPath(Path.Combine(Path.GetDirectoryName(testFile), "..", ".."));

    private static void LoadConfiguration(XDocument config)
    {
      Model.Reset();
      Model.CustomizationRegistry.AddConfiguration(config, Path.Combine(AppContext.BaseDirectory, "ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams.dll"));
    }

    // Job: the module's diagram layouts, as it builds them from the part's configuration (the layouts
    // category): the group from the component, the display name from the layout resources by the
    // component's name, and the template layouts with their own tooltip.
    [Fact]
    public void DiagramLayoutsComeFromTheConfiguration()
    {
      LoadConfiguration(XDocument.Load(Path.Combine(RepositoryFolder(), "033_ArcGISDesktop", "src", "NetworkDiagrams.daml")));
      var components = Categories.GetComponentElements("esri_networkdiagrams_layouts");

      var smartTree = components.Single(c => c.ID == "esri_networkdiagrams_layout_smartTreeTB");
      var layout = new DiagramLayout(smartTree.ReadAttribute("name"), smartTree);
      Assert.Equal("SmartTreeTB", layout.Name);
      Assert.Equal("Tree layouts", layout.Group);
      Assert.Equal("ApplyLayoutTooltip", layout.Tooltip);

      var templates = components.Single(c => c.ID == "esri_networkdiagrams_layout_templateLayouts");
      Assert.Equal("ApplyTempateLayoutsTooltip", new DiagramLayout(templates.ReadAttribute("name"), templates).Tooltip);
    }

    // A layout component without its group stops the module's start. (Its own category: the framework
    // keeps a category's components once read.)
    [Fact]
    public void LayoutWithoutGroupFailsTheModulesStart()
    {
      LoadConfiguration(XDocument.Parse(
        "<ArcGIS><categories><updateCategory refID=\"tests_networkdiagrams_layoutsWithoutGroup\">" +
        "<insertComponent id=\"esri_networkdiagrams_layout_grid\" name=\"Grid\" image=\"grid.png\" />" +
        "</updateCategory></categories></ArcGIS>"));
      var grid = Categories.GetComponentElements("tests_networkdiagrams_layoutsWithoutGroup").Single();

      Assert.Throws<ModuleFailedToInitializeException>(() => new DiagramLayout("Grid", grid));
    }

    // Job: storing a temporary diagram: once stored it is neither dynamic nor storable, and it cannot
    // be made dynamic again.
    [Fact]
    public void StoredDiagramIsNoLongerDynamic()
    {
      var diagram = new Diagram("D", "id", "net", "Basic", NetworkDiagramAccessType.PublicAccess, DiagramLayerConsistencyState.Unknown,
        isStored: false, isHistorical: false, dynamic: true, canStore: true, canExtend: true, allLayers: true, esriDiagramNetworkType.esriDiagramUtilityNetwork);
      Assert.True(diagram.Dynamic);

      diagram.IsStored = true;
      Assert.False(diagram.Dynamic);
      Assert.False(diagram.CanStore);

      diagram.Dynamic = true;
      Assert.False(diagram.Dynamic);
    }

    // Job: the sort column chooser keeps its fixed first column first: a column dropped onto it is not
    // put in front of it, and Move Up is off for the column just below it.
    [Fact]
    public void FixedFirstColumnStaysFirst()
    {
      var name = new SortedDataGridColumnItem(new DataGridColumnItem("Name", "Name", 0, true, null), 0);
      var a = new SortedDataGridColumnItem(new DataGridColumnItem("A", "A", 1, true, null), 1);
      var b = new SortedDataGridColumnItem(new DataGridColumnItem("B", "B", 2, true, null), 2);
      var columns = new ObservableCollection<SortedDataGridColumnItem> { name, a, b };
      var chooser = new SortColumnChooserViewModel { Columns = columns };

      chooser.MoveTo(b, name);
      chooser.OnApply();
      Assert.Equal(new[] { name, a, b }, columns);

      chooser.SelectedItem = a;
      Assert.False(chooser.MoveUpCmd.CanExecute(null));
    }

    // Job: the module's error translation: a code it does not know becomes a plain exception that
    // keeps the original as its inner exception, as the known codes do.
    [Fact]
    public void UnknownErrorCodeKeepsTheOriginalException()
    {
      var original = new System.Runtime.InteropServices.COMException("failed", unchecked((int)0x80070057));

      var translated = NetworkDiagramsModule.TranslateException(original);

      Assert.Equal("failed", translated.Message);
      Assert.Same(original, translated.InnerException);
    }
  }
}
