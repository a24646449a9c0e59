using ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.ViewModels;

namespace ArcGIS.Desktop.BusinessAnalyst.StatisticalDataCollection.ViewModels.Settings.Row
{
  /// <summary>
  /// A settings row that shows a text value under its label.
  /// </summary>
  internal class StringValueRowViewModel : DefaultViewModelBase
  {
    public StringValueRowViewModel(string label)
    {
      Label = label;
    }

    public string Label { get; }
  }
}
