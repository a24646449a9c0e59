using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  /// <summary>The tie point manager's pane (esri_datasourcesraster_orthoMappingTiePointManager): it shows one session's manager.</summary>
  internal class TiePointEditorDockPaneViewModel : DockPane
  {
    private TiePointManagerViewModel _tiePointManagerVM;

    public TiePointManagerViewModel TiePointManagerVM
    {
      get => _tiePointManagerVM;
      private set => SetProperty(ref _tiePointManagerVM, value, () => TiePointManagerVM);
    }

    /// <summary>Shows vm for the given images and asks for their tie points.</summary>
    public Task ActivateAsync(TiePointManagerViewModel vm, int[] imageIDs)
    {
      Activate();
      TiePointManagerVM = vm;
      if (vm == null)
        return Task.CompletedTask;
      vm.ImageIDs = imageIDs;
      return vm.RefreshAsync();
    }
  }
}
