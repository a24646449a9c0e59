/*
 * A single shared instance implements IKGUtilInternal and gathers knowledge graph helper calls:
 * reading data connections and service URIs, translating object IDs between link chart records and
 * map sublayers, validating named types, document helpers, and running centrality and filtered
 * find-paths analyses. Most methods hand straight off to Utilities or KnowledgeGraphModule
 * services. The two ID translations serialize the layer's knowledge graph data connection to XML
 * and send it with the project, map and layer URIs so the service can resolve the layer. The
 * analysis methods send their CIM configurations as binary and turn any reported error into an
 * exception.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.KnowledgeGraph;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Data.Knowledge.Analytics;
using ArcGIS.Core.Data.Knowledge;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Internal.Data.Knowledge;
using ArcGIS.Core.Internal.Data.Knowledge.Analytics;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	#region Knowledge Graph Util Internal

	class KGUtilsInternal : IKGUtilInternal
	{
		/// <summary>
		/// The only instance. It is created in the static constructor and returned by Instance.
		/// </summary>
		private static readonly KGUtilsInternal _util_helper;

		/// <summary>
		/// The private constructor keeps outside code from creating instances, so Instance is the
		/// only way in.
		/// </summary>
		private KGUtilsInternal()
		{
		}

		// Explicit static constructor to tell C# compiler
		// not to mark type as beforefieldinit
		static KGUtilsInternal()
		{
			if (_util_helper == null)
			{
				_util_helper = new KGUtilsInternal();
			}
		}

		public static IKGUtilInternal Instance
		{
			get
			{
				return _util_helper;
			}
		}

		#region IKGUtilInternal interface functions

		/// <summary>
		/// Gets the CIMDataConnection of a KnowledgeGraph item
		/// </summary>
		/// <returns>Returns CIMDataConnection if it can be fetched or null otherwise</returns>
		public CIMDataConnection GetDataConnection(Item item)
		{
			return Utilities.DataConnectionHelper.GetDataConnectionFromItem(item);
		}

		/// <summary>
		/// Gets the service URI from the CIM data connection.
		/// </summary>
		/// <param name="dataConnection"></param>
		public string GetServiceUriFromDC(CIMDataConnection dataConnection)
		{
			return Utilities.DataConnectionHelper.GetServiceURI(dataConnection);
		}

		/// <summary>
		/// An http or https URI keeps its full absolute form. Any other scheme, such as a file URI,
		/// yields its local file system path. A null argument throws NullReferenceException on the
		/// Scheme read.
		/// </summary>
		public string GetPathOrServiceUrl(Uri kgPathOrServiceUri)
		{
			if ((kgPathOrServiceUri.Scheme == Uri.UriSchemeHttp) || (kgPathOrServiceUri.Scheme == Uri.UriSchemeHttps))
			{
				return kgPathOrServiceUri.AbsoluteUri;
			}
			return kgPathOrServiceUri.LocalPath;
		}

		#endregion

		/// <summary>
		/// Throws if the layer is null or is not on a link chart. Returns null when the dictionary
		/// is null, when it encodes to no types, or when the service returns no map IDs. Otherwise
		/// the returned flat ID buffer is turned into a selection set on the layer's map and then
		/// into ID sets keyed by map member.
		/// </summary>
		public Dictionary<MapMember, HashSet<long>> TranslateFromLinkChartKGOIDsToMapOIDs(KnowledgeGraphLayer kgLayer, Dictionary<string, List<long>> oidsByType)
		{
			if (kgLayer is null)
			{
				throw new Exception("Knowledge Graph layer is null.");
			}

			if (kgLayer.Map.MapType != MapType.LinkChart)
			{
				throw new Exception("Knowledge Graph layer is not on a link chart");
			}

			if (oidsByType is null)
			{
				return null;
			}

			List<string> type = new List<string>();
			List<string> ids = new List<string>();
			// Encodes the typed ID dictionary into parallel arrays of type names and IDs. The
			// lists created above are replaced through the out parameters.
			KnowledgeGraphModule.TypedOIDDictToLCEncodedArrays(oidsByType, out type, out ids);
			if (Utilities.IsEmpty(type))
			{
				return null;
			}

			var dataConnection = kgLayer.GetDataConnection() as CIMKnowledgeGraphDataConnection;

			// Stays empty when the layer has no knowledge graph data connection, and the empty XML
			// is still sent to the service.
			string connectionXML = "";
			if (dataConnection != null)
			{
				connectionXML = ArcGIS.Core.Internal.CIM.XmlUtil.ToXml(dataConnection);
			}

			KnowledgeGraphModule.KnowledgeLinkChartService.TranslateFromLinkChartKGOIDsToMapOIDs(
				Project.Current.ID, kgLayer.Map.URI, kgLayer.URI, connectionXML,
				type.ToArray(), ids.ToArray(),
				out long[] mapOIDs
				);

			if (mapOIDs != null)
			{
				return SelectionSetInternal.FromBuffer(kgLayer.Map, mapOIDs, null).ToDictionary();
			}
			return null;
		}

		/// <summary>
		/// Works in the opposite direction. Unlike the link chart translation, it does not check
		/// the map type, and an empty dictionary is still sent to the service.
		/// </summary>
		public Dictionary<string, List<long>> TranslateFromMapOIDsToKGOIDs(KnowledgeGraphLayer kgLayer, Dictionary<string, List<long>> oidsBySubLayerUri)
		{
			if (kgLayer is null)
			{
				throw new Exception("Knowledge Graph layer is null.");
			}

			if (oidsBySubLayerUri is null)
			{
				return null;
			}

			(List<string> type, List<long> ids) = ArcGIS.Desktop.Internal.Mapping.KGMappingUtils.DictionaryToEncodedLists(oidsBySubLayerUri);

			var dataConnection = kgLayer.GetDataConnection() as CIMKnowledgeGraphDataConnection;

			string connectionXML = "";
			if (dataConnection != null)
			{
				connectionXML = ArcGIS.Core.Internal.CIM.XmlUtil.ToXml(dataConnection);
			}

			KnowledgeGraphModule.KnowledgeLinkChartService.TranslateFromMapOIDsToKGOIDs(
				Project.Current.ID, kgLayer.Map.URI, kgLayer.URI, connectionXML,
				type.ToArray(), ids.ToArray(),
				out string[] lcType, out long[] lcID
				);

			// A result is built only when both arrays come back. Entry i of lcType names the type
			// of entry i of lcID.
			if (lcType != null && lcID != null)
			{
				return KGMappingUtils.EncodedListsToDictionaryOfList(lcType.ToList(), lcID.ToList());
			}

			return null;
		}

		public void ValidateNamedObjectTypes(KnowledgeGraphLayerIDSet idSet, ArcGIS.Core.Data.Knowledge.KnowledgeGraph kg)
		{
			var typedOIDs = idSet.ToOIDDictionary();
			// Item2 of the returned tuple holds the named types that failed validation. Any entry
			// makes the method throw with that list attached.
			var invalidNamedTypes = KGHelper.ValidateNamedObjectTypes(kg, typedOIDs).Item2;
			if (invalidNamedTypes.Count > 0)
			{
				throw new KnowledgeGraphLayerException("Invalid named types exist", invalidNamedTypes);
			}
		}

		public string GetDocumentContentType(string path)
		{
			return Utilities.DocumentHelper.GetContentType(path);
		}

		public bool ValidateURL(string path)
		{
			return Utilities.DocumentHelper.ValidateURL(path);
		}

		public Task<Tuple<object, object, object, object>> GetFileNameFilePathTextAsync(string path)
		{
			return Utilities.DocumentHelper.GetFileNameFilePathTextAsync(path, null);
		}

		public (GraphElementsWithExternalIndex, double[]) ComputeCentrality(
			string serviceUrl,
			CIMKnowledgeGraphCentralityConfiguration configuration,
			CIMKnowledgeGraphSubGraph subGraph,
			CentralityMeasure[] centralityMeasures
			)
		{
			GraphElementsWithExternalIndex subgraph = default(GraphElementsWithExternalIndex);
			double[] computedMeasures = Array.Empty<double>();

			// The initial values of subgraph and computedMeasures are overwritten through the out
			// parameters.
			KnowledgeGraphModule.KnowledgeGraphService.ComputeCentrality(
				serviceUrl,
				configuration.ToBinary(),
				subGraph.ToBinary(),
				centralityMeasures,
				out string errorMessage,
				out subgraph,
				out computedMeasures
				);

			// An empty error message means success. Any text is raised as an ArgumentException
			// instead of returning partial results.
			if (Utilities.IsEmpty(errorMessage))
				return (subgraph, computedMeasures);

			throw new ArgumentException(errorMessage);
		}

		public KnowledgeGraphFilteredFindPathsResults RunFilteredFindPaths(
			string serviceUrl,
			CIMFilteredFindPathsConfiguration ffpConfig
			)
		{
			if (ffpConfig == null)
			{
				throw new ArgumentNullException(nameof(ffpConfig), "Filtered Find Paths configuration cannot be null.");
			}

			int serviceVersion = -1;
			KnowledgeGraphModule.KnowledgeLinkChartService.FindAllPathsFiltered(
				serviceUrl,
				serviceVersion,
				ffpConfig.ToBinary(),
				out FindPathsStatistics findPathsStats,
				out FindPathsErrors pathsError,
				out AllPaths pathsAnalysis
				);
			// The service's error object is turned into text. Any non-empty message aborts with
			// InvalidOperationException before a result object is built.
			string errorMessage = KnowledgeGraphModule.ConstructErrorMessage(pathsError);
			if (!string.IsNullOrEmpty(errorMessage))
			{
				throw new InvalidOperationException(errorMessage);
			}

			var results = new KnowledgeGraphFilteredFindPathsResults()
			{
				ServiceURL = serviceUrl
			};
			((IKGFFPResultsInternal)results).FindPathsStatistics = findPathsStats;
			((IKGFFPResultsInternal)results).AllPaths = pathsAnalysis;
			return results;
		}
	}
	#endregion
}
