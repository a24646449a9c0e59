using System;
using System.Collections.Generic;
using System.ComponentModel;
using ArcGIS.Core.Internal.Data.Realtime;


namespace ArcGIS.Core.Data.Realtime
{
  /// <summary>
  /// Represents the definition of a feature class in a geodatabase, including its fields and other information.
  /// </summary>
  public abstract class RealtimeFeatureClassDefinition : FeatureClassDefinition, IInternalRealtimeDatasetDefinition
  {
    /// <summary>
    /// Every realtime-specific query is forwarded to this helper. The logic is the same as in
    /// RealtimeTableDefinition, because this class must derive from FeatureClassDefinition instead.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private IInternalRealtimeDatasetDefinition _realtimeDatasetDefUtil;

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="RealtimeFeatureClassDefinition"/> class.
    /// </summary>
    /// <param name="featureClassDefinitionHandle">Feature Class Definition handle.</param>
    /// <param name="datastore">The datastore.</param>
    /// <param name="isFullDefinition">Type of the definition.</param>
    /// <remarks>Internal in 3.5</remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal RealtimeFeatureClassDefinition(IntPtr featureClassDefinitionHandle, Datastore datastore, bool isFullDefinition)
      : base(featureClassDefinitionHandle, datastore, isFullDefinition)
    {
      // This is created after the base constructor, so the helper sees an attached definition
      // handle.
      _realtimeDatasetDefUtil = new Internal.Data.Realtime.RealtimeDatasetDefinitionUtil(this);
    }

    #endregion Constructors

    #region IRealtimeDatasetDefinition

    /// <summary>
    /// Returns the list of supported fields in the realtime dataset which can be used for filtering.
    /// </summary>
    /// <seealso cref="RealtimeFeatureClass.SearchAndSubscribe"/>
    /// <seealso cref="RealtimeFeatureClass.Subscribe"/>
    /// <returns>Read-only list of strings.</returns>
    public IReadOnlyList<string> GetSupportedFilterFields()
    {
      // The list names the fields that may be used in a filter where clause or a subscription
      // query filter.
      return _realtimeDatasetDefUtil.GetSupportedFilterFields();
    }

    /// <summary>
    /// Returns the name of the track field in the realtime dataset.
    /// </summary>
    /// <returns>Field name as string.</returns>
    /// <exception cref="ArgumentException">When the dataset does not have a track field.</exception>
    public string GetTrackIDField()
    {
      // This throws ArgumentException when the dataset has no track field; check HasTrackIDField
      // first.
      return _realtimeDatasetDefUtil.GetTrackIDField();
    }

    /// <summary>
    /// Returns true when the realtime dataset contains a track field, otherwise false.
    /// </summary>
    /// <returns>Boolean.</returns>
    public bool HasTrackIDField()
    {
      return _realtimeDatasetDefUtil.HasTrackIDField();
    }

    /// <summary>
    /// Returns the type of track data for the geodatabase.
    /// </summary>
    /// <returns>ArcGIS.Core.Data.Realtime.TrackType</returns>
    public TrackType GetTrackType()
    {
      return _realtimeDatasetDefUtil.GetTrackType();
    }
    #endregion
  }
}
