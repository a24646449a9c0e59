using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Data.UtilityNetwork.Trace;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Internal.Data;
using static ArcGIS.Core.Internal.Interop;

namespace ArcGIS.Core.Data.UtilityNetwork
{
  /// <summary>
  /// Manages subnetworks in the utility network.
  /// </summary>
  /// <seealso cref="ArcGIS.Core.Data.UtilityNetwork.UtilityNetwork.GetSubnetworkManager"/>
  public sealed class SubnetworkManager : CoreObjectsBase
  {
    #region Members

    #region Constant
    /// <summary>
    /// Tier and domain network names are escaped by doubling single quotes before being formatted
    /// into this template, so a name like O'Neil becomes O''Neil in the where clause.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static readonly string SUBNETWORK_STATE_QUERY_TEMPLATE = "(DOMAINNETWORKNAME = '{0}' AND TIERNAME = '{1}')";

    /// <summary>
    /// The name is escaped by doubling single quotes before formatting, so an embedded quote cannot
    /// end the string literal early.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static readonly string SUBNETWORK_NAME_QUERY_TEMPLATE = "SUBNETWORKNAME = '{0}'";

    [EditorBrowsable(EditorBrowsableState.Never)]
    private static readonly string INVALID_SUBNETWORK_STATE_ERROR_MSG = "Could not get the specified subnetwork(s).  " +
      "Reason: Invalid input subnetwork states '{0}'.";
    #endregion

    /// <summary>
    /// Set once by Dispose so that a second call does nothing and the owned table and filters are
    /// released only once.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private bool _disposed;

    /// <summary>
    /// Created lazily and reused across calls; every call overwrites its where clause, so the
    /// filter returned by one call is changed by the next.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private InternalQueryFilter _subnetworkStateQueryFilter;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private InternalQueryFilter _subnetworkNameQueryFilter;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private Table _subnetworksTable;

    /// <summary>
    /// Static and shared by every instance; built lazily on first access and never rebuilt.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static IReadOnlyDictionary<SubnetworkStates, string> _subnetworkStatesToWhereClauseLookupTable;

    #endregion

    #region Constructors

    /// <summary>
    /// Wraps a native subnetwork manager handle, which must be nonzero and is attached before the
    /// utility network argument is checked.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal SubnetworkManager(IntPtr subnetworkManagerHandle, UtilityNetwork utilityNetwork)
    {
      if (subnetworkManagerHandle == IntPtr.Zero)
        throw new ArgumentNullException(nameof(subnetworkManagerHandle));

      // If the utility network check below throws, the handle has already been attached to this
      // object.
      Attach(subnetworkManagerHandle);

      GeodatabaseUtil.ThrowIfArgumentIsNull(utilityNetwork, nameof(utilityNetwork));
      UtilityNetwork = utilityNetwork;
    }

    #endregion

    #region Properties

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal UtilityNetwork UtilityNetwork { get; set; }

    #endregion

    #region Public methods

    /// <summary>
    /// Enables a subnetwork controller.
    /// </summary>
    /// <param name="tier">Tier instance in which the device will get logged in.</param>
    /// <param name="device">Subnetwork controller device.  The device must be a source terminal device with a 'required subnetwork controller' terminal configuration.</param>
    /// <param name="subnetworkName">Name of the subnetwork that will be associated with the subnetwork controller.</param>
    /// <param name="controllerName">Name of the connectivity element associated with the subnetwork controller.</param>
    /// <param name="description">Description of the subnetwork controller.  If null or empty, the description will not be applied to the subnetwork controller.</param>
    /// <param name="notes">User notes for the subnetwork controller.  If null or empty, notes will be applied to the subnetwork controller.</param>
    /// <returns><see cref="Subnetwork">Subnetwork</see> of the device to enable a subnetwork controller.</returns>
    /// <exception cref="ArgumentException">Thrown if the specified device has been enabled with a subnetwork controller.</exception>
    /// <exception cref="ArgumentException">Thrown if the specified device does not have a required terminal.</exception>
    /// <exception cref="ArgumentException">Thrown if the specified device does not have 'required subnetwork controller' terminal configuration in the tier.</exception>
    /// <exception cref="ObjectDisposedException">Thrown if ArcGIS pro application is closed.</exception>
    /// <exception cref="ObjectDisposedException">Thrown if this method is invoked on the main CIM thread.</exception>
    /// <exception cref="NullReferenceException">Required parameter is null.</exception>
    /// <exception cref="InvalidOperationException">Thrown if the specified device is not a source terminal.</exception>
    /// <exception cref="InvalidOperationException">Thrown if active edit operation is an operation that cannot be canceled, e.g. saving edits.</exception>
    /// <exception cref="GeodatabaseException">Thrown if the operation could not be executed due to an unspecified failure.</exception>
    /// <remarks>
    /// <para>
    /// The application is responsible for checking that the underlying data store is a file geodatabase before invoking this method. The underlying data store is unknown when the method runs.
    /// <see cref="Datastore.GetConnector"/> returns a <see cref="Database"/> that can be used to determine if a file geodatabase is used.
    /// If an incompatible underlying data store is used, then an exception will be thrown.
    /// </para>
    /// <para>
    /// Any applications running on the main CIM thread must not invoke this method because it is a long running operation.
    /// </para>
    /// <para>
    /// Any applications that invoke this method must be within the edit session of the specified geodatabase.
    /// </para>
    /// </remarks>
    /// <seealso cref="GetSubnetworks"/>
    /// <seealso cref="GetSubnetwork"/>
    /// <seealso cref="DisableController"/>
    /// <seealso cref="UpdateAllSubnetworks"/>
    public Subnetwork EnableController(Tier tier, Element device, string subnetworkName,
      string controllerName, string description, string notes)
    {
      // Both this manager and its owning utility network are validated before the edit check so
      // that a disposed object fails before any geodatabase state is read.
      ValidateCall();
      UtilityNetwork.ValidateCall();
      GeodatabaseUtil.ThrowIfEditOperationIsInProgress(UtilityNetwork.Geodatabase);

      // The work runs through the utility network's Execute rather than on the calling thread
      // directly.
      return UtilityNetwork.Execute(() => EnableControllerInternal(
        tier, device, subnetworkName, controllerName, description, notes));
    }

    /// <summary>
    /// Disables a subnetwork controller.
    /// </summary>
    /// <param name="device">Device enabled with a subnetwork controller.</param>
    /// <exception cref="ObjectDisposedException">Thrown if ArcGIS pro application is closed.</exception>
    /// <exception cref="InvalidOperationException">Thrown if the specified device has not been enabled with a subnetwork controller.</exception>
    /// <exception cref="ObjectDisposedException">Thrown if this method is invoked on the main CIM thread.</exception>
    /// <exception cref="NullReferenceException">Required parameter is null.</exception>
    /// <exception cref="InvalidOperationException">Thrown if active edit operation is an operation that cannot be canceled, e.g. saving edits.</exception>
    /// <exception cref="GeodatabaseException">Thrown if the operation could not be executed due to an unspecified failure.</exception>
    /// <remarks>
    /// <para>
    /// The application is responsible for checking that the underlying data store is a file geodatabase before invoking this method. The underlying data store is unknown when the method runs.
    /// <see cref="Datastore.GetConnector"/> returns a <see cref="Database"/> that can be used to determine if a file geodatabase is used.
    /// If an incompatible underlying data store is used, then an exception will be thrown.
    /// </para>
    /// <para>
    /// Any applications running on the main CIM thread must not invoke this method because it is a long running operation.
    /// </para>
    /// <para>
    /// Any applications that invoke this method must be within the edit session of the specified geodatabase.
    /// </para>
    /// </remarks>
    /// <seealso cref="GetSubnetworks"/>
    /// <seealso cref="GetSubnetwork"/>
    /// <seealso cref="EnableController"/>
    /// <seealso cref="UpdateAllSubnetworks"/>
    public void DisableController(Element device)
    {
      ValidateCall();
      UtilityNetwork.ValidateCall();
      GeodatabaseUtil.ThrowIfEditOperationIsInProgress(UtilityNetwork.Geodatabase);

      // Dispatched through Execute in the same way as EnableController.
      UtilityNetwork.Execute(() => DisableControllerInternal(device));
    }

    /// <summary>
    /// Returns the subnetworks that exist in the specified tier.
    /// </summary>
    /// <remarks>
    /// If there is no subnetwork with the specified states in the tier, it returns empty list.
    /// The returned object is a read-only list.  Modification of the returned collection will have no effect.
    /// </remarks>
    /// <param name="tier">Subnetworks exist in the tier that the tier object represents.</param>
    /// <param name="subnetworkStates">Only subnetworks according to the subnetwork states will be returned.  Can be combined bit flag.</param>
    /// <returns>Subnetwork objects that are of the specified tier and those objects are filtered by the given subnetwork states.</returns>
    /// <exception cref="ObjectDisposedException">Thrown if ArcGIS pro application is closed.</exception>
    /// <exception cref="GeodatabaseCatalogItemInvalidNameException">Tier name is invalid.  A tier may not be renamed to a name that is already in use by another tier.</exception>
    /// <exception cref="GeodatabaseGeneralException">Thrown if the operation could not be executed due to an unspecified failure.</exception>
    /// <exception cref="NullReferenceException">Required parameter is null.</exception>
    /// <exception cref="InvalidOperationException">Invalid subnetwork states.</exception>
    /// <exception cref="InvalidOperationException">Thrown if the underlying geodatabse has an inactive exclusive schema lock.</exception>
    /// <exception cref="InvalidOperationException">Thrown if the underlying geodatabase has an unexpected lock level.</exception>
    /// <exception cref="GeodatabaseException">Thrown if the operation could not be executed due to an unspecified failure.</exception>
    /// <exception cref="UnauthorizedAccessException">Thrown if the underlying table to search on is closed or disposed.</exception>
    /// <seealso cref="EnableController"/>
    /// <seealso cref="DisableController"/>
    /// <seealso cref="UpdateAllSubnetworks"/>
    public IReadOnlyList<Subnetwork> GetSubnetworks(Tier tier, SubnetworkStates subnetworkStates)
    {
      ValidateCall();
      GeodatabaseUtil.ThrowIfArgumentIsNull(tier, nameof(tier));

      var subnetworksSystemTable = GetSubnetworksTableInternal();
      var queryFilter = CreateQueryFilterForSubnetworkStates(tier, subnetworkStates);
      // A hash set drops duplicate Subnetwork objects when several rows share a name, as long as
      // Subnetwork defines equality by name; the order of the result is then not guaranteed.
      var subnetworks = new HashSet<Subnetwork>();
      // The second argument is passed as true to the internal Search; each row is disposed before
      // the cursor moves on.
      using (var cursor = ((IInternalTable)subnetworksSystemTable).Search(queryFilter, true))
      {
        while (cursor.MoveNext())
        {
          using (var row = cursor.Current)
          {
            var name = (string) row["SUBNETWORKNAME"];
            subnetworks.Add(new Subnetwork(this, tier, name));
          }
        }
      }

      // A copy wrapped as read-only is returned, so callers cannot change the internal set; an
      // empty tier gives an empty list, not null.
      return subnetworks.ToList().AsReadOnly();
    }

    /// <summary>
    /// Returns the subnetwork that exist in a utility network.
    /// </summary>
    /// <param name="name">Subnetwork name of the <see cref="Subnetwork"/>.</param>
    /// <returns>Subnetwork object with the subnetwork name.  If not found, returns null.</returns>
    /// <exception cref="ObjectDisposedException">Thrown if ArcGIS pro application is closed.</exception>
    /// <exception cref="GeodatabaseCatalogItemInvalidNameException">Tier name is invalid.  A tier may not be renamed to a name that is already in use by another tier.</exception>
    /// <exception cref="GeodatabaseGeneralException">Thrown if the operation could not be executed due to an unspecified failure.</exception>
    /// <exception cref="ArgumentException">Thrown if passed an empty string.</exception>
    /// <exception cref="NullReferenceException">Required parameter is null.</exception>
    /// <exception cref="InvalidOperationException">Thrown if the underlying geodatabse has an inactive exclusive schema lock.</exception>
    /// <exception cref="InvalidOperationException">Thrown if the underlying geodatabase has an unexpected lock level.</exception>
    /// <exception cref="GeodatabaseException">Thrown if the operation could not be executed due to an unspecified failure.</exception>
    /// <exception cref="UnauthorizedAccessException">Thrown if the underlying table to search on is closed or disposed.</exception>
    /// <seealso cref="GetSubnetworks"/>
    /// <seealso cref="EnableController"/>
    /// <seealso cref="DisableController"/>
    /// <seealso cref="UpdateAllSubnetworks"/>
    public Subnetwork GetSubnetwork(string name)
    {
      ValidateCall();

      // A null or whitespace-only name is caught here, and the trimmed name is used below for
      // both the query and the returned object.
      var subnetworkName = name?.Trim() ?? string.Empty;
      if (subnetworkName.Length < 1)
        throw new ArgumentException($"The 'name' argument cannot be null or an empty string.");

      var subnetworksSystemTable = GetSubnetworksTableInternal();
      // The query uses the trimmed name, so leading or trailing spaces do not become part of the match.
      var queryFilter = CreateQueryFilterForSubnetworkName(subnetworkName);
      using (var cursor = ((IInternalTable)subnetworksSystemTable).Search(queryFilter, true))
      {
        while (cursor.MoveNext())
        {
          using (var row = cursor.Current)
          {
            var tierName = (string)row["TIERNAME"];
            var tier = UtilityNetworkDefinition.GetTier(tierName);
            // Rows whose tier name is not in the current definition are skipped, and the first row
            // with a known tier wins; if no row has a known tier, the method returns null.
            if (tier != null)
            {
              return new Subnetwork(this, tier, subnetworkName);
            }
          }
        }
      }

      return null;
    }

    /// <summary>
    /// Updates all the subnetworks in a tier.
    /// </summary>
    /// <param name="tier">Tier in which all subnetworks will be updated.</param>
    /// <param name="continueOnFailure">Indicator to specify updating all subnetworks continue when failures are encountered.</param>
    /// <exception cref="ObjectDisposedException">Thrown if ArcGIS pro application is closed.</exception>
    /// <exception cref="ObjectDisposedException">Thrown if this method is invoked on the main CIM thread.</exception>
    /// <exception cref="NullReferenceException">Required parameter is null.</exception>
    /// <exception cref="InvalidOperationException">Thrown if active edit operation is an operation that cannot be canceled, e.g. saving edits.</exception>
    /// <exception cref="GeodatabaseException">Thrown if the operation could not be executed due to an unspecified failure.</exception>
    /// <remarks>
    /// <para>
    /// The application is responsible for checking that the underlying data store is a file geodatabase before invoking this method. The underlying data store is unknown when the method runs.
    /// <see cref="Datastore.GetConnector"/> returns a <see cref="Database"/> that can be used to determine if a file geodatabase is used.
    /// If an incompatible underlying data store is used, then an exception will be thrown.
    /// </para>
    /// <para>
    /// Any applications running on the main CIM thread must not invoke this method because it is a long running operation.
    /// </para>
    /// <para>
    /// The <see cref="UpdateSubnetworkOptions"/> are set for this method:
    /// <list type="bullet">
    /// <item>
    ///   <description><see cref="UpdateSubnetworkOptions.ApplySubnetworkUpdates"/> is 'updateSubnetworkFields'. Always <see langword="true"/>.</description>
    /// </item>
    /// <item>
    ///   <description><see cref="UpdateSubnetworkOptions.SubnetworkUpdateDetails"/> is not set. No event subnetwork update record is recorded.</description>
    /// </item>
    /// <item>
    ///   <description><see cref="UpdateSubnetworkOptions.ContinueUpdateAllOnFailure"/> is 'continueOnFailure'.
    ///   It specifies that updating all subnetworks should be stopped or continued when failures are encountered.
    ///   Failures are for - (a) any active edit operation by other users. (b) errors processing each rule.</description>
    /// </item>
    /// <item>
    ///   <description><see cref="UpdateSubnetworkOptions.ForceMergeOfSubnetlines"/> is always set to <see langword="true" />.</description>
    /// </item>
    /// <item>
    ///   <description><see cref="UpdateSubnetworkOptions.SortedTraceConfiguration"/> uses (<see cref="Tier.GetTraceConfiguration"/>).
    ///   The tier's default trace configuration is used by default.
    ///   An alternative trace configuration can be set using <see cref="Tier.SetTraceConfiguration"/> prior to calling this method.</description>
    /// </item>
    /// </list>
    /// </para>
    /// </remarks>
    /// <seealso cref="UtilityNetwork.UpdateAllSubnetworks"/>
    /// <seealso cref="EnableController"/>
    /// <seealso cref="DisableController"/>
    /// <seealso cref="GetSubnetworks"/>
    /// <seealso cref="GetSubnetwork"/>
    /// <seealso cref="Tier.GetTraceConfiguration"/>
    /// <seealso cref="Tier.SetTraceConfiguration"/>
    public void UpdateAllSubnetworks(Tier tier, bool continueOnFailure)
    {
      ValidateCall();
      UtilityNetwork.ValidateCall();
      // Unlike Enable and Disable, this call rejects any edit in progress, not just an edit
      // operation.
      GeodatabaseUtil.ThrowIfEditingIsInProgress(UtilityNetwork.Geodatabase);
      GeodatabaseUtil.ThrowIfArgumentIsNull(tier, nameof(tier));

      try
      {
        // The tier's current trace configuration is passed, so a configuration set on the tier
        // beforehand is the one used.
        var innerTraceConfiguration = tier.GetInternalTraceConfiguration();
        innerTraceConfiguration.ValidateCall();

        // Both flags are fixed to true here; the string argument after them is passed empty, so no
        // update details are recorded.
        var updateSubnetworkFields = true;
        var forceMergeOfSubnetlines = true;

        ArcGIS.Core.Internal.Interop.SubnetworkManager.SubnetworkManager_UpdateSubnetwork(Handle, UtilityNetwork.Geodatabase.Handle,
          tier.DomainNetwork.Name, tier.Name, updateSubnetworkFields, string.Empty,
          continueOnFailure, forceMergeOfSubnetlines, innerTraceConfiguration.Handle);
      }
      catch (COMException comExc)
      {
        // COM failures from the native call are turned into managed geodatabase exceptions; other
        // exception types pass through unchanged.
        throw GeodatabaseExceptionUtil.TranslateException(comExc);
      }
    }
    #endregion

    #region Non-public methods
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal UtilityNetworkDefinition UtilityNetworkDefinition => UtilityNetwork.Definition;

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal Subnetwork EnableControllerInternal(Tier tier, Element device, string subnetworkName,
      string controllerName, string description, string notes)
    {
      GeodatabaseUtil.ThrowIfArgumentIsNull(tier, nameof(tier));
      GeodatabaseUtil.ThrowIfArgumentIsNull(device, nameof(device));

      // The terminal check runs before the name checks, so a device without its required terminal
      // fails even when the names are empty.
      UtilityNetworkUtil.ThrowIfRequiredTerminalIsMissing(device.Terminal, device.AssetType);

      var innerSubnetworkName = subnetworkName?.Trim() ?? string.Empty;
      var innerControllerName = controllerName?.Trim() ?? string.Empty;

      // Names are trimmed before the emptiness check, and the trimmed forms are what reach the
      // native call.
      if (innerSubnetworkName.Length <= 0)
        throw new ArgumentException($"The '{nameof(subnetworkName)}' argument cannot be null or an empty string.");
      if (innerControllerName.Length <= 0)
        throw new ArgumentException($"The '{nameof(controllerName)}' argument cannot be null or an empty string.");

      try
      {
        // Description and notes are passed through untrimmed and may be null.
        ArcGIS.Core.Internal.Interop.SubnetworkManager.SubnetworkManager_EnableController(UtilityNetwork.Handle,
          device.NetworkSource.ID, device.GlobalID, device.TerminalID,
          innerControllerName, innerSubnetworkName, tier.Name, description, notes);

        // The returned Subnetwork carries the trimmed subnetwork name, which matches the name
        // that was stored.
        return new Subnetwork(this, tier, innerSubnetworkName);
      }
      catch (COMException comExc)
      {
        throw GeodatabaseExceptionUtil.TranslateException(comExc);
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal void DisableControllerInternal(Element device)
    {
      GeodatabaseUtil.ThrowIfArgumentIsNull(device, nameof(device));

      try
      {
        ArcGIS.Core.Internal.Interop.SubnetworkManager.SubnetworkManager_DisableController(UtilityNetwork.Handle,
          device.NetworkSource.ID, device.GlobalID, device.TerminalID);
      }
      catch (COMException comExc)
      {
        throw GeodatabaseExceptionUtil.TranslateException(comExc);
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private InternalQueryFilter CreateQueryFilterForSubnetworkStates(Tier tier, SubnetworkStates subnetworkStates)
    {
      InitializeSubnetworkStateQueryFilterIfNecessary();
      var whereClauseBuilder = new StringBuilder(
        string.Format(SUBNETWORK_STATE_QUERY_TEMPLATE, tier.DomainNetwork.Name?.Replace("'", "''"), tier.Name?.Replace("'", "''")));

      // If every bit of All is set, only the domain and tier clause is used and no per-state
      // filter is added.
      if ((subnetworkStates & SubnetworkStates.All) == SubnetworkStates.All)
      {
        _subnetworkStateQueryFilter.SetWhereClause(whereClauseBuilder.ToString());
        return _subnetworkStateQueryFilter;
      }

      // Splits the combined flags into single-flag values; if none is found, the input is
      // rejected.
      var bitArrayEnumValue = GeodatabaseUtil.ExtractEnumFromBitCollection<SubnetworkStates>((int)subnetworkStates);
      if (bitArrayEnumValue.Count == 0)
      {
        throw new InvalidOperationException(
          string.Format(INVALID_SUBNETWORK_STATE_ERROR_MSG, subnetworkStates));
      }

      // Each state adds one parenthesized expression, and the expressions are ORed together. For
      // example, Clean together with Deleted gives base AND ((ISDIRTY = 0 AND ISDELETED = 0) OR
      // (ISDIRTY = 1 AND ISDELETED = 1)).
      whereClauseBuilder.Append(" AND (");
      for (var index = 0; index < bitArrayEnumValue.Count; ++index)
      {
        // This check runs inside the loop, so a state with no entry in the table throws partway
        // through; the shared filter keeps its earlier where clause.
        ThrowIfSubnetworkStateIsInvalid(bitArrayEnumValue[index]);
        var whereCaluseExpression = SubnetworkStatesToWhereClauseLookupTable[bitArrayEnumValue[index]];
        whereClauseBuilder.Append(whereCaluseExpression);

        if (index != bitArrayEnumValue.Count - 1)
        {
          whereClauseBuilder.Append(" OR ");
        }
      }
      whereClauseBuilder.Append(")");

      _subnetworkStateQueryFilter.SetWhereClause(whereClauseBuilder.ToString());
      return _subnetworkStateQueryFilter;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private void InitializeSubnetworkStateQueryFilterIfNecessary()
    {
      if (_subnetworkStateQueryFilter != null)
        return;

      _subnetworkStateQueryFilter = new InternalQueryFilter(null);
      // Only SUBNETWORKNAME is fetched, which is the only column GetSubnetworks reads.
      _subnetworkStateQueryFilter.SetSubFields("SUBNETWORKNAME");
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private static IReadOnlyDictionary<SubnetworkStates, string> SubnetworkStatesToWhereClauseLookupTable
    {
      get
      {
        // The null check and assignment are not synchronized; concurrent first calls may each
        // build a dictionary, and the last assignment wins with the same content.
        if (_subnetworkStatesToWhereClauseLookupTable is null)
        {
          var states = new Dictionary<SubnetworkStates, string>
          {
            { SubnetworkStates.Dirty, string.Format("({0} = {1} AND {2} = {3})",
              "ISDIRTY", 1, "ISDELETED", 0) },
            { SubnetworkStates.Clean, string.Format("({0} = {1} AND {2} = {3})",
              "ISDIRTY", 0, "ISDELETED", 0) },
            { SubnetworkStates.CleanAndAcknowledged, string.Format("({0} = {1} AND {2} = {3} AND {4} < {5})",
              "ISDIRTY", 0, "ISDELETED", 0, "LASTUPDATESUBNETWORK", "LASTACKEXPORTSUBNETWORK") },
            { SubnetworkStates.DirtyAndDeleted, string.Format("({0} = {1} AND {2} = {3})",
              "ISDIRTY", 1, "ISDELETED", 1) },
            { SubnetworkStates.CleanAndDeleted, string.Format("({0} = {1} AND {2} = {3})",
              "ISDIRTY", 0, "ISDELETED", 1)},
            { SubnetworkStates.InvalidWithErrors, string.Format("({0} = {1})", "ISDIRTY", 2) }
          };
          _subnetworkStatesToWhereClauseLookupTable = states;
        }

        return _subnetworkStatesToWhereClauseLookupTable;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private void ThrowIfSubnetworkStateIsInvalid(SubnetworkStates state)
    {
      // InvalidSubnetworkObject is rejected explicitly, and so is any flag with no where clause
      // entry.
      if (((state == SubnetworkStates.InvalidSubnetworkObject)) ||
          (!SubnetworkStatesToWhereClauseLookupTable.ContainsKey(state)))
      {
        throw new InvalidOperationException(string.Format(INVALID_SUBNETWORK_STATE_ERROR_MSG, state));
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private InternalQueryFilter CreateQueryFilterForSubnetworkName(string name)
    {
      InitializeSubnetworkNameQueryFilterIfNecessary();
      var whereClauseBuilder = new StringBuilder(
        string.Format(SUBNETWORK_NAME_QUERY_TEMPLATE, name?.Replace("'", "''")));

      _subnetworkNameQueryFilter.SetWhereClause(whereClauseBuilder.ToString());
      return _subnetworkNameQueryFilter;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private void InitializeSubnetworkNameQueryFilterIfNecessary()
    {
      if (_subnetworkNameQueryFilter != null)
        return;

      _subnetworkNameQueryFilter = new InternalQueryFilter(null);
      // Only TIERNAME is fetched, which is the only column GetSubnetwork reads.
      _subnetworkNameQueryFilter.SetSubFields("TIERNAME");
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal Table GetSubnetworksTableInternal()
    {
      // The system table is fetched once and cached; Dispose releases it.
      _subnetworksTable ??= UtilityNetwork.GetSystemTable(SystemTableType.Subnetworks);
      return _subnetworksTable;
    }
    #endregion

    #region Dispose & finalizer

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override void Dispose(bool disposing)
    {
      if (_disposed)
        return;

      if (disposing)
      {
        // Managed children are released only on an explicit dispose; on the finalizer path they
        // are left to their own finalizers.
        _subnetworksTable?.Dispose();
        _subnetworkStateQueryFilter?.Dispose();
        _subnetworkNameQueryFilter?.Dispose();
      }

      _disposed = true;
      // The disposed flag is set before the base dispose runs, so if the base throws, a repeat
      // call still returns early.
      base.Dispose(disposing);
    }
    #endregion

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Guid GetCLSID()
    {
      return Guid.Empty;
    }
  }
}
