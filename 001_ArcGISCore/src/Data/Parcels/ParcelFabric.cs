using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Data.Topology;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.Data.Parcels
{
  /// <summary>
  /// A parcel fabric is a collection of related database content that defines parcel and right-of-way organization, inheritance rules, and survey measurements.
  /// </summary>
  /// <remarks>
  ///<para>
  /// New in version 3.7.
  ///</para>
  /// </remarks>
  public sealed class ParcelFabric : Dataset
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Guid GetCLSID()
    {
      return Guid.Empty;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private bool _disposed;
    [EditorBrowsable(EditorBrowsableState.Never)]
    private ParcelFabricDefinition _parcelFabricDefinition;
    [EditorBrowsable(EditorBrowsableState.Never)]
    private Table _associationsTable;
    [EditorBrowsable(EditorBrowsableState.Never)]
    private const int SCHEMA_GENERATION_4 = 4;
    [EditorBrowsable(EditorBrowsableState.Never)]
    private string INVALID_INPUT_FEATURE_ERROR_MSG = "The input 'feature' is invalid.  It must participate in a " +
      "network source in a parcel fabric.";
    [EditorBrowsable(EditorBrowsableState.Never)]
    private int _currentSchemaVersion = -1;

    // note: don't call wrapper methods in this constructor as the Handle is not set at the time
    // the constructor is invoked
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal ParcelFabric() { }

    // note: don't call wrapper methods in this constructor as the Handle is not set at the time
    // the constructor is invoked
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal ParcelFabric(IntPtr parcelFabricHandle, Datastore datastore)
      : base(parcelFabricHandle, datastore) { }

    #region Properties

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal Geodatabase Geodatabase
    {
      get { return (Geodatabase)GetDatastoreInternal(); }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal bool IsInServiceMode
    {
      get
      {
        return (Geodatabase.GetGeodatabaseType() == GeodatabaseType.Service);
      }
    }

    #endregion
    #region internal/protected methods

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Definition CreateWrapperForDefinitionHandle()
    {
      return GetDefinition();
    }
    public ParcelFabricDefinition GetDefinition()
    {
      return new ParcelFabricDefinition(GetDefinitionHandle(), Geodatabase, this, true);
    }
    public override DatasetType Type
    {
      get
      {
        return DatasetType.ParcelFabric;
      }
    }

    /// <summary>
    /// Runs the callback directly against a service geodatabase and inside an edit operation
    /// otherwise, handing back whatever the callback returned.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal T Execute<T>(Func<T> callBack)
    {
      // Stays at default(T) only if ApplyEditsInternal never runs the callback; otherwise it is
      // captured from the lambda.
      var retVal = default(T);
      if (IsInServiceMode)
      {
        retVal = callBack();
      }
      else
      {
        Geodatabase.ApplyEditsInternal(() =>
        {
          retVal = callBack();
        });
      }

      return retVal;
    }

    /// <summary>
    /// Same routing as the generic overload, for callbacks that return nothing.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal void Execute(Action callBack)
    {
      if (IsInServiceMode)
      {
        callBack();
      }
      else
      {
        Geodatabase.ApplyEditsInternal(callBack);
      }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Gets the System table of a given type.
    /// </summary>
    /// <remarks>
    /// For ArcGIS Pro 4.0 (schema generation 5) and higher, the names of the system tables (like 
    /// the "Records" table) are customizable and may not be the canonical name that Pro uses by default.
    ///
    /// <para>
    /// New in version 3.8.4.
    /// </para>
    ///</remarks>
    /// <param name="systemTableType">Type of the system table.</param>
    /// <returns>The requested system table.</returns>
    /// <exception cref="System.InvalidOperationException">If the system table type is not supported in the current schema version of the 
    /// parcel fabric.</exception>
    public Table GetSystemTable(SystemTableType systemTableType)
    {
      // Checked before the switch so an unsupported type gets InvalidOperationException naming the
      // schema version, not NotSupportedException or a native error.
      if (!IsSystemTableSupported(systemTableType))
      {
        throw new InvalidOperationException($"The specified system table type '{systemTableType}' is not supported in the current schema version ({CurrentSchemaVersion}).");
      }
      try
      {
        switch (systemTableType)
        {
          // Each case wraps a fresh native handle in a new FeatureClass, so every call hands back
          // a separate wrapper that the caller disposes.
          case SystemTableType.Records:
            return new FeatureClass(
              ArcGIS.Core.Internal.Interop.ParcelFabric.ParcelFabric_GetRecordsTable(Handle),
              Geodatabase, null);
          case SystemTableType.Points:
            return new FeatureClass(
              ArcGIS.Core.Internal.Interop.ParcelFabric.ParcelFabric_GetPointsTable(Handle),
              Geodatabase, null);
          case SystemTableType.Connections:
            return new FeatureClass(
              ArcGIS.Core.Internal.Interop.ParcelFabric.ParcelFabric_GetConnectionsTable(Handle),
              Geodatabase, null);
          case SystemTableType.AdjustmentPoints:
            return new FeatureClass(
              ArcGIS.Core.Internal.Interop.ParcelFabric.ParcelFabric_GetAdjustmentPointsTable(Handle),
              Geodatabase, null);
          case SystemTableType.AdjustmentLines:
            return new FeatureClass(
              ArcGIS.Core.Internal.Interop.ParcelFabric.ParcelFabric_GetAdjustmentLinesTable(Handle),
              Geodatabase, null);
          case SystemTableType.AdjustmentVectors:
            return new FeatureClass(
              ArcGIS.Core.Internal.Interop.ParcelFabric.ParcelFabric_GetAdjustmentVectorsTable(Handle),
              Geodatabase, null);
          // Reached only by enum values that IsSystemTableSupported let through but that have no
          // getter here.
          default:
            throw new NotSupportedException($"The specified system table type '{systemTableType}' is not supported.");
        }
      }
      catch (COMException ex)
      {
        throw ParcelFabricUtils.TranslateException(ex);
      }
    }

    /// <summary>
    /// Gets the collection of parcel types that were registered in the Overview of the Parcel Fabric configure
    /// dialog to create parcels.
    ///
    /// <para>
    /// New in version 3.8.4.
    /// </para>
    /// </summary>
    /// <returns></returns>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseException"></exception>
    public IReadOnlyList<ParcelTypeInfo> GetParcelTypeInfo()
    {
      ValidateCall();
      try
      {
        List<ParcelTypeInfo> resultsList = new List<ParcelTypeInfo>();

        // The four returned arrays are parallel; entry i of each describes the same parcel type.
        IntPtr[] parcelTypeHandles = ArcGIS.Core.Internal.Interop.ParcelFabric.ParcelFabric_GetParcelTypes(
          Handle, 
          out string[] lotStepTableNames, out bool[] mergesParcelFeatures, 
          out IntPtr[] perimeterFCHandles);

        // The count comes from the lot step names alone, so a null names array gives an empty
        // list, and the other arrays must be at least that long or indexing throws.
        int count = (lotStepTableNames != null) ? lotStepTableNames.Length : 0;
        for (int i = 0; i < count; i++)
        {
          resultsList.Add(new ParcelTypeInfo(
            lotStepTableNames[i],
            mergesParcelFeatures[i],
            perimeterFCHandles[i],
            parcelTypeHandles[i],
            Geodatabase));
        }

        return resultsList.AsReadOnly();
      }
      catch (COMException ex)
      {
        throw ParcelFabricUtils.TranslateException(ex);
      }
    }
    
    /// <summary>
    /// Gets the topology of parcel elements used for smoothness snapping.
    ///
    /// <para>
    /// New in version 3.8.4.
    /// </para>
    /// </summary>
    /// <returns>The parcel topology.</returns>
    public ArcGIS.Core.Data.Topology.Topology GetParcelTopology()
    {
      ValidateCall();
      try
      {
        return new ArcGIS.Core.Data.Topology.Topology(
          ArcGIS.Core.Internal.Interop.ParcelFabric.ParcelFabric_GetParcelTopology(Handle),
          this.Geodatabase);
      }
      catch (COMException ex)
      {
        throw ParcelFabricUtils.TranslateException(ex);
      }
    }

    /// <summary>
    /// Indicates whether a given system table is supported in the schema version of the current parcel fabric.
    ///
    /// <para>
    /// New in version 3.8.4.
    /// </para>
    /// </summary>
    /// <param name="systemTableType"></param>
    /// <returns>True if the given system table is supported, false otherwise.</returns>
    public bool IsSystemTableSupported(SystemTableType systemTableType)
    {
      // Fabrics below schema generation 4 have no adjustment tables; every other type, and every
      // type at generation 4 or higher, is reported as supported.
      if (CurrentSchemaVersion < SCHEMA_GENERATION_4)
      {
        switch (systemTableType)
        {
          case SystemTableType.AdjustmentPoints:
          case SystemTableType.AdjustmentLines:
          case SystemTableType.AdjustmentVectors:
            return false;
        }
      }
      return true;
    }

    #endregion
    #region private functions and fields

    /// <summary>
    /// Read once from the definition and cached; -1 marks "not yet read", so a schema string that
    /// converts to -1 would be reread on each call.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private int CurrentSchemaVersion
    {
      get
      {
        if (_currentSchemaVersion == -1)
        {
          // Convert.ToInt32 throws FormatException if the schema version string is not an integer.
          _currentSchemaVersion = Convert.ToInt32(Definition.GetSchemaVersion());
        }
        return _currentSchemaVersion;
      }
    }

    /// <summary>
    /// The definition of this parcel fabric.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal ParcelFabricDefinition Definition
    {
      get
      {
        if (_parcelFabricDefinition == null)
        {
          _parcelFabricDefinition = GetDefinition();
        }
        return _parcelFabricDefinition;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override void Dispose(bool disposing)
    {
      // Guards against a second Dispose disposing the cached wrappers again.
      if (_disposed) return;
      // Managed wrappers are released only on an explicit Dispose, not from a finalizer.
      if (disposing)
      {
        if (_associationsTable != null)
        {
          _associationsTable.Dispose();
        }
        if (_parcelFabricDefinition != null)
        {
          _parcelFabricDefinition.Dispose();
        }
      }
      _disposed = true;
      // The base releases the native handle, after the dependent wrappers are gone.
      base.Dispose(disposing);
    }
    #endregion

  }

  /// <summary>
  /// An immutable definition of a parcel fabric.
  /// </summary>
  public sealed class ParcelFabricDefinition : Definition
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    private bool _disposed;
    [EditorBrowsable(EditorBrowsableState.Never)]
    private ParcelFabric _parcelFabric;
    [EditorBrowsable(EditorBrowsableState.Never)]
    private bool _hasOwnershipOfParcelFabric;

    /// <summary>
    /// Starts without ownership of the fabric; GetParcelFabric takes ownership only when it has to
    /// reopen the dataset.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal ParcelFabricDefinition(IntPtr parcelFabricDefinitionHandle, Datastore datastore,
      ParcelFabric parcelFabric, bool isFullDefinition)
      : base(parcelFabricDefinitionHandle)
    {
      GeodatabaseUtil.ThrowIfArgumentIsNull(datastore, "datastore");
      Datastore = datastore;
      _parcelFabric = parcelFabric;
      _hasOwnershipOfParcelFabric = false;
      IsFullDefinition = isFullDefinition;
    }

    #region Properties

    public override DatasetType DatasetType
    {
      get
      {
        return DatasetType.ParcelFabric;
      }
    }

    #endregion

    #region Public Functions
    /// <summary>
    /// Gets the schema version of the parcel fabric.  The values correspond to the 
    /// existing parcel schema options available in Pro
    ///
    /// <para>
    /// New in version 3.8.4.
    /// </para>
    /// </summary>
    /// <returns></returns>
    public string GetSchemaVersion()
    {
      ValidateCall();
      try
      {
        return ArcGIS.Core.Internal.Interop.ParcelFabricDefinition.ParcelFabricDefinition_GetSchemaVersion(Handle);
      }
      catch (COMException ex)
      {
        throw ParcelFabricUtils.TranslateException(ex);
      }
    }

    /// <summary>
    /// Indicates whether the parcel fabric is enabled for use with the Topology and Utility Network snapping.
    ///
    /// <para>
    /// New in version 3.8.4.
    /// </para>
    /// </summary>
    /// <returns></returns>
    public bool GetTopologyEnabled()
    {
      ValidateCall();
      try
      {
        return ArcGIS.Core.Internal.Interop.ParcelFabricDefinition.ParcelFabricDefinition_GetTopologyEnabled(Handle);
      }
      catch (COMException ex)
      {
        throw ParcelFabricUtils.TranslateException(ex);
      }
    }
    #endregion

    #region overrides/internal

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected internal override Definition Clone()
    {
      // The clone shares the same native handle, so its reference count is raised first, letting
      // each wrapper release its own reference.
      ArcGIS.Core.Internal.Interop.IncrementReference(Handle);
      return new ParcelFabricDefinition(Handle, Datastore, GetParcelFabric(), IsFullDefinition);
    }

    /// <summary>
    /// Returns the wrapper for parcel fabric. Inefficient use of the private method because we do a
    /// definition lookupon the parcel fabric. Wrappers require one of:
    /// a wrapper, definition wrapper to cache the handle and we choose the latter.
    /// </summary>
    /// <returns></returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private ParcelFabric GetParcelFabric()
    {
      // If the cached fabric fails ValidateCall for any reason, including a null reference, it is
      // reopened by name from the datastore.
      bool isValidCall = true;
      // looks like the handle is invalid. So resolve parcel fabric via the datastore
      try
      {
        _parcelFabric.ValidateCall();
      }
      catch (Exception)
      {
        isValidCall = false;
      }

      if (!isValidCall)
      {
        // Assumes the datastore is a Geodatabase; any other datastore makes the cast throw
        // InvalidCastException.
        _parcelFabric = ((Geodatabase)Datastore).OpenDataset<ParcelFabric>(GetName());
        _hasOwnershipOfParcelFabric = true;
      }

      return _parcelFabric;
    }

    #endregion
  }

  internal sealed class ParcelFabricUtils
  {
    /// <summary>
    /// Utility network errors are reported as parcel fabric exceptions carrying the detailed
    /// message for the same code; all other errors pass through unchanged.
    /// </summary>
    public static GeodatabaseException TranslateException(COMException exObj)
    {
      var gdbEx = GeodatabaseExceptionUtil.TranslateException(exObj);
      if (gdbEx is GeodatabaseUtilityNetworkException)
        return new GeodatabaseParcelFabricException(
            GeodatabaseExceptionUtil.GetDetailedErrorIfApplicable(
                GeodatabaseExceptionUtil.ParseSCodeFromHResult(exObj.HResult)), exObj);

      return gdbEx;
    }
  }
}
