using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.GeoProcessing
{
  /// <summary>
  /// A page of tabs in a pane (the geoprocessing pane's tools page, the suitability modeler's evaluate items): the
  /// title of the tab shown and the busy flag that its tabs report while they load.
  /// </summary>
  internal abstract class TabPaneBase : PropertyChangedBase
  {
    private string _title;
    private bool _busy;

    public string Title
    {
      get => _title;
      set => SetProperty(ref _title, value, () => Title);
    }

    public bool IsBusy
    {
      get => _busy;
      protected set => SetProperty(ref _busy, value, () => IsBusy);
    }

    public virtual void SetBusy(bool busy)
    {
      IsBusy = busy;
    }
  }
}
