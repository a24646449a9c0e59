/*
 * Reads a utility network's schema through native interop handles and turns it into managed
 * objects: network sources, terminal configurations, rules, network attributes, domain networks
 * with their tiers and tier groups, telecom color and wavelength schemes, categories and key field
 * names. Most getters build their result once, keep it in a private field, and serve later calls
 * and the name or ID lookup tables from that cache. Public entry points call ValidateCall before
 * touching Handle and turn COMException into geodatabase exceptions. Native handles from returned
 * arrays are either handed to a wrapper or released with DecrementReference. The owning
 * UtilityNetwork is reopened on demand by GetUtilityNetwork, and Dispose releases it only when
 * this object opened it itself.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Data.UtilityNetwork.Telecom;
using ArcGIS.Core.Data.UtilityNetwork.Trace;
using ArcGIS.Core.Geometry;
using ArcGISInterop = ArcGIS.Core.Internal.Interop;
namespace ArcGIS.Core.Data.UtilityNetwork
{
	/// <summary>
	/// Provides access to read the definition of a utility network.
	/// </summary>
	/// <remarks>
	/// <para>
	/// Instances of this class are created by the Geodatabase.GetDefinition(name) method.
	/// </para>
	/// <para>
	/// The editor, query and diagram tables are excluded from UtilityNetworkDefinitions.
	/// </para>
	/// </remarks>
	/// <since>3.3</since>
	public sealed class UtilityNetworkDefinition : Definition
	{
		#region Private Members

		/// <summary>
		/// Set at the end of the first Dispose call so that any later call returns at once without
		/// releasing anything twice.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool _disposed;
		/// <summary>
		/// Utility network this definition was created for; GetUtilityNetwork may replace it with
		/// an instance it opens itself when the current one fails ValidateCall.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private UtilityNetwork _utilityNetwork;
		/// <summary>
		/// True only after GetUtilityNetwork has opened its own UtilityNetwork; Dispose disposes
		/// _utilityNetwork only in that case, so a network passed in by the caller stays the
		/// caller's to dispose.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool _hasOwnershipOfUtilityNetwork;

		/// <summary>
		/// Case-insensitive name-to-source cache built lazily from GetNetworkSourcesInternal; when
		/// two sources share a name, the first one in the list wins.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IDictionary<string, NetworkSource> _nameToNetworkSourceLookupTable;
		/// <summary>
		/// Service-mode table, feature layer dataset name to alias name; it and the two tables
		/// below are always assigned together by InitializeFeatureLayerLookupTablesIfNecessary.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IDictionary<string, string> _featureLayerNameToAliasNameLookupTable;
		/// <summary>
		/// Service-mode table from a feature layer ID, held as its decimal string so it can be
		/// matched against the same name strings callers pass in, to the alias name.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IDictionary<string, string> _featureLayerIDToAliasNameLookupTable;
		/// <summary>
		/// Service-mode reverse table from alias name back to dataset name, used by
		/// GetCanonicalNameForDataset before a table is opened.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IDictionary<string, string> _featureLayerAliasNameToNameLookupTable;
		/// <summary>
		/// ID-to-source cache; unlike the name lookup it hands out the cached NetworkSource itself
		/// rather than a clone.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IDictionary<int, NetworkSource> _IDToNetworkSourceLookupTable;
		/// <summary>
		/// Cached result of GetNetworkSources, filled on first internal use and shared by both
		/// source lookup tables.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IReadOnlyList<NetworkSource> _networkSources;
		/// <summary>
		/// Cached attribute list; the lookup table below points at these same instances, and
		/// Dispose disposes them.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IReadOnlyList<NetworkAttribute> _networkAttributes;
		/// <summary>
		/// Case-insensitive name-to-attribute table, first entry kept on duplicate names.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IDictionary<string, NetworkAttribute> _nameToNetworkAttributeLookupTable;
		/// <summary>
		/// Cached domain networks; set by GetDomainNetworks only when the native call returns a
		/// non-null array.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IReadOnlyList<DomainNetwork> _domainNetworks;
		/// <summary>
		/// Case-insensitive name-to-domain-network table built from the cached list.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private Dictionary<string, DomainNetwork> _nameToDomainNetworkLookupTable;
		/// <summary>
		/// Cached rules, set once GetRules has wrapped every rule handle.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IReadOnlyList<Rule> _rules;
		/// <summary>
		/// Cached terminal configurations; set together with the ID table below by
		/// InitializeTerminalConfigurationsIfNecessary.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IReadOnlyList<TerminalConfiguration> _terminalConfigurations;
		/// <summary>
		/// Terminal configuration ID to configuration, filled by indexer assignment so that a
		/// duplicate ID keeps the last configuration seen.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private Dictionary<int, TerminalConfiguration> _IDToTerminalConfigurationLookupTable;
		/// <summary>
		/// Cached category names; an empty read-only list stands for a null native result.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IReadOnlyList<string> _availableCategories;
		/// <summary>
		/// Created once in the constructor with a case-insensitive comparer; caches the
		/// TableDefinition opened for each network source name by GetDefinitionCorrespondingTo.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private readonly IDictionary<string, TableDefinition> _networkSourceNameToDefinitionLookupTable;

		/// <summary>
		/// Case-insensitive domain name lookup built from the geodatabase domains; its values are
		/// disposed in Dispose.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IDictionary<string, Domain> _nameToDomainLookupTable;

		/// <summary>
		/// Object ID given to every element built by CreateElement, whose inputs carry IDs, codes
		/// and a global ID but no object ID.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private const long DEFAULT_OBJECT_ID = -1L;
		/// <summary>
		/// Cached field name; null means it has not been fetched yet, so a null native result is
		/// fetched again on the next call.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private string _assetGroupFieldName;
		/// <summary>
		/// Cached asset type field name, same null-means-unfetched rule as the asset group field.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private string _assetTypeFieldName;
		/// <summary>
		/// Cached association status field name, same null-means-unfetched rule.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private string _associationStatusFieldName;
		/// <summary>
		/// Cached telecom first-unit field name; GetTelecomFieldNames fetches both unit names
		/// whenever either of them is null.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private string _firstUnitFieldName;
		/// <summary>
		/// Cached telecom last-unit field name, paired with the first-unit field name.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private string _lastUnitFieldName;

		#endregion

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal UtilityNetworkDefinition(IntPtr utilityNetworkDefinitionHandle, Datastore datastore, UtilityNetwork utilityNetwork, bool isFullDefinition)
			: base(utilityNetworkDefinitionHandle)
		{
			// The datastore is required because canonical name lookups, table opening, domain
			// loading and reopening the utility network all go through Datastore.
			GeodatabaseUtil.ThrowIfArgumentIsNull(datastore, "datastore");
			Datastore = datastore;
			_utilityNetwork = utilityNetwork;
			// A network passed in by the caller is not owned, so Dispose leaves it alone unless
			// GetUtilityNetwork later replaces it.
			_hasOwnershipOfUtilityNetwork = false;
			IsFullDefinition = isFullDefinition;
			// OrdinalIgnoreCase makes "Electric" and "ELECTRIC" share one cached table definition.
			_networkSourceNameToDefinitionLookupTable = new Dictionary<string, TableDefinition>(StringComparer.OrdinalIgnoreCase);
		}

		#region Overrides

		/// <summary>
		/// Gets the dataset type of the utility network.
		/// </summary>
		/// <since>3.3</since>
		public override DatasetType DatasetType => DatasetType.UtilityNetwork;

		#endregion

		#region Public Methods

		/// <summary>
		/// Gets the version of the schema used in the utility network.
		/// </summary>
		/// <returns>The version of the schema used in the utility network.</returns>
		/// <exception cref="GeodatabaseCatalogException">Catalog item does not exist or is not a utility network.</exception>
		/// <exception cref="GeodatabaseTableException">Cannot get an instance of the geodatabase.</exception>
		/// <exception cref="GeodatabaseReferenceException">Utility network does not exist in the geodatabase.</exception>
		/// <exception cref="GeodatabaseException">Some other geodatabase error occurred.</exception>
		/// <since>3.3</since>
		public string GetSchemaVersion()
		{
			// Runs before Handle is handed to native code, here and in the other public entry
			// points.
			ValidateCall();
			try
			{
				return ArcGIS.Core.Internal.Interop.UtilityNetworkDefinition.UtilityNetworkDefinition_GetSchemaVersion(Handle);
			}
			catch (COMException exception)
			{
				// COM failures from the native layer are turned into the geodatabase exception
				// types listed in the documentation.
				throw GeodatabaseExceptionUtil.TranslateException(exception);
			}
		}

		/// <summary>
		/// Gets the envelope covering the service territory for the utility network.
		/// </summary>
		/// <returns>The envelope covering the service territory for the utility network.</returns>
		/// <exception cref="GeodatabaseCatalogException">Catalog item does not exist or is not a utility network.</exception>
		/// <exception cref="GeodatabaseTableException">Cannot get an instance of the geodatabase.</exception>
		/// <exception cref="GeodatabaseReferenceException">Utility network does not exist in the geodatabase.</exception>
		/// <exception cref="GeodatabaseException">Some other geodatabase error occurred.</exception>
		/// <since>3.3</since>
		public Envelope GetServiceTerritoryEnvelope()
		{
			ValidateCall();
			try
			{
				// The native extent seeds an EnvelopeBuilder; ToGeometry produces the Envelope
				// returned, and the using block disposes the builder afterwards.
				using (var envelopeBuilder = new ArcGIS.Core.Geometry.EnvelopeBuilder(ArcGIS.Core.Internal.Interop.UtilityNetworkDefinition.UtilityNetworkDefinition_GetExtent(Handle)))
				{
					return envelopeBuilder.ToGeometry();
				}
			}
			catch (COMException exception)
			{
				throw GeodatabaseExceptionUtil.TranslateException(exception);
			}
		}

		/// <summary>
		/// Gets the list of network sources for the utility network.
		/// </summary>
		/// <returns>The list of network sources for the utility network.</returns>
		/// <exception cref="GeodatabaseCatalogException">Catalog item does not exist or is not a utility network.</exception>
		/// <exception cref="GeodatabaseTableException">Cannot get an instance of the geodatabase.</exception>
		/// <exception cref="GeodatabaseReferenceException">Utility network does not exist in the geodatabase.</exception>
		/// <exception cref="GeodatabaseException">Some other geodatabase error occurred.</exception>
		/// <since>3.3</since>
		public IReadOnlyList<NetworkSource> GetNetworkSources()
		{
			ValidateCall();
			try
			{
				// Builds a fresh list of wrappers on every call; GetNetworkSourcesInternal is the
				// cached path used by the lookups.
				return CreateWrapperForNetworkSourceHandle(ArcGIS.Core.Internal.Interop.UtilityNetworkDefinition.UtilityNetworkDefinition_GetNetworkSources(Handle));
			}
			catch (COMException exception)
			{
				throw GeodatabaseExceptionUtil.TranslateException(exception);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IReadOnlyList<NetworkSource> GetNetworkSourcesInternal()
		{
			// Only the first internal call pays for the native query; later calls and both lookup
			// tables reuse the same list and its instances.
			if (_networkSources == null)
			{
				_networkSources = GetNetworkSources();
			}
			return _networkSources;
		}

		/// <summary>
		/// Gets a network source by name.
		/// </summary>
		/// <param name="networkSourceName">The network source name.</param>
		/// <returns>The network source corresponding to the specified name.</returns>
		/// <exception cref="GeodatabaseCatalogException">Catalog item does not exist or is not a utility network.</exception>
		/// <exception cref="GeodatabaseTableException">Cannot get an instance of the geodatabase.</exception>
		/// <exception cref="GeodatabaseReferenceException">Utility network does not exist in the geodatabase.</exception>
		/// <exception cref="GeodatabaseException">Some other geodatabase error occurred.</exception>
		/// <since>3.3</since>
		public NetworkSource GetNetworkSource(string networkSourceName)
		{
			ValidateCall();
			// A null name becomes empty and surrounding whitespace is trimmed, so null, "" and "
			// " all fail with the same ArgumentException.
			string trimmedName = networkSourceName?.Trim() ?? string.Empty;
			if (trimmedName.Length <= 0)
			{
				throw new ArgumentException("The 'networkSourceName' argument cannot be null or an empty string.");
			}
			// The internal lookup returns null instead of throwing, so a miss is reported here
			// with the trimmed name in the message.
			NetworkSource result = GetNetworkSourceInternal(trimmedName);
			if (result == null)
			{
				throw new ArgumentException(string.Format("Could not find the network source corresponding to '{0}'.", trimmedName));
			}
			return result;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal NetworkSource GetNetworkSourceInternal(string networkSourceName)
		{
			// Returns null rather than throwing so internal callers can probe for a source without
			// a try block.
			if (string.IsNullOrEmpty(networkSourceName))
			{
				return null;
			}
			InitializeNameToNetworkSourceLookupTableIfNecessary();
			// The exact name is tried first (case-insensitively); only on a miss is it converted
			// to its canonical form and tried again.
			if (_nameToNetworkSourceLookupTable.ContainsKey(networkSourceName))
			{
				// A clone is returned so the cached instance is never handed to a caller.
				return _nameToNetworkSourceLookupTable[networkSourceName].Clone();
			}
			// In service mode a layer name or layer ID string is mapped to its alias; otherwise
			// the name is qualified against the datastore.
			string qualifiedName = GetCanonicalNameForNetworkSource(networkSourceName);
			if (_nameToNetworkSourceLookupTable.ContainsKey(qualifiedName))
			{
				return _nameToNetworkSourceLookupTable[qualifiedName].Clone();
			}
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void InitializeNameToNetworkSourceLookupTableIfNecessary()
		{
			// Built once; later calls reuse the table even if the underlying sources change.
			if (_nameToNetworkSourceLookupTable != null)
			{
				return;
			}
			IReadOnlyList<NetworkSource> networkSources = GetNetworkSourcesInternal();
			// Capacity matches the source count; the case-insensitive comparer makes lookups
			// ignore letter case.
			_nameToNetworkSourceLookupTable = new Dictionary<string, NetworkSource>(networkSources.Count, StringComparer.OrdinalIgnoreCase);
			foreach (NetworkSource networkSource in networkSources)
			{
				// Duplicate names keep the first source, so the table never throws on Add.
				if (!_nameToNetworkSourceLookupTable.ContainsKey(networkSource.Name))
				{
					_nameToNetworkSourceLookupTable.Add(networkSource.Name, networkSource);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal string GetCanonicalNameForNetworkSource(string name)
		{
			// GetUtilityNetwork may reopen the network before IsInServiceMode is read.
			if (GetUtilityNetwork().IsInServiceMode)
			{
				InitializeFeatureLayerLookupTablesIfNecessary();
				// A dataset name is tried before a layer ID; a value matching neither passes
				// through unchanged, e.g. "Pipes" with no layer entry stays "Pipes".
				if (_featureLayerNameToAliasNameLookupTable.ContainsKey(name))
				{
					return _featureLayerNameToAliasNameLookupTable[name];
				}
				if (_featureLayerIDToAliasNameLookupTable.ContainsKey(name))
				{
					return _featureLayerIDToAliasNameLookupTable[name];
				}
				return name;
			}
			else
			{
				// Outside service mode the name is qualified by the datastore, with no use of the
				// layer tables.
				return GeodatabaseUtil.QualifyTableName(Datastore.Handle, name);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal string GetCanonicalNameForDataset(string name)
		{
			// Reverse of GetCanonicalNameForNetworkSource: an alias is turned back into its
			// dataset name, so the table can be opened by the name the service knows.
			if (GetUtilityNetwork().IsInServiceMode)
			{
				InitializeFeatureLayerLookupTablesIfNecessary();
				if (_featureLayerAliasNameToNameLookupTable.ContainsKey(name))
				{
					return _featureLayerAliasNameToNameLookupTable[name];
				}
				return name;
			}
			else
			{
				// Outside service mode dataset names are qualified the same way as network source
				// names.
				return GeodatabaseUtil.QualifyTableName(Datastore.Handle, name);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void InitializeFeatureLayerLookupTablesIfNecessary()
		{
			// The three tables are always assigned together, so all three being set means the load
			// has already happened.
			if (_featureLayerNameToAliasNameLookupTable != null && _featureLayerIDToAliasNameLookupTable != null && _featureLayerAliasNameToNameLookupTable != null)
			{
				return;
			}
			try
			{
				// Returns three parallel arrays describing the feature layers of the service
				// behind Datastore.
				ArcGIS.Core.Internal.Interop.FeatureService.FeatureService_GetFeatureLayerNamesAndIDs(Datastore.Handle, out var datasetNames, out var aliasNames, out var IDs);
				// Null or mismatched arrays give empty tables, so later lookups fall through and
				// return the input name unchanged.
				if (datasetNames == null || aliasNames == null || IDs == null || datasetNames.Length != aliasNames.Length || aliasNames.Length != IDs.Length)
				{
					_featureLayerNameToAliasNameLookupTable = new Dictionary<string, string>(0);
					_featureLayerIDToAliasNameLookupTable = new Dictionary<string, string>(0);
					_featureLayerAliasNameToNameLookupTable = new Dictionary<string, string>(0);
					return;
				}
				_featureLayerNameToAliasNameLookupTable = new Dictionary<string, string>(datasetNames.Length, StringComparer.OrdinalIgnoreCase);
				_featureLayerIDToAliasNameLookupTable = new Dictionary<string, string>(datasetNames.Length, StringComparer.OrdinalIgnoreCase);
				_featureLayerAliasNameToNameLookupTable = new Dictionary<string, string>(datasetNames.Length, StringComparer.OrdinalIgnoreCase);
				// Index i ties the arrays together: datasetNames[2], aliasNames[2] and IDs[2]
				// describe the same layer.
				for (int i = 0; i < datasetNames.Length; ++i)
				{
					string datasetName = datasetNames[i];
					string aliasName = aliasNames[i];
					string ID = IDs[i].ToString();
					// Each table keeps the first entry for a duplicate key, so repeated names, IDs
					// or aliases never make Add throw.
					if (!_featureLayerNameToAliasNameLookupTable.ContainsKey(datasetName))
					{
						_featureLayerNameToAliasNameLookupTable.Add(datasetName, aliasName);
					}
					if (!_featureLayerIDToAliasNameLookupTable.ContainsKey(ID))
					{
						_featureLayerIDToAliasNameLookupTable.Add(ID, aliasName);
					}
					if (!_featureLayerAliasNameToNameLookupTable.ContainsKey(aliasName))
					{
						_featureLayerAliasNameToNameLookupTable.Add(aliasName, datasetName);
					}
				}
			}
			catch (Exception)
			{
				// Any failure, including one from the native call, leaves three empty tables;
				// since they are no longer null, the load is not retried on later calls.
				_featureLayerNameToAliasNameLookupTable = new Dictionary<string, string>(0);
				_featureLayerIDToAliasNameLookupTable = new Dictionary<string, string>(0);
				_featureLayerAliasNameToNameLookupTable = new Dictionary<string, string>(0);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal NetworkSource GetNetworkSourceInternal(int ID)
		{
			// Built lazily from the cached source list; duplicate IDs keep the first source.
			if (_IDToNetworkSourceLookupTable == null)
			{
				IReadOnlyList<NetworkSource> networkSources = GetNetworkSourcesInternal();
				_IDToNetworkSourceLookupTable = new Dictionary<int, NetworkSource>(networkSources.Count);
				foreach (NetworkSource networkSource in networkSources)
				{
					if (!_IDToNetworkSourceLookupTable.ContainsKey(networkSource.ID))
					{
						_IDToNetworkSourceLookupTable.Add(networkSource.ID, networkSource);
					}
				}
			}
			// Returns null for an unknown ID, which CreateRule uses to mark an absent through
			// element.
			if (_IDToNetworkSourceLookupTable.ContainsKey(ID))
			{
				return _IDToNetworkSourceLookupTable[ID];
			}
			return null;
		}

		/// <summary>
		/// Gets a list of the terminal configurations defined in the utility network.
		/// </summary>
		/// <returns>The list of the terminal configurations.</returns>
		/// <exception cref="GeodatabaseCatalogException">Catalog item does not exist or is not a utility network.</exception>
		/// <exception cref="GeodatabaseTableException">Cannot get an instance of the geodatabase.</exception>
		/// <exception cref="GeodatabaseReferenceException">Utility network does not exist in the geodatabase.</exception>
		/// <exception cref="GeodatabaseException">Some other geodatabase error occurred.</exception>
		/// <since>3.3</since>
		public IReadOnlyList<TerminalConfiguration> GetTerminalConfigurations()
		{
			// ValidateCall runs inside the initializer, so this public method needs no call of its
			// own.
			InitializeTerminalConfigurationsIfNecessary();
			return _terminalConfigurations;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void InitializeTerminalConfigurationsIfNecessary()
		{
			ValidateCall();
			// Once loaded, both the list and the ID table are served from cache.
			if (_terminalConfigurations != null)
			{
				return;
			}

			try
			{
				var terminalConfigurationHandles = ArcGIS.Core.Internal.Interop.UtilityNetworkDefinition.UtilityNetworkDefinition_GetTerminalConfigurations(Handle);
				// A null handle array gives an empty list and an empty ID table, so later lookups
				// never meet a null table.
				if (terminalConfigurationHandles == null)
				{
					_terminalConfigurations = new List<TerminalConfiguration>(0).AsReadOnly();
					_IDToTerminalConfigurationLookupTable = new Dictionary<int, TerminalConfiguration>(0);
					return;
				}

				var configurationList = new List<TerminalConfiguration>(terminalConfigurationHandles.Length);
				IntPtr ptrTerminalConfiguration = IntPtr.Zero;
				// Handles are consumed one at a time; each one is released in the finally block
				// after its configuration is built, even if building it throws.
				foreach (var terminalConfigurationHandle in terminalConfigurationHandles)
				{
					try
					{
						ptrTerminalConfiguration = terminalConfigurationHandle;
						configurationList.Add(CreateTerminalConfiguration(ptrTerminalConfiguration));
					}
					finally
					{
						if (ptrTerminalConfiguration != IntPtr.Zero)
						{
							ArcGISInterop.DecrementReference(ptrTerminalConfiguration);
							ptrTerminalConfiguration = IntPtr.Zero;
						}
					}
				}

				// The list is stored before the ID table is filled from it.
				_terminalConfigurations = configurationList.AsReadOnly();

				_IDToTerminalConfigurationLookupTable = new Dictionary<int, TerminalConfiguration>();
				foreach (var terminalConfiguration in _terminalConfigurations)
				{
					// Indexer assignment lets a duplicate ID overwrite the earlier entry instead
					// of throwing.
					_IDToTerminalConfigurationLookupTable[terminalConfiguration.ID] = terminalConfiguration;
				}
			}
			catch (COMException exception)
			{
				throw GeodatabaseExceptionUtil.TranslateException(exception);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private TerminalConfiguration CreateTerminalConfiguration(IntPtr terminalConfigurationHandle)
		{
			// One native call returns the configuration's ID, name, directionality, terminal
			// count, valid path handles and the name of its default path.
			ArcGIS.Core.Internal.Interop.UtilityNetworkDefinition.UtilityNetworkDefinition_GetTerminalConfigurationInfo(terminalConfigurationHandle, out var ID, out var name, out var directionality, out var terminalCount, out var validConfigurationPathHandles, out var defaultTerminalConfigurationPathName);

			var terminalConfiguration = new TerminalConfiguration(ID, name, directionality);

			// A configuration with no terminals gets no terminals, paths or default path set at
			// all.
			if (terminalCount > 0)
			{
				// Order matters: paths resolve terminal IDs against the terminals set first, and
				// the default path is chosen from the paths set second.
				ProcessTerminals(terminalConfiguration, terminalConfigurationHandle, terminalCount);
				ProcessConfigurationPaths(terminalConfiguration, validConfigurationPathHandles);
				SetDefaultConfigurationPath(terminalConfiguration, defaultTerminalConfigurationPathName);
			}

			return terminalConfiguration;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void ProcessTerminals(TerminalConfiguration terminalConfiguration, IntPtr terminalConfigurationHandle, int terminalCount)
		{
			// Terminals are read by index 0 to terminalCount - 1 from the configuration handle
			// itself.
			var terminals = new List<Terminal>(terminalCount);
			for (int i = 0; i < terminalCount; ++i)
			{
				ArcGIS.Core.Internal.Interop.UtilityNetworkDefinition.UtilityNetworkDefinition_GetTerminalInfo(terminalConfigurationHandle, i, out var ID, out var name, out var isUpTerminal);
				terminals.Add(new Terminal(ID, name, isUpTerminal));
			}
			terminalConfiguration.SetTerminals(terminals);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void ProcessConfigurationPaths(TerminalConfiguration terminalConfiguration, IntPtr[] validConfigurationPathHandles)
		{
			// With no path handles, SetValidConfigurationPaths is never called for this
			// configuration.
			if (validConfigurationPathHandles == null)
			{
				return;
			}

			var validConfigurationPaths = new List<ConfigurationPath>(validConfigurationPathHandles.Length);
			var ptrValidConfigurationPath = IntPtr.Zero;
			for (int j = 0; j < validConfigurationPathHandles.Length; ++j)
			{
				try
				{
					ptrValidConfigurationPath = validConfigurationPathHandles[j];
					ArcGIS.Core.Internal.Interop.UtilityNetworkDefinition.UtilityNetworkDefinition_GetValidConfigurationPathInfo(ptrValidConfigurationPath, out var validConfigurationPathName, out var defaultTerminalPathName, out var arrayOfFromTerminalIDs, out var arrayOfToTerminalIDs);
					var validConfigurationPath = new ConfigurationPath(validConfigurationPathName, defaultTerminalPathName);
					// From and to IDs are paired by index; null or unequal-length arrays leave the
					// path with no terminal paths set, though it is still added.
					if (arrayOfFromTerminalIDs != null && arrayOfToTerminalIDs != null && arrayOfFromTerminalIDs.Length == arrayOfToTerminalIDs.Length)
					{
						var terminalPaths = new List<TerminalPath>(arrayOfFromTerminalIDs.Length);
						for (int i = 0; i < arrayOfFromTerminalIDs.Length; ++i)
						{
							// IDs are matched against this configuration's terminals; e.g. from
							// [1, 2] and to [2, 1] give paths 1→2 and 2→1, and an unknown ID
							// yields a null end.
							var fromTerminal = terminalConfiguration.Terminals.FirstOrDefault(terminal => terminal.ID == arrayOfFromTerminalIDs[i]);
							var toTerminal = terminalConfiguration.Terminals.FirstOrDefault(terminal => terminal.ID == arrayOfToTerminalIDs[i]);
							terminalPaths.Add(new TerminalPath(fromTerminal, toTerminal));
						}
						validConfigurationPath.SetTerminalPaths(terminalPaths);
					}
					validConfigurationPaths.Add(validConfigurationPath);
				}
				finally
				{
					// Each path handle is released after its info is read, including when reading
					// or building fails.
					if (ptrValidConfigurationPath != IntPtr.Zero)
					{
						ArcGISInterop.DecrementReference(ptrValidConfigurationPath);
						ptrValidConfigurationPath = IntPtr.Zero;
					}
				}
			}
			// The list is set even when it ended up empty.
			terminalConfiguration.SetValidConfigurationPaths(validConfigurationPaths);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void SetDefaultConfigurationPath(TerminalConfiguration terminalConfiguration, string defaultConfigurationPathName)
		{
			// With no valid paths the default is explicitly set to null.
			if (terminalConfiguration.ValidConfigurationPaths.Count == 0)
			{
				terminalConfiguration.SetDefaultConfigurationPath(null);
				return;
			}
			// Names are matched with ==, which is ordinal and case-sensitive; no match sets the
			// default to null.
			var matchingConfigurationPath = terminalConfiguration.ValidConfigurationPaths.FirstOrDefault(configurationPath => configurationPath.Name == defaultConfigurationPathName);
			terminalConfiguration.SetDefaultConfigurationPath(matchingConfigurationPath);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal TerminalConfiguration GetTerminalConfiguration(int terminalConfigurationID)
		{
			// Ensures the ID table exists before it is read.
			InitializeTerminalConfigurationsIfNecessary();
			if (_IDToTerminalConfigurationLookupTable.ContainsKey(terminalConfigurationID))
			{
				// An unknown ID returns null rather than throwing.
				return _IDToTerminalConfigurationLookupTable[terminalConfigurationID];
			}
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal Terminal GetTerminal(int terminalID)
		{
			// IDs below 1 return null without loading the configurations.
			if (terminalID < 1)
			{
				return null;
			}
			InitializeTerminalConfigurationsIfNecessary();
			if (_terminalConfigurations == null)
			{
				return null;
			}
			// Linear scan across every configuration; the first terminal with the ID wins.
			foreach (var terminalConfiguration in _terminalConfigurations)
			{
				foreach (var terminal in terminalConfiguration.Terminals)
				{
					if (terminal.ID == terminalID)
					{
						return terminal;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Gets the list of rules for the utility network.
		/// </summary>
		/// <returns>The list of rules for the utility network.</returns>
		/// <exception cref="GeodatabaseCatalogException">Catalog item does not exist or is not a utility network.</exception>
		/// <exception cref="GeodatabaseTableException">Cannot get an instance of the geodatabase.</exception>
		/// <exception cref="GeodatabaseReferenceException">Utility network does not exist in the geodatabase.</exception>
		/// <exception cref="GeodatabaseException">Some other geodatabase error occurred.</exception>
		/// <since>3.3</since>
		public IReadOnlyList<Rule> GetRules()
		{
			ValidateCall();
			// Rules are cached after the first successful load.
			if (_rules != null)
			{
				return _rules;
			}
			try
			{
				// Rules are read from the utility network handle, not this definition's handle, so
				// GetUtilityNetwork may open the dataset here.
				var ruleHandles = ArcGIS.Core.Internal.Interop.UtilityNetwork.UtilityNetwork_GetRules(GetUtilityNetwork().Handle);
				if (ruleHandles == null)
				{
					// A null handle array is cached as an empty list, so the native call is not
					// repeated.
					_rules = new List<Rule>(0).AsReadOnly();
					return _rules;
				}
				var typedList = new List<Rule>(ruleHandles.Length);
				IntPtr ptrRule = IntPtr.Zero;
				// Each rule handle is released in the finally block after CreateRule has read it.
				foreach (var ruleHandle in ruleHandles)
				{
					try
					{
						ptrRule = ruleHandle;
						typedList.Add(CreateRule(ptrRule));
					}
					finally
					{
						if (ptrRule != IntPtr.Zero)
						{
							ArcGISInterop.DecrementReference(ptrRule);
							ptrRule = IntPtr.Zero;
						}
					}
				}

				_rules = typedList.AsReadOnly();
				return _rules;
			}
			catch (COMException exception)
			{
				throw GeodatabaseExceptionUtil.TranslateException(exception);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private UtilityNetwork GetUtilityNetwork()
		{
			// Any exception from ValidateCall, including the NullReferenceException when
			// _utilityNetwork is null, counts as the network being unusable.
			bool isInService = true;
			try
			{
				_utilityNetwork.ValidateCall();
			}
			catch (Exception)
			{
				isInService = false;
			}

			if (!isInService)
			{
				// The network is reopened by this definition's name; the cast throws
				// InvalidCastException if Datastore is not a Geodatabase.
				_utilityNetwork = ((Geodatabase)Datastore).OpenDataset<UtilityNetwork>(GetName());
				// From here on Dispose is responsible for disposing the network opened here.
				_hasOwnershipOfUtilityNetwork = true;
			}

			return _utilityNetwork;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private Rule CreateRule(IntPtr ruleHandle)
		{
			// One native call returns the rule type, its ID, and the source ID, asset group code,
			// asset type code and terminal ID for each of the from, to and through roles.
			ArcGIS.Core.Internal.Interop.Rule.Rule_GetRuleInfo(ruleHandle, out RuleType type, out int ID, out int fromNetworkSourceID, out int fromAssetGroupCode, out int fromAssetTypeCode, out int fromTerminalID, out int toNetworkSourceID, out int toAssetGroupCode, out int toAssetTypeCode, out int toTerminalID, out int throughNetworkSourceID, out int throughAssetGroupCode, out int throughAssetTypeCode, out int throughTerminalID);
			
			// An unknown source ID yields null, and CreateAssetGroup and CreateAssetType pass that
			// null on, so the element holds nulls instead of throwing.
			var fromNetworkSource = GetNetworkSourceInternal(fromNetworkSourceID);
			var fromAssetGroup = CreateAssetGroup(fromNetworkSource, fromAssetGroupCode);
			var fromAssetType = CreateAssetType(fromAssetGroup, fromAssetTypeCode);
			var fromTerminal = UtilityNetworkUtil.CreateTerminal(fromTerminalID, fromAssetType);

			var toNetworkSource = GetNetworkSourceInternal(toNetworkSourceID);
			var toAssetGroup = CreateAssetGroup(toNetworkSource, toAssetGroupCode);
			var toAssetType = CreateAssetType(toAssetGroup, toAssetTypeCode);
			var toTerminal = UtilityNetworkUtil.CreateTerminal(toTerminalID, toAssetType);

			var fromElement = new RuleElement(fromNetworkSource, fromAssetGroup, fromAssetType, fromTerminal);
			var toElement = new RuleElement(toNetworkSource, toAssetGroup, toAssetType, toTerminal);
			// Elements are ordered from, to, then through when present.
			var ruleElements = new List<RuleElement> { fromElement, toElement};

			// The through element is added only when its source ID resolves, so a rule has either
			// two or three elements.
			var throughNetworkSource = GetNetworkSourceInternal(throughNetworkSourceID);
			if (throughNetworkSource != null)
			{
				var throughAssetGroup = CreateAssetGroup(throughNetworkSource, throughAssetGroupCode);
				var throughAssetType = CreateAssetType(throughAssetGroup, throughAssetTypeCode);
				var throughTerminal = UtilityNetworkUtil.CreateTerminal(throughTerminalID, throughAssetType);
				var throughElement = new RuleElement(throughNetworkSource, throughAssetGroup, throughAssetType, throughTerminal);
				ruleElements.Add(throughElement);
			}

			return new Rule(type, ID, ruleElements.AsReadOnly());
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal AssetGroup CreateAssetGroup(NetworkSource networkSource, int assetGroupCode)
		{
			// A null source gives a null group instead of an exception.
			return networkSource?.GetAssetGroupInternal(assetGroupCode);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal AssetType CreateAssetType(AssetGroup assetGroup, int assetTypeCode)
		{
			// A null group gives a null asset type, so a chain of lookups can fail softly.
			if (assetGroup == null)
			{
				return null;
			}
			return assetGroup.GetAssetTypeInternal(assetTypeCode);
		}

		/// <summary>
		/// Gets the list of network attributes for the utility network.
		/// </summary>
		/// <returns>The list of network attributes for the utility network.</returns>
		/// <exception cref="GeodatabaseCatalogException">Catalog item does not exist or is not a utility network.</exception>
		/// <exception cref="GeodatabaseTableException">Cannot get an instance of the geodatabase.</exception>
		/// <exception cref="GeodatabaseReferenceException">Utility network does not exist in the geodatabase.</exception>
		/// <exception cref="GeodatabaseException">Some other geodatabase error occurred.</exception>
		/// <since>3.3</since>
		public IReadOnlyList<NetworkAttribute> GetNetworkAttributes()
		{
			ValidateCall();
			try
			{
				// Each call builds new wrappers; GetNetworkAttributesInternal keeps the cached
				// set.
				IntPtr[] ptrNetworkAttributeArray = ArcGIS.Core.Internal.Interop.UtilityNetworkDefinition.UtilityNetworkDefinition_GetNetworkAttributes(Handle);
				if (ptrNetworkAttributeArray == null)
				{
					// A null native array gives a new empty list that is not cached.
					return new List<NetworkAttribute>(0).AsReadOnly();
				}

				var networkAttributeList = new List<NetworkAttribute>(ptrNetworkAttributeArray.Length);
				for (int index = 0; index < ptrNetworkAttributeArray.Length; ++index)
				{
					try
					{
						// Each NetworkAttribute takes the handle at its index along with this
						// definition.
						networkAttributeList.Add(new NetworkAttribute(ptrNetworkAttributeArray[index], this));
					}
					catch (Exception)
					{
						// Release the handles that have not been wrapped yet.
						for (int leakingIndex = index + 1; leakingIndex < ptrNetworkAttributeArray.Length; ++leakingIndex)
						{
							// Handles after the failing index are released before the exception is
							// rethrown.
							ArcGISInterop.DecrementReference(ptrNetworkAttributeArray[leakingIndex]);
						}
						throw;
					}
				}

				return networkAttributeList.AsReadOnly();
			}
			catch (COMException exception)
			{
				throw GeodatabaseExceptionUtil.TranslateException(exception);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IReadOnlyList<NetworkAttribute> GetNetworkAttributesInternal()
		{
			// The cached list is shared with the name lookup table and is disposed by Dispose.
			if (_networkAttributes == null)
			{
				_networkAttributes = GetNetworkAttributes();
			}
			return _networkAttributes;
		}

		/// <summary>
		/// Gets a network attribute by name.
		/// </summary>
		/// <param name="networkAttributeName">The network attribute name.</param>
		/// <returns>The network attribute corresponding to the specified name.</returns>
		/// <exception cref="GeodatabaseCatalogException">Catalog item does not exist or is not a utility network.</exception>
		/// <exception cref="GeodatabaseTableException">Cannot get an instance of the geodatabase.</exception>
		/// <exception cref="GeodatabaseReferenceException">Utility network does not exist in the geodatabase.</exception>
		/// <exception cref="GeodatabaseException">Some other geodatabase error occurred.</exception>
		/// <since>3.3</since>
		public NetworkAttribute GetNetworkAttribute(string networkAttributeName)
		{
			ValidateCall();
			// Null, empty and whitespace-only names all lead to the same ArgumentException.
			string trimmedName = networkAttributeName?.Trim() ?? string.Empty;
			if (trimmedName.Length <= 0)
			{
				throw new ArgumentException("The 'networkAttributeName' argument cannot be null or an empty string.");
			}
			// The default makeCopy true means the public caller gets a clone, not the cached
			// instance.
			NetworkAttribute result = GetNetworkAttributeInternal(trimmedName);
			if (result == null)
			{
				throw new ArgumentException(string.Format("Could not find the network attribute corresponding to '{0}'.", trimmedName));
			}
			return result;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal NetworkAttribute GetNetworkAttributeInternal(string networkAttributeName, bool makeCopy = true)
		{
			// Null or empty returns null without building the table.
			if (string.IsNullOrEmpty(networkAttributeName))
			{
				return null;
			}
			if (_nameToNetworkAttributeLookupTable == null)
			{
				IReadOnlyList<NetworkAttribute> networkAttributes = GetNetworkAttributesInternal();
				_nameToNetworkAttributeLookupTable = new Dictionary<string, NetworkAttribute>(networkAttributes.Count, StringComparer.OrdinalIgnoreCase);
				foreach (NetworkAttribute networkAttribute in networkAttributes)
				{
					// Duplicate names keep the first attribute.
					if (!_nameToNetworkAttributeLookupTable.ContainsKey(networkAttribute.Name))
					{
						_nameToNetworkAttributeLookupTable.Add(networkAttribute.Name, networkAttribute);
					}
				}
			}
			if (_nameToNetworkAttributeLookupTable.ContainsKey(networkAttributeName))
			{
				var networkAttribute = _nameToNetworkAttributeLookupTable[networkAttributeName];
				// With makeCopy false the cached instance is returned; Dispose disposes it, so it
				// must not be used after this definition is disposed.
				if (!makeCopy)
					return networkAttribute;

				return networkAttribute.Clone();
			}
			return null;
		}

		/// <summary>
		/// Gets the list of domain networks defined in the utility network.
		/// </summary>
		/// <returns>The list of domain networks for the utility network.</returns>
		/// <exception cref="GeodatabaseCatalogException">Catalog item does not exist or is not a utility network.</exception>
		/// <exception cref="GeodatabaseTableException">Cannot get an instance of the geodatabase.</exception>
		/// <exception cref="GeodatabaseReferenceException">Utility network does not exist in the geodatabase.</exception>
		/// <exception cref="GeodatabaseException">Some other geodatabase error occurred.</exception>
		/// <since>3.3</since>
		public IReadOnlyList<DomainNetwork> GetDomainNetworks()
		{
			ValidateCall();
			// Once cached, the list is returned without touching native code again.
			if (_domainNetworks != null)
			{
				return _domainNetworks;
			}

			try
			{
				IntPtr[] ptrDomainNetworkArray = ArcGIS.Core.Internal.Interop.UtilityNetworkDefinition.UtilityNetworkDefinition_GetDomainNetworks(Handle);
				if (ptrDomainNetworkArray == null)
				{
					// A null native array returns an empty list without caching it, so the next
					// call queries again.
					return new List<DomainNetwork>(0).AsReadOnly();
				}

				var typedList = new List<DomainNetwork>(ptrDomainNetworkArray.Length);
				IntPtr ptrDomainNetwork = IntPtr.Zero;
				// Each domain network handle is released in the finally block after
				// CreateDomainNetwork has read it.
				foreach (var ptrDomainNetworkArrayItem in ptrDomainNetworkArray)
				{
					try
					{
						ptrDomainNetwork = ptrDomainNetworkArrayItem;
						typedList.Add(CreateDomainNetwork(ptrDomainNetwork));
					}
					finally
					{
						if (ptrDomainNetwork != IntPtr.Zero)
						{
							ArcGISInterop.DecrementReference(ptrDomainNetwork);
							ptrDomainNetwork = IntPtr.Zero;
						}
					}
				}

				// The cache is assigned before the tier pass, so it already holds the list while
				// ProcessTraceConfiguration runs on each tier.
				_domainNetworks = typedList.AsReadOnly();

				// Set the TraceConfiguration on every Tier.
				ProcessTraceConfigurationForTiers(_domainNetworks);

				return _domainNetworks;
			}
			catch (COMException exception)
			{
				throw GeodatabaseExceptionUtil.TranslateException(exception);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IReadOnlyList<DomainNetwork> GetDomainNetworksInternal()
		{
			// Goes through the public method, which itself caches, so both paths share one list.
			if (_domainNetworks == null)
			{
				_domainNetworks = GetDomainNetworks();
			}
			return _domainNetworks;
		}

		/// <summary>
		/// Gets a domain network by name.
		/// </summary>
		/// <param name="domainNetworkName">The domain network name.</param>
		/// <returns>The network domain corresponding to the specified name.</returns>
		/// <exception cref="GeodatabaseCatalogException">Catalog item does not exist or is not a utility network.</exception>
		/// <exception cref="GeodatabaseTableException">Cannot get an instance of the geodatabase.</exception>
		/// <exception cref="GeodatabaseReferenceException">Utility network does not exist in the geodatabase.</exception>
		/// <exception cref="GeodatabaseException">Some other geodatabase error occurred.</exception>
		/// <since>3.3</since>
		public DomainNetwork GetDomainNetwork(string domainNetworkName)
		{
			ValidateCall();
			// Null, empty and whitespace-only names all lead to the same ArgumentException.
			string trimmedName = domainNetworkName?.Trim() ?? string.Empty;
			if (trimmedName.Length <= 0)
			{
				throw new ArgumentException("The 'domainNetworkName' argument cannot be null or an empty string.");
			}
			// Returns the cached instance itself; no clone is made for domain networks.
			DomainNetwork result = GetDomainNetworkInternal(trimmedName);
			if (result == null)
			{
				throw new ArgumentException(string.Format("Could not find the domain network corresponding to '{0}'.", trimmedName));
			}
			return result;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal DomainNetwork GetDomainNetworkInternal(string domainNetworkName)
		{
			// Null or empty returns null without loading domain networks.
			if (string.IsNullOrEmpty(domainNetworkName))
			{
				return null;
			}
			if (_nameToDomainNetworkLookupTable == null)
			{
				IReadOnlyList<DomainNetwork> domainNetworks = GetDomainNetworksInternal();
				_nameToDomainNetworkLookupTable = new Dictionary<string, DomainNetwork>(domainNetworks.Count, StringComparer.OrdinalIgnoreCase);
				foreach (DomainNetwork domainNetwork in domainNetworks)
				{
					// Duplicate names keep the first domain network.
					if (!_nameToDomainNetworkLookupTable.ContainsKey(domainNetwork.Name))
					{
						_nameToDomainNetworkLookupTable.Add(domainNetwork.Name, domainNetwork);
					}
				}
			}
			if (_nameToDomainNetworkLookupTable.ContainsKey(domainNetworkName))
			{
				return _nameToDomainNetworkLookupTable[domainNetworkName];
			}
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private DomainNetwork CreateDomainNetwork(IntPtr domainNetworkHandle)
		{
			// One native call returns every property of the domain network; isTelecom decides
			// which subset is used below.
			ArcGIS.Core.Internal.Interop.DomainNetwork.DomainNetwork_GetDomainNetworkInfo(domainNetworkHandle, out bool isPriorityJunction, out var name, out var alias, out int ID, out var subnetworkControllerCategory, out var subnetworkNameFieldName, out var tierDefinition,
				out var tierHandles, out var networkSourceHandles, out var tierGroupHandles, out var traceConfigurationHandle, out var telecomNamesArray, out bool canDivide, out bool canCombine,
				out int[] dividePolicySourceIDs, out var dividePolicyNamesArray, out int[] dividePolicyTypes, out int[] combinePolicySourceIDs, out var combinePolicyNamesArray, out int[] combinePolicyTypes, out bool isTelecom);

			// Network sources are wrapped for both kinds of domain network and reused by the tier
			// and policy lookups.
			var typedNetworkSources = CreateWrapperForNetworkSourceHandle(networkSourceHandles);

			DomainNetwork domainNetwork;
			if (!isTelecom)
			{
				// Tiers are built against this domain network's own sources.
				var typedTiers = CreateWrapperForTierHandle(tierHandles, typedNetworkSources);
				var typedTierGroups = CreateWrapperForTierGroupHandle(tierGroupHandles);
				// ToUpper makes "source" and "Source" both select Source; any other category
				// selects Sink, and a priority junction overrides it to None.
				var subnetworkControllerType = subnetworkControllerCategory.ToUpper().Equals("SOURCE") ? SubnetworkControllerType.Source : SubnetworkControllerType.Sink;
				if (isPriorityJunction)
				{
					subnetworkControllerType = SubnetworkControllerType.None;
				}
				domainNetwork = new DomainNetwork(isPriorityJunction, name, alias, ID, subnetworkControllerType, tierDefinition, typedTiers, typedNetworkSources, typedTierGroups);
				// Tiers get their back-reference only after the DomainNetwork exists, since it is
				// built from the tier list.
				SetDomainNetwork(typedTiers, domainNetwork);
				// Only a partitioned domain network copies its subnetwork field name to every
				// tier.
				if (tierDefinition == TierDefinition.Partitioned)
				{
					SetSubnetworkFieldName(typedTiers, subnetworkNameFieldName);
				}
				// Links tiers and tier groups by name, skipped for partitioned networks inside the
				// helper.
				InitializeTierGroupIfApplicable(domainNetwork);
			}
			else
			{
				// Color sets are read before color schemes because each scheme refers to one set
				// by ID.
				var (telecomColorSets, telecomColorSchemes) = GetColorSetsAndSchemes(domainNetworkHandle);
				var typedTraceConfiguration = new TraceConfiguration(traceConfigurationHandle, this);
				var telecomNames = telecomNamesArray != null ? telecomNamesArray.ToList().AsReadOnly() : new List<string>(0).AsReadOnly();
				// Path count and hop limit come from the trace configuration built just above.
				var circuitProperties = new CircuitProperties(canDivide, canCombine, typedTraceConfiguration.NumPaths, typedTraceConfiguration.MaxHops);

				List<DividePolicy> typedDividePolicies;
				// If any of the three parallel arrays is null the list is empty; otherwise entry i
				// of each array builds one policy.
				if (dividePolicySourceIDs == null || dividePolicyNamesArray == null || dividePolicyTypes == null)
				{
					typedDividePolicies = new List<DividePolicy>(0);
				}
				else
				{
					typedDividePolicies = new List<DividePolicy>(dividePolicySourceIDs.Length);
					for (int i = 0; i < dividePolicySourceIDs.Length; ++i)
					{
						// The source ID must match one of this domain network's sources, otherwise
						// an ArgumentException stops the load.
						var networkSource = typedNetworkSources.FirstOrDefault(ns => ns.ID == dividePolicySourceIDs[i]) ?? throw new ArgumentException("The telecom domain network contains an invalid network source.");
						// E.g. source IDs [5], names ["A"] and types [1] give one policy for
						// source 5 with the enum value cast from 1.
						typedDividePolicies.Add(new DividePolicy(networkSource, dividePolicyNamesArray[i], (DividePolicyType)dividePolicyTypes[i]));
					}
				}

				List<CombinePolicy> typedCombinePolicies;
				// Combine policies follow the same parallel-array rule as divide policies.
				if (combinePolicySourceIDs == null || combinePolicyNamesArray == null || combinePolicyTypes == null)
				{
					typedCombinePolicies = new List<CombinePolicy>(0);
				}
				else
				{
					typedCombinePolicies = new List<CombinePolicy>(combinePolicySourceIDs.Length);
					for (int i = 0; i < combinePolicySourceIDs.Length; ++i)
					{
						// An unmatched source ID throws, as for divide policies.
						var networkSource = typedNetworkSources.FirstOrDefault(ns => ns.ID == combinePolicySourceIDs[i]) ?? throw new ArgumentException("The telecom domain network contains an invalid network source.");
						typedCombinePolicies.Add(new CombinePolicy(networkSource, combinePolicyNamesArray[i], (CombinePolicyType)combinePolicyTypes[i]));
					}
				}

				var telecomWavelengthSchemes = GetWavelengthSchemes(domainNetworkHandle);

				domainNetwork = new TelecomDomainNetwork(name, alias, ID, typedNetworkSources, telecomColorSets, telecomColorSchemes, typedTraceConfiguration, telecomNames,
					circuitProperties, typedDividePolicies.AsReadOnly(), typedCombinePolicies.AsReadOnly(), telecomWavelengthSchemes);
			}

			// The result is either a plain DomainNetwork or a TelecomDomainNetwork.
			return domainNetwork;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private IReadOnlyList<NetworkSource> CreateWrapperForNetworkSourceHandle(IntPtr[] networkSourceHandles)
		{
			// Handle ownership passes to each NetworkSource wrapper, so nothing is released on
			// success.
			List<NetworkSource> typedList = null;
			if (networkSourceHandles == null)
			{
				typedList = new List<NetworkSource>(0);
			}
			else
			{
				typedList = new List<NetworkSource>(networkSourceHandles.Length);
				for (int index = 0; index < networkSourceHandles.Length; ++index)
				{
					try
					{
						// Every wrapper gets this definition and the network from
						// GetUtilityNetwork, which may reopen it.
						typedList.Add(new NetworkSource(networkSourceHandles[index], this, GetUtilityNetwork()));
					}
					catch (Exception)
					{
						// Release the handles that have not been wrapped yet.
						for (int leakIndex = index + 1; leakIndex < networkSourceHandles.Length; ++leakIndex)
						{
							// On failure the handles after the failing index, not yet wrapped, are
							// released before rethrowing.
							ArcGISInterop.DecrementReference(networkSourceHandles[leakIndex]);
						}
						throw;
					}
				}
			}
			return typedList.AsReadOnly();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private IReadOnlyList<Tier> CreateWrapperForTierHandle(IntPtr[] tierHandles, IReadOnlyList<NetworkSource> networkSources)
		{
			List<Tier> typedList = null;
			if (tierHandles == null)
			{
				typedList = new List<Tier>(0);
			}
			else
			{
				typedList = new List<Tier>(tierHandles.Length);
				// The tier handle is only read by CreateTier, so it is released in the finally
				// block whether or not the tier was built.
				foreach (var tierHandle in tierHandles)
				{
					var ptrTier = IntPtr.Zero;
					try
					{
						ptrTier = tierHandle;
						typedList.Add(CreateTier(ptrTier, networkSources));
					}
					finally
					{
						if (ptrTier != IntPtr.Zero)
						{
							ArcGISInterop.DecrementReference(ptrTier);
							ptrTier = IntPtr.Zero;
						}
					}
				}
			}
			return typedList.AsReadOnly();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private Tier CreateTier(IntPtr tierHandle, IReadOnlyList<NetworkSource> networkSources)
		{
			// One native call returns the tier's properties, paired asset group and asset type
			// code arrays for each role, a trace configuration handle and the asset group field
			// names.
			ArcGIS.Core.Internal.Interop.DomainNetwork.DomainNetwork_GetTierInfo(tierHandle, out string name, out int isRoot, out TierTopologyType tierTopology, out bool physicallyTraced, out string validatePathsConstraintSQL,
				out string subnetworkControllerName, out EditMode edgeFeatureEditingMode, out EditMode junctionFeatureEditingMode, out bool includeNetworkSourcesInDownstreamTrace,
				out bool containsJunctionFeatures, out var deviceSourceAssetGroupCodes, out var deviceSourceAssetTypeCodes,
				out var lineSourceAssetGroupCodes, out var lineSourceAssetTypeCodes,
				out var upstreamDeviceSourceAssetGroupCodes, out var upstreamDeviceSourceAssetTypeCodes,
				out var upstreamLineSourceAssetGroupCodes, out var upstreamLineSourceAssetTypeCodes,
				out var junctionSourceAssetGroupCodes, out var junctionSourceAssetTypeCodes,
				out var junctionObjectSourceAssetGroupCodes, out var junctionObjectSourceAssetTypeCodes,
				out var upstreamJunctionObjectSourceAssetGroupCodes, out var upstreamJunctionObjectSourceAssetTypeCodes,
				out var edgeObjectSourceAssetGroupCodes, out var edgeObjectSourceAssetTypeCodes,
				out var traceConfigurationHandle, out var assetGroupFieldNames);
			// The trace configuration handle is passed to its own wrapper together with this
			// definition.
			var typedTraceConfiguration = new InternalTraceConfiguration(traceConfigurationHandle, this);

			// Each code pair list is resolved against the source with the matching usage type;
			// upstream lists use the same usage types as their plain counterparts.
			var deviceSourceAssetTypes = ReconstitueAssetTypes(networkSources, SourceUsageType.Device, deviceSourceAssetGroupCodes, deviceSourceAssetTypeCodes);
			var lineSourceAssetTypes = ReconstitueAssetTypes(networkSources, SourceUsageType.Line, lineSourceAssetGroupCodes, lineSourceAssetTypeCodes);
			var upstreamDeviceSourceAssetTypes = ReconstitueAssetTypes(networkSources, SourceUsageType.Device, upstreamDeviceSourceAssetGroupCodes, upstreamDeviceSourceAssetTypeCodes);
			var upstreamLineSourceAssetTypes = ReconstitueAssetTypes(networkSources, SourceUsageType.Line, upstreamLineSourceAssetGroupCodes, upstreamLineSourceAssetTypeCodes);
			var junctionSourceAssetTypes = ReconstitueAssetTypes(networkSources, SourceUsageType.Junction, junctionSourceAssetGroupCodes, junctionSourceAssetTypeCodes);
			var junctionObjectSourceAssetTypes = ReconstitueAssetTypes(networkSources, SourceUsageType.JunctionObject, junctionObjectSourceAssetGroupCodes, junctionObjectSourceAssetTypeCodes);
			var upstreamJunctionObjectSourceAssetTypes = ReconstitueAssetTypes(networkSources, SourceUsageType.JunctionObject, upstreamJunctionObjectSourceAssetGroupCodes, upstreamJunctionObjectSourceAssetTypeCodes);
			var edgeObjectSourceAssetTypes = ReconstitueAssetTypes(networkSources, SourceUsageType.EdgeObject, edgeObjectSourceAssetGroupCodes, edgeObjectSourceAssetTypeCodes);
			// A null field name array becomes an empty list.
			var assetGroupFieldNameList = assetGroupFieldNames == null ? new List<string>(0) : assetGroupFieldNames.ToList();

			return new Tier(name, isRoot, tierTopology, physicallyTraced, validatePathsConstraintSQL, subnetworkControllerName, edgeFeatureEditingMode, junctionFeatureEditingMode, includeNetworkSourcesInDownstreamTrace, containsJunctionFeatures,
				deviceSourceAssetTypes.AsReadOnly(), lineSourceAssetTypes.AsReadOnly(), upstreamDeviceSourceAssetTypes.AsReadOnly(), upstreamLineSourceAssetTypes.AsReadOnly(),
				junctionSourceAssetTypes.AsReadOnly(), junctionObjectSourceAssetTypes.AsReadOnly(), upstreamJunctionObjectSourceAssetTypes.AsReadOnly(), edgeObjectSourceAssetTypes.AsReadOnly(),
				typedTraceConfiguration, assetGroupFieldNameList.AsReadOnly());
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private List<AssetType> ReconstitueAssetTypes(IReadOnlyList<NetworkSource> networkSources, SourceUsageType usageType, int[] assetGroupCodes, int[] assetTypeCodes)
		{
			// No sources, a null array or unequal array lengths give an empty list without error.
			if (networkSources.Count == 0 || assetGroupCodes == null || assetTypeCodes == null || assetGroupCodes.Length != assetTypeCodes.Length)
			{
				return new List<AssetType>(0);
			}

			// The search runs even when both code arrays are empty, so a missing usage type throws
			// in that case too.
			NetworkSource matchingNetworkSource = null;
			foreach (var networkSource in networkSources)
			{
				// System junction and association sources are skipped; the first remaining source
				// with the usage type is used.
				if (networkSource.Type == SourceType.SystemJunction || networkSource.Type == SourceType.Association)
				{
					continue;
				}
				if (networkSource.UsageType != usageType)
				{
					// Assumption: assigned UsageType is unique per network source.
					continue;
				}
				matchingNetworkSource = networkSource;
				break;
			}

			if (matchingNetworkSource == null)
			{
				// No matching source makes the whole tier build fail.
				throw new InvalidOperationException(string.Format("Could not find the {0} whose usage type is {1}.", nameof(NetworkSource), usageType));
			}

			var typedList = new List<AssetType>(assetTypeCodes.Length);
			// Pairs whose group or type is unknown are dropped; e.g. groups [1, 9] and types [2,
			// 3] with no group 9 give one asset type.
			for (int index = 0; index < assetTypeCodes.Length; ++index)
			{
				var assetGroup = matchingNetworkSource.GetAssetGroupInternal(assetGroupCodes[index]);
				var assetType = assetGroup?.GetAssetTypeInternal(assetTypeCodes[index]);
				if (assetType != null)
				{
					typedList.Add(assetType);
				}
			}
			return typedList;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private IReadOnlyList<TierGroup> CreateWrapperForTierGroupHandle(IntPtr[] tierGroupHandles)
		{
			List<TierGroup> typedList = null;
			if (tierGroupHandles == null)
			{
				typedList = new List<TierGroup>(0);
			}
			else
			{
				// Each tier group handle is read for its name and then released in the finally
				// block.
				typedList = new List<TierGroup>(tierGroupHandles.Length);
				foreach (var tierGroupHandle in tierGroupHandles)
				{
					var ptrTierGroup = IntPtr.Zero;
					try
					{
						ptrTierGroup = tierGroupHandle;
						typedList.Add(CreateTierGroup(ptrTierGroup));
					}
					finally
					{
						if (ptrTierGroup != IntPtr.Zero)
						{
							ArcGISInterop.DecrementReference(ptrTierGroup);
							ptrTierGroup = IntPtr.Zero;
						}
					}
				}
			}
			return typedList.AsReadOnly();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private TierGroup CreateTierGroup(IntPtr tierGroupHandle)
		{
			// Only the name is read, so a TierGroup starts without tiers until
			// InitializeTierGroupIfApplicable links them.
			ArcGIS.Core.Internal.Interop.DomainNetwork.DomainNetwork_GetTierGroupInfo(tierGroupHandle, out var name);
			return new TierGroup(name);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void SetDomainNetwork(IReadOnlyList<Tier> tiers, DomainNetwork domainNetwork)
		{
			// With no tiers there is nothing to link.
			if (tiers.Count == 0)
			{
				return;
			}
			for (int i = 0; i < tiers.Count; ++i)
			{
				// Each tier receives the same DomainNetwork instance.
				tiers[i].SetDomainNetwork(domainNetwork);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void SetSubnetworkFieldName(IReadOnlyList<Tier> tiers, string subnetworkFieldName)
		{
			if (tiers.Count == 0)
			{
				return;
			}
			for (int i = 0; i < tiers.Count; ++i)
			{
				// Every tier receives the same field name.
				tiers[i].SetSubnetworkFieldName(subnetworkFieldName);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void InitializeTierGroupIfApplicable(DomainNetwork domainNetwork)
		{
			// If the tier definition is Partitioned, no tier group will be created.
			if (domainNetwork.TierDefinition == TierDefinition.Partitioned)
			{
				return;
			}
			// Linking needs at least one group and one tier.
			if (domainNetwork.TierGroups.Count == 0 || domainNetwork.Tiers.Count == 0)
			{
				return;
			}

			// Key: tier group name. Value: List of tiers in tier group.
			var togNameToTierListLookupTable = new Dictionary<string, List<Tier>>();

			// Build the lookup table first.
			foreach (var tier in domainNetwork.Tiers)
			{
				// The dictionary uses the default comparer, so group names are matched
				// case-sensitively.
				if (!togNameToTierListLookupTable.ContainsKey(tier.TierGroupName))
				{
					togNameToTierListLookupTable[tier.TierGroupName] = new List<Tier>();
				}

				togNameToTierListLookupTable[tier.TierGroupName].Add(tier);
			}

			// Now, hook up the tiers to their corresponding tier groups.
			foreach (var tog in domainNetwork.TierGroups)
			{
				// A group that no tier names gets no SetTiers call.
				if (!togNameToTierListLookupTable.ContainsKey(tog.Name))
				{
					continue;
				}

				// Set the tiers in this tier group.
				var tiersForTog = togNameToTierListLookupTable[tog.Name];
				// The group gets the same list its tiers are linked from; tiers naming an unknown
				// group keep no group.
				tog.SetTiers(tiersForTog.AsReadOnly());

				// Set the tier group for each tier.
				foreach (var tier in tiersForTog)
				{
					tier.SetTierGroup(tog);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void ProcessTraceConfigurationForTiers(IReadOnlyList<DomainNetwork> domainNetworks)
		{
			// Null or empty input is a no-op.
			if (domainNetworks == null || domainNetworks.Count == 0)
			{
				return;
			}

			for (int i = 0; i < domainNetworks.Count; ++i)
			{
				var tiers = domainNetworks[i].Tiers;
				for (int j = 0; j < tiers.Count; ++j)
				{
					// Runs once per tier of every domain network, after all of them have been
					// built.
					tiers[j].ProcessTraceConfiguration();
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private static (IReadOnlyList<ColorSet>, IReadOnlyList<ColorScheme>) GetColorSetsAndSchemes(IntPtr telecomDomainNetworkHandle)
		{
			// Sets first, because GetColorSchemes resolves each scheme's colorSetID against them.
			var colorSets = GetColorSets(telecomDomainNetworkHandle);
			var colorSchemes = GetColorSchemes(telecomDomainNetworkHandle, colorSets);
			return (colorSets, colorSchemes);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private static IReadOnlyList<ColorSet> GetColorSets(IntPtr telecomDomainNetworkHandle)
		{
			List<ColorSet> typedList;
			// A null handle array gives an empty list.
			var colorSetHandles = ArcGIS.Core.Internal.Interop.TelecomDomainNetwork.TelecomDomainNetwork_GetColorSets(telecomDomainNetworkHandle);
			if (colorSetHandles == null)
			{
				typedList = new List<ColorSet>(0);
			}
			else
			{
				typedList = new List<ColorSet>(colorSetHandles.Length);
				foreach (var ptrColorSet in colorSetHandles)
				{
					// Each set's code handles are read one by one into ColorCode objects.
					ArcGIS.Core.Internal.Interop.TelecomDomainNetwork.TelecomDomainNetwork_GetColorSetInfo(ptrColorSet, out var ID, out var name, out var codeHandles);
					List<ColorCode> colorCodes;
					if (codeHandles == null)
					{
						colorCodes = new List<ColorCode>(0);
					}
					else
					{
						colorCodes = new List<ColorCode>(codeHandles.Length);
						foreach (var ptrColorCode in codeHandles)
						{
							ArcGIS.Core.Internal.Interop.TelecomDomainNetwork.TelecomDomainNetwork_GetColorCodeInfo(ptrColorCode, out var colorCodeID, out var code, out var description, out var outlineStyles);
							// A null outline style array is passed on as null, not as an empty
							// list.
							colorCodes.Add(new ColorCode(colorCodeID, code, description, outlineStyles?.ToList().AsReadOnly()));
						}
					}
					typedList.Add(new ColorSet(ID, name, colorCodes));
				}
			}
			return typedList.AsReadOnly();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private static IReadOnlyList<ColorScheme> GetColorSchemes(IntPtr telecomDomainNetworkHandle, IReadOnlyList<ColorSet> colorSets)
		{
			List<ColorScheme> typedList;
			var colorSchemeHandles = ArcGIS.Core.Internal.Interop.TelecomDomainNetwork.TelecomDomainNetwork_GetColorSchemes(telecomDomainNetworkHandle);
			if (colorSchemeHandles == null)
			{
				typedList = new List<ColorScheme>(0);
			}
			else
			{
				typedList = new List<ColorScheme>(colorSchemeHandles.Length);
				foreach (var ptrColorScheme in colorSchemeHandles)
				{
					ArcGIS.Core.Internal.Interop.TelecomDomainNetwork.TelecomDomainNetwork_GetColorSchemeInfo(ptrColorScheme, out var iD, out var name, out var groupHandles, out var category, out var colorSetID);
					// First throws InvalidOperationException when no set has the scheme's
					// colorSetID.
					var colorSet = colorSets.First(cs => cs.ID == colorSetID);
					List<ColorSchemeGroup> colorSchemeGroups;
					if (groupHandles == null)
					{
						colorSchemeGroups = new List<ColorSchemeGroup>(0);
					}
					else
					{
						colorSchemeGroups = new List<ColorSchemeGroup>(groupHandles.Length);
						foreach (var ptrGroup in groupHandles)
						{
							ArcGIS.Core.Internal.Interop.TelecomDomainNetwork.TelecomDomainNetwork_GetColorSchemeGroupInfo(ptrGroup, out string groupName, out int[] objectClasses, out int subtypeCode, out string controller, out int[] groupColorCodeValues);
							// A null class ID array becomes an empty list.
							var objectClassIDs = objectClasses?.ToList().AsReadOnly() ?? new List<int>(0).AsReadOnly();
							List<ColorCode> colorCodes;
							if (groupColorCodeValues == null)
							{
								colorCodes = new List<ColorCode>(0);
							}
							else
							{
								colorCodes = new List<ColorCode>(groupColorCodeValues.Length);
								foreach (var colorCodeID in groupColorCodeValues)
								{
									// Each code ID must exist in the scheme's own color set, or
									// First throws InvalidOperationException.
									colorCodes.Add(colorSet.ColorCodes.First(cc => cc.ID == colorCodeID));
								}
							}
							colorSchemeGroups.Add(new ColorSchemeGroup(groupName, objectClassIDs, subtypeCode, controller, colorCodes.AsReadOnly()));
						}
					}
					typedList.Add(new ColorScheme(iD, name, colorSchemeGroups.AsReadOnly(), category, colorSet));
				}
			}
			return typedList.AsReadOnly();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private IReadOnlyList<WavelengthScheme> GetWavelengthSchemes(IntPtr telecomDomainNetworkHandle)
		{
			try
			{
				List<WavelengthScheme> result;
				// A null handle array gives an empty list.
				var ptrWavelengthSchemeArray = ArcGIS.Core.Internal.Interop.TelecomDomainNetwork.TelecomDomainNetwork_GetWavelengthSchemes(telecomDomainNetworkHandle);
				if (ptrWavelengthSchemeArray == null)
				{
					result = new List<WavelengthScheme>(0);
				}
				else
				{
					result = new List<WavelengthScheme>(ptrWavelengthSchemeArray.Length);
					for (int i = 0; i < ptrWavelengthSchemeArray.Length; ++i)
					{
						ArcGIS.Core.Internal.Interop.TelecomDomainNetwork.TelecomDomainNetwork_GetWavelengthSchemeInfo(ptrWavelengthSchemeArray[i], out int iD, out string name, out var wavelengths);
						List<Wavelength> wavelengthList;
						// A scheme with zero wavelengths gets an empty wavelength list.
						var wavelengthCount = wavelengths.Length;
						if (wavelengthCount == 0)
						{
							wavelengthList = new List<Wavelength>(0);
						}
						else
						{
							wavelengthList = new List<Wavelength>(wavelengthCount);
							for (int j = 0; j < wavelengthCount; ++j)
							{
								// Each wavelength handle is read for its ID, name and value.
								ArcGIS.Core.Internal.Interop.TelecomDomainNetwork.TelecomDomainNetwork_GetWavelengthInfo(wavelengths[j], out var wavelengthID, out var wavelengthName, out var value);
								wavelengthList.Add(new Wavelength(wavelengthID, wavelengthName, value));
							}
						}
						result.Add(new WavelengthScheme(iD, name, wavelengthList.AsReadOnly()));
					}
				}
				return result.AsReadOnly();
			}
			catch (COMException exception)
			{
				throw GeodatabaseExceptionUtil.TranslateException(exception);
			}
		}

		/// <summary>
		/// Gets the list of categories available in the utility network.
		/// </summary>
		/// <returns>The list of categories in the utility network.</returns>
		/// <exception cref="GeodatabaseCatalogException">Catalog item does not exist or is not a utility network.</exception>
		/// <exception cref="GeodatabaseTableException">Cannot get an instance of the geodatabase.</exception>
		/// <exception cref="GeodatabaseReferenceException">Utility network does not exist in the geodatabase.</exception>
		/// <exception cref="GeodatabaseException">Some other geodatabase error occurred.</exception>
		/// <since>3.3</since>
		public IReadOnlyList<string> GetAvailableCategories()
		{
			ValidateCall();
			// Categories are cached after the first successful call.
			if (_availableCategories != null)
			{
				return _availableCategories;
			}
			try
			{
				string[] tmpAvailableCategories = ArcGIS.Core.Internal.Interop.UtilityNetworkDefinition.UtilityNetworkDefinition_GetAvailableCategories(Handle);
				// A null native array becomes an empty list; otherwise the returned array is
				// wrapped read-only.
				_availableCategories = tmpAvailableCategories != null ? Array.AsReadOnly(tmpAvailableCategories) : new List<string>(0).AsReadOnly();
				return _availableCategories;
			}
			catch (COMException exception)
			{
				throw GeodatabaseExceptionUtil.TranslateException(exception);
			}
		}

		/// <summary>
		/// Gets the name of the feature class that contains the network asset group field.
		/// </summary>
		/// <returns>The name of the feature class containing the network asset group field.</returns>
		/// <exception cref="GeodatabaseCatalogException">Catalog item does not exist or is not a utility network.</exception>
		/// <exception cref="GeodatabaseTableException">Cannot get an instance of the geodatabase.</exception>
		/// <exception cref="GeodatabaseReferenceException">Utility network does not exist in the geodatabase.</exception>
		/// <exception cref="GeodatabaseException">Some other geodatabase error occurred.</exception>
		/// <since>3.3</since>
		public string GetAssetGroupField()
		{
			ValidateCall();
			// The internal method skips ValidateCall for callers that have already checked it.
			return GetAssetGroupFieldInternal();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal string GetAssetGroupFieldInternal()
		{
			// A non-null cached name is returned without a native call.
			if (_assetGroupFieldName != null)
			{
				return _assetGroupFieldName;
			}
			try
			{
				_assetGroupFieldName = ArcGIS.Core.Internal.Interop.UtilityNetworkDefinition.UtilityNetworkDefinition_GetAssetGroupField(Handle);
				return _assetGroupFieldName;
			}
			catch (COMException exception)
			{
				throw GeodatabaseExceptionUtil.TranslateException(exception);
			}
		}

		/// <summary>
		/// Gets the name of the feature class that contains the network asset type field.
		/// </summary>
		/// <returns>The name of the feature class containing the network asset type field.</returns>
		/// <exception cref="GeodatabaseCatalogException">Catalog item does not exist or is not a utility network.</exception>
		/// <exception cref="GeodatabaseTableException">Cannot get an instance of the geodatabase.</exception>
		/// <exception cref="GeodatabaseReferenceException">Utility network does not exist in the geodatabase.</exception>
		/// <exception cref="GeodatabaseException">Some other geodatabase error occurred.</exception>
		/// <since>3.3</since>
		public string GetAssetTypeField()
		{
			ValidateCall();
			// The internal method skips ValidateCall for callers that have already checked it.
			return GetAssetTypeFieldInternal();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal string GetAssetTypeFieldInternal()
		{
			// A non-null cached name is returned without a native call.
			if (_assetTypeFieldName != null)
			{
				return _assetTypeFieldName;
			}
			try
			{
				_assetTypeFieldName = ArcGIS.Core.Internal.Interop.UtilityNetworkDefinition.UtilityNetworkDefinition_GetAssetTypeField(Handle);
				return _assetTypeFieldName;
			}
			catch (COMException exception)
			{
				throw GeodatabaseExceptionUtil.TranslateException(exception);
			}
		}

		/// <summary>
		/// Gets the field name of the association status field.
		/// </summary>
		/// <returns>The association status field name.</returns>
		/// <exception cref="GeodatabaseCatalogException">Catalog item does not exist or is not a utility network.</exception>
		/// <exception cref="GeodatabaseTableException">Cannot get an instance of the geodatabase.</exception>
		/// <exception cref="GeodatabaseReferenceException">Utility network does not exist in the geodatabase.</exception>
		/// <exception cref="GeodatabaseException">Some other geodatabase error occurred.</exception>
		/// <since>3.3</since>
		public string GetAssociationStatusField()
		{
			ValidateCall();
			// The internal method skips ValidateCall for callers that have already checked it.
			return GetAssociationStatusFieldInternal();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal string GetAssociationStatusFieldInternal()
		{
			// A non-null cached name is returned without a native call.
			if (_associationStatusFieldName != null)
			{
				return _associationStatusFieldName;
			}
			try
			{
				_associationStatusFieldName = ArcGIS.Core.Internal.Interop.UtilityNetworkDefinition.UtilityNetworkDefinition_GetAssociationStatusField(Handle);
				return _associationStatusFieldName;
			}
			catch (COMException exception)
			{
				throw GeodatabaseExceptionUtil.TranslateException(exception);
			}
		}

		#endregion

		#region Private methods

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal override Definition Clone()
		{
			// The reference count is raised first so that the clone and this object each hold
			// their own reference to the shared handle.
			ArcGISInterop.IncrementReference(Handle);
			// The constructor sets ownership false, so the clone never disposes the network it is
			// given.
			return new UtilityNetworkDefinition(Handle, Datastore, GetUtilityNetwork(), IsFullDefinition);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal ElementHelper CreateElement(int networkSourceID, int assetGroupCode, int assetTypeCode, Guid globalID, int terminalID)
		{
			// Non-telecom shorthand: no first or last unit.
			return CreateElement(networkSourceID, assetGroupCode, assetTypeCode, globalID, terminalID, null, null);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal ElementHelper CreateElement(int networkSourceID, int assetGroupCode, int assetTypeCode, Guid globalID, int terminalID, short? firstUnit, short? lastUnit)
		{
			// An unknown source ID throws instead of returning a partial element.
			var networkSource = GetNetworkSourceInternal(networkSourceID);
			if (networkSource == null)
			{
				throw new InvalidOperationException(string.Format("The network source ID '{0}' does not exist in the utility network definition.", networkSourceID));
			}

			// An unknown group or type leaves assetGroup or assetType null; the element is still
			// built.
			AssetGroup assetGroup = networkSource.GetAssetGroupInternal(assetGroupCode);
			AssetType assetType = null;
			if (assetGroup != null)
			{
				assetType = assetGroup.GetAssetTypeInternal(assetTypeCode);
			}
			// The terminal is built from the ID and the asset type, which may be null.
			var terminal = UtilityNetworkUtil.CreateTerminal(terminalID, assetType);
			if (!networkSource.IsFromTelecomDomain)
			{
				// Non-telecom sources get a plain ElementHelper, with -1 for its two trailing
				// values.
				return new ElementHelper(networkSource, assetGroup, assetType, globalID, DEFAULT_OBJECT_ID, terminalID, terminal, -1, -1);
			}
			else
			{
				// Telecom sources carry the unit range, null meaning no unit was given.
				var telecomUnitValues = new TelecomUnitValues(firstUnit, lastUnit);
				return new TelecomElementHelper(networkSource, assetGroup, assetType, globalID, DEFAULT_OBJECT_ID, terminalID, terminal, -1, -1, telecomUnitValues);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal TableDefinition GetDefinitionCorrespondingTo(NetworkSource networkSource)
		{
			// Returns null for a null source.
			if (networkSource == null)
			{
				return null;
			}
			// Source names hit the case-insensitive cache first.
			if (_networkSourceNameToDefinitionLookupTable.ContainsKey(networkSource.Name))
			{
				return _networkSourceNameToDefinitionLookupTable[networkSource.Name];
			}
			// On a miss the table is opened by its canonical dataset name, so in service mode an
			// alias is turned back into the dataset name.
			var qualifiedName = GetCanonicalNameForDataset(networkSource.Name);
			TableDefinition tableDefinition = null;
			using (var table = ((Geodatabase)Datastore).OpenDataset<Table>(qualifiedName))
			{
				// The table is disposed after its definition is taken; a definition that is not a
				// TableDefinition is cached as null.
				tableDefinition = table.GetDefinition() as TableDefinition;
			}
			_networkSourceNameToDefinitionLookupTable.Add(networkSource.Name, tableDefinition);
			return tableDefinition;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal Tier GetTier(string tierName)
		{
			// Null or empty returns null without loading domain networks.
			if (string.IsNullOrEmpty(tierName))
			{
				return null;
			}

			var domainNetworks = GetDomainNetworksInternal();
			// The first domain network holding the named tier wins.
			foreach (var domainNetwork in domainNetworks)
			{
				var tier = domainNetwork.GetTierInternal(tierName);
				if (tier != null)
				{
					return tier;
				}
			}
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal Domain GetDomainInternal(string domainName)
		{
			if (string.IsNullOrEmpty(domainName))
			{
				return null;
			}
			if (_nameToDomainLookupTable == null)
			{
				// All geodatabase domains are loaded once; duplicate names keep the first domain.
				IReadOnlyList<Domain> domains = ((Geodatabase)Datastore).GetDomains();
				_nameToDomainLookupTable = new Dictionary<string, Domain>(domains.Count, StringComparer.OrdinalIgnoreCase);
				foreach (var domain in domains)
				{
					var currentDomainName = domain.GetName();
					if (!_nameToDomainLookupTable.ContainsKey(currentDomainName))
					{
						_nameToDomainLookupTable.Add(currentDomainName, domain);
					}
				}
			}
			if (_nameToDomainLookupTable.ContainsKey(domainName))
			{
				return _nameToDomainLookupTable[domainName];
			}
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal (string, string) GetTelecomFieldNames()
		{
			// Both names are fetched again if either one is still null.
			if (_firstUnitFieldName == null || _lastUnitFieldName == null)
			{
				ArcGIS.Core.Internal.Interop.UtilityNetworkDefinition.UtilityNetworkDefinition_GetTelecomFieldNames(Handle, out _firstUnitFieldName, out _lastUnitFieldName);
			}
			return (_firstUnitFieldName, _lastUnitFieldName);
		}

		#endregion

		/// <summary>
		/// Releases the system resources held by the UtilityNetworkDefinition object.
		/// </summary>
		/// <remarks>
		/// <para>
		/// When the UtilityNetworkDefinition object has been disposed, then all subsequent method calls will throw the exception, <see cref="ObjectDisposedException"/>. 
		/// When a UtilityNetworkDefinition object is enclosed in a using block any attempt to reference it outside of the using block (for example, in the calling method) will result in a compile-time error.
		/// </para>
		/// </remarks>
		/// <param name="disposing">Indicates whether or not to forcibly release the data on the object.</param>
		/// <since>3.3</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void Dispose(bool disposing)
		{
			// A second Dispose call returns here without releasing anything.
			if (_disposed)
			{
				return;
			}

			if (disposing)
			{
				// Only a network opened by GetUtilityNetwork is disposed here.
				if (_hasOwnershipOfUtilityNetwork && _utilityNetwork != null)
				{
					_utilityNetwork.Dispose();
					_hasOwnershipOfUtilityNetwork = false;
				}
				// Disposes the cached attribute instances; clones handed to callers are not part
				// of this list.
				ArcGISInterop.Dispose(_networkAttributes);
				if (_nameToDomainLookupTable != null)
				{
					// Domains are disposed only if the lookup table was ever built.
					ArcGISInterop.Dispose(_nameToDomainLookupTable.Values);
				}
			}

			// The flag is set whether disposing is true or false, before the base class runs.
			_disposed = true;

			// The base class disposal runs last, after the caches above have been released.
			base.Dispose(disposing);
		}
	}
}
