/*
 * Page exposing the shared property manager to its view, with shortcuts for when exactly one
 * timeline layer is selected.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using System.Windows;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Timeline
{
  public class TimelineLayerPropertyPage : TimelinePropertyPageBase<TimelineLayer, CIMTimelineLayer>
  {
    public bool IsSingleTimelineLayer
    {
      get
      {
        // Before a manager is attached, the page reports no single layer.
        if (PropertyManager == null)
          return false;

        return PropertyManager.TimelineItems.Count == 1;
      }
    }
    public bool TimelineLayersModified
    {
      get => PropertyManager.ItemsModified;
      set => PropertyManager.ItemsModified = value;
    }
    public TimelineLayer TimelineLayer => IsSingleTimelineLayer ? PropertyManager.TimelineItems[0] : null;
    public TimelineLayerPropertyManager TimelineLayerPropertiesManager
    {
      // Null when the attached manager is of another type.
      get => PropertyManager as TimelineLayerPropertyManager;
      protected set => PropertyManager = value;
    }
  }
}
