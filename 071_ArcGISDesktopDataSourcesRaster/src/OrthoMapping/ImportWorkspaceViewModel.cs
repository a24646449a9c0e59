using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  /// <summary>
  /// The import workspace dialog's model: the workspace picked, the type it is imported as (an ortho
  /// workspace may become a reality one and back), whether its products come along, and the scenario
  /// settings a conversion takes.
  /// </summary>
  internal class ImportWorkspaceViewModel : ViewModelBase
  {
    private bool? _dialogResult;

    public Item SelectedWksItem { get; set; }
    public esriImageMappingWksType TargetWksType { get; set; } = esriImageMappingWksType.Ortho;
    public bool IncludeProducts { get; set; } = true;
    /// <summary>The picked workspace's image collection type (a scanned aerial one can't become a reality workspace).</summary>
    public esriOrthoWksType ImageCollectionType { get; set; }
    public string ScenarioSettings { get; set; } = string.Empty;

    /// <summary>Set by OK or Cancel; the view closes on the change.</summary>
    public bool? DialogResult
    {
      get => _dialogResult;
      private set => SetProperty(ref _dialogResult, value, () => DialogResult);
    }

    public bool CanOK => SelectedWksItem != null;

    public void OnOK()
    {
      if (CanOK)
        DialogResult = true;
    }

    public void OnCancel() => DialogResult = false;
  }
}
