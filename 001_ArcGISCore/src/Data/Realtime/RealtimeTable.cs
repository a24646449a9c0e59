using System.ComponentModel;
using ArcGIS.Core.Internal.Data.Realtime;

namespace ArcGIS.Core.Data.Realtime
{
  /// <summary>
  /// Represents a table in a realtime workspace of a geodatabase.
  /// </summary>
  public sealed class RealtimeTable : Table, IInternalRealtimeDataset
  {
    #region Member Variables

    /// <summary>
    /// This is null when the parameterless constructor is used or after Dispose; GetDatasetUtil
    /// then creates it again on demand.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private RealtimeDatasetUtil _realtimeDatasetUtil;
    #endregion

    #region Constructors
    /// <summary>
    /// Initializes a new instance of the <see cref="RealtimeTable"/> class.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal RealtimeTable() : base()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RealtimeTable"/> class.
    /// </summary>
    /// <param name="tableHandle">Table handle.</param>
    /// <param name="datastore">The table's datastore.</param>
    /// <param name="queryLayerInfo">The query layer information associated with the table. if the table handle is not a query table, should be NULL</param>
    /// <remarks>Internal in 3.5</remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal RealtimeTable(System.IntPtr tableHandle, Datastore datastore, QueryLayerInfo queryLayerInfo = null)
      : base(tableHandle, datastore, queryLayerInfo)
    {
      // Built after the base constructor so the helper wraps a table whose handle is already
      // attached.
      _realtimeDatasetUtil = new RealtimeDatasetUtil(this);
    }
    #endregion Constructors

    #region Overrides
    /// <summary>
    /// The helper is disposed before the base class releases the table handle. The field is not
    /// cleared, so later calls reuse the disposed helper.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override void Dispose(bool disposing)
    {
      if (_realtimeDatasetUtil != null)
      {
        _realtimeDatasetUtil.Dispose();
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Creates the helper lazily. The cast returns null if T is neither RealtimeDatasetUtil nor an
    /// interface it implements.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private T GetDatasetUtil<T>() where T : class
    {
      if (_realtimeDatasetUtil == null)
      {
        _realtimeDatasetUtil = new RealtimeDatasetUtil(this);
      }

      return _realtimeDatasetUtil as T;
    }

    /// <summary>
    /// Gets the definition of the dataset.
    /// </summary>
    /// <returns>The <see cref="RealtimeTableDefinition"/>.</returns>
    /// <exception cref="COMException">Thrown when unable to translate the geodatabase error code.</exception>
    /// <remarks>This method returns a <see cref="RealtimeTableDefinition"/>.</remarks>
    public new RealtimeTableDefinition GetDefinition()
    {
      // This gives null if the base definition is not a RealtimeTableDefinition.
      return base.GetDefinition() as RealtimeTableDefinition;
    }

    /// <summary>
    /// Create the appropriate type of definition based on the dataset type.
    /// </summary>
    /// <returns><see cref="Definition"/>.</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Definition CreateDefinition()
    {
      // The helper chooses the definition subtype, and the base class caches the result.
      return GetDatasetUtil<RealtimeDatasetUtil>().CreateDefinition() as Definition;
    }

    /// <summary>
    /// Creates the specific row.
    /// </summary>
    /// <param name="rowBuffer">The row buffer.</param>
    /// <returns>Row</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Row CreateSpecificRow(RowBuffer rowBuffer)
    {
      // Row creation is handed to the helper so that rows carry realtime behavior.
      return GetDatasetUtil<RealtimeDatasetUtil>().CreateSpecificRow(rowBuffer);
    }

    /// <summary>
    /// Create the appropriate RowBuffer type based on the table type.
    /// </summary>
    /// <param name="subtype">The sub type.</param>
    /// <returns>RowBuffer</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override RowBuffer CreateSpecificRowBuffer(Subtype subtype)
    {
      // Row buffer creation is handed to the helper, as row creation is.
      return GetDatasetUtil<RealtimeDatasetUtil>().CreateSpecificRowBuffer(subtype);
    }

    /// <summary>
    /// Relates to a destination table.
    /// </summary>
    /// <param name="destinationTable">The destination table.</param>
    /// <param name="description">The description.</param>
    /// <returns>RelationshipClass</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override RelationshipClass RelateToCore(Table destinationTable, VirtualRelationshipClassDescription description)
    {
      // The helper decides how relating to another table works for a realtime table.
      return GetDatasetUtil<RealtimeDatasetUtil>().RelateToCore(destinationTable, description);
    }
    #endregion Overrides

    /// <summary>
    /// The <see cref="RealtimeDatastore"/> for this object
    /// </summary>
    /// <returns>RealtimeDatastore</returns>   
    /// <remarks>Returns null if the workspace type is not Realtime.</remarks>
    public RealtimeDatastore GetDatastore()
    {
      // This is null when the owning datastore is not a RealtimeDatastore.
      return GetDatastoreInternal() as RealtimeDatastore;
    }

    /// <summary>
    /// Gets the maximum elapsed period before the real-time server discards the feed. 
    /// TimeSpan.Zero represents indefinite retention of rows.
    /// </summary>
    /// <returns>Returns the maximum elapsed period before the real-time server discards the feed.</returns>
    /// <exception cref="COMException">If an unexpected error is returned.</exception>
    /// <remarks>
    /// <para>The way in which these datasets remove previously received features is specified by RowExpirationMethod
    /// and can be modified using <see cref="SetExpirationMethod"/>. By default, each dataset is configured
    /// to retain previously received features for an indefinite period.</para>
    /// <para>For this method, the RealtimeDatasetDefinition's RowExpirationMethod must be RowExpirationMethod.MaxAge.</para>
    /// </remarks>
    public System.TimeSpan GetExpirationMaxAge()
    {
      // This is meaningful only under MaxAge expiration. A zero TimeSpan means rows are kept
      // indefinitely.
      return GetDatasetUtil<IInternalRealtimeDataset>().GetExpirationMaxAge();
    }

    /// <summary>
    /// Gets value that indicates the maximum count of the feed feature. Zero indicates indefinite retention of rows.
    /// </summary>
    /// <returns>Returns the maximum count of the feed feature. Zero indicates indefinite retention of rows.</returns>
    /// <exception cref="COMException">If an unexpected error is returned.</exception>
    /// <remarks>
    /// <para>The way in which these datasets remove previously received features is specified by RowExpirationMethod
    /// and can be modified using <see cref="SetExpirationMethod"/>. By default, each dataset is configured
    /// to retain previously received features for an indefinite period.</para>
    /// <para>For this method, the RealtimeDatasetDefinition's RowExpirationMethod must be RowExpirationMethod.MaxCount.</para>
    /// </remarks>
    public System.UInt64 GetExpirationMaxCount()
    {
      // This is meaningful only under MaxCount expiration. Zero means there is no limit, and it is
      // also the value returned when only MaxAge was set.
      return GetDatasetUtil<IInternalRealtimeDataset>().GetExpirationMaxCount();
    }

    /// <summary>
    /// Gets the mechanism by which previously received features are removed from a dataset. 
    /// </summary>
    /// <returns>Returns the row expiration method.</returns>
    /// <exception cref="COMException">If an unexpected error is returned.</exception>
    /// <remarks>
    /// <para>The way in which these datasets remove previously received features is specified by  
    /// ExpirationMethod and can be modified using <see cref="SetExpirationMethod"/>. By default, each dataset is configured
    /// to retain previously received features for an indefinite period.</para> 
    /// </remarks>
    public RowExpirationMethod GetExpirationMethod()
    {
      // This reports whether MaxAge or MaxCount governs row removal.
      return GetDatasetUtil<IInternalRealtimeDataset>().GetExpirationMethod();
    }

    /// <summary>
    /// Gets the where clause with which the feature class is filtered. 
    /// Only features which meet this criteria are received from the server. 
    /// </summary>
    /// <returns>Returns the where clause.</returns>
    /// <exception cref="COMException">If an unexpected error is returned.</exception>
    /// <remarks>
    /// <para>If filterWhereClause is empty when starting streaming, all features from the server
    /// are received.</para>
    /// <para>You can set the filterWhereClause while streaming is started. 
    /// The updated filter will apply to features received from the server after making the update.</para>
    /// </remarks>
    public string GetFilterWhereClause()
    {
      // An empty clause means every row from the server is received.
      return GetDatasetUtil<IInternalRealtimeDataset>().GetFilterWhereClause();
    }

    /// <summary>
    /// Returns the current state of the real-time feed's connection to the streaming server.
    /// </summary>
    /// <returns>Returns the state of the real-time feed's connection to the streaming server.</returns>
    /// <exception cref="System.UnauthorizedAccessException">When data store is in read-only mode.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseException">An unexpected geodatabase API error.</exception>
    public StreamingConnectionState GetStreamingConnectionState()
    {
      // This reports the state of the connection to the server, separate from the started or
      // stopped state.
      return GetDatasetUtil<IInternalRealtimeDataset>().GetStreamingConnectionState();
    }

    /// <summary>
    /// Sets the maximum elapsed period before the real-time server discards the feed.  
    /// TimeSpan.Zero represents upper limit retention of rows.
    /// </summary>
    /// <param name="expirationMaxAge">The time span to use.</param>
    /// <exception cref="COMException">If an unexpected error is returned.</exception>
    /// <remarks>
    /// <para>The way in which these datasets remove previously received features is specified by RowExpirationMethod
    /// and can be modified using <see cref="SetExpirationMethod"/>. By default, each dataset is configured
    /// to retain previously received features for an indefinite period.</para>
    /// <para>For this method, the RealtimeDatasetDefinition's RowExpirationMethod must be RowExpirationMethod.MaxAge.</para>
    /// <para>The expirationMaxAge can be set while streaming is started. It will be applied upon receiving a newly arrived feature.</para>
    /// <para>Whenever a ExpirationMaxAge is set without a ExpirationMaxCount, the <see cref="GetExpirationMaxCount"/> will return 0.</para>
    /// </remarks>
    public void SetExpirationMaxAge(System.TimeSpan expirationMaxAge)
    {
      // Pair this with SetExpirationMethod(MaxAge). A change while streaming affects only rows
      // that arrive afterwards.
      GetDatasetUtil<IInternalRealtimeDataset>().SetExpirationMaxAge(expirationMaxAge);
    }

    /// <summary>
    /// Sets the maximum count of the feed feature. Zero indicates an upper limit retention of rows.
    /// </summary>
    /// <param name="expirationMaxCount">The expirationMaxCount to use.</param>
    /// <exception cref="COMException">If an unexpected error is returned.</exception>
    /// <remarks>
    /// <para>The way in which these datasets remove previously received features is specified by RowExpirationMethod
    /// and can be modified using <see cref="SetExpirationMethod"/>. By default, each dataset is configured
    /// to retain previously received features for an indefinite period.</para>
    /// <para>For this method, the RealtimeDatasetDefinition's RowExpirationMethod must be RowExpirationMethod.MaxCount.</para>
    /// <para>The ExpirationMaxCount can be set while streaming is started. It will be applied upon receiving a newly arrived feature.</para>
    /// </remarks>
    public void SetExpirationMaxCount(System.UInt64 expirationMaxCount)
    {
      // Pair this with SetExpirationMethod(MaxCount). Because the value is unsigned, it cannot be
      // negative.
      GetDatasetUtil<IInternalRealtimeDataset>().SetExpirationMaxCount(expirationMaxCount);
    }

    /// <summary>
    /// Specifies the mechanism by which previously received features are removed from a dataset. 
    /// </summary>
    /// <param name="rowExpirationMethod">The row expiration method.</param>
    /// <exception cref="COMException">If an unexpected error is returned.</exception>
    /// <remarks>
    /// <para>These datasets remove previously received features that have expired. You can specify 
    /// the time-based period after which features expire by setting ExpirationMaxAge, and use 
    /// ExpirationMethod to specify the mechanism used to remove expired features. By default, each dataset
    /// is configured to retain previously received features for an indefinite period.</para>
    /// <para>You can set the ExpirationMethod while streaming is started. The updated method will apply when
    /// another feature is received from the server after setting the ExpirationMethod.</para>
    /// </remarks>
    public void SetExpirationMethod(RowExpirationMethod rowExpirationMethod)
    {
      // Changing the method while streaming takes effect with the next received row.
      GetDatasetUtil<IInternalRealtimeDataset>().SetExpirationMethod(rowExpirationMethod);
    }

    /// <summary>
    /// Sets the where clause with which the feature class is filtered. 
    /// Only features which meet this criteria are received from the server. 
    /// </summary>
    /// <param name="filterWhereClause">The filter where clause.</param>
    /// <exception cref="COMException">If an unexpected error is returned.</exception>
    /// <remarks>
    /// <para>If filterWhereClause is empty when starting streaming, all features from the server
    /// are received.</para>
    /// <para>You can set the filterWhereClause while streaming is started. 
    /// The updated filter will apply to features received from the server after making the update.</para>
    /// </remarks>
    public void SetFilterWhereClause(string filterWhereClause)
    {
      // A new clause applies only to rows received afterwards; rows already held stay as they are.
      GetDatasetUtil<IInternalRealtimeDataset>().SetFilterWhereClause(filterWhereClause);
    }

    /// <summary>
    /// Starts the real-time processing of a dataset. 
    /// </summary>
    /// <exception cref="System.UnauthorizedAccessException">When data store is in read-only mode.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseException">An unexpected geodatabase API error.</exception>
    /// <remarks>
    /// <para>A real-time dataset can either be in a started or stopped state. After a real-time dataset is created, 
    /// it defaults to a stopped state. StartStreaming puts the dataset in a started state. Calls to 
    /// StartStreaming when the dataset is already in a started state are ignored. To put a dataset in the 
    /// stopped state, use StopStreaming.</para>
    /// </remarks>
    public void StartStreaming()
    {
      // Calling this while the dataset is already started is ignored.
      GetDatasetUtil<IInternalRealtimeDataset>().StartStreaming();
    }

    /// <summary>
    /// Stops the real-time processing of a dataset. 
    /// </summary>
    /// <exception cref="System.UnauthorizedAccessException">When data store is in read-only mode.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseException">An unexpected geodatabase API error.</exception>
    /// <remarks>
    /// A real-time dataset can either be in a started or stopped state. After a real-time dataset is created, 
    /// it defaults to a stopped state. <see cref="StartStreaming"/> puts the dataset in a started state. 
    /// Calls to StopStreaming when the dataset is already in a stopped state are ignored. 
    /// </remarks>
    public void StopStreaming()
    {
      // Calling this while the dataset is already stopped is ignored.
      GetDatasetUtil<IInternalRealtimeDataset>().StopStreaming();
    }

    /// <summary>
    /// Truncates the dataset. 
    /// </summary>
    /// <exception cref="System.UnauthorizedAccessException">When data store is in read-only mode.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseException">An unexpected geodatabase API error.</exception>
    public void Truncate()
    {
      // This throws UnauthorizedAccessException when the store is read-only.
      GetDatasetUtil<IInternalRealtimeDataset>().Truncate();
    }

    /// <summary>
    /// The dataset is searched and upon a successful Streaming connection, all new real-time feeds 
    /// moving forward will be maintained in the RealtimeCursor.
    /// </summary>
    /// <param name="queryFilter">The query filter.</param>
    /// <param name="useRecyclingCursor">TRUE if a recycling cursor, FALSE otherwise.</param>
    /// <returns>RealtimeCursor</returns>
    public RealtimeCursor SearchAndSubscribe(QueryFilter queryFilter, bool useRecyclingCursor)
    {
      // This returns the existing matching rows followed by streamed ones. A recycling cursor
      // reuses one row object.
      return GetDatasetUtil<IInternalRealtimeDataset>().SearchAndSubscribe(queryFilter, useRecyclingCursor);
    }

    /// <summary>
    /// The dataset is subscribed to, and upon a successful Streaming connection, all new real-time feeds 
    /// moving forward will be maintained in the RealtimeCursor.
    /// </summary>
    /// <param name="queryFilter">The query filter.</param>
    /// <param name="useRecyclingCursor">TRUE if a recycling cursor, FALSE otherwise.</param>
    /// <returns>RealtimeCursor</returns>
    public RealtimeCursor Subscribe(QueryFilter queryFilter, bool useRecyclingCursor)
    {
      // This returns only rows that arrive after subscribing, and none of the existing ones.
      return GetDatasetUtil<IInternalRealtimeDataset>().Subscribe(queryFilter, useRecyclingCursor);
    }
  }
}
