/*
 * Distance-units combo box: all loading, selection and solver writes come from the shared base,
 * configured here with UnitsDomain.Distance.
 */
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon.FleetRouting
{
  // ReSharper disable once UnusedType.Global
  internal sealed class DistanceUnitsComboBoxViewModel : UnitsDomainUnitsComboBoxViewModelBase
  {
    public DistanceUnitsComboBoxViewModel() : base(UnitsDomain.Distance)
    {
      // Do nothing
    }
  }
}
