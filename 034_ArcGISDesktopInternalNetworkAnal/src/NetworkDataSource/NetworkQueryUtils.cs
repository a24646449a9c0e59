/*
 * Builds the candidate travel-mode contexts offered for a network query, and provides helpers that
 * classify synchronize dates and turn travel-mode contexts into display text. The async schema
 * query turns the network dataset's travel modes into CIM contexts and XML strings. It also
 * fetches the XML contexts carried by the map's associated network analyst layers and deserializes
 * them on a queued task. Each result is paired with its source by position into one candidate set,
 * together with shared None and Custom entries and, when requested, per-layer temporal data. The
 * display-name overloads all end in one switch on the context source type, and the two enum
 * converters translate between the CIM and local source-type enums so those overloads can share
 * it.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.NetworkDataSource
{
    internal static class NetworkQueryUtils
    {
        #region Activate
        /// <summary>
        /// Returns the candidate set plus two default active indexes, one into the dataset list and
        /// one into the layer list. Each index is -1 only when its list is empty. The dataset index
        /// points at the last travel mode whose name matches tmDefaultName, or at 0 if none
        /// matches. The layer index is 0 whenever any layer candidate exists.
        /// </summary>
        internal static async Task<(TravelModeQueryContextDataCandidatesSet travelModeCandidatesSet, int defaultTravelModeActiveIndex, int defaultTravelModeCtxtActiveIndex)> InternalQuerySchemaDataAsync(Project project, Map map, NDDataSourceConnectionModel? ndscm, NDXCIMBasedTravelMode[] ndxcimtms, string tmDefaultName, bool queryLayerSourceTemporalPropsData = false)
        {
            List<string> ndCIMTravelModeCtxtsXmls = new();

            // Null inputs become empty values so the Select below and the later name comparison
            // still run; null travel modes give an empty dataset list and a dataset index of -1.
            ndxcimtms ??= Array.Empty<NDXCIMBasedTravelMode>();
            tmDefaultName ??= string.Empty;

            // Each dataset travel mode becomes a context named by its Key, so this list, the XML
            // list built below and ndxcimtms stay index-aligned for the mapping loop.
            var ndCIMTravelModeCtxtsList = ndxcimtms.Select(delegate(NDXCIMBasedTravelMode ndxcimtm)
            {
                return new CIMNetworkTravelModeDefinitionContext() { SourceType = NetworkTravelModeSourceType.NetworkDataset, Name = ndxcimtm.Key, TravelMode = ndxcimtm.CIMTMDef };
            }).ToList();

            //Find the network analyst layers in the map source lyr uri as a ctxt sorted array
            var associatedLayers = map.FindLayersByIDs(ndscm?.Data.AssociatedLayerIDs ?? Array.Empty<int>()); 
            // The is-test also drops null entries, so only non-null network analyst layers remain,
            // in map order; that order is the index used for the layer XML, the layer objects and
            // the temporal props below.
            var associatedNetworkAnalystLayers = associatedLayers.Where(lyr => lyr is NetworkAnalystLayer).ToArray(); 

            var ndCIMTravelModeCtxts = associatedNetworkAnalystLayers.Length;

            // A null query result is treated as no layer contexts.
            string[] lyrCIMTravelModeCtxtsXmls = await NetworkAnalysisTransportationModule.QuerySymbologyTravelModeContextsAsync(project, map, associatedNetworkAnalystLayers, Progressor.None) ?? Array.Empty<string>();            

            var lyrCIMTravelModeCtxtsList = new List<CIMNetworkTravelModeDefinitionContext>();

            //Deserialize the xmls from the network query service back into CIM objects
            await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(delegate
            {
                // Both loops run inside the same queued task, so all CIM serialization and
                // deserialization here happens on it.
                foreach (var ndCIMTravelModeCtxt in ndCIMTravelModeCtxtsList)
                {
                    string xml;
                    bool SerializedTM_NullTmp = false;
                    CIMNetworkTravelModeDefinition? sourceTM = null;

                    try
                    {
                        // The travel mode is detached only for network dataset contexts, so their
                        // XML holds the context without the embedded travel-mode definition; the
                        // flag records that it must be put back.
                        if (SerializedTM_NullTmp= ((sourceTM = ndCIMTravelModeCtxt.TravelMode) != null) && ndCIMTravelModeCtxt.SourceType == NetworkTravelModeSourceType.NetworkDataset)
                        {
                            //unload temporarily
                            SerializedTM_NullTmp = true;
                            ndCIMTravelModeCtxt.TravelMode = null;
                        }
                        xml = ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(ndCIMTravelModeCtxt);
                        if (SerializedTM_NullTmp)
                        {
                            //load back immediately
                            ndCIMTravelModeCtxt.TravelMode = sourceTM;
                        }
                    }
                    catch
                    {
                        // A failed serialization still adds an entry, an empty string, so the XML
                        // list keeps one item per context. The detached travel mode is restored in
                        // both paths, so the context objects handed out below keep their
                        // definitions.
                        xml = string.Empty;
                        if (SerializedTM_NullTmp)
                        {
                            ndCIMTravelModeCtxt.TravelMode = sourceTM;
                        }
                    }                    
                    ndCIMTravelModeCtxtsXmls.Add(xml);
                }

                foreach (var lyrCIMTravelModeCtxtXml in lyrCIMTravelModeCtxtsXmls)
                {
                    CIMNetworkTravelModeDefinitionContext? lyrTravelModeCtxt;
                    try
                    {
                        // A parse failure and an object of another CIM type both yield null, and
                        // the null is still added so this list stays aligned with the XML array.
                        lyrTravelModeCtxt = ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeCIMObject(lyrCIMTravelModeCtxtXml) as CIMNetworkTravelModeDefinitionContext;
                    }
                    catch
                    {
                        lyrTravelModeCtxt = null;
                    }
                    lyrCIMTravelModeCtxtsList.Add(lyrTravelModeCtxt);
                }                
                    
            });

            #region Associated with Datastore TM
            //do actual mapping 
            int default_tmqctxtDataFromNDActiveIndex = -1; //see TravelModeCandidate consts for usage
            var tmCount = ndxcimtms.Length;            

            var tmqctxtDatasFromNDList = new List<TravelModeQueryContextData>(); //Store tempo

            for (int i = 0; i < tmCount; i++)
            {
                NDXCIMBasedTravelMode ndxcimtm = ndxcimtms[i];
                // Index i reads the same travel mode from all three aligned collections; this
                // holds because both lists above gain exactly one entry per travel mode.
                CIMNetworkTravelModeDefinitionContext ndtmctxtCIMObj = ndCIMTravelModeCtxtsList[i];
                string ndtmctxt_xmlstr = ndCIMTravelModeCtxtsXmls[i];

                
                TravelModeQueryContextData tmqctxtData = new(ndtmctxtCIMObj, ndtmctxt_xmlstr, ndxcimtm, null);

                //enable default selected tm ctxt
                if (tmDefaultName.IsEquivalent(tmqctxtData.TravelModeName, StringComparison.OrdinalIgnoreCase, true))
                {
                    default_tmqctxtDataFromNDActiveIndex = i;
                }

                tmqctxtDatasFromNDList.Add(tmqctxtData);
            }

            // When no name matches, the first dataset travel mode becomes the default; for
            // example, three modes with no match give index 0, while zero modes leave -1.
            if (tmqctxtDatasFromNDList.Count != 0 && default_tmqctxtDataFromNDActiveIndex < 0)
            {
                default_tmqctxtDataFromNDActiveIndex = 0;
            }
            #endregion

            #region Associated with NA Layers TM
            //do actual mapping 
            int default_tmqctxtDataFromLayerActiveIndex = -1; //see TravelModeCandidate consts for usage
            var tmFromLayerCount = ndCIMTravelModeCtxts;

            var tmqctxtDatasFromLayerList = new List<TravelModeQueryContextData>(); //Store tempo

            // This loop runs over the number of associated network analyst layers and indexes the
            // returned XML array by the same position, so the query result must hold one entry per
            // layer, in layer order. Layers past the end of a shorter returned array are skipped.
            for (int i = 0; i < tmFromLayerCount && i < lyrCIMTravelModeCtxtsXmls.Length; i++)
            {
                // This entry may be null when the layer XML could not be deserialized; the raw XML
                // string and the layer are still passed along.
                var lyrCIMTravelModeCtxtCIMObj = lyrCIMTravelModeCtxtsList[i];
                var lyrCIMTravelModeCtxtXmlStr = lyrCIMTravelModeCtxtsXmls[i];
                var sourceLayer = associatedNetworkAnalystLayers[i];
                TravelModeQueryContextData tmqctxtData = new(lyrCIMTravelModeCtxtCIMObj, lyrCIMTravelModeCtxtXmlStr, null, sourceLayer);

                tmqctxtDatasFromLayerList.Add(tmqctxtData);
            }

            //Source info + temporal properties
            var qsltpds = default(LayerSourcedNetworkQueryTemporalPropsData[]);

            // This block is skipped when not requested, which leaves the temporal data array null
            // in the returned set.
            if (queryLayerSourceTemporalPropsData)
            {
                var (associatedNetworkQueryPropsDatas, syncUsageCollect, fcCollectConds, fcCollectChanges) = await NetworkAnalysisTransportationModule.QueryNetworkQueryPropsDatasFromNALayersAsync(project, map, associatedNetworkAnalystLayers);
                //convert to SLTPDs
                var tmp = new List<LayerSourcedNetworkQueryTemporalPropsData>();
                // Props data entry i is paired with layer i, so the query result is read in the
                // same order as associatedNetworkAnalystLayers, one entry per layer.
                for (int i = 0; i < tmFromLayerCount; i++)
                {
                    var lyrPropsData = associatedNetworkQueryPropsDatas[i];
                    var associatedNetworkAnalystLayer = associatedNetworkAnalystLayers[i];

                    //isChangesQuery
                    var lyrIsSyncedForChangeFC = fcCollectChanges.Contains(lyrPropsData.TravelModeContextSourceLayerPath);
                    //isConditionQuery
                    var lyrIsSyncedForConditionsFC = fcCollectConds.Contains(lyrPropsData.TravelModeContextSourceLayerPath);

                    var sltpd = new LayerSourcedNetworkQueryTemporalPropsData(lyrPropsData.TravelModeContextSourceLayerPath, associatedNetworkAnalystLayer is not null,
                        lyrPropsData.TemporalPropsData, lyrIsSyncedForChangeFC, lyrIsSyncedForConditionsFC);

                    tmp.Add(sltpd);
                }
                qsltpds = tmp.ToArray();
            }

            // Layer candidates are not matched by name; the first one is the default whenever any
            // exist.
            if (tmqctxtDatasFromLayerList.Count != 0)
            {
                default_tmqctxtDataFromLayerActiveIndex = 0;
            }
            #endregion

            //these shared query datas can be used for all
            TravelModeQueryContextData tmqctxtDataNone = new(NDTravelModeContextSourceType.None);
            // The Custom and None entries carry only a source type and are shared by the returned
            // set, not built per source.
            TravelModeQueryContextData tmqctxtDataCustom = new(NDTravelModeContextSourceType.Custom);

            return (new TravelModeQueryContextDataCandidatesSet(tmqctxtDatasFromNDList.ToArray(), tmqctxtDatasFromLayerList.ToArray(),
                tmqctxtDataCustom, tmqctxtDataNone, qsltpds), default_tmqctxtDataFromNDActiveIndex, default_tmqctxtDataFromLayerActiveIndex);
        }
        #endregion

        #region Synchronize
        /// <summary>
        /// Classifies a synchronize date by the whole-day part of its OLE Automation date, counted
        /// from 30 December 1899. Day 0 or earlier means Now when the time of day is under half a
        /// second and Today otherwise; days 1 to 7 mean DayOfWeek; any later day is a custom date.
        /// For example, default(DateTime) converts to OA date 0 with zero time and gives Now. 30
        /// December 1899 09:00 gives 0.375, floor 0, so Today. 1 January 1900 08:00 gives about
        /// 2.33, floor 2, so DayOfWeek.
        /// </summary>
        internal static NASynchronizeUsageType QuerySynchronizeUsage(DateTime extendedDateTime)
        {
            //Extended OA date time - used to store and exchange dates.

            //The extended OA date uses the same date epoch as the OA date, but also
            //includes the time information. An extended OA date can store time values
            //of any precision from milliseconds to centuries.
            //Formatting extended OA dates for readable display is not supported as
            //time zone information is not captured. Use the datetime structure
            //for these tasks.
            int integerPart = Convert.ToInt32(Math.Floor(extendedDateTime.ToOADate()));
            TimeSpan timeSpanPart = extendedDateTime.TimeOfDay;
            // Floor rounds negative OA values further down, so every date before the epoch also
            // lands in this branch.
            if (integerPart <= 0)
            {
                if (timeSpanPart.TotalSeconds < 0.5)//when only OA date is specified, this is set to 0.5 OA time, 0 seconds
                {
                    return NASynchronizeUsageType.Now;
                }
                else
                {
                    return NASynchronizeUsageType.Today;
                }
            }
            else if (integerPart < 8)
            {
                // Days 1 through 7 are the seven consecutive dates 31 December 1899 to 6 January
                // 1900, one for each weekday.
                return NASynchronizeUsageType.DayOfWeek;
            }
            else
            {
                return NASynchronizeUsageType.CustomDateAndTimeOfDay;
            }
        }
        #endregion

        #region Query UI Display
        /// <summary>
        /// Builds the label from the CIM object. A missing context maps to None. Only network
        /// dataset contexts fall back to the generic travel-mode name when the name is empty, so
        /// for layer and custom contexts an empty travel-mode name leads the formatting switch to
        /// its context-name or generic branch.
        /// </summary>
        internal static string QueryTravelModeContextDisplayName(CIMNetworkTravelModeDefinitionContext? travelModeCtxt, bool verbose = false, bool useLowercase = false)
        {
            var tmSourceType = TravelModeSourceTypeEnumConverter(travelModeCtxt?.SourceType);
            var tmName = QueryTravelModeDisplayName(travelModeCtxt, tmSourceType == NDTravelModeContextSourceType.NetworkDataset);
            var ctxtName = travelModeCtxt?.Name ?? string.Empty;
            return QueryTravelModeContextDisplayName(tmSourceType, tmName, ctxtName, verbose, useLowercase);
        }

        /// <summary>
        /// Unlike the CIM overload, this always passes true for the generic fallback. An empty
        /// travel-mode name of a dataset, layer or custom candidate is therefore replaced by that
        /// source's generic name before formatting.
        /// </summary>
        internal static string QueryTravelModeContextDisplayName(TravelModeQueryContextData tmqctxtData, bool verbose = false, bool useLowercase = false)
        {
            var tmSourceType = tmqctxtData.ContextSourceType;            
            var tmName = tmqctxtData.TravelModeName;
            var ctxtName = tmqctxtData.ContextName;
            return QueryTravelModeContextDisplayName(tmSourceType, QueryTravelModeDisplayName(tmSourceType, tmName, true), ctxtName, verbose, useLowercase);
        }

        /// <summary>
        /// The network dataset case ignores the context name. The layer and custom cases pick a
        /// format by which of the two names are present, and verbose selects the longer resource.
        /// Abbreviated layer labels with only one name show that name bare, while custom labels
        /// always go through a format. For example, a layer context with travel mode "Walking", no
        /// context name and verbose false returns "Walking".
        /// </summary>
        internal static string QueryTravelModeContextDisplayName(NDTravelModeContextSourceType ndtmSourceType, string? tmName, string? ctxtName, bool verbose = false, bool useLowercase = false)
        {
            var hasTMName = !string.IsNullOrEmpty(tmName);
            var hasCtxtName = !string.IsNullOrEmpty(ctxtName);

            string displayName;
            switch (ndtmSourceType)
            {
                case NDTravelModeContextSourceType.NetworkDataset:
                    displayName = hasTMName ? (verbose ? string.Format(NetworkElementsExploreDockPaneViewRes.NetworkQueryProps_TravelMode_FromNetworkDataset_Format1ArgTMName, tmName!) : tmName!)
                        : (verbose ? NetworkElementsExploreDockPaneViewRes.NetworkQueryProps_TravelMode_FromNetworkDataset_Verbose_Defaults : NetworkElementsExploreDockPaneViewRes.NetworkQueryProps_TravelMode_FromNetworkDataset_Abbreviated_Defaults);
                    break;
                case NDTravelModeContextSourceType.Layer:
                    displayName = hasTMName && hasCtxtName ? (verbose ? string.Format(NetworkElementsExploreDockPaneViewRes.NetworkQueryProps_TravelMode_FromLayer_Verbose_Format2ArgTMNameAndContextName, tmName, ctxtName) : string.Format(NetworkElementsExploreDockPaneViewRes.NetworkQueryProps_TravelMode_FromLayer_Abbreviated_Format2ArgTMNameAndContextName, tmName, ctxtName))
                         : (hasTMName ? (verbose ? string.Format(NetworkElementsExploreDockPaneViewRes.NetworkQueryProps_TravelMode_FromLayer_Verbose_Format1ArgTMName, tmName) : tmName!)
                            : (hasCtxtName ? (verbose ? string.Format(NetworkElementsExploreDockPaneViewRes.NetworkQueryProps_TravelMode_FromLayer_Verbose_Format1ArgCtxtName, ctxtName) : ctxtName!)
                                : (verbose ? NetworkElementsExploreDockPaneViewRes.NetworkQueryProps_TravelMode_FromLayer_Verbose_GenericName : NetworkElementsExploreDockPaneViewRes.NetworkQueryProps_TravelMode_FromLayer_Abbreviated_GenericName)));
                    break;
                case NDTravelModeContextSourceType.Custom:
                    displayName = hasTMName && hasCtxtName ? (verbose ? string.Format(NetworkElementsExploreDockPaneViewRes.NetworkQueryProps_TravelMode_FromCustom_Verbose_Format2ArgTMNameAndContextName, tmName, ctxtName) : string.Format(NetworkElementsExploreDockPaneViewRes.NetworkQueryProps_TravelMode_FromCustom_Abbreviated_Format2ArgTMNameAndContextName, tmName, ctxtName))
                         : (hasTMName ? (verbose ? string.Format(NetworkElementsExploreDockPaneViewRes.NetworkQueryProps_TravelMode_FromCustom_Verbose_Format1ArgTMName, tmName) : string.Format(NetworkElementsExploreDockPaneViewRes.NetworkQueryProps_TravelMode_FromCustom_Abbreviated_Format1ArgTMName, tmName))
                            : (hasCtxtName ? (verbose ? string.Format(NetworkElementsExploreDockPaneViewRes.NetworkQueryProps_TravelMode_FromCustom_Verbose_Format1ArgCtxtName, ctxtName) : string.Format(NetworkElementsExploreDockPaneViewRes.NetworkQueryProps_TravelMode_FromCustom_Abbreviated_Format1ArgCtxtName, ctxtName))
                                : (verbose ? NetworkElementsExploreDockPaneViewRes.NetworkQueryProps_TravelMode_FromCustom_Verbose_GenericName : NetworkElementsExploreDockPaneViewRes.NetworkQueryProps_TravelMode_FromCustom_Abbreviated_GenericName)));
                    break;
                case NDTravelModeContextSourceType.None:
                    displayName = verbose ? NetworkElementsExploreDockPaneViewRes.NetworkQueryProps_TravelMode_NotUsing : NetworkElementsExploreDockPaneViewRes.NetworkQueryProps_TravelMode_None_GenericName;
                    break;
                default:
                    displayName = string.Empty;
                    break;
            }

            // Lowercasing follows the current UI culture rather than the invariant culture, so
            // culture-specific casing rules apply to the resource text.
            return useLowercase ? displayName.ToLower(System.Globalization.CultureInfo.CurrentUICulture) : displayName;
        }
        /// <summary>
        /// A null context or an unset source type converts to None, which returns the None generic
        /// name whatever the travel-mode name is.
        /// </summary>
        internal static string QueryTravelModeDisplayName(CIMNetworkTravelModeDefinitionContext? travelModeCtxt, bool useGenericNameIfEmpty)
        {
            var tmSourceType = TravelModeSourceTypeEnumConverter(travelModeCtxt?.SourceType);
            var tmName = travelModeCtxt?.TravelMode?.Name;
            return QueryTravelModeDisplayName(tmSourceType, tmName, useGenericNameIfEmpty);
        }

        /// <summary>
        /// Returns the travel-mode name itself when it is non-empty. Otherwise it returns the
        /// source's generic name, or an empty string when useGenericNameIfEmpty is false. None
        /// always returns its generic name, and an unlisted enum value returns an empty string.
        /// </summary>
        internal static string QueryTravelModeDisplayName(NDTravelModeContextSourceType ndtmSourceType, string? baseTMName, bool useGenericNameIfEmpty)
        {
            var hasBaseTMName = !string.IsNullOrEmpty(baseTMName);

            string displayName;
            switch (ndtmSourceType)
            {
                case NDTravelModeContextSourceType.NetworkDataset:
                    displayName = hasBaseTMName ? baseTMName! //null flow analysis
                        : (useGenericNameIfEmpty ? NetworkElementsExploreDockPaneViewRes.NetworkQueryProps_TravelMode_FromNetworkDataset_Abbreviated_Defaults : string.Empty);
                    break;
                case NDTravelModeContextSourceType.Layer:
                    displayName = hasBaseTMName ? baseTMName! //null flow analysis
                        : (useGenericNameIfEmpty ? NetworkElementsExploreDockPaneViewRes.NetworkQueryProps_TravelMode_FromLayer_GenericName : string.Empty);
                    break;
                case NDTravelModeContextSourceType.Custom:
                    displayName = hasBaseTMName ? baseTMName! //null flow analysis
                        : (useGenericNameIfEmpty ? NetworkElementsExploreDockPaneViewRes.NetworkQueryProps_TravelMode_FromCustom_GenericName : string.Empty);
                    break;
                case NDTravelModeContextSourceType.None:
                    displayName = NetworkElementsExploreDockPaneViewRes.NetworkQueryProps_TravelMode_None_GenericName;
                    break;
                default:
                    displayName = string.Empty;
                    break;
            }

            return displayName;
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Maps to the nullable CIM source type. None and any unlisted value become null, which the
        /// reverse converter maps back to None, so all four defined values round-trip.
        /// </summary>
        internal static NetworkTravelModeSourceType? TravelModeSourceTypeEnumConverter(NDTravelModeContextSourceType ndtmSourceType)
        {
            switch (ndtmSourceType)
            {
                case NDTravelModeContextSourceType.NetworkDataset:
                    return NetworkTravelModeSourceType.NetworkDataset;
                case NDTravelModeContextSourceType.Layer:
                    return NetworkTravelModeSourceType.Layer;
                case NDTravelModeContextSourceType.Custom:
                    return NetworkTravelModeSourceType.Custom;
                case NDTravelModeContextSourceType.None:
                    return null;
                default:
                    return null;
            }
        }
        /// <summary>
        /// A null or unrecognized CIM source type becomes None, which the display-name switches
        /// render as the None label.
        /// </summary>
        internal static NDTravelModeContextSourceType TravelModeSourceTypeEnumConverter(NetworkTravelModeSourceType? cimtmSourceType)
        {
            if (cimtmSourceType.HasValue)
            {
                switch (cimtmSourceType.Value)
                {
                    case NetworkTravelModeSourceType.NetworkDataset:
                        return NDTravelModeContextSourceType.NetworkDataset;
                    case NetworkTravelModeSourceType.Layer:
                        return NDTravelModeContextSourceType.Layer;
                    case NetworkTravelModeSourceType.Custom:
                        return NDTravelModeContextSourceType.Custom;
                    default:
                        return NDTravelModeContextSourceType.None;
                }
            }
            return NDTravelModeContextSourceType.None;
        }
        #endregion

        #region  Enum, Structs
        /// <summary>
        /// Each member has an explicit value, so casts between the enum and its numbers stay the
        /// same if members are reordered.
        /// </summary>
        internal enum QueryRefreshType
        {
            None = 0,
            TemporalSettingsLockedStatus = 1,
            Basic = 2,
            Reset = 3,
            Query = 4
        }
        #endregion
    }
}
