using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  public abstract partial class SymbolizerViewModelBase
  {
    /// <summary>
    /// Lets the user choose a legend patch from the styles (line patches for a line layer, area patches
    /// otherwise) and gives it as a custom patch shape; null when the picker is cancelled.
    /// </summary>
    public async Task<PatchShapeViewModel> GetCustomPatchShapeViewModelFromPicker()
    {
      var shapeType = await QueuedTask.Run(() => GetFeatureRendererInfo("GetCustomPatchShapeViewModelFromPicker").GetShapeType(CurrentRendererTarget));
      var itemType = shapeType == mitaDorType.mitaDorPolyline ? StyleItemType.LineLegendPatch : StyleItemType.AreaLegendPatch;
      var dialog = new StyleItemPickerDialog(itemType, SymbolizerRes.ShapesFoundCount)
      {
        Title = SymbolizerRes.ChooseLegendPatch,
        Owner = Application.Current.MainWindow
      };
      if (dialog.ShowDialog() != true || dialog.SelectedItem == null)
        return null;
      var legendPatch = await QueuedTask.Run(() => dialog.SelectedItem.GetObject() as CIMLegendPatch);
      return legendPatch == null ? null : new PatchShapeViewModel(legendPatch);
    }
  }
}
