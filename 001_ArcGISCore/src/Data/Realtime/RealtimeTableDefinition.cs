using System;
using System.Collections.Generic;
using System.ComponentModel;
using ArcGIS.Core.Internal.Data.Realtime;

namespace ArcGIS.Core.Data.Realtime
{
  /// <summary>
  /// Represents the realtime definition of a table in a geodatabase, including its fields and other information.
  /// </summary>
  public abstract class RealtimeTableDefinition : TableDefinition, IInternalRealtimeDatasetDefinition
  {
    /// <summary>
    /// Every realtime-specific query is forwarded to this helper, which is built from this
    /// definition.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private IInternalRealtimeDatasetDefinition _realtimeDatasetDefUtil;

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="RealtimeTableDefinition"/> class.
    /// </summary>
    /// <param name="tableDefinitionHandle">Table Definition handle.</param>
    /// <param name="datastore">The datastore.</param>
    /// <param name="isFullDefinition">Type of the definition.</param>
    /// <remarks>Internal in 3.5</remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal RealtimeTableDefinition(IntPtr tableDefinitionHandle, Datastore datastore, bool isFullDefinition)
      : base(tableDefinitionHandle, datastore, isFullDefinition)
    {
      // The helper is given this instance only after the base constructor has attached the handle,
      // so it can read the native definition.
      _realtimeDatasetDefUtil = new Internal.Data.Realtime.RealtimeDatasetDefinitionUtil(this);
    }
    #endregion Constructors

    #region IRealtimeDatasetDefinition

    /// <summary>
    /// Returns the list of supported fields in the realtime dataset which can be used for filtering.
    /// </summary>
    /// <seealso cref="RealtimeTable.SearchAndSubscribe"/>
    /// <seealso cref="RealtimeTable.Subscribe"/>
    /// <returns>Read-only list of strings.</returns>
    public IReadOnlyList<string> GetSupportedFilterFields()
    {
      // The list names the fields a filter where clause or query filter may reference when
      // subscribing.
      return _realtimeDatasetDefUtil.GetSupportedFilterFields();
    }

    /// <summary>
    /// Returns the name of the track field in the realtime dataset.
    /// </summary>
    /// <returns>Field name as string.</returns>
    /// <exception cref="ArgumentException">When the dataset does not have a track field.</exception>
    public string GetTrackIDField()
    {
      // This throws ArgumentException when there is no track field, so call HasTrackIDField first
      // if absence is possible.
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
