using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Xml.Linq;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Editing.Events;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Registry;
using Xunit;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace Tests.ArcGISDesktopEditing
{
  // What the split tools ask of the editing module and the edit operation (the tools and their dialogs are WPF's).
  [Collection("Framework model")]
  public class SplitToolsTests
  {
    private static EditCompletedEventArgs Created(MapMember layer, params long[] oids) =>
      new EditCompletedEventArgs(EditCompletedType.Operation,
        SelectionSet.FromDictionary(new Dictionary<MapMember, List<long>> { [layer] = new List<long>(oids) }), null, null);

    // Job: splitting a line without a selection hears of the halves the split made on the line's layer (only
    // that layer's), until the tool ends its subscription.
    [Fact]
    public async Task SplittingWithoutASelectionHearsOfTheFeaturesMadeOnTheLayer()
    {
      var line = new FeatureLayer();
      var other = new FeatureLayer();
      var heard = new List<long>();
      var unadvise = await EditingModule.Advise(line, edit =>
      {
        if (edit.FeaturesCreated(line))
          heard.AddRange(edit.Creates[line]);
        return Task.CompletedTask;
      }, "");

      await EditCompletedEvent.PublishAsync(Created(line, 8, 9));
      await EditCompletedEvent.PublishAsync(Created(other, 10));
      await unadvise();
      await EditCompletedEvent.PublishAsync(Created(line, 11));

      Assert.Equal(new long[] { 8, 9 }, heard);
    }

    private static string RepositoryFolder([CallerFilePath] string testFile = "") =>
      Path.GetFullPath(Path.Combine(Path.GetDirectoryName(testFile), "..", ".."));

    // The ids the split code asks for (the commands' checked tool, the dialogs' tools) and the embeddable controls
    // of the split dialogs. (Making the tools loads WPF; the classes are read from the records.)
    [Fact]
    public void ConfigurationDeclaresTheSplitToolsCommandAndControls()
    {
      Model.Reset();
      var config = XDocument.Load(Path.Combine(RepositoryFolder(), "014_ArcGIS", "src", "ADEditing.daml"));
      Model.CustomizationRegistry.AddConfiguration(config, Path.Combine(AppContext.BaseDirectory, "ArcGIS.Desktop.Editing.dll"));

      Assert.Equal("ArcGIS.Desktop.Editing.SplitFeatureTool", Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypeCommand, "esri_editing_SplitFeatureTool")?.ClassName);
      Assert.Equal("ArcGIS.Desktop.Editing.SplitLineTool", Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypeCommand, "esri_editing_SplitLineTool")?.ClassName);
      Assert.Equal("ArcGIS.Desktop.Editing.SplitFeatureCommand", Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypeCommand, "esri_editing_SplitFeatureCommand")?.ClassName);
      var controls = Categories.GetComponentElements("esri_embeddableControls").Select(element => element.ID).ToList();
      Assert.Contains("esri_editing_SplitEmbeddableControlViewModel", controls);
      Assert.Contains("esri_editing_SplitLineEmbeddableControlViewModel", controls);
    }
  }
}
