/*
 * Runs a parcel build on the topology layer selected in the editor when the button is clicked.
 * Each guard returns an already completed task, so nothing runs without a map, a standard license
 * or a selected layer.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Internal.Editing;
using ArcGIS.Desktop.Internal.Editing.TopologyPane;

namespace ArcGIS.Desktop.Editing
{
  /// <summary>
  /// Build command for use on the parcel layer in the context of Parcel Fabric's Parcel Reconcile Tool.
  /// </summary>
  internal class ParcelBuildCommand : EditingButton
  {
    public ParcelBuildCommand() : base(true) { }

    protected override Task OnClickAsync()
    {
      if (EditingModule.TheMap == null)
        return Task.CompletedTask;

      if (!EditUtil.HasStandardLicense())
        return Task.CompletedTask;

      var layer = EditingModule.Editor.SelectedTopologyLayer;
      if (layer == null)
      {
        // With no selected topology layer, the editor's topology state is refreshed and no edit
        // operation is created.
        EditingModule.Editor.UpdateTopologyState();
        return Task.CompletedTask;
      }

      var editOp = new EditOperation()
      {
        Name = ParcelFabricRes.BuildOperation,
        ProgressMessage = ParcelFabricRes.BuildMessage,
        ShowModalMessageAfterFailure = true
      };
      editOp.BuildParcels(layer);

      // BuildParcels only adds the build to the operation, and nothing changes until ExecuteAsync
      // runs it. Failures are shown in a modal message.
      return editOp.ExecuteAsync();
    }
  }
}
