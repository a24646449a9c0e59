using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Xml.Linq;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Mapping;
using Xunit;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace Tests.ArcGISDesktopEditing
{
  // The editing module as the core and the extensions find it: by its configuration's id.
  [Collection("Framework model")]
  public class EditingModuleTests
  {
    private static string RepositoryFolder([CallerFilePath] string testFile = "") =>
      Path.GetFullPath(Path.Combine(Path.GetDirectoryName(testFile), "..", ".."));

    private static object LoadModule()
    {
      Model.Reset();
      var config = XDocument.Load(Path.Combine(RepositoryFolder(), "014_ArcGIS", "src", "ADEditing.daml"));
      Model.CustomizationRegistry.AddConfiguration(config, Path.Combine(AppContext.BaseDirectory, "ArcGIS.Desktop.Editing.dll"));
      return Model.FindModule("esri_editing_EditingModule");
    }

    // Job: the select-topology command, found by its configuration's id, is disabled while editing must be enabled and is
    // not; once it is, the command is enabled again.
    [Fact]
    public async Task TheSelectTopologyCommandWaitsOnEditingBeingEnabled()
    {
      var editing = Assert.IsAssignableFrom<IInternalEditingModule>(LoadModule());
      var command = Assert.IsAssignableFrom<ArcGIS.Desktop.Framework.Contracts.Button>(Model.GetPlugInWrapper("esri_editing_SelectTopologyCommand"));
      editing.IsEditingEnabledRequired = true;
      Assert.True(await editing.SetIsEditingEnabled(false));
      command.Update(null);
      Assert.False(command.Enabled);

      Assert.True(await editing.SetIsEditingEnabled(true));
      command.Update(null);
      Assert.True(command.Enabled);
    }

    // Job: an edit operation that ran leaves the module with edits; saving them ends them and tells the subscribers, and
    // a second save has nothing to save.
    [Fact]
    public async Task EditsOfAnOperationAreSavedOnceAndTheSaveIsTold()
    {
      var editing = Assert.IsAssignableFrom<IInternalEditingModule>(LoadModule());
      Assert.True(Model.State.Contains("esri_editing_EditingModule"));
      Assert.False(editing.HasEdits);

      var completed = new List<EditCompletedType>();
      var token = EditCompletedEvent.Subscribe(args => { completed.Add(args.CompletedType); return Task.CompletedTask; }, true);
      try
      {
        var modified = SelectionSet.FromDictionary(new Dictionary<MapMember, List<long>> { [new FeatureLayer()] = new List<long> { 7 } });
        await EditCompletedEvent.PublishAsync(new EditCompletedEventArgs(EditCompletedType.Operation, null, modified, null));
        Assert.True(editing.HasEdits);

        Assert.True(await editing.SaveEdits(Progressor.None));
        Assert.False(editing.HasEdits);
        Assert.False(await editing.SaveEdits(Progressor.None));
        Assert.Equal(new[] { EditCompletedType.Operation, EditCompletedType.Save }, completed);
      }
      finally
      {
        EditCompletedEvent.Unsubscribe(token);
      }
    }

    // The options page reads a vertex marker's type back from its shape; the marker types are named otherwise than
    // the shapes in places (PushPin, Pushpin).
    [Fact]
    public void AVertexMarkersTypeIsReadBackFromItsShape()
    {
      var settings = Assert.IsAssignableFrom<IEditingSettingsInternal>(LoadModule());
      var marker = (ArcGIS.Core.CIM.CIMVectorMarker)SymbolFactory.Instance.ConstructMarker(ColorFactory.Instance.RedRGB, 8, SimpleMarkerStyle.Pushpin);
      Assert.Equal(VertexMarkerType.PushPin, settings.GetMarkerType(marker));
    }

    // Another part's session (019's georeferencing) finds the module's overlays by the module's id; drawing them needs a map view.
    [Fact]
    public void ASessionFindsTheModulesOverlaysByItsId()
    {
      Assert.IsAssignableFrom<ArcGIS.Desktop.Internal.Mapping.IEditingExternal>(LoadModule());
    }

    // Job: the list-by-editing button, found by its id, lists the contents with a check box for each feature layer's and
    // table's editability (a group layer has none).
    [Fact]
    public void TheListByEditingViewChecksTheEditabilityOfFeatureLayersAndTables()
    {
      LoadModule();
      Assert.IsAssignableFrom<ArcGIS.Desktop.Internal.Mapping.TOC.ViewButton>(Model.GetPlugInWrapper("esri_editing_EditingViewButton"));
      var view = new ArcGIS.Desktop.Editing.EditingView(null);
      Assert.Equal(ArcGIS.Desktop.Internal.Mapping.TOC.MapMemberFlag.Editability, view.MapMemberFlag);
      Assert.True(view.MapMemberFlagIsVisible(new FeatureLayer()));
      Assert.False(view.MapMemberFlagIsVisible(new GroupLayer()));
    }
  }
}
