using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Data.NetworkDiagrams;
using ArcGIS.Core.Data.UtilityNetwork.Trace;
using ArcGIS.Core.Internal.Data;
using static ArcGIS.Core.Internal.Interop;

namespace ArcGIS.Core.Data.UtilityNetwork
{
  /// <summary>
  /// Represents a utility network subnetwork.
  /// </summary>
  public sealed class Subnetwork
  {
    /// <summary>
    /// Placeholders are, in order, the domain network name, the tier name and the subnetwork name.
    /// Each is substituted already escaped.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static readonly string SUBNETWORK_QUERY_TEMPLATE = "DOMAINNETWORKNAME = '{0}' AND TIERNAME = '{1}' AND SUBNETWORKNAME = '{2}'";

    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly Tier _tier;
    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly string _name;
    [EditorBrowsable(EditorBrowsableState.Never)]
    private InternalQueryFilter _subnetworkStateQueryFilter;
    [EditorBrowsable(EditorBrowsableState.Never)]
    private InternalQueryFilter _subnetworkControllersQueryFilter;
    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly string _subnetworkWhereClause;

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal Subnetwork(SubnetworkManager subnetworkManager, Tier tier, string name)
    {
      _tier = tier;
      _name = name;
      SubnetworkManager = subnetworkManager;
      // The three names are escaped by doubling single quotes before being placed inside quoted
      // SQL literals, so a name such as O'Neil becomes O''Neil and cannot end the literal early.
      // The clause is built once here and shared by both query filters.
      _subnetworkWhereClause = string.Format(SUBNETWORK_QUERY_TEMPLATE, EscapeSqlLiteral(_tier.DomainNetwork.Name), EscapeSqlLiteral(_tier.Name), EscapeSqlLiteral(_name));
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private static string EscapeSqlLiteral(string value)
    {
      // A null value stays null, and string.Format then places an empty string inside the quotes.
      return value?.Replace("'", "''");
    }

    #region Properties

    [EditorBrowsable(EditorBrowsableState.Never)]
    private SubnetworkManager SubnetworkManager { get; set; }

    /// <summary>
    /// Gets the associated Tier object.
    /// </summary>
    public Tier Tier
    {
      get
      {
        return _tier;
      }
    }

    /// <summary>
    /// Gets the name of a subnetwork.
    /// </summary>
    public string Name
    {
      get
      {
        return _name;
      }
    }

    #endregion

    /// <summary>
    /// Returns a <see cref="DateTime"/> value representing the last time the subnetwork was updated.
    /// </summary>
    /// <remarks>
    /// Although returned value is in UTC time, the value returned is converted to the client's timezone where necessary.
    /// </remarks>
    /// <exception cref="ObjectDisposedException">The geodatabase is already closed (disposed).</exception>
    /// <exception cref="ArgumentOutOfRangeException">
    /// If the Timezone settings on geodatabase needs to be updated, but the value specified as Timezone is invalid.
    /// </exception>
    /// <exception cref="ArgumentNullException">
    /// If the Timezone settings on geodatabase needs to be updated, but the value specified as Timezone is null.
    /// </exception>
    /// <exception cref="GeodatabaseException">There are one or more issues with the underlying geodatabase (for example, invalid data in the database).</exception>
    /// <exception cref="GeodatabaseGeneralException">This exception is thrown for exceptions of the underlying data
    /// access engine for which a reason does not fit any of the existing exceptions.</exception>
    public DateTime GetLastUpdate()
    {
      SubnetworkManager.ValidateCall();

      try
      {
        // Only the first matching row is read, so both timestamps come from that row even when the
        // subnetwork has several rows.
        var rows = QuerySubnetworkStates(true);
        ThrowIfSubnetworkHasBeenPurgedFromTable(rows);
        // Item3 holds LASTUPDATESUBNETWORK, already converted with ToLocalTime. A null field is
        // read as DateTime.MinValue.
        return rows[0].Item3;
      }
      catch (COMException comException)
      {
        throw GeodatabaseExceptionUtil.TranslateException(comException);
      }
    }

    /// <summary>
    /// Returns a <see cref="DateTime"/> value representing the time the subnetwork was last acknowledged from export.
    /// </summary>
    /// <remarks>
    /// Although returned value is in UTC time, the value returned is converted to the client's timezone where necessary.
    /// </remarks>
    /// <exception cref="ObjectDisposedException">The geodatabase is already closed (disposed).</exception>
    /// <exception cref="ArgumentOutOfRangeException">
    /// If the Timezone settings on geodatabase needs to be updated, but the value specified as Timezone is invalid.
    /// </exception>
    /// <exception cref="ArgumentNullException">
    /// If the Timezone settings on geodatabase needs to be updated, but the value specified as Timezone is null.
    /// </exception>
    /// <exception cref="GeodatabaseException">There are one or more issues with the underlying geodatabase (for example, invalid data in the database).</exception>
    /// <exception cref="GeodatabaseGeneralException">This exception is thrown for exceptions of the underlying data
    /// access engine for which a reason does not fit any of the existing exceptions.</exception>
    public DateTime GetLastAcknowledgedExport()
    {
      SubnetworkManager.ValidateCall();

      try
      {
        var rows = QuerySubnetworkStates(true);
        ThrowIfSubnetworkHasBeenPurgedFromTable(rows);
        // Item4 holds LASTACKEXPORTSUBNETWORK, converted the same way as the last update time.
        return rows[0].Item4;
      }
      catch (COMException comException)
      {
        throw GeodatabaseExceptionUtil.TranslateException(comException);
      }
    }

    #region "Update" - Public

    /// <summary>
    /// Synchronizes a subnetwork with changes that have been applied on the physical network.
    /// </summary>
    public void Update()
    {
      UpdateInternal(null, ServiceSynchronizationType.Synchronous);
    }

    /// <summary>
    /// Synchronizes a subnetwork with changes that have been applied on the physical network.
    /// </summary>
    public void Update(ServiceSynchronizationType serviceSynchronizationType)
    {
      UpdateInternal(null, serviceSynchronizationType);
    }

    /// <summary>
    /// Synchronizes a subnetwork with changes that have been applied on the physical network.
    /// </summary>
    public void Update(TraceConfiguration traceConfiguration)
    {
      Update(traceConfiguration, ServiceSynchronizationType.Synchronous);
    }

    /// <summary>
    /// Synchronizes a subnetwork with changes that have been applied on the physical network.
    /// </summary>
    public void Update(TraceConfiguration traceConfiguration, ServiceSynchronizationType serviceSynchronizationType)
    {
      GeodatabaseUtil.ThrowIfArgumentIsNull(traceConfiguration, nameof(traceConfiguration));

      UpdateInternal(traceConfiguration, serviceSynchronizationType);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private void UpdateInternal(TraceConfiguration traceConfiguration, ServiceSynchronizationType serviceSynchronizationType)
    {
      // Validate runs before the edit check, so a purged subnetwork fails with
      // InvalidOperationException even when an edit is in progress.
      Validate();
      GeodatabaseUtil.ThrowIfEditingIsInProgress(SubnetworkManager.UtilityNetwork.Geodatabase);
      // The range check relies on Synchronous and Asynchronous being the lowest and highest
      // members of the enum. Any value cast from outside that range is rejected before native work
      // starts.
      if (serviceSynchronizationType < ServiceSynchronizationType.Synchronous || serviceSynchronizationType > ServiceSynchronizationType.Asynchronous)
        throw new ArgumentOutOfRangeException(nameof(serviceSynchronizationType));

      // Only a native configuration created here is disposed. The tier's own configuration is left
      // alone because it is reused on later calls.
      var needsDisposeTC = false;
      InternalTraceConfiguration traceConfigurationNative = null;
      try
      {
        if (traceConfiguration == null)
        {
          traceConfigurationNative = Tier.GetInternalTraceConfiguration();
          traceConfigurationNative.ValidateCall();
        }
        else
        {
          traceConfigurationNative = UtilityNetworkUtil.CreateNativeTraceConfiguration(traceConfiguration);
          needsDisposeTC = true;
        }

        // These flags are passed negated, so errors are not ignored and subnetwork labels are not
        // updated. Flip the local value, not the argument expression.
        var ignoreErrors = true;
        var updateSubnetworkLabels = true;
        var doItAsynchronously = serviceSynchronizationType == ServiceSynchronizationType.Asynchronous;
        ArcGIS.Core.Internal.Interop.SubnetworkManager.SubnetworkManager_UpdateSubnetwork(SubnetworkManager.Handle, SubnetworkManager.UtilityNetwork.Geodatabase.Handle, Tier.DomainNetwork.Name, Tier.Name, !ignoreErrors, Name, !updateSubnetworkLabels, doItAsynchronously, traceConfigurationNative.Handle);
      }
      catch (COMException comException)
      {
        throw GeodatabaseExceptionUtil.TranslateException(comException);
      }
      finally
      {
        if (needsDisposeTC && traceConfigurationNative != null) traceConfigurationNative.Dispose();
      }
    }

    #endregion

    [EditorBrowsable(EditorBrowsableState.Never)]
    private void Validate()
    {
      SubnetworkManager.ValidateCall();
      SubnetworkManager.UtilityNetwork.ValidateCall();
      ThrowIfSubnetworkHasBeenPurgedFromTable();
    }

    #region GetState

    /// <summary>
    /// Returns the current state of the subnetwork.
    /// </summary>
    public SubnetworkStates GetState()
    {
      SubnetworkManager.ValidateCall();

      return GetStateInternal();
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private SubnetworkStates GetStateInternal()
    {
      try
      {
        // The error check wins over everything else: one row with ISDIRTY 2 returns
        // InvalidWithErrors immediately. Otherwise ISDIRTY 1 marks the subnetwork invalid. The
        // subnetwork counts as all-deleted only when every row has ISDELETED set.
        var states = QuerySubnetworkStates();

        //No records found.
        if (states.Count == 0)
          return SubnetworkStates.InvalidSubnetworkObject;

        var containsInvalidSubnetworksRecord = false;
        var containsCleanSubnetworksRecord = true;
        //If any of the records is dirty flag is set, then the subnetwork is dirty.
        for (var i = 0; i < states.Count; i++)
        {
          //If any of the records has error flag set, then the subnetwork has an error.
          if (states[i].Item1 == 2)
            return SubnetworkStates.InvalidWithErrors;

          if (states[i].Item1 == 1)
            containsInvalidSubnetworksRecord = true;

          if (states[i].Item2 == 0)
            containsCleanSubnetworksRecord = false;
        }

        // The order of the checks matters. Invalid is tested before deletion, and deletion is
        // tested before the timestamp comparison.
        if (containsInvalidSubnetworksRecord)
          return containsCleanSubnetworksRecord ? SubnetworkStates.DirtyAndDeleted : SubnetworkStates.Dirty;

        //If all the rows in the subnetworks table for this subnetwork has isDelete flag set, then the subnetwork is deleted and clean.
        if (containsCleanSubnetworksRecord)
          return SubnetworkStates.CleanAndDeleted;

        // When the two times are equal, the state is CleanAndAcknowledged. Example: last update at
        // 10:00 with the acknowledged export at 09:00 gives Clean.
        var dateTimeLastUpdateSubnetwork = states[0].Item3;
        var dateTimeLastAckExportSubnetwork = states[0].Item4;
        if (dateTimeLastUpdateSubnetwork > dateTimeLastAckExportSubnetwork)
          return SubnetworkStates.Clean;

        return SubnetworkStates.CleanAndAcknowledged;
      }
      catch (COMException comException)
      {
        throw GeodatabaseExceptionUtil.TranslateException(comException);
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private List<Tuple<short, short, DateTime, DateTime, object>> QuerySubnetworkStates(bool processOneRowOnly = false)
    {
      InitializeSubnetworkStateQueryFilterIfNecessary();

      var subnetsStates = new List<Tuple<short, short, DateTime, DateTime, object>>();
      // Results come from the subnetworks table filtered by the stored where clause, and rows are
      // disposed as they are read.
      using (var cursor = ((IInternalTable)SubnetworkManager.GetSubnetworksTableInternal()).Search(_subnetworkStateQueryFilter, true))
      {
        while (cursor.MoveNext())
        {
          using (var rowFromSubnetworksTable = cursor.Current)
          {
            var isDirty = Convert.ToInt16(rowFromSubnetworksTable["ISDIRTY"]);
            var isDelete = Convert.ToInt16(rowFromSubnetworksTable["ISDELETED"]);

            var fieldvalue = rowFromSubnetworksTable["LASTUPDATESUBNETWORK"];
            var dateTimeLastUpdateSubnetwork = fieldvalue != null ? (DateTime)fieldvalue : DateTime.MinValue;

            fieldvalue = rowFromSubnetworksTable["LASTACKEXPORTSUBNETWORK"];
            var dateTimeLastAckExportSubnetwork = fieldvalue != null ? (DateTime)fieldvalue : DateTime.MinValue;
            fieldvalue = rowFromSubnetworksTable["SUBNETLINEGLOBALID"];
            // Item5 keeps SUBNETLINEGLOBALID as the raw field value, which may be null.
            subnetsStates.Add(Tuple.Create(isDirty, isDelete, dateTimeLastUpdateSubnetwork.ToLocalTime(),
              dateTimeLastAckExportSubnetwork.ToLocalTime(), fieldvalue));
          }

          // The return happens after the row is disposed and added, so the result holds at most
          // one entry.
          if (processOneRowOnly) return subnetsStates;
        }
      }

      return subnetsStates;
    }

    /// <summary>
    /// The filter is created lazily on first use and then reused for every later state query on
    /// this instance.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private void InitializeSubnetworkStateQueryFilterIfNecessary()
    {
      if (_subnetworkStateQueryFilter != null)
        return;

      _subnetworkStateQueryFilter = new InternalQueryFilter(null);
      _subnetworkStateQueryFilter.SetSubFields(
        "ISDIRTY,ISDELETED,LASTUPDATESUBNETWORK,LASTACKEXPORTSUBNETWORK,SUBNETLINEGLOBALID"
      );

      _subnetworkStateQueryFilter.SetWhereClause(_subnetworkWhereClause);
    }

    #endregion

    #region GetControllers

    /// <summary>
    /// Gets the collection of associated subnetwork controllers used to build a subnetwork.
    /// </summary>
    public IReadOnlyList<SubnetworkController> GetControllers()
    {
      Validate();

      // Feature class tables opened while filling in controller elements are cached by name,
      // ignoring case. The finally block disposes them whether or not the query succeeds.
      var nameToFeatureClassLookupTable = new Dictionary<string, Table>(StringComparer.OrdinalIgnoreCase);
      try
      {
        InitializeSubnetworkControllersQueryFilterIfNecessary();

        var rowsUC = new List<SubnetworkController>();
        using (var cursor = ((IInternalTable)SubnetworkManager.GetSubnetworksTableInternal()).Search(_subnetworkControllersQueryFilter, true))
        {
          while (cursor.MoveNext())
          {
            using (var rowFromSubnetworksTable = cursor.Current)
            {
              // Each subnetworks-table row yields one controller, so a subnetwork with several
              // rows returns several controllers.
              rowsUC.Add(CreateSubnetworkController(rowFromSubnetworksTable, nameToFeatureClassLookupTable));
            }
          }
        }

        return rowsUC;
      }
      catch (COMException comException)
      {
        throw GeodatabaseExceptionUtil.TranslateException(comException);
      }
      finally
      {
        foreach (var lookupTableEntry in nameToFeatureClassLookupTable)
        {
          var lookupTableEntryValueTable = lookupTableEntry.Value;
          lookupTableEntryValueTable?.Dispose();
        }

        nameToFeatureClassLookupTable.Clear();
        nameToFeatureClassLookupTable = null;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private void InitializeSubnetworkControllersQueryFilterIfNecessary()
    {
      if (_subnetworkControllersQueryFilter != null)
        return;

      _subnetworkControllersQueryFilter = new InternalQueryFilter(null);
      _subnetworkControllersQueryFilter.SetSubFields(
        "SUBNETWORKCONTROLLERNAME," +
        "FEATURESOURCEID," +
        "FEATUREGLOBALID," +
        "FEATUREASSETGROUP," +
        "FEATUREASSETTYPE," +
        "FEATURETERMINALID," +
        "ISDELETED," +
        "DESCRIPTION," +
        "NOTES"
      );

      _subnetworkControllersQueryFilter.SetWhereClause(_subnetworkWhereClause);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private SubnetworkController CreateSubnetworkController(Row rowFromSubnetworksTable, Dictionary<string, Table> nameToFeatureClassLookupTable)
    {
      var subnetworkControllerName = (string)rowFromSubnetworksTable["SUBNETWORKCONTROLLERNAME"];
      var networkSourceID = Convert.ToInt16(rowFromSubnetworksTable["FEATURESOURCEID"]);
      var isDeleted = Convert.ToInt16(rowFromSubnetworksTable["ISDELETED"]);
      Guid globalID = Guid.Empty;
      // When the global ID cannot be parsed, it stays Guid.Empty instead of throwing.
      Guid.TryParse(rowFromSubnetworksTable["FEATUREGLOBALID"].ToString(), out globalID);
      var fieldvalue = rowFromSubnetworksTable["FEATURETERMINALID"];
      // A null terminal ID becomes -1.
      var terminalID = fieldvalue != null ? Convert.ToInt32(fieldvalue) : -1;

      var sDescription = rowFromSubnetworksTable["DESCRIPTION"] as string;
      // A null DESCRIPTION or NOTES value is exposed as an empty string, never null.
      var description = sDescription ?? string.Empty;

      var sNotes = rowFromSubnetworksTable["NOTES"] as string;
      var notes = sNotes ?? string.Empty;

      //Element.
      var networkSourceToControlleTable = SubnetworkManager.UtilityNetworkDefinition.CreateElement(networkSourceID, -1, -1, globalID, terminalID);

      return new SubnetworkController(SubnetworkManager.UtilityNetwork.FillInRequiredValuesForElement(networkSourceToControlleTable, nameToFeatureClassLookupTable), subnetworkControllerName, isDeleted != 0, description, notes);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private void ThrowIfSubnetworkHasBeenPurgedFromTable()
    {
      var subnetsStates = QuerySubnetworkStates(true);
      ThrowIfSubnetworkHasBeenPurgedFromTable(subnetsStates);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private void ThrowIfSubnetworkHasBeenPurgedFromTable(List<Tuple<short, short, DateTime, DateTime, object>> subnetworksTableInfo)
    {
      // An empty row set means the subnetwork's rows have been removed from the subnetworks table.
      if (subnetworksTableInfo.Count == 0)
        throw new InvalidOperationException(string.Format("The subnetwork '{0}' no longer exists.", Name));
    }

    #endregion

    #region GetLineFeature

    /// <summary>
    /// Gets the subnetwork line feature.
    /// </summary>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseFeatureServiceException">
    /// Thrown when REST API operation fails.
    /// </exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseNotFoundOnServerException">
    /// Thrown when one of the dataset names is invalid or one of ids in related tables is invalid.
    /// </exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseServerConnectionException">
    /// Thrown when there is a general connection error when we try to query a geodatabase feature service.
    /// </exception>
    /// <exception cref="GeodatabaseSecurityPermissionsException">
    /// Thrown when the user don't have sufficient permissions to perform the operation.
    /// </exception>
    /// <exception cref="GeodatabaseInsufficientPermissionsOnDatasetException">
    /// Thrown when the user don't have sufficient permissions to edit the dataset.
    /// </exception>
    /// <exception cref="GeodatabaseSchemaException">
    /// Thrown when the schema does not contain all the necessary fields.
    /// </exception>
    /// <exception cref="GeodatabaseFeatureServiceSyncNotConfiguredException">
    /// Thrown when sync is not enabled on the geodatabase feature service.
    /// </exception>
    /// <exception cref="GeodatabaseFeatureServiceSyncNotSupportedForDatasetException">
    /// Thrown when sync capability is not supported for one of the dataset names provided.
    /// </exception>
    /// <exception cref="GeodatabaseFeatureSevicePartialResponseException">
    /// Thrown when applying changes to a geodatabase feature service returns warnings.
    /// </exception>
    public Feature GetLineFeature()
    {
      SubnetworkManager.ValidateCall();

      try
      {
        var subnetsStates = QuerySubnetworkStates(true);
        ThrowIfSubnetworkHasBeenPurgedFromTable(subnetsStates);

        var lineGlobalID = subnetsStates[0].Item5;
        // Null is returned, not an exception, when there is no line global ID, no subnet line
        // network source, or no matching feature.
        if (lineGlobalID == null)
          return null;

        Guid globalID = Guid.Empty;
        Guid.TryParse(Convert.ToString(lineGlobalID), out globalID);

        var networkSource = UtilityNetworkUtil.GetSubnetLineNetworkSource(Tier);
        if (networkSource == null)
          return null;
        var canonicalDatasetName = SubnetworkManager.UtilityNetworkDefinition.GetCanonicalNameForDataset(networkSource.Name);

        Feature subnetLineFeature = null;
        using (var subnetLineFeatureClass = SubnetworkManager.UtilityNetwork.Geodatabase.OpenDataset<FeatureClass>(canonicalDatasetName))
        {
          var getfeatureQueryFilter = new QueryFilter
          {
            WhereClause = $"GLOBALID = '{globalID.ToString("B").ToUpper()}'"
          };

          using (var cursor = subnetLineFeatureClass.Search(getfeatureQueryFilter, true))
          {
            while (cursor.MoveNext())
            {
              // Only the first match is kept. The returned feature is not disposed here, so the
              // caller owns it.
              subnetLineFeature = cursor.Current as Feature;
              break;
            }
          }
        }

        return subnetLineFeature;
      }
      catch (COMException comException)
      {
        throw GeodatabaseExceptionUtil.TranslateException(comException);
      }
    }

    #endregion

    /// <summary>
    /// Determines whether the specified object is the <see cref="Subnetwork"/> object having the same <see cref="Tier"/> as another <see cref="Subnetwork"/>, and the same <see cref="Name"/> as another <see cref="Subnetwork"/>.
    /// </summary>
    /// <param name="obj">The object to compare with this <see cref="Subnetwork"/> object.</param>
    /// <returns>true if the specified object is the same <see cref="Subnetwork"/> object instance; false otherwise.</returns>
    public override bool Equals(object obj)
    {
      if (!(obj is Subnetwork subnetwork))
        return false;

      try
      {
        string thisDomainNetworkName = Tier.DomainNetwork.Name;
        string thatDomainNetworkName = subnetwork.Tier.DomainNetwork.Name;
        string thisTierName = Tier.Name;
        string thatTierName = subnetwork.Tier.Name;

        // Names are compared ignoring case. Any exception while reading tier or domain names makes
        // the result false.
        return thisDomainNetworkName.Equals(thatDomainNetworkName, StringComparison.OrdinalIgnoreCase) &&
        thisTierName.Equals(thatTierName, StringComparison.OrdinalIgnoreCase) &&
        Name.Equals(subnetwork.Name, StringComparison.OrdinalIgnoreCase);
      }
      catch (Exception)
      {
        return false;
      }
    }

    /// <summary>
    /// Returns a hash code for this Subnetwork.
    /// </summary>
    /// <returns>A hash code for the object.</returns>
    public override int GetHashCode()
    {
      // Each name's hash is multiplied by 17 and the results are summed. Like the comparison in
      // Equals, the hashes ignore case.
      return (StringComparer.OrdinalIgnoreCase.GetHashCode(Tier.DomainNetwork.Name)) * 17 + (StringComparer.OrdinalIgnoreCase.GetHashCode(Tier.Name)) * 17 + (StringComparer.OrdinalIgnoreCase.GetHashCode(Name)) * 17;
    }

    #region GetNetworkDiagrams
    /// <summary>
    /// Gets the list of network diagrams for the subnetwork.
    /// </summary>
    /// <exception cref="ObjectDisposedException">The Utility Network is already closed (disposed).</exception>
    /// <exception cref="ArgumentOutOfRangeException">
    /// If the Timezone settings on geodatabase needs to be updated, but the value specified as Timezone is invalid.
    /// </exception>
    /// <exception cref="ArgumentNullException">
    /// If the Timezone settings on geodatabase needs to be updated, but the value specified as Timezone is null.
    /// </exception>
    /// <exception cref="GeodatabaseException">There are one or more issues with the underlying geodatabase (for example, invalid data in the database).</exception>
    /// <exception cref="GeodatabaseGeneralException">This exception is thrown for exceptions of the underlying data
    /// access engine for which a reason does not fit any of the existing exceptions.</exception>
    public IReadOnlyList<NetworkDiagram> GetNetworkDiagrams()
    {
      Validate();

      try
      {
        var subnetDiagramNames = GetSubnetworkDiagramNames();
        // An empty list is returned when the tier has no diagram templates. Diagrams that are not
        // found are skipped silently.
        if (subnetDiagramNames.Count == 0)
          return new List<NetworkDiagram>(0);

        var networkDiagrams = new List<NetworkDiagram>(subnetDiagramNames.Count);
        using (var diagramManager = SubnetworkManager.UtilityNetwork.GetDiagramManager())
        {
          foreach (var subnetDiagramName in subnetDiagramNames)
          {
            var networkDiagram = diagramManager.GetNetworkDiagram(subnetDiagramName);
            if (networkDiagram != null)
              networkDiagrams.Add(networkDiagram);
          }
        }

        return networkDiagrams.AsReadOnly();
      }
      catch (COMException comException)
      {
        throw GeodatabaseExceptionUtil.TranslateException(comException);
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal IReadOnlyList<string> GetSubnetworkDiagramNames()
    {
      var diagramNames = Tier.GetDiagramTemplateNames();
      if (diagramNames.Count == 0)
        return new List<string>(0);

      var subnetDiagramNames = new List<string>(diagramNames.Count);
      foreach (var diagramName in diagramNames)
      {
        // Each diagram name is the template name, an underscore, and the subnetwork name with
        // invalid characters removed. For example, template T and subnetwork A/B give T_ followed
        // by the cleaned name.
        subnetDiagramNames.Add(diagramName + "_" + UtilityNetworkUtil.RemoveInvalidCharsForNetworkDiagramName(_name));
      }

      return subnetDiagramNames.AsReadOnly();
    }
    #endregion

    #region EditMethods

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal void UpdateIsConnectedInternal()
    {
      Validate();
      GeodatabaseUtil.ThrowIfEditingIsInProgress(SubnetworkManager.UtilityNetwork.Geodatabase);
      try
      {
        SubnetworkManager.UtilityNetwork.Execute(() => { ArcGIS.Core.Internal.Interop.SubnetworkManager.SubnetworkManager_UpdateIsConnected(SubnetworkManager.Handle); });
      }
      catch (COMException comException)
      {
        throw GeodatabaseExceptionUtil.TranslateException(comException);
      }
    }
    #endregion

    #region Export methods

    /// <summary>
    /// Exports the subnetwork to a JSON file on a local disk.
    /// </summary>
    /// <param name="outputJsonPath">The absolute local OS path where the file should be exported to.
    /// This need to be a fully qualified absolute local OS path containing a drive letter.
    /// The file does not need to exist, but if it does, it will be overwritten.
    ///</param>
    /// <param name="subnetworkExportOptions">Options for the subnetwork export operation of type <see cref="SubnetworkExportOptions"/>.</param>
    /// <exception cref="ObjectDisposedException">The geodatabase is already closed (disposed).</exception>
    /// <exception cref="ArgumentOutOfRangeException">
    /// If the Timezone settings on geodatabase needs to be updated, but the value specified as Timezone is invalid.
    /// </exception>
    /// <exception cref="GeodatabaseFeatureServiceException">
    /// Thrown when REST API operation fails.
    /// </exception>
    /// <exception cref="GeodatabaseNotFoundOnServerException">
    /// Thrown when one of the dataset names is invalid or one of ids in related tables is invalid.
    /// </exception>
    /// <exception cref="GeodatabaseServerConnectionException">
    /// Thrown when there is a general connection error when we try to query a geodatabase feature service.
    /// </exception>
    /// <exception cref="GeodatabaseSecurityPermissionsException">
    /// Thrown when the user don't have sufficient permissions to perform the operation.
    /// </exception>
    /// <exception cref="GeodatabaseInsufficientPermissionsOnDatasetException">
    /// Thrown when the user don't have sufficient permissions to edit the dataset.
    /// </exception>
    /// <exception cref="GeodatabaseException">There are one or more issues with the underlying geodatabase (for example, invalid data in the database).</exception>
    /// <exception cref="GeodatabaseGeneralException">This exception is thrown for exceptions of the underlying data
    /// access engine for which a reason does not fit any of the existing exceptions.</exception>
    public void Export(Uri outputJsonPath, SubnetworkExportOptions subnetworkExportOptions)
    {
      Validate();
      GeodatabaseUtil.ThrowIfArgumentIsNull(outputJsonPath, nameof(outputJsonPath));
      GeodatabaseUtil.ThrowIfArgumentIsNull(subnetworkExportOptions, nameof(subnetworkExportOptions));
      UtilityNetworkUtil.ThrowIfInvalidExportPath(outputJsonPath);

      var geodatabase = SubnetworkManager.UtilityNetwork.Geodatabase;
      geodatabase.ValidateCall();

      GeodatabaseUtil.ThrowIfEditingIsInProgress(geodatabase);

      var includeFeatures = false;
      var includeConnectivity = false;
      var includeContainmentAndAttachment = false;
      if (null != subnetworkExportOptions.SubnetworkExportResultTypes)
      {
        foreach (var subnetworkResultType in subnetworkExportOptions.SubnetworkExportResultTypes)
        {
          if (SubnetworkExportResultType.Features == subnetworkResultType)
            includeFeatures = true;
          else if (SubnetworkExportResultType.Connectivity == subnetworkResultType)
            includeConnectivity = true;
          else if (SubnetworkExportResultType.ContainmentAndAttachment == subnetworkResultType)
            includeContainmentAndAttachment = true;
        }
      }

      // Flow directions are sent only when features or connectivity are exported. Propagated
      // values are sent only when features are exported.
      var includeFlowDirections = (includeFeatures || includeConnectivity) && subnetworkExportOptions.IncludeFlowDirections;
      var includePropagatedValues = includeFeatures && subnetworkExportOptions.IncludePropagatedValues;

      // A null attribute list is sent as an empty array.
      var countNetworkAttributes = subnetworkExportOptions.ResultNetworkAttributes?.Count ?? 0;
      var resultNetworkAttributes = new string[countNetworkAttributes];
      for (var i = 0; i < countNetworkAttributes; i++)
      {
        resultNetworkAttributes[i] = subnetworkExportOptions.ResultNetworkAttributes[i].Name;
      }

      // These two lists run in parallel: each field name is paired with its source ID at the same
      // index. For example, {5: [a, b]} becomes IDs [5, 5] and names [a, b].
      var resultFieldsNetworkSourceIDs = new List<int>();
      var resultFieldsFieldNames = new List<string>();
      if (subnetworkExportOptions.ResultFieldsByNetworkSourceID != null)
      {
        foreach (var kvp in subnetworkExportOptions.ResultFieldsByNetworkSourceID)
        {
          foreach (var fieldName in kvp.Value)
          {
            resultFieldsNetworkSourceIDs.Add(kvp.Key);
            resultFieldsFieldNames.Add(fieldName);
          }
        }
      }

      var doItAsynchronously = subnetworkExportOptions.ServiceSynchronizationType == ServiceSynchronizationType.Asynchronous;
      try
      {
        ArcGIS.Core.Internal.Interop.SubnetworkManager.SubnetworkManager_ExportSubnetwork(SubnetworkManager.Handle
          , SubnetworkManager.UtilityNetwork.Handle
          , geodatabase.Handle
          , Tier.DomainNetwork.Name
          , Tier.Name
          , Name
          , subnetworkExportOptions.IncludeDomainDescriptions
          , subnetworkExportOptions.IncludeGeometry
          , includeFlowDirections
          , includePropagatedValues
          , subnetworkExportOptions.SetAcknowledged
          , includeFeatures
          , includeConnectivity
          , includeContainmentAndAttachment
          , resultNetworkAttributes
          , resultFieldsNetworkSourceIDs.ToArray()
          , resultFieldsFieldNames.ToArray()
          , outputJsonPath.LocalPath
          , doItAsynchronously);
      }
      catch (COMException comException)
      {
        throw GeodatabaseExceptionUtil.TranslateException(comException);
      }
    }
    #endregion
  }
}
