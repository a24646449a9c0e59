using ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.ViewModels;

namespace ArcGIS.Desktop.BusinessAnalyst.StatisticalDataCollection.ViewModels.Settings.Row
{
  /// <summary>
  /// The settings row of a calculator's data.
  /// </summary>
  internal class DataRowViewModel : DefaultViewModelBase
  {
    public DataRowViewModel(string label)
    {
      Label = label;
    }

    public string Label { get; }
  }
}
