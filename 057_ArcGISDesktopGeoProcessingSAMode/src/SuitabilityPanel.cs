using ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
  /// <summary>
  /// Panel for the suitability step (SuitabilityParameters), whose title defaults to the localized Suitability tab
  /// text; its change notification is the panels' NotifyPropertyChanged by name.
  /// </summary>
  internal class SuitabilityPanel : SuitabilityBase
  {
    public override string Title { get => _title; set => base.SetProperty(ref _title, value, () => Title); }
    private string _title = SaModelsResources.SuitabilityTab;
  }
}
