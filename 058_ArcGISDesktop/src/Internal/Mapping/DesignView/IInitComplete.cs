/*
 * Callback that a component receives once its initialization has completed.
 */
namespace ArcGIS.Desktop.Internal.Mapping.DesignView
{
  internal interface IInitComplete
  {
    void OnInitComplete();
  }
}
