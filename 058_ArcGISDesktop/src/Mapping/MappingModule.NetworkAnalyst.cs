/*
 * Forwards network analysis and NetCDF requests from the mapping module to the desktop services
 * that perform them. Static entry points take a network analysis layer, reduce it to a project ID
 * plus map and layer URIs, and call private instance methods on `Current`. Those methods run the
 * service calls inside `QueuedTask.Run` and reshape `out` parameters into tuples or arrays. When a
 * service call fails, it surfaces as a plain Exception with a fixed message. Credit estimates are
 * the exception: they come from an HTTP request to a portal and report failure by returning -1
 * rather than throwing.
 */
using System;
using System.Linq;
using Microsoft.Win32;
using System.Reflection;
using Module = ArcGIS.Desktop.Framework.Contracts.Module;
using ArcGIS.Core.CIM;
using System.Text.Json;
using System.IO.Compression;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using System.Collections.Generic;
using ArcGIS.Desktop.Mapping.NA;
using ArcGIS.Desktop.Framework.Contracts;
using System.Runtime.InteropServices;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Metadata;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Framework.Threading;
using System.Threading.Tasks;
using System.Linq.Expressions;
using System.Globalization;
using System.Net.Http;
using Newtonsoft.Json;
namespace ArcGIS.Desktop.Mapping
{
	internal sealed partial class MappingModule : Module, IDesignViewItem, IInternalDesignView, ILinkChartSync, _ILabelingServiceCallback, _IAnalyst3DLayerServiceCallback, _IMapAuthoringServiceCallback, _IRendererServiceCallback, IInternalMappingItemInfo, IInternalMappingModule, IArcGISModuleMetadata, IDataSourcesContentProvider, IMappingSettingsInternal, IPreplannedMapAreasHelper, _IObject3DRenderingFilterServiceCallback, IOrientedImagerySync, IPointCloudLayerSync, ITimelineSync, IVoxelLayerSync
	{
		/// <summary>
		/// Returns the proxy workspace name and the network sources it holds. The sources are
		/// ordered by their position in `orderedFilterNetSourceTypeEnums`, then by name, as done in
		/// `InternalCreateProxyWorkspaceOfSchemaOnlyOnlineNetworkSourceClasses`.
		/// </summary>
		internal static Task<(string proxyWorkspaceName, (NetworkSourceType neNetworkSourceType, string networkSourceName, string networkSourceSchemaJSON)[] proxyNetworkSourceArray)> CreateProxyWorkspaceOfSchemaOnlyOnlineNetworkSourceClassesAsync(NetworkAnalystLayer naLayer, NetworkSourceType[] orderedFilterNetSourceTypeEnums)
        {
			// A null layer leaves these defaults in place, so the service receives ID -1 and null
			// paths instead of the wrapper throwing here.
			int repositoryID = -1;
			string mapPath = null;
			string layerPath = null;

            if (naLayer != null)
			{
				repositoryID = naLayer.ProjectID;
				// A layer that is not in a map yields a null map path rather than a
				// NullReferenceException.
				mapPath = naLayer.Map?.URI;
				layerPath = naLayer.URI;
			}

			// Both this wrapper and the private method are reached through `Current`, so the
			// module instance must already exist when this is called.
			return Current.InternalCreateProxyWorkspaceOfSchemaOnlyOnlineNetworkSourceClasses(repositoryID, mapPath, layerPath, orderedFilterNetSourceTypeEnums);
		}

		/// <summary>
		/// The name passed in should be the `proxyWorkspaceName` returned by the create call.
		/// </summary>
		internal static Task DeleteProxyWorkspaceOfSchemaOnlyOnlineNetworkSourceClassesAsync(string proxyWorkspaceName)
        {
			return Current.InternalDeleteProxyWorkspaceOfSchemaOnlyOnlineNetworkSourceClasses(proxyWorkspaceName);
		}

		/// <summary>
		/// The returned bool says whether any analysis type consumes credits on the given portal;
		/// the mask carries the per-type result as bits from the service.
		/// </summary>
		internal static Task<(bool hasCreditConsumingAnalysisTypeModules, ulong analysisTypeMask)> QueryAreAnyCreditConsumingAnalysisTypesOnNASolveUsingPortalAsync(string portalUrl, Progressor progressor)
        {
            return Current.InternalQueryAreAnyCreditConsumingAnalysisTypesOnNASolveUsingPortal(portalUrl, progressor);
        }

        internal static Task<bool> QueryIsCreditConsumingAnalysisTypeOnNASolveUsingPortalAsync(NASolveType analysisType, string portalUrl, Progressor progressor)
        {
            // The enum is converted to its underlying integer because the service takes analysis
            // types as int.
            return Current.InternalQueryIsCreditConsumingAnalysisTypeOnNASolveUsingPortal(Convert.ToInt32(analysisType), portalUrl, progressor);
        }

        /// <summary>
        /// Uses the same null-layer defaults as the proxy workspace wrapper: ID -1 and null paths.
        /// </summary>
        internal static Task<bool> QueryIsCreditConsumingOnNASolveUsingLayerAsync(NetworkAnalystLayer naLayer, Progressor progressor)
        {
            int repositoryID = -1;
            string mapPath = null;
            string layerPath = null;

            if (naLayer != null)
            {
                repositoryID = naLayer.ProjectID;
                mapPath = naLayer.Map?.URI;
                layerPath = naLayer.URI;
            }

            return Current.InternalQueryIsCreditConsumingOnNASolveUsingLayer(repositoryID, mapPath, layerPath, progressor);
        }

        /// <summary>
        /// The mode string and numeric argument returned here are the inputs that
        /// `ConvertCreditServiceTypeAndNumericEstimatorArgsToCreditsAsync` expects as its
        /// `creditServiceType` and `creditNumberArg`.
        /// </summary>
        internal static Task<(string solveEstimatorModeStr, long solveEstimatorModeArg)> QueryNASolveCreditEstimatorParamsAsync(NetworkAnalystLayer naLayer, Progressor progressor)
        {
            int repositoryID = -1;
            string mapPath = null;
            string layerPath = null;

            if (naLayer != null)
            {
                repositoryID = naLayer.ProjectID;
                mapPath = naLayer.Map?.URI;
                layerPath = naLayer.URI;
            }

            return Current.InternalQueryNetworkAnalysisSolveCreditEstimatorParams(repositoryID, mapPath, layerPath, progressor);
        }

        /// <summary>
        /// Returns -1 when no estimate could be made and 0 when the numeric argument is zero.
        /// </summary>
        internal static Task<double> ConvertCreditServiceTypeAndNumericEstimatorArgsToCreditsAsync(string creditsPortalUrl, string creditServiceType, long creditNumberArg)
        {
            return Current.InternalConvertCreditServiceTypeAndNumericEstimatorArgsToCredits(creditsPortalUrl, creditServiceType, creditNumberArg);
        }

        #region String IInternalNetworkAnalystModule interface
        /// <summary>
        /// Returns the travel mode JSON reported by the service together with a flag saying whether
        /// it differs from the layer's stored mode.
        /// </summary>
        internal static Task<(string INamedSet_travelModeJSONStr, bool travelModeIsModified)> GetAnalysisTravelModeIsModifiedAsync(int repositoryID, string mapPath, string layerPath, NetworkTravelMode travelMode)
        {
            return Current.InternalGetAnalysisTravelModeIsModifiedAsync(repositoryID, mapPath, layerPath, travelMode);
        }

        /// <summary>
        /// The two attribute arrays are index-aligned, and so are the two travel mode arrays; each
        /// pair is built from the same interop array.
        /// </summary>
        internal static Task<(int type, int precision, ArcGIS.Core.Internal.CIM.NetworkAttribute[] networkAttributes, bool[] isAttrTmporal, NetworkTravelMode[] networkTravelModes, MapTransportationNetworkTravelModeUsageType[] travelmodeUsagetypes)> GetTravelModesFromLayerAsync(int repositoryID, string mapPath, string layerPath, bool forceSynchronizeByMatchedBaseName)
        {
            return Current.InternalGetTravelModesFromLayerAsync(repositoryID, mapPath, layerPath, forceSynchronizeByMatchedBaseName);
        }

        private Task<int[]> InternalGetAnalysisClassChildMapMembersRowCounts(int repositoryID, string mapPath, string layerPath, string[] naClassNames, bool haltCountAfterFirstNonEmpty)
		{
			// The counting runs on the queued worker thread. When `haltCountAfterFirstNonEmpty` is
			// set, the service may stop before counting every class.
			return QueuedTask.Run(() =>
			{
				try
				{
					return MapTransportationNetworkService.GetAnalysisClassChildMapMembersRowCounts(repositoryID, mapPath, layerPath, naClassNames, haltCountAfterFirstNonEmpty);
				}
				catch (System.Exception)
				{
					// The original exception is replaced, so callers only see this message.
					throw new System.Exception("Failed to get analysis class child map members row counts.");
				}
			});
		}
		
		/// <summary>
		/// The work is done on the queued thread. The service returns three parallel arrays, which
		/// are zipped into tuples here.
		/// </summary>
		private Task<(string proxyWorkspaceName, (NetworkSourceType neNetworkSourceType, string networkSourceName, string networkSourceSchemaJSON)[] proxyNetworkSourceArray)> InternalCreateProxyWorkspaceOfSchemaOnlyOnlineNetworkSourceClasses(int repositoryID, string mapPath, string layerPath, NetworkSourceType[] orderedFilterNetSourceTypeEnums)
		{
			return QueuedTask.Run(() =>
			{
				try
				{
					string proxyWorkspaceName;
					int[] proxyNetworkSourceTypes;
					string[] proxyNetworkSourceNames;
					string[] proxyNetworkSourceSchemaJSONs;

					// Enums are passed as ints. A null filter array stays null rather than
					// becoming empty.
					MapTransportationNetworkService.CreateProxyWorkspaceOfSchemaOnlyOnlineNetworkSourceClasses(repositoryID, mapPath, layerPath, orderedFilterNetSourceTypeEnums?.Cast<int>().ToArray(), out proxyWorkspaceName, out proxyNetworkSourceTypes, out proxyNetworkSourceNames, out proxyNetworkSourceSchemaJSONs);

					NetworkSourceType[] proxyNetworkSourceTypeArray = proxyNetworkSourceTypes?.Cast<NetworkSourceType>().ToArray();
					// Falls back to an empty array so that later indexing never sees null.
					proxyNetworkSourceTypeArray ??= Array.Empty<NetworkSourceType>();

					long netTypesNum = proxyNetworkSourceTypes != null ? proxyNetworkSourceTypes.Length : 0;
					long netNamesNum = proxyNetworkSourceNames != null ? proxyNetworkSourceNames.Length : 0;
					long netSchemaJustNum = proxyNetworkSourceSchemaJSONs != null ? proxyNetworkSourceSchemaJSONs.Length : 0;
					// The arrays are only usable when all three have the same length. For example,
					// 3 types, 3 names and 2 schemas make `valid` false, and an empty source list
					// is returned along with the workspace name.
					bool valid = ((netTypesNum == netNamesNum) && (netTypesNum == netSchemaJustNum));
					List<(NetworkSourceType neNetworkSourceType, string networkSourceName, string networkSourceSchemaJSON)> networkSourcesList = new List<(NetworkSourceType neNetworkSourceType, string networkSourceName, string networkSourceSchemaJSON)>();

					// Zero sources or mismatched lengths skip this block, and the result is an
					// empty array rather than null.
					if (((netTypesNum > 0) && valid))
					{
						for (long srcNdx = 0; srcNdx < netTypesNum; srcNdx++)
						{
							networkSourcesList.Add((proxyNetworkSourceTypeArray[srcNdx], proxyNetworkSourceNames[srcNdx], proxyNetworkSourceSchemaJSONs[srcNdx]));
						}
						// Ordering is by position in the filter array, with ties broken by name.
						networkSourcesList.Sort((a, b) =>
						{
							if (orderedFilterNetSourceTypeEnums?.Any() == true)
							{
								// A type missing from the filter gets index -1, so it sorts before
								// every listed type. For example, with filter [Edge, Junction], an
								// Edge source (0) comes before a Junction source (1), and a Turn
								// source (-1) comes before both.
								int aOrderIndex = Array.IndexOf(orderedFilterNetSourceTypeEnums, a.neNetworkSourceType);
								int bOrderIndex = Array.IndexOf(orderedFilterNetSourceTypeEnums, b.neNetworkSourceType);

								if (aOrderIndex != bOrderIndex)
									return aOrderIndex.CompareTo(bOrderIndex);
							}

							// Null names are treated as empty, so they sort ahead of named sources
							// instead of throwing in `CompareTo`.
							string aNetworkSourceName = a.networkSourceName ?? string.Empty;
							string bNetworkSourceName = b.networkSourceName ?? string.Empty;
							return aNetworkSourceName.CompareTo(bNetworkSourceName);
						});
					}

					// `proxyWorkspaceName` is returned even when the source list came back empty.
					return (proxyWorkspaceName, networkSourcesList.ToArray());
				}
				catch (System.Exception)
				{
					throw new System.Exception("Failed to create proxy service network sources workspace.");
				}
			});
		}

		/// <summary>
		/// Runs on the queued thread. Any service failure is rethrown with a fixed message.
		/// </summary>
		private Task InternalDeleteProxyWorkspaceOfSchemaOnlyOnlineNetworkSourceClasses(string proxyWorkspaceName)
		{
			return QueuedTask.Run(() =>
			{
				try
				{
					MapTransportationNetworkService.DeleteProxyWorkspaceOfSchemaOnlyOnlineNetworkSourceClasses(proxyWorkspaceName);
				}
				catch (System.Exception)
				{
					throw new System.Exception("Failed to delete proxy service network sources workspace.");
				}
			});
		}

		/// <summary>
		/// The progressor is handed to `QueuedTask.Run` so that progress can be shown while the
		/// portal is queried.
		/// </summary>
		private Task<(bool hasCreditConsumingAnalysisTypeModules, ulong analysisTypeMask)> InternalQueryAreAnyCreditConsumingAnalysisTypesOnNASolveUsingPortal(string portalUrl, Progressor progressor)
        {
            return QueuedTask.Run(() =>
			{
                try
                {
                    ulong analysisTypeUsageMask;

                    // The bool result and the out mask are returned together as one tuple.
                    var queryRes = MapTransportationNetworkService.QueryAreAnyCreditConsumingAnalysisTypesOnNASolveUsingPortal(portalUrl, out analysisTypeUsageMask);

                    return (queryRes, analysisTypeUsageMask);
                }
                catch (System.Exception)
				{
					throw new System.Exception("Failed to QueryAreAnyCreditConsumingAnalysisTypesOnNASolveUsingPortal.");
				}
			},
			progressor: progressor);
        }

        /// <summary>
        /// `analysisType` is the integer value of an `NASolveType`.
        /// </summary>
        private Task<bool> InternalQueryIsCreditConsumingAnalysisTypeOnNASolveUsingPortal(int analysisType, string portalUrl, Progressor progressor)
        {
            return QueuedTask.Run(() =>
            {
                try
                {
                    var queryRes = MapTransportationNetworkService.QueryIsCreditConsumingAnalysisTypeOnNASolveUsingPortal(analysisType, portalUrl);

                    return queryRes;
                }
                catch (System.Exception)
                {
                    throw new System.Exception("Failed to QueryIsCreditConsumingAnalysisTypeOnNASolveUsingPortal.");
                }
            },
            progressor: progressor);
        }

        /// <summary>
        /// The layer is identified by project ID and map/layer URIs, as the static wrapper builds
        /// them.
        /// </summary>
        private Task<bool> InternalQueryIsCreditConsumingOnNASolveUsingLayer(int repositoryID, string mapPath, string layerPath, Progressor progressor)
        {
            return QueuedTask.Run(() =>
            {
                try
                {
                    var queryRes = MapTransportationNetworkService.QueryIsCreditConsumingOnNASolveUsingLayer(repositoryID, mapPath, layerPath);

                    return queryRes;
                }
                catch (System.Exception)
                {
                    throw new System.Exception("Failed to QueryIsCreditConsumingOnNASolveUsingLayer.");
                }
            },
            progressor: progressor);
        }

        /// <summary>
        /// Collects the estimator mode string and its numeric argument from the service's `out`
        /// parameters.
        /// </summary>
        private Task<(string solveEstimatorModeStr, long solveEstimatorModeArg)> InternalQueryNetworkAnalysisSolveCreditEstimatorParams(int repositoryID, string mapPath, string layerPath, Progressor progressor)
        {
             return QueuedTask.Run(() =>
             {
                 try
                 {
                     string naSolveCreditEstimatorModeStr;
                     long naSolveCreditEstimatorModeArg;

                     MapTransportationNetworkService.QueryNASolveCreditEstimatorParams(repositoryID, mapPath, layerPath, out naSolveCreditEstimatorModeStr, out naSolveCreditEstimatorModeArg);

                     return (naSolveCreditEstimatorModeStr, naSolveCreditEstimatorModeArg);
                 }
                 catch (System.Exception)
                 {
                     throw new System.Exception("Failed to QueryNetworkAnalysisSolveCreditEstimatorParams.");
                 }
             },
             progressor: progressor);
        }

        /// <summary>
        /// Uses -1.0 as the failure result throughout, so that callers can tell "unknown" apart
        /// from a real estimate of 0.
        /// </summary>
        private async Task<double> InternalConvertCreditServiceTypeAndNumericEstimatorArgsToCredits(string creditsPortalUrl, string creditServiceType, long creditNumberArg)
		{
            // -1 is the starting value, so any branch that does not set a result reports failure.
            double consumedCredits = -1.0;

            // A blank service type or a negative count cannot be priced.
            if (string.IsNullOrWhiteSpace(creditServiceType) || (creditNumberArg < 0))
            {
                consumedCredits = -1.0;
            }
            else if (creditNumberArg == 0)
            {
                // Zero units cost nothing, so no portal request is made.
                consumedCredits = 0.0;
            }
            else
            {
                var isSignedOnToCreditsPortal = false;

                var isValidPortalUrl = false;
                // `IsWellFormedUriString` rejects relative or malformed input before `TryCreate`
                // runs.
                if (!string.IsNullOrWhiteSpace(creditsPortalUrl) && Uri.IsWellFormedUriString(creditsPortalUrl, UriKind.Absolute))
                {
                    // Only http and https schemes count as valid; a file URI, for example, leaves
                    // `isValidPortalUrl` false.
                    isValidPortalUrl = Uri.TryCreate(creditsPortalUrl, UriKind.Absolute, out var portalUri) &&
                                       (portalUri.Scheme == Uri.UriSchemeHttp || portalUri.Scheme == Uri.UriSchemeHttps);
                }
                
                if (isValidPortalUrl)
                {
                    // `GetPortal` may return null for a portal that is not known to the manager.
                    // The flag then stays false and the result is -1.
                    ArcGISPortal creditsPortal = ArcGISPortalManager.Current.GetPortal(new Uri(creditsPortalUrl));
                    if (null != creditsPortal)
                    {
                        // `IsSignedOn` is queried on the queued thread.
                        await QueuedTask.Run(() => { isSignedOnToCreditsPortal = creditsPortal.IsSignedOn(); });
                    }
                }

                if (isSignedOnToCreditsPortal)
                {
                    // This is sent as the `etype` form field. The other fields pass the service
                    // type, the count in invariant culture (so 1500 is never sent as "1,500"), a
                    // fixed culture and a JSON response format.
                    const string AGSServiceUsageEstimatorOperationTypeArgValueForAnalysisService = "svcusg";

                    Dictionary<string, string> estimatorMap = new Dictionary<string, string>
                    {
                        { "etype", AGSServiceUsageEstimatorOperationTypeArgValueForAnalysisService },
                        { "stype", creditServiceType },
                        { "num", creditNumberArg.ToString(CultureInfo.InvariantCulture) },
                        { "culture", "en-US" },
                        { "f", "json" },
                    };

                    // Adds a slash only when one is missing. A portal URL ending in "/portal"
                    // becomes ".../portal/sharing/rest/portals/self/usageCost", and one ending in
                    // "/portal/" gets no doubled slash.
                    string pathDelim = creditsPortalUrl.EndsWith('/') ? String.Empty : "/";
                    string estimatorRequestUrl = creditsPortalUrl + pathDelim + "sharing/rest/portals/self/usageCost";

                    try
                    {
                        // The form content, client and response are disposed when the try block
                        // ends.
                        using var postData = new FormUrlEncodedContent(estimatorMap);
                        using var client = new EsriHttpClient();
                        using EsriHttpResponseMessage response = await QueuedTask.Run(() => client.Post(estimatorRequestUrl, postData));
                        // A non-success HTTP status throws here and ends in the catch below,
                        // returning -1.
                        response.EnsureSuccessStatusCode();

                        var jsonBody = await response.Content.ReadAsStringAsync();
                        // A body that deserializes to null makes the next line throw, which also
                        // falls through to -1.
                        var estimatedCreditsObj = JsonConvert.DeserializeObject<JsonAGOEstimatedCredits>(jsonBody);

                        // A negative credit value from the portal is normalized to the -1 failure
                        // sentinel.
                        if (estimatedCreditsObj.Credits < 0.0)
                        {
                            consumedCredits = -1.0;
                        }
                        else
                        {
                            consumedCredits = estimatedCreditsObj.Credits;
                        }
                    }
                    catch
                    {
                        // Any failure during the request, response or parse yields -1 rather than
                        // propagating.
                        consumedCredits = -1.0;
                    }
                }
                else
                {
                    // When there is no valid URL, no known portal or no sign-on, no request is
                    // made.
                    consumedCredits = -1.0;
                }
            }

            return consumedCredits;
		}

		/// <summary>
		/// Maps an element type to its string key and returns the nested property set stored under
		/// that key. It returns null when the type is not edge, junction or turn, when the outer
		/// set is null, when the key is absent, or when the stored value is not a property set.
		/// </summary>
		private static INativePropertySet QueryServiceNetworkSourceSchemasOfEltTypePS(ArcGIS.Core.Internal.CIM.esriNetworkElementType eltType, INativePropertySet psServiceNetworkSourceSchemas)
		{
			string outsTypeStr = string.Empty;

			const string edgeEltTypeStr = "esriNETEdge";
			const string junctionEltTypeStr = "esriNETJunction";
			const string turnEltTypeStr = "esriNETTurn";

			// Each branch checks both the element type and that its key exists, so an edge type
			// with no "esriNETEdge" entry falls through to null.
			if ((eltType == ArcGIS.Core.Internal.CIM.esriNetworkElementType.esriNETEdge) && (psServiceNetworkSourceSchemas != null) && psServiceNetworkSourceSchemas.ContainsKey(edgeEltTypeStr))
			{
				outsTypeStr = edgeEltTypeStr;
			}
			else if ((eltType == ArcGIS.Core.Internal.CIM.esriNetworkElementType.esriNETJunction) && (psServiceNetworkSourceSchemas != null) && psServiceNetworkSourceSchemas.ContainsKey(junctionEltTypeStr))
			{
				outsTypeStr = junctionEltTypeStr;
			}
			else if ((eltType == ArcGIS.Core.Internal.CIM.esriNetworkElementType.esriNETTurn) && (psServiceNetworkSourceSchemas != null) && psServiceNetworkSourceSchemas.ContainsKey(turnEltTypeStr))
			{
				outsTypeStr = turnEltTypeStr;
			}

			// `outsTypeStr` stays empty when no branch matched.
			if (string.IsNullOrWhiteSpace(outsTypeStr))
			{
				return null;
			}

			// The `as` cast turns a stored value of another type into null.
			return psServiceNetworkSourceSchemas?.GetValue(outsTypeStr) as INativePropertySet;
		}

		/// <summary>
		/// Copies source-name-to-schema-JSON pairs from one element type's property set into the
		/// shared map. It returns true only if at least one pair was added.
		/// </summary>
		private static bool InsertIntoMapOfServiceNetworkSourceNameToSchemaJSON(Dictionary<string, string> mapOfServiceNetworkSourceNameToSchemaJSON, INativePropertySet psServiceNetworkSourceSchemasOfEltType)
		{
			if ((mapOfServiceNetworkSourceNameToSchemaJSON == null) || (psServiceNetworkSourceSchemasOfEltType == null))
			{
				return false;
			}

			bool workSpaceFnd = false;

			int filteredSchemaCountSource = psServiceNetworkSourceSchemasOfEltType.Count();
			for (int i = 0; i < filteredSchemaCountSource; i++)
			{
				psServiceNetworkSourceSchemasOfEltType.GetKeyValue(i, out string key, out object value);

				// A duplicate name returns false at once, but entries added earlier in the loop
				// stay in the map.
				if (mapOfServiceNetworkSourceNameToSchemaJSON.ContainsKey(key))
				{
					// Ensure dictionary consistency - if a service network source name is 
					// already in the map, then report failure.
					return false;
				}

				// Non-string values become null and are skipped, as are blank keys or blank JSON,
				// so they never set `workSpaceFnd`.
				string svcSourceSchemaJSONStr = value as string;
				if (!string.IsNullOrWhiteSpace(key) && !string.IsNullOrWhiteSpace(svcSourceSchemaJSONStr))
				{
					mapOfServiceNetworkSourceNameToSchemaJSON.Add(key, svcSourceSchemaJSONStr);
					workSpaceFnd = true;
				}
            }
			
			// If every entry was skipped, the result is false even though no duplicate was found.
			return workSpaceFnd;
		}

		/// <summary>
		/// Sends the travel mode to the service as JSON and returns the JSON the service reports,
		/// plus the modified flag.
		/// </summary>
		private Task<(string INamedSet_travelModeJSONStr, bool travelModeIsModified)> InternalGetAnalysisTravelModeIsModifiedAsync(int repositoryID, string mapPath, string layerPath, NetworkTravelMode travelMode)
        {
			return QueuedTask.Run(() =>
			{
				try
                {
					// Serialization runs on the queued thread together with the service call.
					string travelModeJSONStr = travelMode.ToJson();

                    string travelModeIsModifiedJSONStr;
					bool travelModeIsModified;
                    MapTransportationNetworkService.GetAnalysisTravelModeIsModified(repositoryID, mapPath, layerPath, travelModeJSONStr, out travelModeIsModifiedJSONStr, out travelModeIsModified);
					
					// The lambda returns a completed task, which `QueuedTask.Run` unwraps, so
					// callers await the tuple directly.
					return Task.FromResult((travelModeIsModifiedJSONStr, travelModeIsModified));
				}
				catch (COMException)
				{
					// Only COM exceptions are rewrapped; other exception types propagate
					// unchanged.
					throw new System.Exception("Unable to get travel modes of network data source.");
				}
			});
		}

		/// <summary>
		/// Converts the layer's network attribute and travel mode interop objects into CIM types,
		/// returned alongside per-item flags and usage types.
		/// </summary>
		private Task<(int type, int precision, ArcGIS.Core.Internal.CIM.NetworkAttribute[] networkAttributes, bool[] isAttrTmporal, NetworkTravelMode[] networkTravelModes, MapTransportationNetworkTravelModeUsageType[] travelmodeUsagetypes)> InternalGetTravelModesFromLayerAsync(int repositoryID, string mapPath, string layerPath, bool forceSynchronizeByMatchedBaseName)
		{
			return QueuedTask.Run(() =>
			{
				try
				{
					int type;
					int precision;
					IMapTransportationNetworkAttributeInterop[] transportationNetworkAttributeInterops;
					IMapTransportationNetworkTravelModeInterop[] transportationNetworkTravelmodeInterops;

					MapTransportationNetworkService.GetTravelModeInteropsFromLayer(repositoryID, mapPath, layerPath, forceSynchronizeByMatchedBaseName, out type, out precision, out transportationNetworkAttributeInterops, out transportationNetworkTravelmodeInterops);

					// Null interop arrays become empty arrays here and below, so none of the four
					// returned arrays is ever null.
					var tTnAttrs = transportationNetworkAttributeInterops?.Select(MappingModule.NAXInteropConverter.Convert).ToArray();
					tTnAttrs ??= Array.Empty<ArcGIS.Core.Internal.CIM.NetworkAttribute>();

					// Read from the same interop array as `tTnAttrs`, so index i in both arrays
					// describes the same attribute.
					var tnAttrsNonAdjustableTemporal = transportationNetworkAttributeInterops?.Select(attrInterop => attrInterop.GetIsNonAdjustableTemporal()).ToArray();
					tnAttrsNonAdjustableTemporal ??= Array.Empty<bool>();

					var networkTravelmodes = transportationNetworkTravelmodeInterops?.Select(MappingModule.NAXInteropConverter.Convert).ToArray();
					networkTravelmodes ??= Array.Empty<NetworkTravelMode>();

					var travelmodeUsagetypes = transportationNetworkTravelmodeInterops?.Select(tmInterop => tmInterop.GetUsageType()).ToArray();
					travelmodeUsagetypes ??= Array.Empty<MapTransportationNetworkTravelModeUsageType>();

					// The completed task is unwrapped by `QueuedTask.Run`, as in the
					// travel-mode-modified method.
					return Task.FromResult((type, precision, tTnAttrs, tnAttrsNonAdjustableTemporal, networkTravelmodes, travelmodeUsagetypes));
				}
				catch (COMException)
				{
					throw new System.Exception("Unable to get travel modes of network data source.");
				}
			});
		}

		#endregion String IInternalNetworkAnalystModule interface

		#region NetCDF Tools
		/// <summary>
		/// Looks up the service on first access and caches it in `_netcdfService`. At that point it
		/// also advises the service of this module, so the advise happens once per lookup.
		/// </summary>
		internal ArcGIS.Desktop.Internal.DesktopService.INetCDFService NetCDFService
        {
            get
            {
                // The lookup only repeats while the cached field is still null.
                if (_netcdfService == null)
                {                    
                    _netcdfService = ServiceManager.Find<ArcGIS.Desktop.Internal.DesktopService.INetCDFService>();
                    (_netcdfService as IDesktopServiceRegisterSync).Advise(this);
                } 
                
                return _netcdfService;                
            }
        }

        /// <summary>
        /// Reads the variables of the NetCDF workspace on the queued thread. COM failures are
        /// reported with a fixed message.
        /// </summary>
        internal Task<object[]> GetVariablesAsync(string workspacePath, Progressor progressor)
        {
            return QueuedTask.Run(() =>
                {
                    try
                    {
                        return NetCDFService.GetVariables(workspacePath);
                    }
                    catch (System.Runtime.InteropServices.COMException)
                    {
                        throw new System.Exception("Failed to get netcdf variables");
                    }
                },
                progressor: progressor);
        }

        /// <summary>
        /// `bWithCoordVars` is passed through to the service to control whether coordinate
        /// variables are included in the dimension list.
        /// </summary>
        public Task<object[]> GetDimensionsForVariableAsync(string workspacePath, string variable, bool bWithCoordVars, Progressor progressor)
        {
            return QueuedTask.Run(() =>
                {
                    try
                    {
                        return NetCDFService.GetDimensionsForVariable(workspacePath, variable, bWithCoordVars);
                    }
                    catch (System.Runtime.InteropServices.COMException)
                    {
                        throw new System.Exception("Failed to get netcdf dimensions for variable");
                    }
                },
                progressor: progressor);
        }
        /// <summary>
        /// `seldim` names the dimension whose values are returned. As with the other NetCDF calls,
        /// the work runs on the queued thread with the given progressor.
        /// </summary>
        internal Task<object[]> GetValuesForSelectedDimensionAsync(string workspacePath, string seldim, Progressor progressor)
        {
            return QueuedTask.Run(() =>
               {
                   try
                   {
                       return NetCDFService.GetValuesForSelectedDimension(workspacePath, seldim);
                   }
                   catch (System.Runtime.InteropServices.COMException)
                   {
                       throw new System.Exception("Failed to get values for selected netcdf dimension");
                   }
               },
                progressor: progressor);
        }
        #endregion     
    }
}
