/*
 * Picks a 16-pixel image resource name for an LrsEntityModel shown in a WPF binding and loads it
 * through ImageResourceUtilities.FindResourceImage. Event tables get a name from their event type
 * and from whether they are local, virtual or external-database; other entity kinds map to fixed
 * names; unrecognised kinds and non-model values yield null. The conversion is one-way.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using ArcGIS.Desktop.Internal.LocationReferencing;

namespace ArcGIS.Desktop.LocationReferencing
{
  class EventTypeToImageConverter : IValueConverter
  {
    public EventTypeToImageConverter()
    {			
    }

    #region IValueConverter Members

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      string resource = "";
      // Any value that is not an LrsEntityModel, including null, yields null, so the binding shows
      // no image.
      LrsEntityModel objectModel = value as LrsEntityModel;
      if (objectModel == null)
      {
        return null;
      }

      // An eventTable entity with a null base object matches none of the later branches and
      // reaches the final return null.
      if (objectModel.EntityType == LrsEntityType.eventTable && objectModel.BaseObject != null) 
      {
        EventTable eventTable = objectModel.BaseObject as EventTable;

        if (eventTable == null)
          return ImageResourceUtilities.FindResourceImage(resource);

        switch (eventTable.Type)
        {
          case EventType.PointEvent:
            // Stationing point events get their own image whether they are stored locally or
            // externally.
            if (eventTable.ReferenceOffsetType == EventReferenceOffsetType.Station)
            {
              resource = "LRSStationingPointEvent16";
            }
            else
            {
              // Local takes precedence over virtual: a local table gets the plain local image even
              // if it is also virtual, and only non-local tables are split into virtual and
              // external-database images.
              resource = ((eventTable.IsLocal) ? ("LRSPointEvent16") : ((eventTable.IsVirtualEvent) ? ("LRSPointEventExternalVirtual16") : ("LRSPointEventExternalDatabase16")));
            } 
            break;
          case EventType.LineEvent:
            resource = ((eventTable.IsLocal) ? ("LRSNonSpanningLineEvent16") : ((eventTable.IsVirtualEvent) ? ("LRSNonSpanningLineEventExternalVirtual16") : ("LRSNonSpanningLineEventExternalDatabase16")));
            break;
          case EventType.LineEventSpanningRoutes:
            resource = ((eventTable.IsLocal) ? ("LRSSpanningLineEvent16") : ((eventTable.IsVirtualEvent) ? ("LRSSpanningLineEventExternalVirtual16") : ("LRSSpanningLineEventExternalDatabase16")));
            break;
          // Event types not listed above reuse the point-event images.
          default:
            resource = ((eventTable.IsLocal) ? ("LRSPointEvent16") : ((eventTable.IsVirtualEvent) ? ("LRSPointEventExternalVirtual16") : ("LRSPointEventExternalDatabase16")));
            break;
        }            
      }
      else if (objectModel.EntityType == LrsEntityType.intersection)
      {
        resource ="LRSIntersection16";
      }
      else if (objectModel.EntityType == LrsEntityType.calibrationPoint)
      {
        resource = "CADFeatureClassPoint16";
      }
      else if (objectModel.EntityType == LrsEntityType.centerline)
      {
        resource = "CADFeatureClassLine16";
      }
      else if (objectModel.EntityType == LrsEntityType.centerlineSequence)
      {
        resource = "LRSTable16";
      }
      else if (objectModel.EntityType == LrsEntityType.redline)
      {
        resource = "CADFeatureClassLine16";
      }
      else if (objectModel.EntityType == LrsEntityType.siteAddress)
      {
        resource = "SiteAddress16";
      }
      else if (objectModel.EntityType == LrsEntityType.addressRange)
      {
        // Address ranges choose the spanning or non-spanning line image from CanSpanRoutes;
        // without an EventTable base object they fall back to the generic line image.
        EventTable et = objectModel.BaseObject as ArcGIS.Desktop.Internal.LocationReferencing.EventTable;
        if (et != null)
        {
          if (et.CanSpanRoutes)
            resource = "LRSSpanningLineEvent16";
          else
            resource = "LRSNonSpanningLineEvent16";
        }
        else
          resource = "CADFeatureClassLine16";
      }
      else return null;

      return ImageResourceUtilities.FindResourceImage(resource);
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotSupportedException();
    }

    #endregion
  }
}
