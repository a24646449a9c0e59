/*
 * Turns the item selected in the LRS hierarchy into a localized descriptor string for the info
 * panel. An LrsModel maps to the dataset label. An LrsEntityModel maps by its entity type, with
 * networks and event tables refined by the type of their base object. Anything else yields an
 * empty string. Converting back is not supported.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using ArcGIS.Desktop.Internal.LocationReferencing;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// The LRS Model uses this class to determine the type of descriptor to display
  /// in the info panel according to the type of model being selected.
  /// </summary>
  public class SelectedItemToTypeConverter : IValueConverter
  {
    public SelectedItemToTypeConverter()
    {			
    }
    
    #region IValueConverter Members

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // This LrsModel test runs before the LrsEntityModel cast, so any value that is an LrsModel
      // always gets the dataset label.
      if (value is LrsModel)
      {
        return LrsHierarchyViewRes.LrsDataset; 
      }
	  
	    LrsEntityModel objectModel = value as LrsEntityModel;

	    // Null and unrelated values return an empty string rather than null, so the bound text is
	    // never null.
	    if (objectModel == null)
	    {
		    return "";
	    }
	    
      if (objectModel.EntityType == LrsEntityType.calibrationPoint)
      {
        return LrsHierarchyViewRes.CalibrationPoint;
      }
      else if (objectModel.EntityType == LrsEntityType.centerline)
      {
        return LrsHierarchyViewRes.Centerline;
      }
      else if (objectModel.EntityType == LrsEntityType.centerlineSequence)
      {
        return LrsHierarchyViewRes.CenterlineSequence;
      }
      else if (objectModel.EntityType == LrsEntityType.redline)
      {
        return LrsHierarchyViewRes.Redline;
      }
      else if (objectModel.EntityType == LrsEntityType.siteAddress)
      {
        return LrsHierarchyViewRes.SiteAddress;
      }
      else if (objectModel.EntityType == LrsEntityType.addressRange)
      {
        return LrsHierarchyViewRes.AddressRange;
      }
      else if (objectModel.EntityType == LrsEntityType.network)
      {
        Network network = objectModel.BaseObject as Network;

        // A network entity without a Network base object gets the dataset label, while a Network
        // of an unlisted type gets an empty string.
        if (network != null)
        {
          switch (network.Type)
          {
            case NetworkType.NonLineNetwork:
              return ProjectRes.NonLineNetwork;
            case NetworkType.LineNetwork:
              return LrsHierarchyViewRes.LineNetwork;
            case NetworkType.DerivedNetwork:
              return LrsHierarchyViewRes.DerivedNetwork;
            default:
              return "";
          }
        }

        return LrsHierarchyViewRes.LrsDataset;
      }
      else if (objectModel.EntityType == LrsEntityType.eventTable)
      {
        // An event-table entity whose base object is not an EventTable gets an empty string.
        EventTable eventTable = objectModel.BaseObject as ArcGIS.Desktop.Internal.LocationReferencing.EventTable;
        if (eventTable == null)
          return "";

	      switch (eventTable.Type)
        {
          case EventType.PointEvent:
            // Only IsLocal chooses between the two labels, so virtual and external-database tables
            // both get the external variant.
            return ((eventTable.IsLocal) ? (LrsHierarchyViewRes.PointEvent) : (LrsHierarchyViewRes.ExternalPointEvent));
          case EventType.LineEvent:
            return ((eventTable.IsLocal) ? (LrsHierarchyViewRes.LineEvent) : (LrsHierarchyViewRes.ExternalLineEvent));
          case EventType.LineEventSpanningRoutes:
            return ((eventTable.IsLocal) ? (LrsHierarchyViewRes.LineEventSpanRoutes)
              : (LrsHierarchyViewRes.ExternalLineEventSpanRoutes));
          default:
            return "";
        }
      }
      else if (objectModel.EntityType == LrsEntityType.intersection)
      {
        return LrsHierarchyViewRes.IntersectionClass;
      }
      else if (objectModel.EntityType == LrsEntityType.none)
      {
        // For the none entity type, an AddressClass base object selects the address-schema label,
        // and anything else, including null, selects the LRS-schema label.
        if (objectModel.BaseObject is AddressClass )
          return LrsHierarchyViewRes.AddressSchemaDatasets;
        return LrsHierarchyViewRes.LrsSchemaDatasets;
      }
	    // Any entity type not matched above yields an empty string.
	    return "";
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotSupportedException();
    }
    #endregion
  }
}
