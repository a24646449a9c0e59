/*
 * Holds the network directions settings for a network dataset property page and keeps the
 * directions data on each source in a consistent shape. The constructor takes the dataset's
 * existing directions configuration, or a new empty one if there is none. It records in IsActive
 * which of the two it used. QuerySourceDirections reads, creates or detaches the directions object
 * on an edge or junction source, depending on the query type. It then normalizes the floor-name
 * field mappings of whatever it returns.
 */
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;


namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
  internal sealed class NetworkDirectionsSchemaProps : DENetworkDatasetSchemaPropsBase
  {
    #region constructor

    internal NetworkDirectionsSchemaProps(DENetworkDatasetSchemaPropsBase otherBase)
      : base(otherBase)
    {
      NetworkDirections directionsModel;
      bool alreadyExisted;
      GetOrCreateNetworkDirectionsConfiguration(out directionsModel, out alreadyExisted);
      IsActive = alreadyExisted;
      DirectionsConfiguration = directionsModel;
    }
    #endregion

    #region internal properties

    /// <summary>
    /// True only when the dataset already had a directions configuration at construction; callers
    /// may change it afterwards.
    /// </summary>
    internal bool IsActive
    {
      get;
      set;
    }

    internal NetworkDirections DirectionsConfiguration
    {
      get;
      set;
    }
    #endregion

    #region internal methods

    internal void GetOrCreateNetworkDirectionsConfiguration(out NetworkDirections networkDirectionsModel,
                                                            out bool alreadyExisted)
    {
      networkDirectionsModel = null;
      alreadyExisted = false;

      // When DENDS has no configuration, a new one is returned without being assigned to DENDS. In
      // that case alreadyExisted is false, and it is the only sign that the returned object is
      // detached.
      NetworkDirections directionsConfiguration = DENDS.NetworkDirections;
      bool exists = (directionsConfiguration != null);
      if (!exists)
        networkDirectionsModel = new NetworkDirections();
      else
        networkDirectionsModel = directionsConfiguration;
      alreadyExisted = exists;
    }

    /// <summary>
    /// Returns null for a null source, or for one that is neither an edge nor a junction feature
    /// source. ForceExists creates and attaches a directions object when it is missing. ForceRemove
    /// detaches an existing one and returns null. Any other query type returns the current value
    /// unchanged.
    /// </summary>
    internal static NetworkSourceDirections QuerySourceDirections(NetworkSource networkSourceModel,
                                                                  SourceDirectionsQueryType queryType)
    {
      NetworkSourceDirections sourceDirections = null;
      if (networkSourceModel != null)
      {
        EdgeFeatureSource sourceAsEdgeSource = networkSourceModel as EdgeFeatureSource;
        JunctionFeatureSource sourceAsJunctionSource = networkSourceModel as JunctionFeatureSource;
        if (sourceAsEdgeSource != null)
        {
          sourceDirections = sourceAsEdgeSource.NetworkSourceDirections;
          if (sourceDirections == null)
          {
            if (queryType == SourceDirectionsQueryType.ForceExists)
            {
              sourceDirections = new NetworkSourceDirections();
              sourceAsEdgeSource.NetworkSourceDirections = sourceDirections;
            }
          }
          else
          {
            if (queryType == SourceDirectionsQueryType.ForceRemove)
            {
              // The local is nulled as well, so the caller gets null and normalization is skipped
              // for the detached object.
              sourceDirections = null; // required.
              sourceAsEdgeSource.NetworkSourceDirections = null;
            }
          }
        }
        else if (sourceAsJunctionSource != null)
        {
          sourceDirections = sourceAsJunctionSource.NetworkSourceDirections;
          if (sourceDirections == null)
          {
            if (queryType == SourceDirectionsQueryType.ForceExists)
            {
              sourceDirections = new NetworkSourceDirections();
              sourceAsJunctionSource.NetworkSourceDirections = sourceDirections;
            }
          }
          else
          {
            if (queryType == SourceDirectionsQueryType.ForceRemove)
            {
              sourceDirections = null; // required.
              sourceAsJunctionSource.NetworkSourceDirections = null;
            }
          }
        }
      }

      // Normalize the source directions as a last step
      NormalizeSourceDirections(sourceDirections);

      return sourceDirections;
    }

    // ###############################################
    //  Data-normalization code
    private static void NormalizeSourceDirections(NetworkSourceDirections sourceDirections)
    {
      if (sourceDirections == null)
        return;

      try
      {
        // A null FieldMappings starts as an empty list, so the assignment at the end replaces null
        // with an empty array.
        var fms = (sourceDirections?.FieldMappings) ?? new DirectionsFieldMapping[] {};
        var fmsList = fms.ToList();

        // SourceDirections only uses "FloorName". The old UI says "From FloorName" and "To FloorName".
        var dfmFromFloorName = sourceDirections.FieldMappings?.FirstOrDefault(fm => fm.KeyName == $"{nameof(SourceDirectionsFieldMappingNamePartType.From)}{nameof(SourceDirectionsFieldMappingNamePartType.FloorName)}");
        var dfmToFloorName = sourceDirections.FieldMappings?.FirstOrDefault(fm => fm.KeyName == $"{nameof(SourceDirectionsFieldMappingNamePartType.To)}{nameof(SourceDirectionsFieldMappingNamePartType.FloorName)}");

        if (dfmFromFloorName != null)
          dfmFromFloorName.KeyName = nameof(SourceDirectionsFieldMappingNamePartType.FloorName);

        if (dfmToFloorName != null)
          fmsList.Remove(dfmToFloorName);

        fms = fmsList.ToArray();
        // The array is reassigned even when nothing changed. If any step throws, the catch leaves
        // FieldMappings unassigned, but a rename already made stays in place.
        sourceDirections.FieldMappings = fms;
      }
      catch
      {
      }
    }

    #endregion
  }
}
