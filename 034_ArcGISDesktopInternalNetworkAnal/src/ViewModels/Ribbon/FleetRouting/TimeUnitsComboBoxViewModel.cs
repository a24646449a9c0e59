/*
 * Time-units combo box that reuses the shared units base unchanged, passing UnitsDomain.Time to
 * select the time descriptors and the time units property.
 */
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon.FleetRouting
{
  // ReSharper disable once UnusedType.Global
  internal sealed class TimeUnitsComboBoxViewModel : UnitsDomainUnitsComboBoxViewModelBase
  {
    public TimeUnitsComboBoxViewModel() : base(UnitsDomain.Time)
    {
      // Do nothing
    }
  }
}
