/*
 * Holds two bindable flags for picking a save format, each raising change notification through
 * SetProperty; the feature/shape flag starts true and KML starts false.
 */
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Defense.DistanceAndDirection.ViewModels
{
internal class SaveAsFormatViewModel : ViewModelBase
  {
    public bool FeatureShapeIsChecked
    {
      get { return _featureShapeIsChecked; }
      // The name passed to SetProperty must match the property name for bound controls to refresh.
      set { SetProperty(ref _featureShapeIsChecked, value, "FeatureShapeIsChecked"); }
    }

    public bool KmlIsChecked
    {
      get { return _kmlIsChecked; }
      set { SetProperty(ref _kmlIsChecked, value, "KmlIsChecked"); }
    }

    private bool _featureShapeIsChecked = true;
    private bool _kmlIsChecked;
  }
}
