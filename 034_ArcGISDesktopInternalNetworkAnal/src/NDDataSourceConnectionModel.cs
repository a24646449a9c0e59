using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.NA;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation
{
	/// <summary>
	/// Represents a datasource connection. Maps to a NDDataSourceConnection within a Map's NetworkDatasetContainer.
	/// </summary>
	internal sealed class NDDataSourceConnectionModel : NACategory<NDDataSourceType>
	{
		/// <summary>
		/// The data.
		/// </summary>
		NDDataSourceConnectionData _data;

		const char LTRMark = '\u200E';
		const char RTLMark = '\u200F';

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="projectID">The ProjectID of the Project the Map belongs to.</param>
		/// <param name="mapID">The ID of the map that contains the layer that contains the NDDataSourceConnection.</param>
		/// <param name="dscd">The data.</param>
		public NDDataSourceConnectionModel(int projectID, int mapID, NDDataSourceConnectionData dscd)
			: base(projectID, mapID, (NDDataSourceType)dscd.DataSourceType, NDDataSourceType.None)
		{
			Data = dscd;
		}

		/// <summary>
		/// Determines if the provided NDDataSourceConnectionModel is equivalent to this.
		/// </summary>
		/// <remarks>
		/// Does not compare the Project, Map, or UniqueID properties.
		/// </remarks>
		internal bool IsEquivalent(NDDataSourceConnectionModel other)
		{
			// The comparison uses only the connection data. Two models from different projects or
			// maps can still be equivalent.
			return NDDataSourceConnectionsManager.AreEquivalent(Data, other.Data);
		}

		/// <summary>
		/// Determines if the wrapped connection has property data defined.
		/// </summary>
		public bool HasData => NDDataSourceConnectionsManager.IsDefined(CategoryType);

		/// <summary>
		/// Determines if the NDDataSourceConnection uses the service.
		/// </summary>
		public bool UsesService => NDDataSourceConnectionsManager.IsService(CategoryType);

		/// <summary>
		/// Determines if the NDDataSourceConnection uses ArcGIS Online.
		/// </summary>
		public bool UsesAGOL => CategoryType == NDDataSourceType.AGOL;

		/// <summary>
		/// Determines if the NDDataSourceConnection uses an on premises Portal.
		/// </summary>
		public bool UsesPortal => CategoryType == NDDataSourceType.Portal;

		/// <summary>
		/// Gets whether any analysis type consumes credits. False for the data source connection data where the data in question is not defined.
		/// </summary>
		public bool AnyAnalysisTypeConsumesCredits => Convert.ToBoolean(Data.AnyAnalysisTypeConsumesCreditsFlag);

		/// <summary>
		/// Gets a field whose bits encode which credit consuming analysis types are a subset of the credit consuming analysis types. 
		/// Zero for the data source connection data where the data in question is not defined, or for groups that are not subsets of all credit consuming analysis types.
		/// </summary>
		public ulong SubsetOfCreditConsumingAnalysisTypesEncodedValue => Data.SubsetOfCreditConsumingAnalysisTypesEncodedValue;

		/// <summary>
		/// Determines the OrganizationName of an org provided by ArcGIS Online or an on premises Portal. Empty string if no such org provides the item.
		/// </summary>
		public string OrganizationName => UsesService ? Data.OrganizationName : string.Empty;

		/// <summary>
		/// Determines how many can vary based on the NDDataSourceConnection/NDDataSourceType.
		/// </summary>
		public string[] AssociatedNetworkDatasetLayersQualifiedNamePaths { get; private set; }

		/// <summary>
		/// Gets the associaetd NetworkAnalystLayers' path strings.
		/// </summary>
		public string[] AssociatedNetworkAnalystLayersQualifiedNamePaths { get; private set; }

		/// <summary>
		/// Determines the NetworkDatasetLayer as a qualified name path of the Layer-derived object that provided the NetworkDatasetConnection.
		/// Might not correspond to one of the Associated... properties.
		/// Empty string if no such object provides such a layer.
		/// </summary>
		public string SourceAssociatedNetworkLayerQualifiedNamePath
		{
			get
			{
				// The path of the layer that provided the connection. When there is no such
				// layer, the result is an empty string.
				return QueryAssociatedNetworkLayerPath();
			}
		}

		/// <summary>
		/// Determines the UserDefined.LocationPath, or the PortalURL if the data source connection uses the service. 
		/// Often used to refresh the ElraVoject's GPProjectNDDataSource list.
		/// Empty String if no such qualifying connection exists.
		/// </summary>
		public string NetworkDataSourcePath
		{
			get
			{
				var dscd = Data;
				// Connections that cannot serve as a GP network data source yield an empty path
				// before any service or location check is made.
				if (!NDDataSourceConnectionsManager.SupportsGPNDSourceParameterUsage(dscd))
					return string.Empty;
				if (NDDataSourceConnectionsManager.IsService(dscd))
					return dscd.PortalUrl;
				return dscd.LocationPath;
			}
		}

		internal NDDataSourceConnectionData Data
		{
			get => _data;
			set
			{
				// Setting Data also recomputes both associated path arrays, so they stay
				// consistent with the data they were derived from. A null AssociatedLayerIDs is
				// treated as no layers.
				_data = value;
				(AssociatedNetworkDatasetLayersQualifiedNamePaths, AssociatedNetworkAnalystLayersQualifiedNamePaths) = QueryAssociatedNetworkLayersQualifiedNamePaths(value.AssociatedLayerIDs ?? []);
			}
		}

		internal static bool IsInSubsetOfCreditConsumingAnalysisTypesEncodedValue(ulong subsetEncodedValue, NASolveType solveType)
		{
			var value = false;
			// Bit i stands for the solve type whose enum value is i + 3, so values below 3 have no
			// bit. For example, solve type value 5 tests bit 2, which is mask 4. Any index outside
			// 0..63 gives false instead of shifting past the width of a ulong.
			var i = (int)solveType - 3;
			if (i >= 0 && i < 64)
				value = (subsetEncodedValue & (1uL << i)) != 0;
			return value;
		}

		internal static HashSet<NASolveType> DecodeSubsetOfCreditConsumingAnalysisTypesEncodedValueAsHashSet(ulong subsetEncodedValue)
		{
			var analysisTypes = new HashSet<NASolveType>();
			// The number of bits checked is the count of NASolveType members minus three, matching
			// the offset used when encoding. This assumes the enum values run contiguously from 0,
			// so member i + 3 exists for each bit checked.
			var length = Enum.GetValues<NASolveType>().Length - 3;
			for (var i = 0; i < length; i++)
				if ((subsetEncodedValue & (1uL << i)) != 0)
					analysisTypes.Add((NASolveType)(i + 3));
			return analysisTypes;
		}

		/// <summary>
		/// The result is split into network dataset layer paths and network analyst layer paths, in
		/// the order of the IDs given. IDs that resolve to no layer, to another kind of layer, or
		/// to a blank path are dropped. If no map is available, both arrays come back empty.
		/// </summary>
		static (string[], string[]) QueryAssociatedNetworkLayersQualifiedNamePaths(int[] associatedLayerIDs)
		{
			if (associatedLayerIDs is not { Length: > 0 })
				return ([], []);
			var nds = new List<string>();
			var nas = new List<string>();
			// The map is taken from the current analysis context, not from MapID, so the paths
			// describe whichever map that context holds.
			NetworkAnalysisTransportationModule.AnalysisContext.QueryContextKey(false, out Project _, out var map);
			if (map != null)
				foreach (var associatedLayerID in associatedLayerIDs)
				{
					var layer = map.FindLayerByID(associatedLayerID);
					List<string> accumulator = null;
					if (layer is NetworkDatasetLayer)
						accumulator = nds;
					else if (layer is NetworkAnalystLayer)
						accumulator = nas;
					if (accumulator != null)
					{
						var path = map.FindLayerAncestorsAndSelfPath(associatedLayerID);
						if (!string.IsNullOrWhiteSpace(path))
							accumulator.Add(path);
					}
				}
			return ([.. nds], [.. nas]);
		}

		/// <summary>
		/// Produces an (often one) line description suitable for use in a RadioButton or CheckBox content control.
		/// </summary>
		// Example: "[URL]" or "[GDB_Path/[FDS_Name/]NDS_Name] ([User@][Server:][Service[:Port]] - [NDS_Version])"
		internal string QueryStandaloneSingleLineDescription(bool verbose)
		{
			string description = string.Empty;

			// Always use portal URL if service
			if (UsesService)
				description = Data.PortalUrl;
			else
			{
				var myDataSourceType = (NDDataSourceType)Data.DataSourceType;

				var locationPath = Data.LocationPath;
				var mainLocationItem = string.Empty;
				var secondaryLocationItem = string.Empty;
				if (!string.IsNullOrWhiteSpace(locationPath))
				{
					char[] locationSeparators = [Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar];
					// Both separator kinds are accepted, and empty or whitespace segments are
					// removed. For example, "C:/data/a.gdb/fds/nds" splits into C:, data, a.gdb,
					// fds, nds; the main item is "nds" and the secondary item is "a.gdb\fds".
					var locationParts = locationPath.Split(locationSeparators, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
					// The main one will be the last part.
					mainLocationItem = locationParts.Last();
					// The secondary one will be the two parts just before it.
					secondaryLocationItem = Path.Combine([.. locationParts.SkipLast(1).TakeLast(2)]);
				}
				else if (myDataSourceType == NDDataSourceType.Enterprise)
				{
					QueryEnterpriseConnectionRelativePathParts(out var fds, out var nds);
					mainLocationItem = nds;
					// In verbose mode the version is added to the connection info. A blank feature
					// dataset name still goes to Path.Combine, which leaves the connection info
					// unchanged.
					secondaryLocationItem = Path.Combine(verbose
						? QueryEnterpriseCombinedConnectionInfoAndVersionSingleLine()
						: QueryEnterpriseConnectionInfoSingleLine(), fds);
				}
				// A secondary item that is already parenthetical is appended as it is, so it is
				// never wrapped in a second pair of parentheses.
				if (string.IsNullOrWhiteSpace(secondaryLocationItem))
					description = mainLocationItem;
				else if (StringUtility.IsParenthetical(secondaryLocationItem))
					description = mainLocationItem + " " + secondaryLocationItem;
				else
					description = mainLocationItem + " (" + secondaryLocationItem + ")";
				// Only non-service descriptions are adorned for bidirectional text; portal URLs
				// are returned as they are.
				description = StringUtility.AdornBidirectionalPunctuation(description);
			}
			return description;
		}

		/// <summary>
		/// Most likely to be used to annotate the summary for a GP parameter value.
		/// Produces a description for display in a GP Parameter ComboBox drop down.
		/// </summary>
		internal string QueryPrimaryDescription()
		{
			string description = string.Empty;

			// Always use portal URL if service
			if (UsesService)
				description = Data.PortalUrl;
			else
			{
				var locationPath = Data.LocationPath;
				if (!string.IsNullOrWhiteSpace(locationPath))
				{
					char[] locationSeparators = [Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar];
					var locationParts = locationPath.Split(locationSeparators, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
					// Use the last 3 to get the Geodatabase name, FDS name, and NDS name.
					description = Path.Combine([.. locationParts.TakeLast(3)]);
				}
				else
					description = QueryEnterpriseConnectionRelativeLocationDescription();
			}
			return description;
		}

		/// <summary>
		/// Produces a description for display in a GP Parameter ComboBox drop down, below the primary description.
		/// </summary>
		internal string QuerySecondaryDescription()
		{
			string description = string.Empty;

			if (UsesService)
				description = string.IsNullOrWhiteSpace(Data.UserName) ? string.Empty : string.Format(LocalResources.NASolveRes.NDDataSource_SignedInAsFormat1ArgUserNameArg, Data.UserName);
			else
				// Skipping the last two parts should leave just the root geodatabase path.
				description = StringUtility.QueryPartialPathFromStart(Data.LocationPath, 3);

			return description;
		}

		/// <summary>
		/// Produces a description for display in a GP Parameter ComboBox drop down, below the secondary description.
		/// </summary>
		internal string QueryTertiaryDescription()
		{
			string description = string.Empty;
			var myDataSourceType = (NDDataSourceType)Data.DataSourceType;

			if (UsesService)
				description = OrganizationName.QueryHeaderedValueString(LocalResources.NASolveRes.NDDataSource_Header_OrganizationName);
			else if (myDataSourceType == NDDataSourceType.Enterprise)
				description = QueryEnterpriseCombinedConnectionInfoAndVersionSingleLine();

			return description;
		}

		internal Layer QueryAssociatedNetworkLayer()
		{
			// A negative SourceLayerID means there is no source layer.
			if (Data.SourceLayerID < 0)
				return null;
			var mapView = NetworkAnalysisTransportationModule.MappingInternal?.ActiveMapView;
			return mapView?.Map.FindLayerByID(Data.SourceLayerID);
		}

		internal string QueryAssociatedNetworkLayerPath()
		{
			if (Data.SourceLayerID < 0)
				return string.Empty;

			var mapView = NetworkAnalysisTransportationModule.MappingInternal?.ActiveMapView;
			var map = mapView?.Map;
			// A path is returned only when the active map is the map this model belongs to. A
			// missing map view counts as ID -1, which gives an empty string.
			if ((map == null ? -1 : ((ArcGIS.Desktop.Internal.Mapping.IInternalMap)map).ID) != MapID)
				return string.Empty;

			// Get the qualified path of the unique name path for the underlying network analyst layer.
			return map.FindLayerAncestorsAndSelfPath(Data.SourceLayerID);
		}

		/// <summary>
		/// Produces a consolidation of the AssociatedNetworkDatasetLayersQualifiedNamePaths.
		/// Each for display on a line of its own.
		/// </summary>
		/// <param name="abbreviate">Whether to abbreviate each path with an ellipsis.</param>
		/// <param name="maxLength">The number of characters to retain when abbreviating.</param>
		/// <param name="includeHeaderPrefix">Whether to prefix the list with a suitable header.</param>
		/// <param name="excludeHeaderPrefixIfEmptyCombinedPaths">Whether to only include the header prefix if the combined paths are non-empty.</param>
		internal string QueryConsolidatedAssociatedNetworkDatasetLayersQualifiedNamePaths(bool abbreviate, int maxLength = 80, bool includeHeaderPrefix = true, bool excludeHeaderPrefixIfEmptyCombinedPaths = true)
		{
			var combined = AssociatedNetworkDatasetLayersQualifiedNamePaths.QueryCombinedString();
			var headerPrefix = includeHeaderPrefix ? LocalResources.NASolveRes.NDDataSource_Header_AssociatedNetworkDatasetLayers : string.Empty;
			var result = combined.QueryHeaderedValueString(headerPrefix, excludeHeaderPrefixIfEmptyCombinedPaths);

			if (abbreviate)
				result = result.GetEllipsisAbbreviatedEndTrim(false, maxLength);

			return result;
		}

		/// <summary>
		/// Produces a consolidation of the AssociatedNetworkAnalystLayersQualifiedNamePaths.
		/// Each for display on a line of its own.
		/// </summary>
		/// <param name="abbreviate">Whether to abbreviate each path with an ellipsis.</param>
		/// <param name="maxLength">The number of characters to retain when abbreviating.</param>
		/// <param name="includeHeaderPrefix">Whether to prefix the list with a suitable header.</param>
		/// <param name="excludeHeaderPrefixIfEmptyCombinedPaths">Whether to only include the header prefix if the combined paths are non-empty.</param>
		internal string QueryConsolidatedAssociatedNetworkAnalystLayersQualifiedNamePaths(bool abbreviate, int maxLength = 80, bool includeHeaderPrefix = true, bool excludeHeaderPrefixIfEmptyCombinedPaths = true)
		{
			var combined = AssociatedNetworkAnalystLayersQualifiedNamePaths.QueryCombinedString();
			var headerPrefix = includeHeaderPrefix ? LocalResources.NASolveRes.NDDataSource_Header_AssociatedNetworkAnalystLayers : string.Empty;
			var result = combined.QueryHeaderedValueString(headerPrefix, excludeHeaderPrefixIfEmptyCombinedPaths);

			if (abbreviate)
				result = result.GetEllipsisAbbreviatedEndTrim(false, maxLength);

			return result;
		}

		/// <summary>
		/// Produces a tooltip for this instance to be used in UI e.g. lists.
		/// </summary>
		/// <param name="abbreviateLayerPathsParts">Whether to abbreviate any lists of layer paths.</param>
		/// <param name="maxLengthOfLayerPathParts">The number of characters to retain when abbreviating.</param>
		internal string QuerySummary(bool abbreviateLayerPathsParts, int maxLengthOfLayerPathParts = 80)
		{
			var dataSourceTypeDescription = NAEnumConverter.NDDataSourceTypeToLocalizedNameConverter.ToLocalizedName(CategoryType);
			var formatHeaderAndValue = LocalResources.CommandsRes.HeaderValuePairFormat2ArgHeaderAndValue;
			var list = new List<string>();

			// Undefined types return an empty string even though the type's localized name has
			// already been computed.
			if (!NDDataSourceConnectionsManager.IsDefined(CategoryType))
				return string.Empty;

			list.Add(dataSourceTypeDescription + ":");
			if (UsesService)
			{
				// For services, list URL, the User Name, and the org name
				list.Add(string.Format(formatHeaderAndValue, LocalResources.NASolveRes.NDDataSource_Header_URL, Data.PortalUrl));
				list.Add(string.Format(formatHeaderAndValue, LocalResources.NASolveRes.NDDataSource_Header_User, Data.UserName));
				// Org name is not required.
				if (!string.IsNullOrWhiteSpace(OrganizationName))
					list.Add(string.Format(formatHeaderAndValue, LocalResources.NASolveRes.NDDataSource_Header_OrganizationName, OrganizationName));
			}
			else
			{
				// For file-types, show the path to the GDB.
				if (!string.IsNullOrWhiteSpace(Data.LocationPath))
					list.Add(Data.LocationPath);
				else // Enterprise.
				{
					// Add the relative path to the DB connection if available.
					var relativeLocationDescription = QueryEnterpriseConnectionRelativeLocationDescription();
					if (!string.IsNullOrWhiteSpace(relativeLocationDescription))
						list.Add(relativeLocationDescription);
				}
				// In addition to showing the location of the source, also show the enterprise DB connection details and version.
				var singleLineCombinedInfo = QueryEnterpriseCombinedConnectionInfoAndVersionSingleLine();
				// The version header is added only when there is enterprise connection or version
				// text. For file data sources this text is always empty.
				if (!string.IsNullOrEmpty(singleLineCombinedInfo))
				{
					list.Add(LocalResources.NASolveRes.NDDataSource_Header_Version + ":");
					list.Add(singleLineCombinedInfo);
				}
			}
			string underlyingNetworkDatasetLayerQualifiedNamePaths = QueryConsolidatedAssociatedNetworkDatasetLayersQualifiedNamePaths(abbreviateLayerPathsParts, maxLengthOfLayerPathParts);
			if (!string.IsNullOrWhiteSpace(underlyingNetworkDatasetLayerQualifiedNamePaths))
				list.Add(underlyingNetworkDatasetLayerQualifiedNamePaths);
			string underlyingNetworkAnalystLayerQualifiedNamePaths = QueryConsolidatedAssociatedNetworkAnalystLayersQualifiedNamePaths(abbreviateLayerPathsParts, maxLengthOfLayerPathParts);
			if (!string.IsNullOrWhiteSpace(underlyingNetworkAnalystLayerQualifiedNamePaths))
				list.Add(underlyingNetworkAnalystLayerQualifiedNamePaths);

			return string.Join(Environment.NewLine, [.. list]);
		}

		/// <summary>
		/// Queries the CP's XML for the FD and ND names when the data source type is enterprise.
		/// </summary>
		/// <param name="fdsName">The feature dataset name, or empty string.</param>
		/// <param name="ndsName">The network dataset name, or an empty string.</param>
		void QueryEnterpriseConnectionRelativePathParts(out string fdsName, out string ndsName)
		{
			fdsName = string.Empty;
			ndsName = string.Empty;

			// Both outputs are set to empty before any early return, so callers always receive
			// non-null strings.
			if (Data.DataSourceType != (int)NDDataSourceType.Enterprise)
				return;

			// Parse the information from XML.
			var xml = Data.DataConnectionXml;
			if (!string.IsNullOrWhiteSpace(xml))
			{
				try
				{
					var document = XDocument.Parse(xml);
					var fdElement = document.Descendants("FeatureDataset").FirstOrDefault();
					// The first "Dataset" descendant is taken as the network dataset name;
					// "FeatureDataset" is a different element name and does not match it.
					var ndsElement = document.Descendants("Dataset").FirstOrDefault();
					fdsName = fdElement?.Value ?? string.Empty;
					ndsName = ndsElement?.Value ?? string.Empty;
				}
				catch { fdsName = string.Empty; ndsName = string.Empty; }
			}
		}

		/// <summary>
		/// Produces a single line description of the relative location path of the ENT item. Empty string if the location cannot be described well.
		/// </summary>
		/// <returns>The description.</returns>
		// Example: "[FDS_Name/]NDS_Name"
		string QueryEnterpriseConnectionRelativeLocationDescription()
		{
			if (Data.DataSourceType != (int)NDDataSourceType.Enterprise)
				return string.Empty; // Should not have happened.

			var description = string.Empty;
			QueryEnterpriseConnectionRelativePathParts(out var fds, out var nds);
			var haveFDS = !string.IsNullOrWhiteSpace(fds);
			if (!string.IsNullOrWhiteSpace(nds))
				description = haveFDS ? Path.Combine(fds, nds) : nds;
			return description;
		}

		/// <summary>
		/// Produces a single line comprised of the connection info, followed by a reference to lossless spacing characters, followed by a hyphen and then the version.
		/// </summary>
		string QueryEnterpriseCombinedConnectionInfoAndVersionSingleLine()
		{
			string description = string.Empty;

			if (Data.DataSourceType != (int)NDDataSourceType.Enterprise)
				return string.Empty; // Should not have happened.

			var ci = QueryEnterpriseConnectionInfoSingleLine();
			var haveCI = !string.IsNullOrWhiteSpace(ci);
			var v = QueryEnterpriseVersionInfoSingleLine();
			var haveV = !string.IsNullOrWhiteSpace(v);

			// Both is the only scenario where we need to intermix multiple spacings in foreign text
			if (haveV && haveCI)
			{
				// Version is Left to Right, so this strategy works for the symbol mark and for the whole descrption.
				description = $"{ci} {LTRMark}- {v}";
			}
			else if (haveCI)
				description = ci;
			else if (haveV)
				description = v;

			return description;
		}

		/// <summary>
		/// Produces a description of the enterprise connection info for the data source. 
		/// Empty string if not an enterprise data source type.
		/// </summary>
		/// <returns>The description.</returns>
		string QueryEnterpriseConnectionInfoSingleLine()
		{
			if (Data.DataSourceType != (int)NDDataSourceType.Enterprise)
				return string.Empty; // Should not have happened.

			var description = string.Empty;

			// Parse the information from XML.
			var xml = Data.DataConnectionXml;
			var user = Util.GetPropertyValueFromConnectionString(xml, "USER");
			var dbConnection = Util.GetPropertyValueFromConnectionString(xml, "DB_CONNECTION_PROPERTIES");
			// DB_CONNECTION_PROPERTIES takes precedence over SERVER. Both produce the form
			// "[user@]host[:database]", for example "u@h:db".
			if (!string.IsNullOrEmpty(dbConnection))
			{
				var database = Util.GetPropertyValueFromConnectionString(xml, "DATABASE");
				if (!string.IsNullOrEmpty(database))
				{
					if (!string.IsNullOrEmpty(user))
						dbConnection = $"{user}@{dbConnection}:{database}";
					else
						dbConnection = $"{dbConnection}:{database}";
				}
				else if (!string.IsNullOrEmpty(user))
					dbConnection = $"{user}@{dbConnection}";
				description = dbConnection;
			}
			else
			{
				// When there is no DB_CONNECTION_PROPERTIES, look for a server.
				var server = Util.GetPropertyValueFromConnectionString(xml, "SERVER");
				if (!string.IsNullOrEmpty(server))
				{
					var database = Util.GetPropertyValueFromConnectionString(xml, "DATABASE");
					if (!string.IsNullOrEmpty(database))
					{
						if (!string.IsNullOrEmpty(user))
							server = $"{user}@{server}:{database}";
						else
							server = $"{server}:{database}";
					}
					else if (!string.IsNullOrEmpty(user))
						server = $"{user}@{server}";
					description = server;
				}
			}

			return description;
		}

		/// <summary>
		/// Produces a description of the version info of the enterprise connection for the data source. 
		/// Empty string if not an enterprise data source type.
		/// </summary>
		/// <returns>The description.</returns>
		// Example: "Version_Extention_LTR"
		string QueryEnterpriseVersionInfoSingleLine()
		{
			if (Data.DataSourceType != (int)NDDataSourceType.Enterprise)
				return string.Empty; // Should not have happened.

			// Parse the information from XML.
			var xml = Data.DataConnectionXml;
			var version = Util.GetPropertyValueFromConnectionString(xml, "VERSION");
			return version;
		}
	}
}
