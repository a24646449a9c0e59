using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Data.NetworkDiagrams;
using ArcGIS.Core.Data.UtilityNetwork.Trace;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Core.Data.UtilityNetwork.Telecom;
using Table = ArcGIS.Core.Data.Table;

namespace ArcGIS.Core.Data.UtilityNetwork
{
	using Geometry = ArcGIS.Core.Geometry.Geometry;

	/// <summary>
	/// Represents a Utility Network in a geodatabase.
	/// </summary>
	public sealed class UtilityNetwork : Dataset
	{
		/// <summary>
		/// These fields hold cached wrappers that this instance owns and disposes.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool _disposed = false;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private UtilityNetworkDefinition _utilityNetworkDefinition = null;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private Table _associationsTable = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    private SubnetworkManager _subnetworkManager = null;

    /// <summary>
    /// Gets the CLSID.
    /// </summary>
    /// <remarks>
    /// Always returns an empty guid.
    /// </remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Guid GetCLSID() { return Guid.Empty; }

    [EditorBrowsable(EditorBrowsableState.Never)]
		internal UtilityNetwork() { }

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal UtilityNetwork(IntPtr utilityNetworkHandle, Datastore datastore)
			: base(utilityNetworkHandle, datastore)
		{ }

		[EditorBrowsable(EditorBrowsableState.Never)]
		private string INVALID_INPUT_FEATURE_ERROR_MSG = "The input 'feature' is invalid.  It must participate in a network source in a utility network.";

		/// <summary>
		/// -1 means the schema version has not been read yet.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int _currentSchemaVersion = -1;
		/// <summary>
		/// This is the schema version at which junction-edge object associations become supported
		/// and the error system tables stop existing.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private const int SCHEMA_GENERATION_4 = 4;
		/// <summary>
		/// This is the schema version from which telecom domain networks can exist.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private const int SCHEMA_GENERATION_8 = 8;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal Geodatabase Geodatabase
		{
			get { return (Geodatabase)GetDatastoreInternal(); }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool IsInServiceMode
		{
			// Service-type geodatabases change how this class synchronizes, runs edits and
			// translates errors.
			get { return Geodatabase.GetGeodatabaseType() == GeodatabaseType.Service; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal int CurrentSchemaVersion
		{
			get
			{
				// -1 marks "not yet read". The schema version is read from the definition once and
				// then cached for the lifetime of this object.
				if (this._currentSchemaVersion == -1)
				{
					this._currentSchemaVersion = Convert.ToInt32(Definition.GetSchemaVersion());
				}
				return this._currentSchemaVersion;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal UtilityNetworkDefinition Definition
		{
			get
			{
				// The definition is created lazily and cached. It is disposed in Dispose, so
				// callers must not dispose the instance returned by this property.
				if (this._utilityNetworkDefinition == null)
				{
					this._utilityNetworkDefinition = GetDefinition();
				}
				return this._utilityNetworkDefinition;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal Table GetAssociationsTableInternal()
		{
			try
			{
				// The associations table is cached after its first open and disposed in Dispose.
				// Callers of this internal getter therefore do not own the returned Table.
				if (this._associationsTable == null)
				{
					this._associationsTable = GetSystemTable(SystemTableType.Associations);
				}
				return this._associationsTable;
			}
			catch (COMException exc)
			{
				throw GeodatabaseExceptionUtil.TranslateException(exc);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private SubnetworkManager GetSubnetworkManagerPrivate()
		{
			// The subnetwork manager is cached separately from the public GetSubnetworkManager.
			// That method returns a new instance on every call, and the caller owns that instance.
			if (this._subnetworkManager == null)
			{
				this._subnetworkManager = GetSubnetworkManager();
			}
			return _subnetworkManager;
		}

		/// <summary>
		/// Gets the definition of the <see cref="UtilityNetwork"/>.
		/// </summary>
		/// <returns>The <see cref="UtilityNetworkDefinition"/> object associated with this UtilityNetwork.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override Definition CreateWrapperForDefinitionHandle()
		{
			return GetDefinition();
		}

		/// <summary>
		/// Gets the definition of the <see cref="UtilityNetwork"/>.
		/// </summary>
		/// <returns>The <see cref="UtilityNetworkDefinition"/> object associated with this UtilityNetwork.</returns>
		/// <remarks>
		///.NET Framework only.
		/// </remarks>
		public UtilityNetworkDefinition GetDefinition()
		{
			// Each call creates a new definition wrapper that the caller owns. This is distinct
			// from the cached Definition property.
			return new UtilityNetworkDefinition(GetDefinitionHandle(), Geodatabase, this, true);
		}

		/// <summary>
		/// Gets the Utility Network dataset type.
		/// </summary>
		/// <returns><see cref="DatasetType.UtilityNetwork"/>.</returns>
		/// <remarks>
		/// .NET Framework only.
		/// </remarks>
		public override DatasetType Type => DatasetType.UtilityNetwork;

    /// <summary>
    /// Gets the extent of the Utility Network.
    /// </summary>
    /// <returns>The extent of the utility network.</returns>
    /// <exception cref="ArcGIS.Core.Data.GeodatabaseCatalogDatasetException">Thrown when the utility network was unable to be opened.</exception>
    /// <exception cref="ArcGIS.Core.Data.GeodatabaseTableException">Thrown when there are errors querying the network features or their geometries.</exception>
    /// <remarks>
    /// <para>An extent should always be returned unless the utility network is empty.</para>
    /// <para>.NET Framework only.</para>
    /// </remarks>
    public Envelope GetExtent()
    {
      ValidateCall();

      try
      {
        // The native extent is wrapped in a builder only to produce an immutable Envelope. The
        // builder is disposed right afterwards.
        using(ArcGIS.Core.Geometry.EnvelopeBuilder builder = new ArcGIS.Core.Geometry.EnvelopeBuilder(ArcGIS.Core.Internal.Interop.Dataset.Dataset_GetExtent(this.Handle)))
        {
          return builder.ToGeometry();
        }
      }
      catch(COMException exc)
      {
        throw GeodatabaseExceptionUtil.TranslateException(exc);
      }
    }

    /// <summary>
    /// Gets the state information for the Utility Network.
    /// </summary>
    /// <returns>
    /// A data structure containing state information about the utility network.
    /// </returns>
    /// <exception cref="ArcGIS.Core.Data.GeodatabaseCatalogDatasetException">Thrown when the utility network was unable to be opened.</exception>
    /// <remarks>.NET Framework only.</remarks>
    public UtilityNetworkState GetState()
    {
      ValidateCall();
      try
      {
        long networkID;
        long sourceID;
        bool creationInfoPresent;
        double createdDate;
        double lastSchemaUpdate;
        ArcGIS.Core.Internal.Interop.UtilityNetwork.UtilityNetwork_GetState(this.Handle, out networkID, out sourceID, out creationInfoPresent, out createdDate, out lastSchemaUpdate);

        // The native state returns both timestamps as Unix time values. They are converted here to
        // local DateTime values.
        DateTime createdDateValue = GeodatabaseUtil.ConvertUnixTimeStampToOleAutDateLocalTime(createdDate);
        DateTime lastSchemaUpdateValue = GeodatabaseUtil.ConvertUnixTimeStampToOleAutDateLocalTime(lastSchemaUpdate);

        UtilityNetworkState networkState = new UtilityNetworkState(networkID, sourceID, creationInfoPresent, createdDateValue, lastSchemaUpdateValue);
        return networkState;
      }
      catch(COMException exc)
      {
        throw GeodatabaseExceptionUtil.TranslateException(exc);
      }
    }

		/// <summary>
		/// Validates the topology of the entire utility network. This function ensures that all features in the utility network are connected topologically.
		/// Note that this function validates the topology asynchronously.
		/// </summary>
		/// <returns>The <see cref="ValidationResult"/> object containing additional information about the result of the validation.</returns>
		/// <exception cref="ArgumentException">The logfile string contains an invalid file path.</exception>
		/// <exception cref="ArcGIS.Core.Data.GeodatabaseCatalogDatasetException">Thrown when the utility network was unable to be opened.</exception>
		/// <exception cref="ArcGIS.Core.Data.GeodatabaseGeometryException">Thrown when there are errors obtaining the extent of the network, or if the network is too large.</exception>
		/// <exception cref="ArcGIS.Core.Data.GeodatabaseSchemaException">Thrown if the utility network has an incorrect schema or if the utility network table does not exist.</exception>
		/// <exception cref="ArcGIS.Core.Data.GeodatabaseTableException">Thrown if the utility network cannot be opened or queried.</exception>
		/// <remarks>
		/// <para>.NET Framework only.</para>
		/// </remarks>
		public ValidationResult ValidateNetworkTopology()
		{
			// The whole-network overload passes a null extent and asks for asynchronous
			// processing. That request only takes effect in service mode.
			return ValidateNetworkTopology((Geometry)null, ServiceSynchronizationType.Asynchronous);
		}

    /// <summary>
    /// Validates the topology of the utility network within the specified extent. This function ensures that all features within the specified extent of the utility network are connected topologically.
    /// </summary>
    /// <param name="extent"> The extent within which to validate the utility network. A null extent will validate the entire utility network.</param>
    /// <returns>The <see cref="ValidationResult"/> object containing additional information about the result of the validation.</returns>
    /// <exception cref="ArgumentException">The logfile string contains an invalid file path.</exception>
    /// <exception cref="ArcGIS.Core.Data.GeodatabaseCatalogDatasetException">Thrown when the utility network was unable to be opened.</exception>
    /// <exception cref="ArcGIS.Core.Data.GeodatabaseGeometryException">Thrown when there are errors obtaining the extent of the network, or if the network is too large.</exception>
    /// <exception cref="ArcGIS.Core.Data.GeodatabaseSchemaException">Thrown if the utility network has an incorrect schema or if the utility network table does not exist.</exception>
    /// <exception cref="ArcGIS.Core.Data.GeodatabaseTableException">Thrown if the utility network cannot be opened or queried.</exception>
    /// <remarks>
    /// <para>Network topology can only be validated synchronously for the entire utility network. The serviceSynchronizationType parameter will be ignored when validating within a specified extent.</para>
    /// <para>.NET Framework only.</para>
    /// </remarks>
    public ValidationResult ValidateNetworkTopology(Geometry extent)
    {
      // Always validate synchronously when an extent is specified
      return ValidateNetworkTopology(extent, ServiceSynchronizationType.Synchronous);
    }

		/// <summary>
		/// Validates the topology of the utility network within the specified extent. This function ensures that all features within the extent of the
		/// utility network are connected topologically, if they are visible at this scale and within this extent.
		/// </summary>
		/// <param name="extent">The extent within which to validate the utility network. A null extent will validate the entire utility network.</param>
		/// <param name="serviceSynchronizationType">The validation method for a service.</param>
		/// <returns>The <see cref="ValidationResult"/> object containing additional information about the result of the validation.</returns>
		/// <exception cref="ArgumentException">The logfile string contains an invalid file path.</exception>
		/// <exception cref="ArcGIS.Core.Data.GeodatabaseCatalogDatasetException">Thrown when the utility network was unable to be opened.</exception>
		/// <exception cref="ArcGIS.Core.Data.GeodatabaseGeometryException">Thrown when there are errors obtaining the extent of the network, or if the network is too large.</exception>
		/// <exception cref="ArcGIS.Core.Data.GeodatabaseSchemaException">Thrown if the utility network has an incorrect schema or if the utility network table does not exist.</exception>
		/// <exception cref="ArcGIS.Core.Data.GeodatabaseTableException">Thrown if the utility network cannot be opened or queried.</exception>
		/// <remarks>
		/// <para>Network topology can only be validated synchronously for the entire utility network. The serviceSynchronizationType parameter will be ignored when validating within a specified extent.</para>
		/// <para>.NET Framework only.</para>
		/// </remarks>
		public ValidationResult ValidateNetworkTopology(Geometry extent, ServiceSynchronizationType serviceSynchronizationType)
		{
			// Normal validation is the default when no validation type is given.
			return ValidateNetworkTopology(extent, serviceSynchronizationType, ValidationType.Normal);
		}

		/// <summary>
		/// Validates the topology of the utility network within the specified extent. This function ensures that all features within the extent of the
		/// utility network are connected topologically, if they are visible at this scale and within this extent.
		/// </summary>
		/// <param name="extent">The extent within which to validate the utility network. A null extent will validate the entire utility network.</param>
		/// <param name="serviceSynchronizationType">The validation method for a service.</param>
		/// <param name="validationType">The type of validation to be performed on the network.</param>
		/// <returns>The <see cref="ValidationResult"/> object containing additional information about the result of the validation.</returns>
		/// <exception cref="ArgumentException">The logfile string contains an invalid file path.</exception>
		/// <exception cref="ArcGIS.Core.Data.GeodatabaseCatalogDatasetException">Thrown when the utility network was unable to be opened.</exception>
		/// <exception cref="ArcGIS.Core.Data.GeodatabaseGeometryException">Thrown when there are errors obtaining the extent of the network, or if the network is too large.</exception>
		/// <exception cref="ArcGIS.Core.Data.GeodatabaseSchemaException">Thrown if the utility network has an incorrect schema or if the utility network table does not exist.</exception>
		/// <exception cref="ArcGIS.Core.Data.GeodatabaseTableException">Thrown if the utility network cannot be opened or queried.</exception>
		/// <remarks>
		/// <para>Network topology can only be validated synchronously for the entire utility network. The serviceSynchronizationType parameter will be ignored when validating within a specified extent.</para>
		/// <para>.NET Framework only.</para>
		/// </remarks>
		public ValidationResult ValidateNetworkTopology(Geometry extent, ServiceSynchronizationType serviceSynchronizationType, ValidationType validationType)
		{
			// Argument checks run before Execute, so an out-of-range enum or an edit operation
			// already in progress throws before any edit session is opened.
			CheckValidateArguments(serviceSynchronizationType, validationType);
			return Execute(() => ValidateNetworkTopologyInternal(extent, serviceSynchronizationType, validationType, null));
		}

    /// <summary>
    /// Validates the topology of the utility network within an array of selections.
    /// This function ensures that all features within the specified selections are connected topologically.
    /// </summary>
    /// <param name="selections">A list of selections to validate if they are connected.</param>
    /// <returns>The <see cref="ValidationResult"/> object containing additional information about the result of the validation.</returns>
    /// <remarks>
    /// <para> 
    /// All selections should be valid in the scope of the underlying geodatabase.
    /// </para>
    /// <para>.NET Framework only.</para>
    /// </remarks>
    /// <exception cref="ArgumentException">Thrown when selections is empty.</exception>
    /// <exception cref="NotSupportedException">Thrown when selections contains a non-objectID based selection. Only a list containing GlobalID-based selections is supported.</exception>
    /// <exception cref="ArcGIS.Core.Data.GeodatabaseCatalogDatasetException">Thrown when the utility network was unable to be opened.</exception>
    /// <exception cref="ArcGIS.Core.Data.GeodatabaseGeometryException">Thrown when there are errors obtaining the extent of the network, or if the network is too large.</exception>
    /// <exception cref="ArcGIS.Core.Data.GeodatabaseSchemaException">Thrown if the utility network has an incorrect schema or if the utility network table does not exist.</exception>
    /// <exception cref="ArcGIS.Core.Data.GeodatabaseTableException">Thrown if the utility network cannot be opened or queried.</exception>
    public ValidationResult ValidateNetworkTopology(IEnumerable<Selection> selections)
    {
      // With selections, validation defaults to synchronous Normal.
      return ValidateNetworkTopology(selections, ServiceSynchronizationType.Synchronous, ValidationType.Normal);
    }

    /// <summary>
    /// Validates the topology of the utility network within an array of selections.
    /// This function ensures that all features within the specified selections are connected topologically.
    /// </summary>
    /// <param name="selections">A list of selections to validate if they are connected.</param>
    /// <param name="serviceSynchronizationType">The validation method for a service.</param>
    /// <returns>The <see cref="ValidationResult"/> object containing additional information about the result of the validation.</returns>
    /// <remarks>
    /// <para> 
    /// All selections should be valid in the scope of the underlying geodatabase.
    /// </para>
    /// <para>.NET Framework only.</para>
    /// </remarks>
    /// <exception cref="ArgumentException">Thrown when selections is empty.</exception>
    /// <exception cref="NotSupportedException">Thrown when selections contains a non-objectID based selection. Only a list containing GlobalID-based selections is supported.</exception>
    /// <exception cref="ArcGIS.Core.Data.GeodatabaseCatalogDatasetException">Thrown when the utility network was unable to be opened.</exception>
    /// <exception cref="ArcGIS.Core.Data.GeodatabaseGeometryException">Thrown when there are errors obtaining the extent of the network, or if the network is too large.</exception>
    /// <exception cref="ArcGIS.Core.Data.GeodatabaseSchemaException">Thrown if the utility network has an incorrect schema or if the utility network table does not exist.</exception>
    /// <exception cref="ArcGIS.Core.Data.GeodatabaseTableException">Thrown if the utility network cannot be opened or queried.</exception>
    public ValidationResult ValidateNetworkTopology(IEnumerable<Selection> selections, ServiceSynchronizationType serviceSynchronizationType)
    {
      return ValidateNetworkTopology(selections, serviceSynchronizationType, ValidationType.Normal);
    }

    /// <summary>
    /// Validates the topology of the utility network within an array of selections.
    /// This function ensures that all features within the specified selections are connected topologically.
    /// </summary>
    /// <param name="selections">A list of selections to validate if they are connected.</param>
    /// <param name="serviceSynchronizationType">The validation method for a service.</param>
    /// <param name="validationType">The type of validation to be performed on the network.</param>
    /// <returns>The <see cref="ValidationResult"/> object containing additional information about the result of the validation.</returns>
    /// <remarks>
    /// <para> 
    /// All selections should be valid in the scope of the underlying geodatabase.
    /// </para>
    /// <para>.NET Framework only.</para>
    /// </remarks>
    /// <exception cref="ArgumentException">Thrown when selections is empty.</exception>
    /// <exception cref="NotSupportedException">Thrown when selections contains a non-objectID based selection. Only a list containing GlobalID-based selections is supported.</exception>
    /// <exception cref="ArcGIS.Core.Data.GeodatabaseCatalogDatasetException">Thrown when the utility network was unable to be opened.</exception>
    /// <exception cref="ArcGIS.Core.Data.GeodatabaseGeometryException">Thrown when there are errors obtaining the extent of the network, or if the network is too large.</exception>
    /// <exception cref="ArcGIS.Core.Data.GeodatabaseSchemaException">Thrown if the utility network has an incorrect schema or if the utility network table does not exist.</exception>
    /// <exception cref="ArcGIS.Core.Data.GeodatabaseTableException">Thrown if the utility network cannot be opened or queried.</exception>
    public ValidationResult ValidateNetworkTopology(IEnumerable<Selection> selections, ServiceSynchronizationType serviceSynchronizationType, ValidationType validationType)
    {
      CheckValidateArguments(serviceSynchronizationType, validationType);

      GeodatabaseUtil.ThrowIfArgumentIsNull(selections, nameof(selections));

      // An empty sequence is rejected, because validating nothing has no defined extent.
      if(!selections.Any())
      {
        throw new ArgumentException("selections cannot be empty.");
      }

      // Only GlobalID-based selections are accepted. Any other SelectionType throws before
      // validation begins.
      if(selections.Any(selection => selection.SelectionType != SelectionType.GlobalID))
      {
        throw new NotSupportedException("This operation only supports GlobalID-based Selection inputs.");
      }

      return Execute(() => ValidateNetworkTopologyInternal(null, serviceSynchronizationType, validationType, selections));
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private void CheckValidateArguments(ServiceSynchronizationType serviceSynchronizationType, ValidationType validationType)
    {
      ValidateCall();
      // Validation cannot start while an edit operation is open on the geodatabase. Outside
      // service mode it runs inside its own ApplyEdits, which is why the open edit operation is
      // checked first.
      GeodatabaseUtil.ThrowIfEditOperationIsInProgress(this.Geodatabase);

      // The two range checks rely on the enum values being contiguous, from Synchronous to
      // Asynchronous and from Normal to Repair.
      if(serviceSynchronizationType < ServiceSynchronizationType.Synchronous || serviceSynchronizationType > ServiceSynchronizationType.Asynchronous)
      {
        throw new ArgumentOutOfRangeException(nameof(serviceSynchronizationType));
      }

      if(validationType < ValidationType.Normal || validationType > ValidationType.Repair)
      {
        throw new ArgumentOutOfRangeException(nameof(validationType));
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal ValidationResult ValidateNetworkTopologyInternal(Geometry extent,
      ServiceSynchronizationType serviceSynchronizationType,
      ValidationType validationType, IEnumerable<Selection> selections)
    {
      IntPtr geometryHandle = IntPtr.Zero;
      CoreObjectsBase geometryAsCoreObjectsBase = null;
      try
      {
        if(extent != null)
        {
          geometryAsCoreObjectsBase = extent.ToCoreObjectsBase();
          geometryHandle = geometryAsCoreObjectsBase.Handle;
        }

        bool isAsynchronous;
        // Outside service mode the requested synchronization type is ignored and validation always
        // runs synchronously.
        if(IsInServiceMode)
        {
          isAsynchronous = (serviceSynchronizationType == ServiceSynchronizationType.Asynchronous);
        }
        else
        {
          // asynchronous processing is not possible when not in service mode
          isAsynchronous = false;
        }

        bool areUncommittedEditsIgnored;
        bool areTopologyRulesIgnored;
        // The validation type maps to two flags. Normal sets both flags to true. Repair keeps
        // uncommitted edits but ignores topology rules. ForceRebuild sets both flags to false.
        if(validationType == ValidationType.Repair)
        {
          areUncommittedEditsIgnored = false;
          areTopologyRulesIgnored = true;
        }
        else if(validationType == ValidationType.ForceRebuild)
        {
          areUncommittedEditsIgnored = false;
          areTopologyRulesIgnored = false;
        }
        else
        {
          areUncommittedEditsIgnored = true;
          areTopologyRulesIgnored = true;
        }

        // When there are no selections, an empty array is passed instead of null. The native call
        // can then tell extent validation apart by the count alone.
        IntPtr[] selectionHandles = selections != null ? selections.Select(s => s.Handle).ToArray() : Array.Empty<IntPtr>();

        ArcGIS.Core.Internal.Interop.UtilityNetwork.UtilityNetwork_ValidateNetworkTopology(Handle, geometryHandle, isAsynchronous,
          areUncommittedEditsIgnored, areTopologyRulesIgnored, selectionHandles, out var timeStamp, out var hasErrors, out var hasExceptions,
          out var hasNetworkExceptions, out var subnetworkNames, out var tierNames, out var domainNamesArray);

        var subnetworksChanged = new List<Subnetwork>();

        // Changed subnetworks are reported only when network exceptions exist and all three
        // parallel name arrays came back non-null. Index i refers to the same subnetwork in each
        // array.
        if(hasNetworkExceptions && subnetworkNames != null && tierNames != null && domainNamesArray != null)
        {
          int subnetworksCount = subnetworkNames.Length;
          SubnetworkManager subnetworkManager = GetSubnetworkManagerPrivate();
          for(int i = 0; i < subnetworksCount; ++i)
          {
            var domainNetwork = Definition.GetDomainNetworkInternal(domainNamesArray[i]);
            if(domainNetwork == null)
            {
              // A subnetwork whose domain network or tier name is unknown to the definition aborts
              // the whole result with ArgumentException, instead of being skipped.
              throw new ArgumentException("The discovered subnetwork's domain network does not exist in the utility network.");
            }

            Tier tier = domainNetwork.GetTierInternal(tierNames[i]);
            if(tier == null)
            {
              throw new ArgumentException("The discovered subnetwork's tier does not exist in the utility network.");
            }

            Subnetwork subnetwork = new Subnetwork(subnetworkManager, tier, subnetworkNames[i]);
            subnetworksChanged.Add(subnetwork);
          }
        }

        // The validation timestamp is converted to local time so it matches the other DateTime
        // values exposed by this class.
        return new ValidationResult(timeStamp.ToLocalTime(), hasErrors, hasExceptions, hasNetworkExceptions, subnetworksChanged);
      }
      catch(COMException exc)
      {
        // In service mode COM errors go through the service translator, so that server-side
        // messages are kept. Otherwise the geodatabase translator is used.
        if(IsInServiceMode)
        {
          throw ServiceExceptionUtil.TranslateException(exc);
        }
        throw GeodatabaseExceptionUtil.TranslateException(exc);
      }
      finally
      {
        // The geometry wrapper is created only when an extent was given, and it is disposed on
        // every path, including failures.
        geometryAsCoreObjectsBase?.Dispose();
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal T Execute<T>(Func<T> callBack)
    {
      T result = default(T);

      // In service mode the operation is sent as is. Otherwise it is wrapped in ApplyEdits so that
      // the native edit runs inside a geodatabase edit session.
      if(IsInServiceMode)
      {
        result = callBack();
      }
      else
      {
        // The result is captured through the closure, because ApplyEditsInternal itself returns
        // nothing useful here.
        this.Geodatabase.ApplyEditsInternal(() => result = callBack());
      }

      return result;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal void Execute(Action callBack)
    {
      if(IsInServiceMode)
      {
        callBack();
      }
      else
      {
        this.Geodatabase.ApplyEditsInternal(callBack);
      }
    }

    /// <summary>
    /// Creates an <see cref="Element"/> from a <see cref="Row"/>.
    /// </summary>
    /// <param name="row">The <see cref="Row"/> to serve as the source of the <see cref="Element"/>.</param>
    /// <returns>Return a new <see cref="Element"/> object.</returns>
    /// <exception cref="System.ArgumentException">Thrown when the row is not part of a <see cref="SourceType.Feature"/> network source.</exception>
    /// <exception cref="ArcGIS.Core.Data.GeodatabaseSchemaException">Thrown when the feature class is invalid.</exception>
    /// <exception cref="ArcGIS.Core.Data.GeodatabaseTableException">Thrown when an error occurs fetching values from the database.</exception>
    /// <remarks>.NET Framework only.</remarks>
    public Element CreateElement(Row row)
    {
      return CreateElement(row, null);
    }

    /// <summary>
    /// Creates an <see cref="Element"/> from a <see cref="Row"/> at the specified <paramref name="terminal"/>.
    /// </summary>
    /// <param name="row">The <see cref="Row"/> to serve as the source of the <see cref="Element"/>.</param>
    /// <param name="terminal">The terminal on the asset type to be associated with the feature.</param>
    /// <returns>Return a new <see cref="Element"/> object.</returns>
    /// <exception cref="ArcGIS.Core.Data.UtilityNetwork.UtilityNetworkException">
    /// Thrown when the specified terminal is not valid for the asset type associated with the specified row and its network source.
    /// </exception>
    /// <exception cref="System.ArgumentException">Thrown when the row is not part of a <see cref="SourceType.Feature"/> network source.</exception>
    /// <exception cref="ArcGIS.Core.Data.GeodatabaseSchemaException">Thrown when the feature class is invalid.</exception>
    /// <exception cref="ArcGIS.Core.Data.GeodatabaseTableException">Thrown when an error occurs fetching values from the database.</exception>
    /// <remarks>.NET Framework only.</remarks>
    public Element CreateElement(Row row, Terminal terminal)
    {
      ValidateCall();
      // The row's table name must map to a network source of this utility network, otherwise
      // ArgumentException is thrown.
      GeodatabaseUtil.ThrowIfArgumentIsNull(row, nameof(row));

      using(Table table = row.GetTable())
      {
        NetworkSource networkSource = Definition.GetNetworkSourceInternal(table.GetName());
        if(networkSource == null)
        {
          throw new ArgumentException(INVALID_INPUT_FEATURE_ERROR_MSG);
        }
        return CreateElementFromRow(table, row, terminal, networkSource);
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal Element CreateElementFromRow(Table table, Row row, Terminal terminal, NetworkSource networkSource)
    {
      try
      {
        // If either the asset group field or the asset type field is missing, the table's subtype
        // field is used for the asset group instead. The asset type is then left null unless its
        // own field was found.
        int assetGroupFieldIndex = row.FindFieldInternal(Definition.GetAssetGroupFieldInternal());
        int assetTypeFieldIndex = row.FindFieldInternal(Definition.GetAssetTypeFieldInternal());
        if(assetGroupFieldIndex == -1 || assetTypeFieldIndex == -1)
        {
          // fall back to the subtype field of the table for the asset group
          using(var tableDef = table.GetDefinition())
          {
            assetGroupFieldIndex = row.FindFieldInternal(tableDef.GetSubtypeField());
          }
        }
        if(assetGroupFieldIndex == -1)
        {
          throw new ArgumentException(INVALID_INPUT_FEATURE_ERROR_MSG);
        }

        // The asset group is read from the resolved field index. It may be the subtype field,
        // which is also an integer code.
        int connectivityRuleID = Convert.ToInt32(row[assetGroupFieldIndex]);

        AssetGroup assetGroup = networkSource.GetAssetGroupInternal(connectivityRuleID);
        AssetType assetType = null;
        // If the group is unknown, or the table has no asset type field, the element is built with
        // a null asset type.
        if(assetGroup != null && assetTypeFieldIndex != -1)
        {
          short subtypeCode = Convert.ToInt16(row[assetTypeFieldIndex]);
          assetType = assetGroup.GetAssetTypeInternal(subtypeCode);
        }

        // The telecom check comes after the asset lookups, so both element kinds share the same
        // group and type resolution.
        if(networkSource.IsFromTelecomDomain)
        {
          // Telecom sources read their unit values from the row. Other sources produce a plain
          // Element.
          TelecomUnitValues unitValues = TelecomUtil.GetTelecomUnitValues(this.Definition, row);
          return new TelecomElement(networkSource, assetGroup, assetType, row.GetGlobalID(), row.GetObjectID(), terminal, unitValues);
        }
        return new Element(networkSource, assetGroup, assetType, row.GetGlobalID(), row.GetObjectID(), terminal);
      }
      catch(COMException exc)
      {
        throw GeodatabaseExceptionUtil.TranslateException(exc);
      }
    }

    /// <summary>
    /// Creates an <see cref="Element"/> from an <see cref="AssetType"/>.
    /// </summary>
    /// <param name="assetType">The <see cref="AssetType"/> to serve as the source of the <see cref="Element"/>.</param>
    /// <param name="globalID">The global ID of the new Element.</param>
    /// <returns>Return a new <see cref="Element"/> object.</returns>
    /// <remarks>.NET Framework only.</remarks>
    public Element CreateElement(AssetType assetType, Guid globalID)
    {
      return CreateElement(assetType, globalID, null);
    }

    /// <summary>
    /// Creates an <see cref="Element"/> from an <see cref="AssetType"/> and <see cref="Terminal"/>.
    /// </summary>
    /// <param name="assetType">The <see cref="AssetType"/> to serve as the source of the <see cref="Element"/>.</param>
    /// <param name="globalID">The global ID of the new Element.</param>
    /// <param name="terminal">The terminal to associate with the new Element.</param>
    /// <returns>Return a new <see cref="Element"/> object.</returns>
    /// <exception cref="ArcGIS.Core.Data.UtilityNetwork.UtilityNetworkException">Thrown when the specified terminal is not valid for the specified asset type.</exception>
    /// <remarks>.NET Framework only.</remarks>
    public Element CreateElement(AssetType assetType, Guid globalID, Terminal terminal)
    {
      ValidateCall();
      GeodatabaseUtil.ThrowIfArgumentIsNull(assetType, nameof(assetType));

      NetworkSource networkSource = assetType.AssetGroup.NetworkSource;
      if(networkSource.IsFromTelecomDomain)
      {
        // Without a row, telecom unit values have to be looked up by global ID in the source
        // table.
        TelecomUnitValues unitValues = TelecomUtil.GetTelecomUnitValues(this, networkSource, globalID);
        return new TelecomElement(assetType, globalID, terminal, unitValues);
      }
      return new Element(assetType, globalID, terminal);
    }

		/// <summary>
		/// Adds an association to the utility network.
		/// </summary>
		/// <param name="association"> The <see cref="Association"/> to be added to the <see cref="UtilityNetwork"/></param>
		/// <exception cref="ArcGIS.Core.Data.GeodatabaseSchemaException">Thrown when the connectivity association could not be created due to schema errors.</exception>
		/// <exception cref="ArcGIS.Core.Data.UtilityNetwork.UtilityNetworkException">
		/// Thrown when the specified validation rules were violated or the specified terminal is not valid for the asset type associated with the specified element.
		/// </exception>
		/// <exception cref="ArcGIS.Core.Data.GeodatabaseTableException">Thrown if the utility network cannot be opened or queried.</exception>
		/// <remarks>.NET Framework only.</remarks>
		public void AddAssociation(Association association)
		{
			ValidateCall();
			// The checks run in this order: null, schema support, then the required terminal. All
			// of them happen before any native call.
			GeodatabaseUtil.ThrowIfArgumentIsNull(association, nameof(association));
			ThrowIfJunctionEdgeObjectAssociationTypeIsNotSupported(association.Type);
			ThrowIfRequiredTerminalIsMissing(association);

			try
			{
				switch(association.Type)
				{
					case AssociationType.JunctionJunctionConnectivity:
					case AssociationType.JunctionEdgeObjectConnectivityFromSide:
					case AssociationType.JunctionEdgeObjectConnectivityMidspan:
					case AssociationType.JunctionEdgeObjectConnectivityToSide:
						if(association.FromElement is TelecomElement && association.ToElement is TelecomElement)
						{
							TelecomElement fromElement = association.FromElement as TelecomElement;
							Int16 fromFirstUnit = fromElement.FirstUnit ?? -1;
							Int16 fromLastUnit = fromElement.LastUnit ?? -1;
							TelecomElement toElement = association.ToElement as TelecomElement;
							Int16 toFirstUnit = toElement.FirstUnit ?? -1;
							Int16 toLastUnit = toElement.LastUnit ?? -1;

							ArcGIS.Core.Internal.Interop.UtilityNetwork.UtilityNetwork_AddTelecomAssociation(Handle, association.Type,
								fromElement.NetworkSource.ID, fromElement.GlobalID.ToString("B").ToUpperInvariant(), 1 /*nonNullTerminalID*/, fromFirstUnit, fromLastUnit,
								toElement.NetworkSource.ID, toElement.GlobalID.ToString("B").ToUpperInvariant(), 1 /*nonNullTerminalID*/, toFirstUnit, toLastUnit,
								association.IsContainmentVisible, association.PercentAlong);
						}
						else
						{
							// An edge end has no terminal of its own, so 1 is passed in its place.
							// A junction end passes its actual terminal ID.
							var toTerminal = association.ToElement.NetworkSource.Type == SourceType.Edge ? 1 : association.ToElement.TerminalID;

							ArcGIS.Core.Internal.Interop.UtilityNetwork.UtilityNetwork_AddConnectivityAssociation(Handle, association.Type,
							association.FromElement.NetworkSource.ID, association.FromElement.GlobalID, association.FromElement.TerminalID,
							association.ToElement.NetworkSource.ID, association.ToElement.GlobalID, toTerminal, association.PercentAlong);
						}

						break;

					// Containment between two telecom elements goes through the telecom call so
					// that unit ranges are kept. Any other pair uses the plain containment call,
					// which has no terminal or unit arguments.
					case AssociationType.Containment:

						if(association.FromElement is TelecomElement && association.ToElement is TelecomElement)
						{
							TelecomElement fromElement = association.FromElement as TelecomElement;
							Int16 fromFirstUnit = fromElement.FirstUnit ?? -1;
							Int16 fromLastUnit = fromElement.LastUnit ?? -1;
							TelecomElement toElement = association.ToElement as TelecomElement;
							Int16 toFirstUnit = toElement.FirstUnit ?? -1;
							Int16 toLastUnit = toElement.LastUnit ?? -1;

							ArcGIS.Core.Internal.Interop.UtilityNetwork.UtilityNetwork_AddTelecomAssociation(Handle, association.Type,
								fromElement.NetworkSource.ID, fromElement.GlobalID.ToString("B").ToUpperInvariant(), 1 /*nonNullTerminalID*/, fromFirstUnit, fromLastUnit,
								toElement.NetworkSource.ID, toElement.GlobalID.ToString("B").ToUpperInvariant(), 1 /*nonNullTerminalID*/, toFirstUnit, toLastUnit,
								association.IsContainmentVisible, association.PercentAlong);
						}
						else
						{
							ArcGIS.Core.Internal.Interop.UtilityNetwork.UtilityNetwork_AddContainmentAssociation(Handle,
							association.FromElement.NetworkSource.ID, association.FromElement.GlobalID,
							association.ToElement.NetworkSource.ID, association.ToElement.GlobalID, association.IsContainmentVisible);
						}

						break;

					// Attachment has no telecom variant, so telecom elements take the same path as
					// any other element.
					case AssociationType.Attachment:
						ArcGIS.Core.Internal.Interop.UtilityNetwork.UtilityNetwork_AddStructuralAttachmentAssociation(Handle,
							association.FromElement.NetworkSource.ID, association.FromElement.GlobalID,
							association.ToElement.NetworkSource.ID, association.ToElement.GlobalID);
						break;

					default:
						// Undefined and any value outside the known types end up here.
						throw new ArgumentOutOfRangeException(nameof(Type));
				}
			}
			catch(COMException exc)
			{
				if(IsInServiceMode)
				{
					throw ServiceExceptionUtil.TranslateException(exc);
				}
				throw GeodatabaseExceptionUtil.TranslateException(exc);
			}
		}

    [EditorBrowsable(EditorBrowsableState.Never)]
    private void ThrowIfRequiredTerminalIsMissing(Association association)
    {
      // Every junction-edge and junction-junction connectivity checks the from-side terminal. Only
      // junction-junction checks the to-side as well, because in the edge types the to-end is an
      // edge, which has no terminals.
      if(association.Type == AssociationType.JunctionJunctionConnectivity ||
        association.Type == AssociationType.JunctionEdgeObjectConnectivityFromSide ||
        association.Type == AssociationType.JunctionEdgeObjectConnectivityMidspan ||
        association.Type == AssociationType.JunctionEdgeObjectConnectivityToSide)
      {
        UtilityNetworkUtil.ThrowIfRequiredTerminalIsMissing(association.FromElement.Terminal, association.FromElement.AssetType);
      }

      if(association.Type == AssociationType.JunctionJunctionConnectivity)
      {
        UtilityNetworkUtil.ThrowIfRequiredTerminalIsMissing(association.ToElement.Terminal, association.ToElement.AssetType);
      }
    }

		/// <summary>
		/// Deletes an association from the utility network.
		/// </summary>
		/// <param name="association">The <see cref="Association"/> to be deleted from the <see cref="UtilityNetwork"/></param>
		/// <exception cref="ArcGIS.Core.Data.GeodatabaseSchemaException">Thrown when the connectivity association record could not be deleted from the geodabase due to a database error.</exception>
		/// <exception cref="ArcGIS.Core.Data.UtilityNetwork.UtilityNetworkException">
		/// Thrown when the specified validation rules were violated or the specified terminal is not valid for the asset type associated with the specified element.
		/// </exception>
		/// <exception cref="ArcGIS.Core.Data.GeodatabaseTableException">Thrown if the utility network cannot be opened or queried.</exception>
		/// <remarks>.NET Framework only.</remarks>
		public void DeleteAssociation(Association association)
		{
			ValidateCall();
			GeodatabaseUtil.ThrowIfArgumentIsNull(association, nameof(association));
			ThrowIfJunctionEdgeObjectAssociationTypeIsNotSupported(association.Type);
			ThrowIfRequiredTerminalIsMissing(association);

			try
			{
				switch(association.Type)
				{
					case AssociationType.JunctionJunctionConnectivity:
					case AssociationType.JunctionEdgeObjectConnectivityFromSide:
					case AssociationType.JunctionEdgeObjectConnectivityMidspan:
					case AssociationType.JunctionEdgeObjectConnectivityToSide:

						if(association.FromElement is TelecomElement && association.ToElement is TelecomElement)
						{
							TelecomElement fromElement = association.FromElement as TelecomElement;
							Int16 fromFirstUnit = fromElement.FirstUnit ?? -1;
							Int16 fromLastUnit = fromElement.LastUnit ?? -1;
							TelecomElement toElement = association.ToElement as TelecomElement;
							Int16 toFirstUnit = toElement.FirstUnit ?? -1;
							Int16 toLastUnit = toElement.LastUnit ?? -1;

							ArcGIS.Core.Internal.Interop.UtilityNetwork.UtilityNetwork_DeleteTelecomAssociation(Handle, association.Type,
								fromElement.NetworkSource.ID, fromElement.GlobalID, fromElement.TerminalID, fromFirstUnit, fromLastUnit,
								toElement.NetworkSource.ID, toElement.GlobalID, toElement.TerminalID, toFirstUnit, toLastUnit);
						}
						else
						{
							ArcGIS.Core.Internal.Interop.UtilityNetwork.UtilityNetwork_DeleteConnectivityAssociation(Handle, association.Type,
								association.FromElement.NetworkSource.ID, association.FromElement.GlobalID, association.FromElement.TerminalID,
								association.ToElement.NetworkSource.ID, association.ToElement.GlobalID, association.ToElement.TerminalID);
						}

						break;

					case AssociationType.Containment:

						if(association.FromElement is TelecomElement && association.ToElement is TelecomElement)
						{
							TelecomElement fromElement = association.FromElement as TelecomElement;
							Int16 fromFirstUnit = fromElement.FirstUnit ?? -1;
							Int16 fromLastUnit = fromElement.LastUnit ?? -1;
							TelecomElement toElement = association.ToElement as TelecomElement;
							Int16 toFirstUnit = toElement.FirstUnit ?? -1;
							Int16 toLastUnit = toElement.LastUnit ?? -1;

							ArcGIS.Core.Internal.Interop.UtilityNetwork.UtilityNetwork_DeleteTelecomAssociation(Handle, association.Type,
								fromElement.NetworkSource.ID, fromElement.GlobalID, fromElement.TerminalID, fromFirstUnit, fromLastUnit,
								toElement.NetworkSource.ID, toElement.GlobalID, toElement.TerminalID, toFirstUnit, toLastUnit);
						}
						else
						{
							// The containment delete takes the contained global IDs as an array of
							// upper-case braced strings. Here that array always holds exactly one
							// ID.
							ArcGIS.Core.Internal.Interop.UtilityNetwork.UtilityNetwork_DeleteContainmentAssociation(Handle,
							association.FromElement.NetworkSource.ID, association.FromElement.GlobalID,
							association.ToElement.NetworkSource.ID, new string[] { association.ToElement.GlobalID.ToString("B").ToUpper() });
						}
						break;

					case AssociationType.Attachment:
						ArcGIS.Core.Internal.Interop.UtilityNetwork.UtilityNetwork_DeleteStructuralAttachmentAssociation(Handle,
							association.FromElement.NetworkSource.ID, association.FromElement.GlobalID,
							association.ToElement.NetworkSource.ID, association.ToElement.GlobalID);
						break;

					default:
						throw new ArgumentOutOfRangeException(nameof(Type));
				}
			}
			catch(COMException exc)
			{
				if(IsInServiceMode)
				{
					throw ServiceExceptionUtil.TranslateException(exc);
				}
				throw GeodatabaseExceptionUtil.TranslateException(exc);
			}
		}

    [EditorBrowsable(EditorBrowsableState.Never)]
    private void ThrowIfJunctionEdgeObjectAssociationTypeIsNotSupported(AssociationType type)
    {
      // SCHEMA_GENERATION_4 is the boundary. At schema version 4 and above every association type
      // is accepted. Below it, the three junction-edge object types are rejected before any native
      // call is made.
      if(this.CurrentSchemaVersion >= SCHEMA_GENERATION_4)
      {
        // This check only applies to prior versions (3 or lower).
        return;
      }

      switch(type)
      {
        case AssociationType.JunctionEdgeObjectConnectivityFromSide:
        case AssociationType.JunctionEdgeObjectConnectivityToSide:
        case AssociationType.JunctionEdgeObjectConnectivityMidspan:
          throw new InvalidOperationException($"The current schema version ({this.CurrentSchemaVersion}) does not support the AssociationType '{type}'.");
      }
    }

		/// <summary>
		/// Gets the <see cref="UtilityNetworkTopology"/> instance associated with the current <see cref="UtilityNetwork"/>.
		/// </summary>
		/// <returns>Return the <see cref="UtilityNetworkTopology"/> instance for the current UtilityNetwork.</returns>
		/// <exception cref="ArcGIS.Core.Data.GeodatabaseSchemaException">Thrown when the network topology layer could not be opened due to schema errors.</exception>
		/// <exception cref="ArcGIS.Core.Data.GeodatabaseCatalogDatasetException">Thrown when the network topology layer could not be found.</exception>
		/// <remarks>.NET Framework only.</remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal UtilityNetworkTopology GetNetworkTopology()
		{
			ValidateCall();
			try
			{
				var nativeHandle = ArcGIS.Core.Internal.Interop.UtilityNetwork.UtilityNetwork_GetNetworkTopology(Handle);
				return new UtilityNetworkTopology(nativeHandle, this);
			}
			catch(COMException exc)
			{
				throw GeodatabaseExceptionUtil.TranslateException(exc);
			}
		}

    /// <summary>
    /// Gets the <see cref="DiagramManager"/> instance associated with the current <see cref="UtilityNetwork"/>.
    /// </summary>
    /// <returns>Return the <see cref="DiagramManager"/> instance for the current <see cref="UtilityNetwork"/>.</returns>
    /// <exception cref="ArcGIS.Core.Data.GeodatabaseSchemaException">Thrown when the diagram dataset could not be opened due to schema errors.</exception>
    /// <exception cref="ArcGIS.Core.Data.GeodatabaseCatalogDatasetException">Thrown when the diagram dataset could not be found due to a database error.</exception>
    /// <remarks>.NET Framework only.</remarks>
    public DiagramManager GetDiagramManager()
    {
      ValidateCall();
      try
      {
        var nativeHandle = ArcGIS.Core.Internal.Interop.UtilityNetwork.UtilityNetwork_GetDiagramDataset(Handle);
        return new DiagramManager(nativeHandle);
      }
      catch(COMException exc)
      {
        throw GeodatabaseExceptionUtil.TranslateException(exc);
      }
    }

    /// <summary>
    /// Gets the table associated with the specified <paramref name="networkSource"/>.
    /// </summary>
    /// <param name="networkSource">The NetworkSource object for the Table to be retrieved.</param>
    /// <returns>A table belonging to the specified <paramref name="networkSource"/>.</returns>
    /// <exception cref="ArcGIS.Core.Data.GeodatabaseTableException">Thrown if the feature class is not found in the database.</exception>
    public Table GetTable(NetworkSource networkSource)
    {
      GeodatabaseUtil.ThrowIfArgumentIsNull(networkSource, nameof(networkSource));
      // The network source name is turned into the name the geodatabase expects, for example by
      // adding qualifiers, before the dataset is opened. The caller owns and disposes the returned
      // Table.
      var tableName = Definition.GetCanonicalNameForDataset(networkSource.Name);
      return this.Geodatabase.OpenDataset<Table>(tableName);
    }

    /// <summary>
    /// Gets a list of associations for the requested <paramref name="element"/>.
    /// </summary>
    /// <param name="element">The element whose associations will be retrieved from the utility network.</param>
    /// <returns>A list of associations which reference the specified <paramref name="element"/>.</returns>
    /// <exception cref="ArcGIS.Core.Data.GeodatabaseCatalogDatasetException">Thrown if the events fail to subscribe.</exception>
    /// <exception cref="ArcGIS.Core.Data.GeodatabaseSchemaException">Thrown if the feature class has an incorrect schema or improperly defined Row.</exception>
    /// <exception cref="ArcGIS.Core.Data.GeodatabaseTableException">Thrown if an error occurs obtaining the association rows.</exception>
    /// <exception cref="ArcGIS.Core.Data.UtilityNetwork.UtilityNetworkException">Thrown when the operation fails.</exception>
    /// <remarks>.NET Framework only.</remarks>
    public IReadOnlyList<Association> GetAssociations(Element element)
    {
      return GetAssociationsInternal(element, AssociationType.Undefined);
    }

    /// <summary>
    /// Gets a list of associations for the requested <paramref name="element"/> and <paramref name="associationType"/>.
    /// </summary>
    /// <param name="element">The element whose associations will be retrieved from the utility network.</param>
    /// <param name="associationType">The type of association to find.</param>
    /// <returns>A list of associations which match the specific <paramref name="element"/>.</returns>
    /// <exception cref="ArcGIS.Core.Data.GeodatabaseCatalogDatasetException">Thrown if the events fail to subscribe.</exception>
    /// <exception cref="ArcGIS.Core.Data.GeodatabaseSchemaException">Thrown if the feature class has an incorrect schema or improperly defined Row.</exception>
    /// <exception cref="ArcGIS.Core.Data.GeodatabaseTableException">Thrown if an error occurs obtaining the association rows.</exception>
    /// <exception cref="ArcGIS.Core.Data.UtilityNetwork.UtilityNetworkException">Thrown when the operation fails.</exception>
    /// <remarks>
    /// .NET Framework only.
    /// </remarks>
    public IReadOnlyList<Association> GetAssociations(Element element, AssociationType associationType)
    {
      // From the enum, you cannot pass in the undefined value
      if(associationType < AssociationType.JunctionJunctionConnectivity || associationType > AssociationType.JunctionEdgeObjectConnectivityMidspan)
      {
        throw new ArgumentOutOfRangeException(nameof(associationType));
      }
      return GetAssociationsInternal(element, associationType);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private IReadOnlyList<Association> GetAssociationsInternal(Element element, AssociationType associationType)
    {
      ValidateCall();
      GeodatabaseUtil.ThrowIfArgumentIsNull(element, nameof(element));
      ThrowIfJunctionEdgeObjectAssociationTypeIsNotSupported(associationType);

      try
      {
        // -1 is sent when the element has no terminal, which asks for associations on any terminal
        // of that element.
        int terminalId = element.Terminal != null ? element.TerminalID : -1;

        // Global IDs go to the native call in the braced "B" form, for example
        // "{xxxxxxxx-xxxx-...}". The association type is passed as its integer value, and
        // Undefined means all types.
        ArcGIS.Core.Internal.Interop.UtilityNetwork.UtilityNetwork_GetAssociations(Handle, element.NetworkSource.ID, element.GlobalID.ToString("B"), terminalId, (int)associationType,
          out var objectIDsArray, out var globalIDsArray, out var associationTypesArray, out var isContentVisiblesArray,
          out var percentAlongsArray, out var fromNetworkSourceIdsArray, out var fromGlobalIDsArray, out var fromTerminalIDsArray,
          out var fromFirstUnitsArray, out var fromLastUnitsArray, out var fromIsTelecomElementsArray,
          out var toNetworkSourceIdsArray, out var toGlobalIDsArray, out var toTerminalIDsArray, out var toFirstUnitsArray,
          out var toLastUnitsArray, out var toIsTelecomElementsArray);

        var associationRows = new List<AssociationRow>();

        // loop through the returned array, creating intermediate AssociationRow objects to pass around
        for(int i = 0; i < objectIDsArray.Length; i++)
        {
          // An association row is kept only if its own global ID and both end global IDs parse as
          // Guids. Rows that fail to parse are dropped silently rather than raising an error.
          if(Guid.TryParse(globalIDsArray[i], out var globalIDResult)
          && Guid.TryParse(fromGlobalIDsArray[i], out var fromGlobalIDResult)
          && Guid.TryParse(toGlobalIDsArray[i], out var toGlobalIDResult))
          {
            // The native layer uses -1 for "no unit value". It is mapped back to null here, so
            // that non-telecom ends carry null unit values.
            short? fromFirstUnit = fromFirstUnitsArray[i] == -1 ? null : fromFirstUnitsArray[i];
            short? fromLastUnit = fromLastUnitsArray[i] == -1 ? null : fromLastUnitsArray[i];
            short? toFirstUnit = toFirstUnitsArray[i] == -1 ? null : toFirstUnitsArray[i];
            short? toLastUnit = toLastUnitsArray[i] == -1 ? null : toLastUnitsArray[i];
            associationRows.Add(new AssociationRow(objectIDsArray[i], globalIDResult, (AssociationType)associationTypesArray[i], isContentVisiblesArray[i],
              percentAlongsArray[i], fromNetworkSourceIdsArray[i], fromGlobalIDResult, fromTerminalIDsArray[i], fromFirstUnit, fromLastUnit, fromIsTelecomElementsArray[i],
              toNetworkSourceIdsArray[i], toGlobalIDResult, toTerminalIDsArray[i], toFirstUnit, toLastUnit, toIsTelecomElementsArray[i]));
          }
        }

        if(associationRows.Count < 1)
        {
          // query returned no rows, no Association objects to return
          return new List<Association>().AsReadOnly();
        }

        // second pass through: only fill in information needed to complete Elements
        var featureInformationMapping = GetFeatureInformationMapping(associationRows);
        return CreateAssociationWrappers(associationRows, featureInformationMapping);
      }
      catch(COMException exc)
      {
        if(IsInServiceMode)
        {
          throw ServiceExceptionUtil.TranslateException(exc);
        }
        throw GeodatabaseExceptionUtil.TranslateException(exc);
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private Dictionary<Guid, ValueTuple<NetworkSource, AssetGroup, AssetType, long>> GetFeatureInformationMapping(List<AssociationRow> associationRows)
    {
      // Go through each association row and remember the networksource ID and globalIDs that we encounter
      Dictionary<int, HashSet<Guid>> networkSourceIDToGuidLookupTable = new Dictionary<int, HashSet<Guid>>();
      foreach(var associationRow in associationRows)
      {
        if(networkSourceIDToGuidLookupTable.TryGetValue(associationRow.FromNetworkSourceID, out var fromGlobalID))
        {
          fromGlobalID.Add(associationRow.FromGlobalID);
        }
        else
        {
          networkSourceIDToGuidLookupTable.Add(associationRow.FromNetworkSourceID, new HashSet<Guid> { associationRow.FromGlobalID });
        }

        if(networkSourceIDToGuidLookupTable.TryGetValue(associationRow.ToNetworkSourceID, out var toGlobalID))
        {
          toGlobalID.Add(associationRow.ToGlobalID);
        }
        else
        {
          networkSourceIDToGuidLookupTable.Add(associationRow.ToNetworkSourceID, new HashSet<Guid> { associationRow.ToGlobalID });
        }
      }

      // for each network source ID, generate the relevant information needed for
      // making an element -> assettype
      var globalIDsToFeatureInformationMapping = new Dictionary<Guid, ValueTuple<NetworkSource, AssetGroup, AssetType, long>>();
      const string inClauseFormat = "'{0}'";
      // Each network source is resolved by ID and its table is opened once. All collected global
      // IDs for that source are then searched in IN-clause batches.
      foreach(var networkSourceIDToGlobalIDsPair in networkSourceIDToGuidLookupTable)
      {
        var networkSource = Definition.GetNetworkSourceInternal(networkSourceIDToGlobalIDsPair.Key);

        // The source table is disposed after each source's batches are done.
        using(var associationElementTable = GetTable(networkSource))
        {
          // build the in-clause with the globalIDs collected above
          MultipleInClauseHelper multipleInClauseHelper = new MultipleInClauseHelper();
          foreach(var globalID in networkSourceIDToGlobalIDsPair.Value)
          {
            multipleInClauseHelper.Add(string.Format(inClauseFormat, globalID.ToString("B").ToUpper()));
          }

          // MultipleInClauseHelper splits the quoted IDs into several IN lists, so that no single
          // WHERE clause grows past the query limit. Each list becomes its own search.
          var whereClauses = multipleInClauseHelper.GetList();
          foreach(var whereClause in whereClauses)
          {
            QueryFilter filter = new QueryFilter
            {
              SubFields = $"{associationElementTable.Definition.GetObjectIDField()},GLOBALID,{Definition.GetAssetGroupFieldInternal()},{Definition.GetAssetTypeFieldInternal()}",
              WhereClause = $"GLOBALID IN ({whereClause})"
            };

            // query it, filling in the other values of ValueTuple<NetworkSource, AssetGroup, AssetType, long>
            using(var rowCursor = associationElementTable.Search(filter, true))
            {
              while(rowCursor.MoveNext())
              {
                using(var row = rowCursor.Current)
                {
                  long objectID = row.GetObjectID();
                  int connectivityRuleID = Convert.ToInt32(row[Definition.GetAssetGroupFieldInternal()]);
                  short subtypeCode = Convert.ToInt16(row[Definition.GetAssetTypeFieldInternal()]);
                  AssetGroup assetGroup = networkSource.GetAssetGroupInternal(connectivityRuleID);
                  AssetType assetType = null;
                  if(assetGroup != null)
                  {
                    assetType = assetGroup.GetAssetTypeInternal(subtypeCode);
                  }

                  // Dictionary.Add throws on a duplicate key, so this step relies on each global
                  // ID appearing in only one row across the searched tables.
                  globalIDsToFeatureInformationMapping.Add(row.GetGlobalID(), new ValueTuple<NetworkSource, AssetGroup, AssetType, long>(networkSource, assetGroup, assetType, objectID));
                }
              }
            }
          }
        }
      }
      return globalIDsToFeatureInformationMapping;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private IReadOnlyList<Association> CreateAssociationWrappers(List<AssociationRow> associationRows, Dictionary<Guid, ValueTuple<NetworkSource, AssetGroup, AssetType, long>> featureInformationMapping)
    {
      var associations = new List<Association>();
      foreach(var associationRow in associationRows)
      {
        Element fromElement = null;
        Element toElement = null;

        // An end whose global ID was not found in its table is traced and left null, rather than
        // failing the whole query. The Association is still added, with that null end.
        if(featureInformationMapping.TryGetValue(associationRow.FromGlobalID, out var fromInformation))
        {
          var convertedFromTerminal = UtilityNetworkUtil.CreateTerminal(associationRow.FromTerminalID, fromInformation.Item3);
          if(associationRow.FromIsTelecomElement)
          {
            // Telecom unit values come from the association row itself, because the feature query
            // above does not read unit fields.
            fromElement = new TelecomElement(fromInformation.Item1, fromInformation.Item2, fromInformation.Item3, associationRow.FromGlobalID, fromInformation.Item4, convertedFromTerminal, associationRow.FromUnitValues);
          }
          else
          {
            fromElement = new Element(fromInformation.Item1, fromInformation.Item2, fromInformation.Item3, associationRow.FromGlobalID, fromInformation.Item4, convertedFromTerminal);
          }
        }
        else
        {
          System.Diagnostics.Trace.WriteLine("The featureInformationMapping dictionary was not created properly. Could not locate the globalID " + associationRow.FromGlobalID.ToString("B").ToUpper());
        }

        if(featureInformationMapping.TryGetValue(associationRow.ToGlobalID, out var toInformation))
        {
          var convertedToTerminal = UtilityNetworkUtil.CreateTerminal(associationRow.ToTerminalID, toInformation.Item3);
          if(associationRow.ToIsTelecomElement)
          {
            toElement = new TelecomElement(toInformation.Item1, toInformation.Item2, toInformation.Item3, associationRow.ToGlobalID, toInformation.Item4, convertedToTerminal, associationRow.ToUnitValues);
          }
          else
          {
            toElement = new Element(toInformation.Item1, toInformation.Item2, toInformation.Item3, associationRow.ToGlobalID, toInformation.Item4, convertedToTerminal);
          }
        }
        else
        {
          System.Diagnostics.Trace.WriteLine("The featureInformationMapping dictionary was not created properly. Could not locate the globalID " + associationRow.ToGlobalID.ToString("B").ToUpper());
        }

        associations.Add(new Association(associationRow.AssociationType, fromElement, toElement, associationRow.IsContentVisible, associationRow.ObjectID, associationRow.GlobalID, associationRow.PercentAlong, this));
      }

      return associations.AsReadOnly();
    }

    /// <summary>
    /// Fills in the AssetGroup, AssetType, ObjectID, and Terminal (from TerminalId) of the intermediate element.
    /// </summary>
    /// <param name="intermediateElement">The element to fill in values for.</param>
    /// <param name="nameToFeatureClassLookupTable">A cached dictionary of names of feature classes to Table instances.</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal Element FillInRequiredValuesForElement(ElementHelper intermediateElement, Dictionary<string, Table> nameToFeatureClassLookupTable)
    {
      GeodatabaseUtil.ThrowIfArgumentIsNull(intermediateElement, nameof(intermediateElement));
      GeodatabaseUtil.ThrowIfArgumentIsNull(nameToFeatureClassLookupTable, nameof(nameToFeatureClassLookupTable));

      var networkSourceName = intermediateElement.NetworkSource.Name;
      // Opened tables are cached in the caller's dictionary by network source name. The caller
      // therefore owns and disposes them, and one table serves many elements.
      if(!nameToFeatureClassLookupTable.ContainsKey(networkSourceName))
      {
        var networkSourceCanonicalName = this.Definition.GetCanonicalNameForDataset(networkSourceName);
        var networkSourceDataset = this.Geodatabase.OpenDataset<Table>(networkSourceCanonicalName);
        nameToFeatureClassLookupTable.Add(networkSourceName, networkSourceDataset);
      }

      var associationElementTable = nameToFeatureClassLookupTable[networkSourceName];
      QueryFilter filter = new QueryFilter
      {
        SubFields = $"{associationElementTable.Definition.GetObjectIDField()},GLOBALID,{Definition.GetAssetGroupFieldInternal()},{Definition.GetAssetTypeFieldInternal()}",
        WhereClause = $"GLOBALID = '{intermediateElement.GlobalID.ToString("B").ToUpper()}'"
      };

      // If no row matches the global ID, the element is still returned, with ObjectID -1 and null
      // asset group and type.
      long objectID = -1;
      AssetGroup assetGroup = null;
      AssetType assetType = null;
      TelecomUnitValues unitValues = default(TelecomUnitValues);
      using(RowCursor rowCursor = associationElementTable.Search(filter, true))
      {
        while(rowCursor.MoveNext())
        {
          using(Row row = rowCursor.Current)
          {
            objectID = row.GetObjectID();
            int connectivityRuleID = Convert.ToInt32(row[Definition.GetAssetGroupFieldInternal()]);
            short subtypeCode = Convert.ToInt16(row[Definition.GetAssetTypeFieldInternal()]);
            assetGroup = intermediateElement.NetworkSource.GetAssetGroupInternal(connectivityRuleID);
            if(assetGroup != null)
            {
              assetType = assetGroup.GetAssetTypeInternal(subtypeCode);
            }
            if(intermediateElement.NetworkSource.IsFromTelecomDomain)
            {
              unitValues = TelecomUtil.GetTelecomUnitValues(this.Definition, row);
            }
            // Only the first matching row is used, since a global ID identifies at most one
            // feature.
            break;
          }
        }
      }
      ArcGIS.Core.Data.UtilityNetwork.Terminal terminal = UtilityNetworkUtil.CreateTerminal(intermediateElement.TerminalID, assetType);
      if(intermediateElement.NetworkSource.IsFromTelecomDomain)
      {
        return new TelecomElement(intermediateElement.NetworkSource, assetGroup, assetType, intermediateElement.GlobalID, objectID, terminal, unitValues);
      }

      return new Element(intermediateElement.NetworkSource, assetGroup, assetType, intermediateElement.GlobalID, objectID, terminal);
    }

    /// <summary>
    /// Retrieves the associations that are visible at the current map scale and within the specified
    /// <paramref name="extent"/>.
    ///
    /// <paramref name="extent"/> may not be null and should contain valid coordinates.
    /// </summary>
    /// <param name="extent">The area of interest.</param>
    /// <returns>A list of associations that are within the specified extent.</returns>
    /// <exception cref="ArcGIS.Core.Data.GeodatabaseCatalogDatasetException">Thrown when an event fails to subscribe.</exception>
    /// <exception cref="ArcGIS.Core.Data.GeodatabaseSchemaException">Thrown when an error occurs using the feature classes in the row cache, which is caused by schema errors.</exception>
    /// <exception cref="ArcGIS.Core.Data.GeodatabaseTableException">Thrown when an error occurs fetching specific rows from the geodatabase, or when the operation fails.</exception>
    /// <remarks>
    /// <para> This method requires an Desktop ArcGIS Pro license or an ArcGIS Enterprise provisioned role.</para>
    /// <para>.NET Framework only.</para>
    /// </remarks>
    public IReadOnlyList<AssociationFeature> GetAssociationFeatures(Envelope extent)
    {
      return GetAssociationFeaturesInternal(extent, AssociationType.Undefined);
    }

    /// <summary>
    /// Retrieves the associations that are visible at the current map scale and within the specified
    /// <paramref name="extent"/> of a specified <paramref name="associationType"/>.
    ///
    /// <paramref name="extent"/> may not be null and should contain valid coordinates.
    /// </summary>
    /// <param name="extent">The area of interest.</param>
    /// <param name="associationType">The type of associations to return.</param>
    /// <returns>A list of associations that are within the specified extent.</returns>
    /// <exception cref="ArcGIS.Core.Data.GeodatabaseCatalogDatasetException">Thrown when an event fails to subscribe.</exception>
    /// <exception cref="ArcGIS.Core.Data.GeodatabaseSchemaException">Thrown when an error occurs using the feature classes in the row cache, which is caused by schema errors.</exception>
    /// <exception cref="ArcGIS.Core.Data.GeodatabaseTableException">Thrown when an error occurs fetching specific rows from the geodatabase, or when the operation fails.</exception>
    /// <remarks>
    /// <para> This method requires an Desktop ArcGIS Pro license or an ArcGIS Enterprise provisioned role.</para>
    /// <para>.NET Framework only.</para>
    /// </remarks>
    public IReadOnlyList<AssociationFeature> GetAssociationFeatures(Envelope extent, AssociationType associationType)
    {
      // From the enum, you cannot pass in the undefined value
      if(associationType < AssociationType.JunctionJunctionConnectivity || associationType > AssociationType.JunctionEdgeObjectConnectivityMidspan)
      {
        throw new ArgumentOutOfRangeException(nameof(associationType));
      }
      return GetAssociationFeaturesInternal(extent, associationType);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private IReadOnlyList<AssociationFeature> GetAssociationFeaturesInternal(Envelope extent, AssociationType associationType)
    {
      ValidateCall();
      // A null extent is not allowed here, unlike topology validation, where null means the whole
      // network.
      GeodatabaseUtil.ThrowIfArgumentIsNull(extent, nameof(extent));
      ThrowIfJunctionEdgeObjectAssociationTypeIsNotSupported(associationType);

      var retrievedAssociationTypes = DetermineAssociationTypes(associationType);
      // Containment is rejected here. DetermineAssociationTypes only sets that flag when
      // Containment is requested explicitly, never for Undefined.
      if(retrievedAssociationTypes.Item3)
      {
        throw new NotSupportedException($"{nameof(GetAssociationFeatures)}() does not currently support 'Containment' association type.");
      }

      IntPtr geometryHandle = IntPtr.Zero;
      CoreObjectsBase geometryAsCoreObjectsBase = null;
      try
      {
        // The spatial reference of the extent is passed separately. Without one, a null handle is
        // sent.
        if(extent.SpatialReference != null)
        {
          geometryAsCoreObjectsBase = extent.SpatialReference.ToCoreObjectsBase();
          geometryHandle = geometryAsCoreObjectsBase.Handle;
        }

        ArcGIS.Core.Internal.Interop.UtilityNetwork.UtilityNetwork_GetAssociationFeatures(Handle, extent.Handle, retrievedAssociationTypes.Item1, retrievedAssociationTypes.Item2, retrievedAssociationTypes.Item3,
          geometryHandle, out var associationTypes, out var geometryHandles, out var associationObjectIDs, out var associationGlobalIDs,
          out var fromNetworkSourceIDs, out var fromGlobalIDs, out var fromTerminalIDs, out var toNetworkSourceIDs, out var toGlobalIDs, out var toTerminalIDs);

        // If any output array is null, the native call is treated as having returned no
        // associations, and an empty list comes back.
        if(associationTypes == null || geometryHandles == null || fromGlobalIDs == null || fromNetworkSourceIDs == null || fromTerminalIDs == null || associationGlobalIDs == null || toGlobalIDs == null || toNetworkSourceIDs == null || toTerminalIDs == null)
        {
          return new List<AssociationFeature>(0).AsReadOnly();
        }

        // Association features are built in three steps. First come incomplete elements, then one
        // batched lookup per source, and then complete elements.
        var intermediateAssociationFeatures = CreateIntermediateAssociationFeatures(associationTypes, geometryHandles, associationObjectIDs,
          associationGlobalIDs, fromNetworkSourceIDs, fromGlobalIDs, fromTerminalIDs, toNetworkSourceIDs, toGlobalIDs, toTerminalIDs);
        var networkSourceNameToGlobalIdToAssetTypeLookupTable = CreateGlobalIDToAssetTypeLookupTable(intermediateAssociationFeatures);
        return CreateAssociationFeatures(intermediateAssociationFeatures, networkSourceNameToGlobalIdToAssetTypeLookupTable);
      }
      catch(COMException exc)
      {
        if(IsInServiceMode)
        {
          throw ServiceExceptionUtil.TranslateException(exc);
        }
        throw GeodatabaseExceptionUtil.TranslateException(exc);
      }
      finally
      {
        geometryAsCoreObjectsBase?.Dispose();
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private Tuple<bool, bool, bool> DetermineAssociationTypes(AssociationType associationType)
    {
      bool isConnectivity = false;
      bool isAttachment = false;
      bool isContainment = false;
      // Only JunctionJunctionConnectivity sets the connectivity flag. The junction-edge types
      // leave all three flags false. Undefined selects connectivity and attachment but not
      // containment.
      if(associationType == AssociationType.JunctionJunctionConnectivity)
      {
        isConnectivity = true;
      }
      else if(associationType == AssociationType.Attachment)
      {
        isAttachment = true;
      }
      else if(associationType == AssociationType.Containment)
      {
        isContainment = true;
      }
      else if(associationType == AssociationType.Undefined)
      {
        isConnectivity = true;
        isAttachment = true;
      }

      return Tuple.Create(isConnectivity, isAttachment, isContainment);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private List<Tuple<ElementHelper, ElementHelper, AssociationType, Geometry, long, Guid>> CreateIntermediateAssociationFeatures(
      AssociationType[] associationTypes, IntPtr[] geometryHandles, long[] associationObjectIDs, string[] associationGlobalIDs,
      int[] fromNetworkSourceIDs, string[] fromGlobalIDs, int[] fromTerminalIDs, int[] toNetworkSourceIDs, string[] toGlobalIDs, int[] toTerminalIDs)
    {
      var intermediateAssociationFeatures = new List<Tuple<ElementHelper, ElementHelper, AssociationType, Geometry, long, Guid>>();

      for(int i = 0; i < associationTypes.Length; i++)
      {
        var fromElement = CreateIncompleteElement(fromNetworkSourceIDs[i], fromGlobalIDs[i], fromTerminalIDs[i]);
        var toElement = CreateIncompleteElement(toNetworkSourceIDs[i], toGlobalIDs[i], toTerminalIDs[i]);
        // A zero geometry handle gives a null geometry on the feature. The wrapper is created with
        // the second argument false.
        var geometryHandle = geometryHandles[i] == IntPtr.Zero ? null : ArcGIS.Core.Internal.Interop.CreateGeometryWrapperOnHandle(geometryHandles[i], false);

        Guid globalID = Guid.Empty;
        // An unparsable global ID leaves Guid.Empty in its place, and it is not reported.
        Guid.TryParse(associationGlobalIDs[i], out globalID);

        intermediateAssociationFeatures.Add(Tuple.Create(fromElement, toElement, associationTypes[i], geometryHandle, associationObjectIDs[i], globalID));
      }

      return intermediateAssociationFeatures;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private ElementHelper CreateIncompleteElement(int networkSourceID, string globalIDString, int terminalID)
    {
      // Leave AssetGroup and AssetType empty to remain incomplete until more work is needed
      Guid globalID = Guid.Empty;
      Guid.TryParse(globalIDString, out globalID);
      // The asset group and asset type are given as -1, meaning "unknown". They are filled in
      // later from the batched table query.
      return Definition.CreateElement(networkSourceID, -1, -1, globalID, terminalID);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private Dictionary<string, Dictionary<Guid, Tuple<long, int, short>>> CreateGlobalIDToAssetTypeLookupTable(
      List<Tuple<ElementHelper, ElementHelper, AssociationType, Geometry, long, Guid>> intermediateAssociationFeatures)
    {
      var networkSourceNameToGlobalIDToAssetTypeLookupTable
        = new Dictionary<string, Dictionary<Guid, Tuple<long, int, short>>>(StringComparer.OrdinalIgnoreCase);

      foreach(var intermediateAssociationFeature in intermediateAssociationFeatures)
      {
        var fromFeature = intermediateAssociationFeature.Item1;
        var toFeature = intermediateAssociationFeature.Item2;

        // add the network source and associated global ids to a dictionary
        PopulateNetworkSourceNameToGlobalIDLookupTable(fromFeature, networkSourceNameToGlobalIDToAssetTypeLookupTable);
        PopulateNetworkSourceNameToGlobalIDLookupTable(toFeature, networkSourceNameToGlobalIDToAssetTypeLookupTable);
      }

      PopulateGlobalIDToAssetTypeLookupTable(networkSourceNameToGlobalIDToAssetTypeLookupTable);

      return networkSourceNameToGlobalIDToAssetTypeLookupTable;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private void PopulateNetworkSourceNameToGlobalIDLookupTable(
      ElementHelper intermediateAssociationFeature,
      Dictionary<string, Dictionary<Guid, Tuple<long, int, short>>> networkSourceNameToGlobalIDToAssetTypeLookupTable)
    {
      var networkSource = intermediateAssociationFeature.NetworkSource;
      if(!networkSourceNameToGlobalIDToAssetTypeLookupTable.ContainsKey(networkSource.Name))
      {
        networkSourceNameToGlobalIDToAssetTypeLookupTable[networkSource.Name] = new Dictionary<Guid, Tuple<long, int, short>>();
      }

      var networkSourceNameToGlobalIDToAssetTypeDictionary = networkSourceNameToGlobalIDToAssetTypeLookupTable[networkSource.Name];
      var globalID = intermediateAssociationFeature.GlobalID;
      if(!networkSourceNameToGlobalIDToAssetTypeDictionary.ContainsKey(globalID))
      {
        // A null value marks a global ID as "to be looked up". It is replaced with a tuple once
        // its row is read.
        networkSourceNameToGlobalIDToAssetTypeDictionary[globalID] = null;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private void PopulateGlobalIDToAssetTypeLookupTable(
      Dictionary<string, Dictionary<Guid, Tuple<long, int, short>>> networkSourceNameToGlobalIDToAssetTypeLookupTable)
    {
      const string inClauseFormat = "'{0}'";

      foreach(var networkSourceNameToGlobalID in networkSourceNameToGlobalIDToAssetTypeLookupTable)
      {
        var networkSourceName = networkSourceNameToGlobalID.Key;
        var globalIDs = networkSourceNameToGlobalID.Value;

        MultipleInClauseHelper multipleInClauseHelper = new MultipleInClauseHelper();
        foreach(var globalID in globalIDs.Keys)
        {
          multipleInClauseHelper.Add(string.Format(inClauseFormat, globalID.ToString("B").ToUpper()));
        }

        var whereClauses = multipleInClauseHelper.GetList();

        var networkSourceCanonicalName = this.Definition.GetCanonicalNameForDataset(networkSourceName);

        // The table is opened once per network source name, and all of that source's batches run
        // against it.
        using(var intermediateTable = this.Geodatabase.OpenDataset<Table>(networkSourceCanonicalName))
        {
          foreach(var whereClause in whereClauses)
          {
            QueryFilter filter = new QueryFilter
            {
              SubFields = $"{intermediateTable.Definition.GetObjectIDField()},GLOBALID,{Definition.GetAssetGroupFieldInternal()},{Definition.GetAssetTypeFieldInternal()}",
              WhereClause = $"GLOBALID IN ({whereClause})"
            };

            // query it, filling in the object ID, asset group and asset type of each global ID
            using(var rowCursor = intermediateTable.Search(filter, true))
            {
              while(rowCursor.MoveNext())
              {
                using(var row = rowCursor.Current)
                {
                  long objectID = row.GetObjectID();
                  int connectivityRuleID = Convert.ToInt32(row[Definition.GetAssetGroupFieldInternal()]);
                  short subtypeCode = Convert.ToInt16(row[Definition.GetAssetTypeFieldInternal()]);

                  Guid globalIDResult = Guid.Empty;
                  Guid.TryParse(row["GLOBALID"].ToString(), out globalIDResult);

                  // Only global IDs collected earlier are filled in. Any other rows returned by
                  // the IN clause are ignored.
                  if(globalIDs.ContainsKey(globalIDResult))
                  {
                    globalIDs[globalIDResult] = Tuple.Create(objectID, connectivityRuleID, subtypeCode);
                  }
                }
              }
            }
          }
        }
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private IReadOnlyList<AssociationFeature> CreateAssociationFeatures(List<Tuple<ElementHelper, ElementHelper, AssociationType, Geometry, long, Guid>> intermediateAssociationFeatures, Dictionary<string, Dictionary<Guid, Tuple<long, int, short>>> networkSourceNameToGlobalIdToAssetTypeLookupTable)
    {
      var associationFeatures = new List<AssociationFeature>();

      foreach(var intermediateAssociationFeature in intermediateAssociationFeatures)
      {
        var fromElement = intermediateAssociationFeature.Item1;
        var toElement = intermediateAssociationFeature.Item2;

        var fromFeature = CreateCompleteElement(fromElement, networkSourceNameToGlobalIdToAssetTypeLookupTable);
        var toFeature = CreateCompleteElement(toElement, networkSourceNameToGlobalIdToAssetTypeLookupTable);

        var associationType = intermediateAssociationFeature.Item3;
        var geometry = intermediateAssociationFeature.Item4;
        var objectID = intermediateAssociationFeature.Item5;
        var guid = intermediateAssociationFeature.Item6;

        // Association features are always built with content visibility set to false, because the
        // native call does not return that flag.
        associationFeatures.Add(new AssociationFeature(associationType, fromFeature, toFeature, false, objectID, guid, geometry, this));
      }

      return associationFeatures;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private Element CreateCompleteElement(ElementHelper intermediateElement,
      Dictionary<string, Dictionary<Guid, Tuple<long, int, short>>> networkSourceNameToGlobalIdToAssetTypeLookupTable)
    {
      var networkSource = intermediateElement.NetworkSource;
      var globalID = intermediateElement.GlobalID;

      // This indexer assumes every element's global ID was found in its source table. A null tuple
      // here means the row was missing.
      var objectIDConnectivityRuleIDSubtypeCodeTuples = networkSourceNameToGlobalIdToAssetTypeLookupTable[networkSource.Name][globalID];
      long objectID = objectIDConnectivityRuleIDSubtypeCodeTuples.Item1;
      int connectivityRuleID = objectIDConnectivityRuleIDSubtypeCodeTuples.Item2;
      short subtypeCode = objectIDConnectivityRuleIDSubtypeCodeTuples.Item3;

      var assetGroup = networkSource.GetAssetGroupInternal(connectivityRuleID);
      AssetType assetType = null;
      if(assetGroup != null)
      {
        assetType = assetGroup.GetAssetTypeInternal(subtypeCode);
      }
      ArcGIS.Core.Data.UtilityNetwork.Terminal terminal = UtilityNetworkUtil.CreateTerminal(intermediateElement.TerminalID, assetType);

      if(networkSource.IsFromTelecomDomain)
      {
        // The unit values of a telecom end are read with a separate query for each element,
        // because the feature arrays do not carry them.
        TelecomUnitValues unitValues = TelecomUtil.GetTelecomUnitValues(this, networkSource, globalID);
        return new TelecomElement(intermediateElement.NetworkSource, assetGroup, assetType, intermediateElement.GlobalID, objectID, terminal, unitValues);
      }
      return new Element(intermediateElement.NetworkSource, assetGroup, assetType, intermediateElement.GlobalID, objectID, terminal);
    }

    /// <summary>
    /// Traverses the associations of a Utility Network from a list of start elements.
    /// Each "traversal" of the utility network will involve using a starting <see cref="Element"/> with traversal paramters specified within a <see cref="TraverseAssociationsDescription"/>
    /// and return a list of associated elements to the starting <see cref="Element"/> with the specified parameters.
    /// </summary>
    /// <param name="startElements">The list of <see cref="Element"/> objects to act as the starting points for the network traversal.</param>
    /// <param name="traverseAssociationsDescription">The <see cref="TraverseAssociationsDescription"/> defining the parameters for the network traversal.</param>
    /// <returns>
    /// A <see cref="TraverseAssociationsResult"/> containing a list of associations and a mapping of elements included within the results to their
    /// respective <see cref="FieldValue"/> definitions.
    /// </returns>
    /// <exception cref="ArgumentException">
    /// Thrown if the list of starting elements is empty.
    /// </exception>
    /// <exception cref="NotSupportedException">
    /// <para>
    /// Thrown if the database is unable to perform the <see cref="TraverseAssociations(IEnumerable{Element}, TraverseAssociationsDescription)"/> operation.
    /// </para>
    /// <para>
    /// The ArcGIS Enterprise version must be 10.8.2 or higher to successfully perform the operation.
    /// </para>
    /// </exception>
    public TraverseAssociationsResult TraverseAssociations(IEnumerable<Element> startElements, TraverseAssociationsDescription traverseAssociationsDescription)
    {
      ValidateCall();
      // The arguments are checked before the count, so a null enumerable throws
      // ArgumentNullException rather than failing during counting.
      GeodatabaseUtil.ThrowIfArgumentIsNull(startElements, nameof(startElements));
      GeodatabaseUtil.ThrowIfArgumentIsNull(traverseAssociationsDescription, nameof(traverseAssociationsDescription));

      // The enumerable is counted first and enumerated again below, so it must give the same
      // sequence both times.
      int startElementsCount = startElements.Count();

      if(startElementsCount < 1)
      {
        throw new ArgumentException("The list of starting elements cannot be empty.");
      }

      int[] networkSourceIDs = new int[startElementsCount];
      int[] terminalIDs = new int[startElementsCount];
      string[] globalIDs = new string[startElementsCount];

      int counter = 0;
      foreach(var startElement in startElements)
      {
        networkSourceIDs[counter] = startElement.NetworkSource.ID;
        terminalIDs[counter] = startElement.TerminalID;
        // Start global IDs are sent as upper-case braced strings.
        globalIDs[counter] = startElement.GlobalID.ToString("B").ToUpper();
        counter++;
      }

      try
      {
        ArcGIS.Core.Internal.Interop.UtilityNetwork.UtilityNetwork_TraverseAssociations(Handle, networkSourceIDs, globalIDs, terminalIDs,
        traverseAssociationsDescription.TraversalDirection, traverseAssociationsDescription.MaximumDepth,
        out var associationTypes, out var associationObjectIDs, out var associationGlobalIDs,
        out var fromNetworkSourceIDs, out var fromGlobalIDs, out var fromTerminalIDs, out var fromFirstUnits, out var fromLastUnits,
        out var toNetworkSourceIDs, out var toGlobalIDs, out var toTerminalIDs, out var toFirstUnits, out var toLastUnits,
        out var percentAlongs, out var isContentVisibles);

        // Additional fields are resolved separately for each network source while the result is
        // built.
        return CreateTraverseAssociationsResult(traverseAssociationsDescription.AdditionalFields, associationTypes, associationObjectIDs, associationGlobalIDs,
          fromNetworkSourceIDs, fromGlobalIDs, fromTerminalIDs, fromFirstUnits, fromLastUnits,
          toNetworkSourceIDs, toGlobalIDs, toTerminalIDs, toFirstUnits, toLastUnits,
          percentAlongs, isContentVisibles);
      }
      catch(COMException exc)
      {
        // 513: the operation is not supported
        if(GeodatabaseExceptionUtil.ParseSCodeFromHResult(exc.HResult) == 513)
        {
          throw new NotSupportedException("ArcGIS Enterprise versions 10.8.1 or lower do not support the traverse associations operation.");
        }
        else
        {
          throw GeodatabaseExceptionUtil.TranslateException(exc);
        }
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private TraverseAssociationsResult CreateTraverseAssociationsResult(List<string> additionalFields,
      AssociationType[] associationTypes, long[] associationObjectIDs, string[] associationGlobalIDs,
      int[] fromNetworkSourceIDs, string[] fromGlobalIDs, int[] fromTerminalIDs, short[] fromFirstUnits, short[] fromLastUnits,
      int[] toNetworkSourceIDs, string[] toGlobalIDs, int[] toTerminalIDs, short[] toFirstUnits, short[] toLastUnits,
      double[] percentAlongs, bool[] isContentVisibles)
    {
      // If any output array is null, the traversal is treated as having returned no associations.
      // An empty result with an empty field-value map comes back.
      if(associationTypes == null || associationObjectIDs == null || associationGlobalIDs == null
      || fromNetworkSourceIDs == null || fromGlobalIDs == null || fromTerminalIDs == null
      || fromFirstUnits == null || fromLastUnits == null || toNetworkSourceIDs == null
      || toGlobalIDs == null || toTerminalIDs == null || toFirstUnits == null || toLastUnits == null
      || percentAlongs == null || isContentVisibles == null)
      {
        // query returned no rows, no Association objects to return
        return new TraverseAssociationsResult(new List<Association>(0).AsReadOnly(),
          new Dictionary<Element, IReadOnlyList<FieldValue>>(0));
      }

      int length = associationGlobalIDs.Length;
      List<AssociationHelper> associationHelpers = new List<AssociationHelper>();
      HashSet<NetworkSource> networkSources = new HashSet<NetworkSource>();
      List<ElementHelper> elementHelpers = new List<ElementHelper>();

      for(int i = 0; i < length; i++)
      {
        // Global IDs that fail to parse become Guid.Empty, and the failure is not reported.
        Guid.TryParse(associationGlobalIDs[i], out var associationGlobalIDResult);

        Guid.TryParse(fromGlobalIDs[i], out var fromGlobalIDResult);
        Guid.TryParse(toGlobalIDs[i], out var toGlobalIDResult);
        // Unit values of -1 from the native layer mean "not set" and are mapped to null.
        short? fromFirstUnit = fromFirstUnits[i] == -1 ? null : fromFirstUnits[i];
        short? fromLastUnit = fromLastUnits[i] == -1 ? null : fromLastUnits[i];
        short? toFirstUnit = toFirstUnits[i] == -1 ? null : toFirstUnits[i];
        short? toLastUnit = toLastUnits[i] == -1 ? null : toLastUnits[i];

        // Leave AssetGroup and AssetType empty to remain incomplete until more work is needed
        ElementHelper fromElementHelper = Definition.CreateElement(fromNetworkSourceIDs[i], -1, -1, fromGlobalIDResult, fromTerminalIDs[i], fromFirstUnit, fromLastUnit);
        ElementHelper toElementHelper = Definition.CreateElement(toNetworkSourceIDs[i], -1, -1, toGlobalIDResult, toTerminalIDs[i], toFirstUnit, toLastUnit);
        elementHelpers.Add(fromElementHelper);
        elementHelpers.Add(toElementHelper);

        // cache the network sources and global ids that are encountered, so to prevent opening the dataset repeatedly so it can be closed only once
        networkSources.Add(fromElementHelper.NetworkSource);
        networkSources.Add(toElementHelper.NetworkSource);

        associationHelpers.Add(new AssociationHelper(associationTypes[i], fromElementHelper, toElementHelper, isContentVisibles[i], associationObjectIDs[i], associationGlobalIDResult, percentAlongs[i]));
      }

      Dictionary<NetworkSource, HashSet<Guid>> networkSourceGlobalIDsPairs = new Dictionary<NetworkSource, HashSet<Guid>>();
      foreach(var currentNetworkSource in networkSources)
      {
        // initialize a new GlobalID HashSet for the next NetworkSource key
        var globalIDs = new HashSet<Guid>();

        // loop through all of the elementHelpers and assign global IDs as the values to this new pairing
        foreach(var currentElementHelper in elementHelpers)
        {
          // NetworkSource instances are compared by reference here. Grouping therefore relies on
          // the definition handing back the same NetworkSource object for a given ID. This nested
          // loop costs sources × helpers comparisons. For example, 3 sources and 2,000 helpers
          // means 6,000 comparisons.
          if(currentNetworkSource == currentElementHelper.NetworkSource)
          {
            globalIDs.Add(currentElementHelper.GlobalID);
          }
        }

        networkSourceGlobalIDsPairs.Add(currentNetworkSource, globalIDs);
      }

      var globalIDsToAssociationElementHelperLookupTable = CreateGlobalIDsToAssociationElementHelperLookupTable(networkSourceGlobalIDsPairs, additionalFields);
      return CreateTraverseAssociationsResult(associationHelpers, globalIDsToAssociationElementHelperLookupTable);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private Dictionary<Guid, AssociationElementHelper> CreateGlobalIDsToAssociationElementHelperLookupTable(
      Dictionary<NetworkSource, HashSet<Guid>> networkSourceGlobalIDsPairs, List<string> additionalFieldNames)
    {
      Dictionary<Guid, AssociationElementHelper> globalIDsToAssociationElementHelperLookupTable = new Dictionary<Guid, AssociationElementHelper>();
      const string inClauseFormat = "'{0}'";

      // loop through each network source to get its table and search all of its rows
      foreach(var networkSourceGlobalIDsPair in networkSourceGlobalIDsPairs)
      {
        string networkSourceName = networkSourceGlobalIDsPair.Key.Name;
        string networkSourceCanonicalName = this.Definition.GetCanonicalNameForDataset(networkSourceName);

        using(Table associationElementTable = this.Geodatabase.OpenDataset<Table>(networkSourceCanonicalName))
        {
          StringBuilder subFields = new StringBuilder();
          subFields.Append($"{associationElementTable.Definition.GetObjectIDField()},GLOBALID,{Definition.GetAssetGroupFieldInternal()},{Definition.GetAssetTypeFieldInternal()}");

          // Create lists of additional fields to return to the user
          List<ValueTuple<string, FieldType>> fieldNames = new List<ValueTuple<string, FieldType>>();
          // Requested fields that do not exist in a given source table are skipped for that table,
          // so different sources can return different extra fields.
          if(additionalFieldNames != null)
          {
            foreach(var additionalFieldName in additionalFieldNames)
            {
              using(var field = associationElementTable.Definition.GetField(additionalFieldName))
              {
                if(field != null)
                {
                  fieldNames.Add(new ValueTuple<string, FieldType>(additionalFieldName, field.FieldType));
                  subFields.Append($",{additionalFieldName}");
                }
              }
            }
          }

          MultipleInClauseHelper multipleInClauseHelper = new MultipleInClauseHelper();
          foreach(var globalID in networkSourceGlobalIDsPair.Value)
          {
            multipleInClauseHelper.Add(string.Format(inClauseFormat, globalID.ToString("B").ToUpper()));
          }

          var whereClauses = multipleInClauseHelper.GetList();

          // search this network source through [potentially] multiple searches to avoid 10k limits
          AssetGroup assetGroup = null;
          AssetType assetType = null;
          long objectID = -1;
          Guid globalIDResult = Guid.Empty;
          // A single filter is reused across the IN-clause batches. Only its WhereClause changes
          // between searches.
          QueryFilter filter = new QueryFilter { SubFields = subFields.ToString() };
          foreach(var whereClause in whereClauses)
          {
            filter.WhereClause = $"GLOBALID IN ({whereClause})";
            using(RowCursor rowCursor = associationElementTable.Search(filter, true))
            {
              while(rowCursor.MoveNext())
              {
                using(Row row = rowCursor.Current)
                {
                  objectID = row.GetObjectID();
                  globalIDResult = row.GetGlobalID();
                  int connectivityRuleID = Convert.ToInt32(row[Definition.GetAssetGroupFieldInternal()]);
                  short subtypeCode = Convert.ToInt16(row[Definition.GetAssetTypeFieldInternal()]);

                  assetGroup = networkSourceGlobalIDsPair.Key.GetAssetGroupInternal(connectivityRuleID);
                  if(assetGroup != null)
                  {
                    assetType = assetGroup.GetAssetTypeInternal(subtypeCode);
                  }
                  else
                  {
                    assetType = null;
                  }

                  List<FieldValue> additionalFieldValues = new List<FieldValue>();
                  foreach(var fieldName in fieldNames)
                  {
                    string name = fieldName.Item1;
                    FieldType type = fieldName.Item2;
                    additionalFieldValues.Add(new FieldValue(name, type, row[name]));
                  }

                  // Dictionary.Add throws on a duplicate, so this step relies on each global ID
                  // being returned once across all batches.
                  globalIDsToAssociationElementHelperLookupTable.Add(globalIDResult, new AssociationElementHelper(objectID, assetGroup, assetType, additionalFieldValues));
                }
              }
            }
          }
        }
      }

      return globalIDsToAssociationElementHelperLookupTable;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private TraverseAssociationsResult CreateTraverseAssociationsResult(List<AssociationHelper> associationHelpers, Dictionary<Guid, AssociationElementHelper> globalIDsToAssociationElementHelperLookupTable)
    {
      // Loop through all AssociationHelpers to build Associations
      List<Association> associations = new List<Association>();
      Dictionary<Element, IReadOnlyList<FieldValue>> elementFieldValues = new Dictionary<Element, IReadOnlyList<FieldValue>>();
      foreach(var associationHelper in associationHelpers)
      {
        AssociationElementHelper fromAssociationElementHelper;
        globalIDsToAssociationElementHelperLookupTable.TryGetValue(associationHelper.FromElementHelper.GlobalID, out fromAssociationElementHelper);
        AssociationElementHelper toAssociationElementHelper;
        globalIDsToAssociationElementHelperLookupTable.TryGetValue(associationHelper.ToElementHelper.GlobalID, out toAssociationElementHelper);

        // Both lookups above use TryGetValue, so a global ID whose row was not found leaves its
        // helper null. Every helper that reaches this point is expected to have a matching row in
        // its network source table.
        var convertedFromTerminal = UtilityNetworkUtil.CreateTerminal(associationHelper.FromElementHelper.TerminalID, fromAssociationElementHelper.AssetType);
        var convertedToTerminal = UtilityNetworkUtil.CreateTerminal(associationHelper.ToElementHelper.TerminalID, toAssociationElementHelper.AssetType);

        Element fromElement;
        if(associationHelper.FromElementHelper.NetworkSource.IsFromTelecomDomain)
        {
          // A telecom source still produces a plain Element when its helper is not a
          // TelecomElementHelper, for example when no unit values were supplied.
          var telecomElementHelper = associationHelper.FromElementHelper as TelecomElementHelper;
          if(telecomElementHelper != null)
          {
            fromElement = new TelecomElement(associationHelper.FromElementHelper.NetworkSource, fromAssociationElementHelper.AssetGroup, fromAssociationElementHelper.AssetType,
              associationHelper.FromElementHelper.GlobalID, fromAssociationElementHelper.ObjectID, convertedFromTerminal, new TelecomUnitValues(telecomElementHelper.FirstUnit, telecomElementHelper.LastUnit));
          }
          else
          {
            fromElement = new Element(associationHelper.FromElementHelper.NetworkSource, fromAssociationElementHelper.AssetGroup, fromAssociationElementHelper.AssetType,
              associationHelper.FromElementHelper.GlobalID, fromAssociationElementHelper.ObjectID, convertedFromTerminal);
          }
        }
        else
        {
          fromElement = new Element(associationHelper.FromElementHelper.NetworkSource, fromAssociationElementHelper.AssetGroup, fromAssociationElementHelper.AssetType,
            associationHelper.FromElementHelper.GlobalID, fromAssociationElementHelper.ObjectID, convertedFromTerminal);
        }

        Element toElement;
        if(associationHelper.ToElementHelper.NetworkSource.IsFromTelecomDomain)
        {
          var telecomElementHelper = associationHelper.ToElementHelper as TelecomElementHelper;
          if(telecomElementHelper != null)
          {
            toElement = new TelecomElement(associationHelper.ToElementHelper.NetworkSource, toAssociationElementHelper.AssetGroup, toAssociationElementHelper.AssetType,
              associationHelper.ToElementHelper.GlobalID, toAssociationElementHelper.ObjectID, convertedToTerminal, new TelecomUnitValues(telecomElementHelper.FirstUnit, telecomElementHelper.LastUnit));
          }
          else
          {
            toElement = new Element(associationHelper.ToElementHelper.NetworkSource, toAssociationElementHelper.AssetGroup, toAssociationElementHelper.AssetType,
              associationHelper.ToElementHelper.GlobalID, toAssociationElementHelper.ObjectID, convertedToTerminal);
          }
        }
        else
        {
          toElement = new Element(associationHelper.ToElementHelper.NetworkSource, toAssociationElementHelper.AssetGroup, toAssociationElementHelper.AssetType,
            associationHelper.ToElementHelper.GlobalID, toAssociationElementHelper.ObjectID, convertedToTerminal);
        }

        associations.Add(new Association(associationHelper.AssociationType, fromElement, toElement, associationHelper.IsContentVisible, associationHelper.ObjectID, associationHelper.GlobalID, associationHelper.PercentAlong, this));

        // Field values are recorded once per distinct element, keyed by Element equality. When an
        // element shows up in several associations, the values from its first appearance are kept
        // and later ones are skipped. An element with no additional fields gets no entry at all.
        if(fromAssociationElementHelper.AssociationElementFieldValues.Count > 0 && !elementFieldValues.ContainsKey(fromElement))
        {
          elementFieldValues.Add(fromElement, fromAssociationElementHelper.AssociationElementFieldValues);
        }

        if(toAssociationElementHelper.AssociationElementFieldValues.Count > 0 && !elementFieldValues.ContainsKey(toElement))
        {
          elementFieldValues.Add(toElement, toAssociationElementHelper.AssociationElementFieldValues);
        }
      }

      return new TraverseAssociationsResult(associations, elementFieldValues);
    }

    /// <summary>
    /// Gets the <see cref="ArcGIS.Core.Data.UtilityNetwork.Trace.TraceManager"/> instance associated with the current
    /// <see cref="ArcGIS.Core.Data.UtilityNetwork.UtilityNetwork"/>.
    /// </summary>
    /// <returns>
    /// Returns the <see cref="ArcGIS.Core.Data.UtilityNetwork.Trace.TraceManager"/> instance for the current
    /// <see cref="ArcGIS.Core.Data.UtilityNetwork.UtilityNetwork"/>.
    /// </returns>
    /// <remarks>.NET Framework only.</remarks>
    public TraceManager GetTraceManager()
    {
      ValidateCall();
      try
      {
        var nativeHandle = ArcGIS.Core.Internal.Interop.UtilityNetwork.UtilityNetwork_GetTraceManager(Handle);
        return new TraceManager(nativeHandle, this);
      }
      catch(COMException exc)
      {
        throw GeodatabaseExceptionUtil.TranslateException(exc);
      }
    }

    /// <summary>
    /// Gets the <see cref="SubnetworkManager"/> instance associated with the current <see cref="UtilityNetwork"/>.
    /// </summary>
    /// <returns>Returns the <see cref="SubnetworkManager"/> instance for the current <see cref="UtilityNetwork"/>.</returns>
    /// <exception cref="ArcGIS.Core.Data.GeodatabaseCatalogDatasetException">Thrown if unable to open the subnetwork manager.</exception>
    /// <exception cref="ArcGIS.Core.Data.GeodatabaseTableException">Thrown if operation fails fetching the SubnetworkManager from the utility network.</exception>
    /// <remarks>.NET Framework only.</remarks>
    public SubnetworkManager GetSubnetworkManager()
    {
      ValidateCall();
      try
      {
        var nativeHandle = ArcGIS.Core.Internal.Interop.UtilityNetwork.UtilityNetwork_GetSubnetworkManager(Handle);
        return new SubnetworkManager(nativeHandle, this);
      }
      catch(COMException exc)
      {
        throw GeodatabaseExceptionUtil.TranslateException(exc);
      }
    }

    /// <summary>
    /// Gets the system table associated with the supplied <see cref="SystemTableType"/>.
    /// </summary>
    /// <param name="systemTableType">The type of system table to retrieve.</param>
    /// <returns>A <see cref="Table"/> object of the specified <paramref name="systemTableType"/> if it exists.</returns>
    /// <exception cref="ArcGIS.Core.Data.GeodatabaseTableException">Thrown if an error occurs obtaining the system table.</exception>
    /// <remarks>.NET Framework only.</remarks>
    public Table GetSystemTable(SystemTableType systemTableType)
    {
      // On schema version 4 and above, the point, line and polygon error tables are refused here
      // with InvalidOperationException, before any native call.
      if(!IsSystemTableSupported(systemTableType))
      {
        throw new InvalidOperationException($"The specified system table type '{systemTableType}' is not supported in the current schema version ({this.CurrentSchemaVersion}).");
      }

      try
      {
        // DirtyAreas and the three error tables hold geometry and are wrapped as FeatureClass.
        // Associations and Subnetworks are plain tables. The caller owns each new wrapper.
        if(systemTableType == SystemTableType.DirtyAreas)
        {
          return new FeatureClass(ArcGIS.Core.Internal.Interop.UtilityNetwork.UtilityNetwork_GetDirtyAreaTable(Handle), this.Geodatabase, null);
        }

        if(systemTableType == SystemTableType.Associations)
        {
          return new Table(ArcGIS.Core.Internal.Interop.UtilityNetwork.UtilityNetwork_GetAssociationsTable(Handle), this.Geodatabase, null);
        }

        if(systemTableType == SystemTableType.Subnetworks)
        {
          return new Table(ArcGIS.Core.Internal.Interop.UtilityNetwork.UtilityNetwork_GetSubnetworksTable(Handle), this.Geodatabase, null);
        }

        if(systemTableType == SystemTableType.PointErrors)
        {
          return new FeatureClass(ArcGIS.Core.Internal.Interop.UtilityNetwork.UtilityNetwork_GetPointErrorsTable(Handle), this.Geodatabase, null);
        }

        if(systemTableType == SystemTableType.LineErrors)
        {
          return new FeatureClass(ArcGIS.Core.Internal.Interop.UtilityNetwork.UtilityNetwork_GetLineErrorsTable(Handle), this.Geodatabase, null);
        }

        if(systemTableType == SystemTableType.PolygonErrors)
        {
          return new FeatureClass(ArcGIS.Core.Internal.Interop.UtilityNetwork.UtilityNetwork_GetPolygonErrorsTable(Handle), this.Geodatabase, null);
        }

        throw new NotSupportedException($"The specified system table type '{systemTableType}' is not supported.");
      }
      catch(COMException exc)
      {
        throw GeodatabaseExceptionUtil.TranslateException(exc);
      }
    }

    /// <summary>
    /// Determines if the <paramref name="systemTableType"/> is supported in the current schema version.
    /// </summary>
    /// <returns><c>true</c> if the <paramref name="systemTableType"/> is supported in the current schema version.</returns>
    /// <remarks>.NET Framework only.</remarks>
    public bool IsSystemTableSupported(SystemTableType systemTableType)
    {
      // On schema version 4 and above the three error tables are unsupported. Every other type is
      // reported as supported, even though GetSystemTable may still reject it.
      if(this.CurrentSchemaVersion >= SCHEMA_GENERATION_4 &&
        (systemTableType == SystemTableType.PointErrors ||
         systemTableType == SystemTableType.LineErrors ||
         systemTableType == SystemTableType.PolygonErrors))
      {
        // The error tables only exist in prior versions (3 or lower).
        return false;
      }
      return true;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override void Dispose(bool disposing)
    {
      // Dispose is idempotent. The cached definition, associations table and subnetwork manager
      // are released only on the managed path.
      if(_disposed)
        return;

      if(disposing)
      {
        if(_associationsTable != null)
        {
          _associationsTable.Dispose();
        }
        if(_utilityNetworkDefinition != null)
        {
          _utilityNetworkDefinition.Dispose();
        }
        if(_subnetworkManager != null)
        {
          _subnetworkManager.Dispose();
        }
      }

      _disposed = true;

      // The base class is disposed last, because the cached wrappers above were created from this
      // dataset's handle.
      base.Dispose(disposing);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal void EnableNetworkTopologyInternal()
    {
      try
      {
        ArcGIS.Core.Internal.Interop.UtilityNetwork.UtilityNetwork_EnableNetworkTopology(Handle);
      }
      catch(COMException exc)
      {
        throw GeodatabaseExceptionUtil.TranslateException(exc);
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal void DisableNetworkTopologyInternal()
    {
      try
      {
        ArcGIS.Core.Internal.Interop.UtilityNetwork.UtilityNetwork_DisableNetworkTopology(Handle);
      }
      catch(COMException exc)
      {
        throw GeodatabaseExceptionUtil.TranslateException(exc);
      }
    }

    /// <summary>
    /// Finds the <see cref="Feature"/>(s) in their respective dataset(s) that represent the given list of <see cref="Element"/> objects.
    /// </summary>
    /// <param name="elements">The list of elements from the network.</param>
    /// <returns>A list of <see cref="Selection"/> objects containing the features representing the given elements.
    /// Each element in the input list is guaranteed to contain a <see cref="Selection"/> since a step in 
    /// GetFeaturesForElements() involves querying for the features of the elements.</returns>
    /// <exception cref="ArgumentException"> Thrown in the event that a given element does not belong to the network.</exception>
    public IReadOnlyList<Selection> GetFeaturesForElements(IEnumerable<Element> elements)
    {
      ValidateCall();
      GeodatabaseUtil.ThrowIfArgumentIsNull(elements, nameof(elements));

      // Empty input returns an empty list without opening any table.
      if(!elements.Any())
      { 
        return new List<Selection>(0).AsReadOnly();
      }

      // To ensure expected order from GetElementsFeatures under the condition of multiple Elements of the same dataset,
      // the elements must be sorted into groups based on their NetworkSource, which is followed by sending Elements to GetElementsFeatures
      // in that NetworkSource-based sequence so that the returned features are still in the same relative sequence as the elements.
      // Use a dictionary to keep track of the groups:
      Dictionary<NetworkSource, MultipleInClauseHelper> keyValuePairs = new Dictionary<NetworkSource, MultipleInClauseHelper>();
      foreach(Element element in elements)
      {
        // Elements whose network source is already grouped skip the membership check. Only the
        // first element of each source is checked against the definition.
        if(keyValuePairs.TryGetValue(element.NetworkSource, out var clause))
        {
          clause.Add("'" + element.GlobalID.ToString("B").ToUpper() + "'");
        }
        else
        {
          // A network source that is not found in the definition does not belong to this utility network.
          if(Definition.GetNetworkSourceInternal(element.NetworkSource.Name) == null)
          {
            throw new ArgumentException("One or more elements do not belong to this utility network.");
          }

          // If a group for Element's NetworkSource does not exist, then add it to the dictionary
          MultipleInClauseHelper newMultipleInClauseHelper = new MultipleInClauseHelper();
          newMultipleInClauseHelper.Add("'" + element.GlobalID.ToString("B").ToUpper() + "'");
          keyValuePairs.Add(element.NetworkSource, newMultipleInClauseHelper);
        }
      }

      List<Selection> selections = new List<Selection>();

      // Using the provided Elements, separate them into groups based on which dataset they are from
      foreach(KeyValuePair<NetworkSource, MultipleInClauseHelper> kvp in keyValuePairs)
      {
        using(Table table = GetTable(kvp.Key))
        {
          // Get a list of all WhereClauses in order to get around 10,000 query limits
          foreach(string inClause in kvp.Value.GetList())
          {
            QueryFilter queryFilter = new QueryFilter
            {
              WhereClause = "GLOBALID IN (" + inClause + ")"
            };
            // Each IN-clause batch gives its own ObjectID selection. As a result one network
            // source can contribute several selections, and the list is grouped by source, not in
            // input order.
            selections.Add(table.Select(queryFilter, SelectionType.ObjectID, SelectionOption.Normal));
          }
        }
      }

      return selections;
    }

    /// <summary>
    /// Determines whether the utility network class supports managing advanced capability settings.
    /// </summary>
    /// <returns><c>True</c> if the <see cref="UtilityNetwork"/> supports management of advanced capability settings; otherwise, returns <c>False</c>.
    /// If this method returns false, <see cref="UtilityNetwork.GetServerCapabilities"/> will throw a <see cref="NotSupportedException"/>.
    /// </returns>
    /// <remarks>Only feature services will be supported. Attempting a capability setting query on a non-feature server or file geodatabase will throw a <see cref="NotSupportedException"/>.</remarks>
    /// <remarks> .NET Framework only.</remarks>
    public bool AreServerCapabilitiesSupported()
    {
      ValidateCall();
      this.Geodatabase.ValidateCall();
      // This operation is only supported on feature services.
      return this.Geodatabase.GetGeodatabaseType() == GeodatabaseType.Service;
    }

    /// <summary>
    /// Gets the supported server capabilities of a feature service.
    /// </summary>
    /// <returns>The <see cref="UtilityNetworkServerCapabilities"/> containing the supported server capability definitions.</returns>
    /// <exception cref="NotSupportedException">If the capability setting is not supported.</exception>
    /// <remarks>Only feature services will be supported. Attempting a capability setting query on a non-feature server or file geodatabase will throw a <see cref="NotSupportedException"/>.</remarks>
    /// <remarks> .NET Framework only.</remarks>
    public UtilityNetworkServerCapabilities GetServerCapabilities()
    {
      ValidateCall();

      // Non-service geodatabases get NotSupportedException before the native call is made.
      if(!AreServerCapabilitiesSupported())
      {
        throw new NotSupportedException("This operation is only supported on feature services.");
      }

      try
      {
        // The schema version is passed along so the capabilities object can tell which
        // capabilities apply to this network.
        return new UtilityNetworkServerCapabilities(ArcGIS.Core.Internal.Interop.UtilityNetwork.UtilityNetwork_GetSupportedServerCapabilities(Handle), CurrentSchemaVersion);
      }
      catch(COMException exc)
      {
        throw GeodatabaseExceptionUtil.TranslateException(exc);
      }
    }
    #region Utility Network Schema Generation 8 (Telecom) methods

    /// <summary>
    /// Determines if the utility network contains a telecom domain network.
    /// </summary>
    /// <remarks>
    /// <para>False if the current version is less than 8.</para>
    /// <para>Otherwise, it checks the <see cref="DomainNetwork"/> objects within <see cref="UtilityNetworkDefinition.GetDomainNetworks"/>
    /// and returns true if any of them is a <see cref="TelecomDomainNetwork"/>.</para>
    /// </remarks>
    public bool HasTelecomNetwork
    {
      get
      {
        // Below schema version 8 the domain networks are not inspected, and the answer is always
        // false.
        if(this.CurrentSchemaVersion >= SCHEMA_GENERATION_8)
        {
          return Definition.GetDomainNetworksInternal().Any(dn => dn is TelecomDomainNetwork);
        }
        return false;
      }
    }

    /// <summary>
    /// Gets the <see cref="CircuitManager"/> for the specified <paramref name="telecomDomainNetwork"/>.
    /// </summary>
    /// <param name="telecomDomainNetwork"> The <see cref="TelecomDomainNetwork"/> that will be used to retrieve its <see cref="CircuitManager"/>.</param>
    /// <returns>Returns the circuit manager associated with the <paramref name="telecomDomainNetwork"/>.</returns>
    public CircuitManager GetCircuitManager(TelecomDomainNetwork telecomDomainNetwork)
    {
      ValidateCall();
      GeodatabaseUtil.ThrowIfArgumentIsNull(telecomDomainNetwork, nameof(telecomDomainNetwork));

      // The check is on the network as a whole. It does not confirm that the given domain network
      // belongs to this utility network.
      if(!HasTelecomNetwork)
      {
        throw new InvalidOperationException("The utility network must contain a telecom domain network.");
      }

      try
      {
        // The circuit manager is looked up by the domain network name.
        var nativeHandle = ArcGIS.Core.Internal.Interop.UtilityNetwork.UtilityNetwork_GetCircuitManager(Handle, telecomDomainNetwork.Name);
        return new CircuitManager(nativeHandle, this, telecomDomainNetwork);
      }
      catch(COMException exc)
      {
        throw GeodatabaseExceptionUtil.TranslateException(exc);
      }
    }

    /// <summary>
    /// Gets the <see cref="UnitIdentifierManager"/> associated with this <see cref="UtilityNetwork"/>.
    /// </summary>
    /// <returns>Returns the unit identifier manager for the telecom domain.</returns>
    public UnitIdentifierManager GetUnitIdentifierManager()
    {
      ValidateCall();

      // Without a telecom domain network, InvalidOperationException is thrown before the native
      // manager is requested.
      if(!HasTelecomNetwork)
      {
        throw new InvalidOperationException("The utility network must contain a telecom domain network.");
      }

      try
      {
        var nativeHandle = ArcGIS.Core.Internal.Interop.UtilityNetwork.UtilityNetwork_GetUnitIdentifierManager(Handle);
        return new UnitIdentifierManager(nativeHandle, this);
      }
      catch(COMException exc)
      {
        throw GeodatabaseExceptionUtil.TranslateException(exc);
      }
    }

    #endregion
  }
}
