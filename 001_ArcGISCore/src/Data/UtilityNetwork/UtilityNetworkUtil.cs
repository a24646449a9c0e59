/*
 * Shared helpers for utility network code: table field-name constants, a status filter, and static
 * routines that build NetworkElement lists, pick a tier's subnet line source, coerce attribute
 * values, clean diagram names, and create native trace configurations. The terminal routines work
 * together: CreateTerminal resolves an ID against an asset type's terminal configuration, and the
 * ThrowIf methods reject terminals outside that configuration or missing where several exist.
 * Every method is stateless, and NetworkEvaluatorInfo is a small immutable pair.
 */
using System;
using System.Collections.Generic;
using ArcGIS.Core.Data.UtilityNetwork.Trace;
using ArcGIS.Core.Internal.CIM;
using static ArcGIS.Core.Internal.Interop;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Core.Data.UtilityNetwork
{
  internal static class UtilityNetworkUtil
  {
    /// <summary>
    /// Column names in the association table, grouped by the from endpoint, the to endpoint and the
    /// association's own attributes.
    /// </summary>
    internal const string ASSOCIATION_TABLE_FROM_NETWORK_SOURCE_ID_FIELD = "FROMNETWORKSOURCEID";
    internal const string ASSOCIATION_TABLE_FROM_GLOBAL_ID_FIELD = "FROMGLOBALID";
    internal const string ASSOCIATION_TABLE_FROM_TERMINAL_ID_FIELD = "FROMTERMINALID";

    internal const string ASSOCIATION_TABLE_TO_NETWORK_SOURCE_ID_FIELD = "TONETWORKSOURCEID";
    internal const string ASSOCIATION_TABLE_TO_GLOBAL_ID_FIELD = "TOGLOBALID";
    internal const string ASSOCIATION_TABLE_TO_TERMINAL_ID_FIELD = "TOTERMINALID";

    internal const string ASSOCIATION_TABLE_ASSOCIATION_TYPE_FIELD = "ASSOCIATIONTYPE";
    internal const string ASSOCIATION_TABLE_IS_CONTENT_VISIBLE_FIELD = "ISCONTENTVISIBLE";
    internal const string ASSOCIATION_TABLE_PERCENT_ALONG_FIELD = "PERCENTALONG";

    internal const string SUBNETWORK_NAME_FIELD = "SUBNETWORKNAME";
    internal const string LAST_UPDATE_SUBNETWORK_FIELD = "LASTUPDATESUBNETWORK";
    internal const string LAST_ACK_EXPORT_SUBNETWORK_FIELD = "LASTACKEXPORTSUBNETWORK";
    internal const string DOMAIN_NETWORK_NAME_FIELD = "DOMAINNETWORKNAME";
    internal const string TIER_NAME_FIELD = "TIERNAME";
    internal const string SUBNET_LINE_GLOBALID_FIELD = "SUBNETLINEGLOBALID";
    internal const string IS_DIRTY_FIELD = "ISDIRTY";
    internal const string IS_DELETED_FIELD = "ISDELETED";
    internal const string SUBNETWORK_CONTROLLER_NAME_FIELD = "SUBNETWORKCONTROLLERNAME";

    /// <summary>
    /// The list holds every odd number from 1 through 63, so rows with an even STATUS, or an odd
    /// one above 63, pass this filter.
    /// </summary>
    internal static readonly string ASSOCIATION_DELETE_STATUS_FILTER =
      "STATUS NOT IN (1, 3, 5, 7, 9, 11, 13, 15, 17, 19, 21, 23, 25, 27, 29, " +
      "31, 33, 35, 37, 39, 41, 43, 45, 47, 49, 51, 53, 55, 57, 59, 61, 63)";

    internal const string FEATURE_GLOBALID_FIELD = "FEATUREGLOBALID";
    internal const string FEATURE_ASSETGROUP_FIELD = "FEATUREASSETGROUP";
    internal const string FEATURE_ASSETTYPE_FIELD = "FEATUREASSETTYPE";
    internal const string FEATURE_SOURCEID_FIELD = "FEATURESOURCEID";
    internal const string FEATURE_TERMINALID_FIELD = "FEATURETERMINALID";
    internal const string DESCRIPTION_FIELD = "DESCRIPTION";
    internal const string NOTES_FIELD = "NOTES";

    internal const string OBJECT_ID_FIELD = "OBJECTID";
    internal const string GLOBAL_ID_FIELD = "GLOBALID";

    internal const string SOURCE = "SOURCE";
    internal const string SINK = "SINK";

    /// <summary>
    /// These are the characters that RemoveInvalidCharsForNetworkDiagramName strips from a name.
    /// </summary>
    internal static readonly char[] NETWORK_DIAGRAM_NAME_INVALID_CHARS =
    {
      '&', '/', ':', '#' , ','
    };

    /// <summary>
    /// Builds one list with all junctions first and then all edges, and treats a null array as
    /// empty. For example, junctions {5, 7} and edges {3} give Junction 5, Junction 7, Edge 3.
    /// </summary>
    internal static IReadOnlyList<NetworkElement> CreateNetworkElements(long[] junctionEIDs, long[] edgeEIDs)
    {
      int junctionEIDsCount = junctionEIDs != null ? junctionEIDs.Length : 0;
      int edgeEIDsCount = edgeEIDs != null ? edgeEIDs.Length : 0;

      // Sizing the list to the combined count means it never has to grow while it is filled.
      var mixedElements = new List<NetworkElement>(junctionEIDsCount + edgeEIDsCount);
      for (int index = 0; index < junctionEIDsCount; index++)
      {
        mixedElements.Add(new NetworkElement(junctionEIDs[index], ElementType.Junction));
      }
      for (int index = 0; index < edgeEIDsCount; index++)
      {
        mixedElements.Add(new NetworkElement(edgeEIDs[index], ElementType.Edge));
      }

      return mixedElements.AsReadOnly();
    }

    /// <summary>
    /// Returns the first source in the tier's domain network whose usage is SubnetLine. It returns
    /// null when the tier is null or no source matches.
    /// </summary>
    internal static NetworkSource GetSubnetLineNetworkSource(Tier tier)
    {
      if (tier == null)
        return null;

      IReadOnlyList<NetworkSource> networkSources = tier.DomainNetwork.NetworkSources;
      NetworkSource subnetLineNetworkSource = null;

      foreach (var networkSource in networkSources)
      {
        if (networkSource.UsageType == SourceUsageType.SubnetLine)
        {
          subnetLineNetworkSource = networkSource;
          break;
        }
      }

      return subnetLineNetworkSource;
    }

    /// <summary>
    /// Whole-number types are widened to Int64, and Double and Date are converted to Double. Any
    /// other attribute type throws ArgumentException, and a value that Convert cannot handle throws
    /// from the Convert call.
    /// </summary>
    internal static object ConvertValueToCorrectType(NetworkAttribute networkAttribute, object value)
    {
      GeodatabaseUtil.ThrowIfArgumentIsNull(networkAttribute, "networkAttribute");
      GeodatabaseUtil.ThrowIfArgumentIsNull(value, "value");

      switch (networkAttribute.Type)
      {
        case NetworkAttributeDataType.Short:
        case NetworkAttributeDataType.Long:
        case NetworkAttributeDataType.BigInteger:
          // Convert.ToInt64 also parses numeric strings, so "42" for a Long attribute becomes 42L.
          return Convert.ToInt64(value);
        case NetworkAttributeDataType.Double:
        case NetworkAttributeDataType.Date:
          return Convert.ToDouble(value);
        default:
          throw new ArgumentException(string.Format(
                                        "Could not convert value {0} to type {1}.", value, networkAttribute.Type));
      }
    }

    internal static string RemoveInvalidCharsForNetworkDiagramName(string networkDiagramName)
    {
      // Null or empty input is returned unchanged, which keeps Split from running on null.
      if (string.IsNullOrEmpty(networkDiagramName))
        return networkDiagramName;

      // Geoprocessor replaces & / : # , with nothing
      var charStrings = networkDiagramName.Split(NETWORK_DIAGRAM_NAME_INVALID_CHARS);

      // Splitting on the invalid characters and joining with no separator removes every occurrence
      // of them. For example, "A/B:C" becomes "ABC".
      var filteredNetworkDiagramName = string.Join(string.Empty, charStrings);

      return filteredNetworkDiagramName;
    }

    internal static InternalTraceConfiguration CreateNativeTraceConfiguration(TraceConfiguration configuration)
    {
      // The native configuration handle is created first, and the wrapper holds it together with
      // the managed configuration.
      var traceConfiguration = new InternalTraceConfiguration(
          ArcGIS.Core.Internal.Interop.UtilityNetworkTracer.UtilityNetworkTracer_CreateTraceConfiguration(), configuration);

      // ToNative copies the managed settings onto the native handle, so the returned object
      // reflects the configuration passed in.
      traceConfiguration.ToNative();

      return traceConfiguration;
    }

    /// <summary>
    /// Returns the first terminal whose ID matches. It returns null when the asset type is null,
    /// when terminal configuration is not supported, or when no terminal has the ID.
    /// </summary>
    internal static Terminal CreateTerminal(int terminalID, AssetType assetType)
    {
      Terminal terminal = null;
      if (assetType != null && assetType.IsTerminalConfigurationSupported())
      {
        var terminalConfig = assetType.GetTerminalConfigurationInternal();
        foreach (var t in terminalConfig.Terminals)
        {
          if (terminalID == t.ID)
          {
            terminal = t;
            break;
          }
        }
      }

      return terminal;
    }

    /// <summary>
    /// Returns silently when either argument is null. Otherwise it throws ArgumentException unless
    /// the terminal compares equal to one in the asset type's configuration.
    /// </summary>
    internal static void ThrowIfTerminalIsInvalid(Terminal terminal, AssetType assetType)
    {
      if (assetType == null || terminal == null)
        return;

      var terminalConfig = assetType.GetTerminalConfigurationInternal();
      foreach (var t in terminalConfig.Terminals)
      {
        if (t == terminal)
          return;
      }

      throw new ArgumentException($"The terminal '{terminal.Name}' is not a member of the terminal configuration of '{assetType.AssetGroup.Name}/{assetType.Name}'.");
    }

    /// <summary>
    /// A null list is skipped. Elements are checked in order, and the first one that fails throws.
    /// </summary>
    internal static void ThrowIfRequiredTerminalIsMissing(IReadOnlyList<Element> elements)
    {
      if (elements == null)
        return;

      foreach (var e in elements)
      {
        ThrowIfRequiredTerminalIsMissing(e.Terminal, e.AssetType);
      }
    }

    /// <summary>
    /// Throws only when no terminal is given, the asset type supports terminals, and its
    /// configuration has more than one. A single-terminal configuration with a null terminal
    /// passes, but two terminals with a null terminal throw InvalidOperationException.
    /// </summary>
    internal static void ThrowIfRequiredTerminalIsMissing(Terminal terminal, AssetType assetType)
    {
      if (assetType == null)
        return;

      if (terminal == null && assetType.IsTerminalConfigurationSupported() && assetType.GetTerminalConfigurationInternal().Terminals.Count > 1)
      {
        throw new InvalidOperationException($"A terminal must be specified because the terminal configuration of '{assetType.AssetGroup.Name}/{assetType.Name}' supports multiple terminals.");
      }
    }

    internal static void ThrowIfInvalidExportPath(Uri outputJsonPath)
    {
      // string.EndsWith with one string argument is case-sensitive, so a path ending in ".JSON" is
      // rejected.
      if (!outputJsonPath.LocalPath.EndsWith(".json"))
        throw new ArgumentException("The output must be a .json file.");
    }
  }

  /// <summary>
  /// Contains network evaluator metadata obtained from a network attribute definition.
  /// </summary>
  internal sealed class NetworkEvaluatorInfo
  {
    private readonly NetworkEvaluatorType _type;
    private readonly string _fieldName;

    /// <summary>
    /// Stores the evaluator type and field name once; both are exposed read-only.
    /// </summary>
    internal NetworkEvaluatorInfo(NetworkEvaluatorType type, string fieldName)
    {
      _type = type;
      _fieldName = fieldName;
    }

    internal NetworkEvaluatorType Type => _type;

    internal string FieldName => _fieldName;
  }
}
