using ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.ViewModels;

namespace ArcGIS.Desktop.BusinessAnalyst.StatisticalDataCollection.ViewModels.Calculators
{
  /// <summary>
  /// The view model of one feature-layer calculator of a data collection; its data source
  /// settings (DataSourceSettings) keep it.
  /// </summary>
  internal class FetureLayerCalculatorViewModel : DefaultViewModelBase
  {
  }
}
