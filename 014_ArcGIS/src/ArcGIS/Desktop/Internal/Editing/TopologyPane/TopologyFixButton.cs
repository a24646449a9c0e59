using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Editing.TopologyPane
{
  /// <summary>
  /// The topology fix commands' button: a click hands the selected errors (the active map's selection in the layers
  /// of the chosen topology or parcel layer) to the fix that the command makes; with none selected nothing is fixed.
  /// </summary>
  internal abstract class TopologyFixButton : EditingButton
  {
    protected TopologyFixButton() : base(true) { }

    /// <summary>Fixes the selected errors.</summary>
    protected abstract Task PerformFix(SelectionSet errorSelSet);

    protected override async Task OnClickAsync()
    {
      var map = EditingModule.TheMap;
      if (map == null || !(EditingModule.Editor.SelectedTopologyLayer is CompositeLayer topoLayer))
        return;
      var selection = await QueuedTask.Run(() => map.GetSelection());
      var errorSelSet = new SelectionSet(selection);
      var topoLayers = topoLayer.GetLayersAsFlattenedList();
      foreach (var member in selection.MapMembers.Where(member => !topoLayers.Contains(member)).ToList())
        errorSelSet.RemoveAll(member);
      if (!errorSelSet.IsEmpty)
        await PerformFix(errorSelSet);
    }
  }
}
