/*
 * Series view model for the no-series case, using only base behavior.
 */
namespace ArcGIS.Desktop.Internal.Layouts.PropertyPages
{
  internal class NoneSeriesViewModel : MapSeriesViewModelBase
  {
  }
}
