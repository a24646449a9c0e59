/*
 * Runs ValidateExtent on the selected topology layer as an edit operation when the button is
 * clicked. The guards for map, standard license and selected layer are the same as in the other
 * parcel commands.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Internal.Editing;

namespace ArcGIS.Desktop.Editing
{
  /// <summary>
  /// Validate command for use on the parcel layer in the context of Parcel Fabrics Parcel Reconcile Tool.
  /// </summary>
  internal class ParcelValidateExtentCommand : EditingButton
  {
    public ParcelValidateExtentCommand() : base(true) { }

    protected override Task OnClickAsync()
    {
      if (EditingModule.TheMap == null)
        return Task.CompletedTask;

      if (!EditUtil.HasStandardLicense())
        return Task.CompletedTask;

      var layer = EditingModule.Editor.SelectedTopologyLayer;
      if (layer == null)
      {
        // Without a selected layer, only the topology state is refreshed.
        EditingModule.Editor.UpdateTopologyState();
        return Task.CompletedTask;
      }

      var editOp = new EditOperation()
      {
        Name = EditToolsRes.ValidateExtentOperationName,
        ProgressMessage = EditToolsRes.ValidatingMessage,
        ShowModalMessageAfterFailure = true
      };
      editOp.ValidateExtent(layer);

      // The validation recorded on the operation runs here, and a failure is reported in a modal
      // message.
      return editOp.ExecuteAsync();
    }
  }
}
