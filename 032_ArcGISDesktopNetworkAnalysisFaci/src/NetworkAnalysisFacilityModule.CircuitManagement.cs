/*
 * Handles telecom circuits for the facility network analysis module: reading circuit names and
 * properties, tracing circuits and their sections, selecting or showing them in the map, and
 * creating, modifying or deleting them. Most methods resolve a map, usually the active map view's,
 * and a utility network layer, trying GetUNLayer first and FindUtilityNetworkLayer second. They
 * then hand the project ID, the URIs and the domain network name to FacilityNetworkAnalystService.
 * Data crosses that boundary as untyped object[,] tables. Field rows coming back are turned into
 * CircuitAttribute arrays by CreateCircuitAttributesFromUserFields, while sections, subcircuits
 * and user attributes going out are flattened into fixed column layouts, with JSON for the
 * attribute lists. Most service calls run inside QueuedTask.Run, and creates, modifies and deletes
 * are wrapped in an EditOperation whose failure is rethrown after the version refresh.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.NetworkAnalysis.Facility.Properties;
using ServiceContracts;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
    public partial class NetworkAnalysisFacilityModule : Module, IFacilityNetworkAnalystServiceSync, IInternalNetworkAnalysisFacilityModule
    {
        #region Shared Functionality

        #region Circuit Information
        /// <summary>
        /// Returns the circuit names the service reports for one feature and circuit option. A
        /// missing layer gives an empty list. Any exception is traced and also yields an empty
        /// list, including the ArgumentNullException from ToList on a null out array, so callers
        /// never get null. Unlike the methods below, it does not enter QueuedTask.Run itself.
        /// </summary>
        internal List<string> GetCircuitNamesFromCircuitOption(Map map, string telecomDomainNetworkName, string mapMemberPath, long objectID, int circuitOption)
        {
            try
            {
                // GetUNLayer is tried first, and FindUtilityNetworkLayer is consulted only when it
                // returns null; the same fallback is repeated in most methods below.
                var UNLayer = GetUNLayer(map) ?? FindUtilityNetworkLayer(map);
                if (UNLayer is null)
                {
                    return new List<string>(0);
                }
                string[] circuitNames;
                FacilityNetworkAnalystService.GetCircuitNamesFromCircuitOption(Project.Current.GetID(), UNLayer.URI, telecomDomainNetworkName, mapMemberPath, objectID, circuitOption, out circuitNames);
                return circuitNames.ToList();
            }
            catch (Exception ex)
            {
                Trace.WriteLine($"{nameof(NetworkAnalysisFacilityModule)}.{nameof(GetCircuitNamesFromCircuitOption)} failed: {ex.Message}");
                return new();
            }
        }

        /// <summary>
        /// Asks the service to select the named circuit in the given map. A null map or a missing
        /// utility network layer ends the call silently, with nothing selected and no exception.
        /// </summary>
        internal async Task SelectCircuitInMap(Map map, string telecomDomainNetworkName, string circuitName)
        {
            await QueuedTask.Run(() =>
            {
                if (map is null)
                {
                    return;
                }
                var UNLayer = GetUNLayer(map) ?? FindUtilityNetworkLayer(map);
                if (UNLayer is null)
                {
                    return;
                }
                FacilityNetworkAnalystService.SelectCircuitInMap(Project.Current.GetID(), map.URI, UNLayer.URI, telecomDomainNetworkName, circuitName);
            });
        }

        /// <summary>
        /// Opens a popup for one row of the circuit standalone table. The service supplies the
        /// table's member ID, with -1 meaning none, and the matching table is located among
        /// map.StandaloneTables by comparing IInternalMapMember.ID.
        /// </summary>
        internal async Task ShowPopupForCircuit(Map map, long circuitObjectID, string telecomDomainNetworkName)
        {
            await QueuedTask.Run(() =>
            {
                try
                {
                    if (map is null)
                    {
                        return;
                    }
                    var UNLayer = GetUNLayer(map) ?? FindUtilityNetworkLayer(map);
                    if (UNLayer is null)
                    {
                        return;
                    }
                    var circuitTableID = FacilityNetworkAnalystService.GetCircuitStandaloneTableID(Project.Current.GetID(), map.URI, UNLayer.URI, telecomDomainNetworkName);
                    if (circuitTableID == -1)
                    {
                        return;
                    }
                    // First throws InvalidOperationException when no table has that ID; the catch
                    // below traces the message, so the popup simply does not appear.
                    var circuitTable = map.StandaloneTables.First(st => ((IInternalMapMember)st).ID == circuitTableID);
                    if (circuitTable is null)
                    {
                        return;
                    }

                    // The popup request goes through NAFacilityUtil.ExecuteUIThread, keyed by the
                    // table, with a one-element list holding the circuit's object ID.
                    NAFacilityUtil.ExecuteUIThread(() =>
                    {
                        var selectedFeatures = new Dictionary<MapMember, List<long>>()
                        {
                            { circuitTable, [circuitObjectID] },
                        };

                        MappingInternal.ActiveMapView.ShowPopup(selectedFeatures);
                    });
                }
                catch (Exception ex)
                {
                    Trace.WriteLine("--- ShowPopupForCircuit failed ---");
                    Trace.WriteLine(ex.Message);
                    Trace.WriteLine("--- ShowPopupForCircuit failed ---");
                }
            });
        }

        /// <summary>
        /// Returns the circuit table's data connection, deserialized from the XML string the
        /// service returns. Only GetUNLayer is consulted here, without the FindUtilityNetworkLayer
        /// fallback. A missing active map, a missing layer, or null or empty XML all give null.
        /// </summary>
        internal async Task<CIMDataConnection> GetCircuitTableDataConnection(string telecomDomainNetworkName)
        {
            return await QueuedTask.Run(() =>
            {
                var map = MappingInternal.ActiveMapView?.Map;
                if (map is null)
                    return null;

                var UNLayer = GetUNLayer(map);
                if (UNLayer is null)
                    return null;

                var xml = FacilityNetworkAnalystService.GetCircuitTableDataConnection(Project.Current.GetID(), UNLayer.URI, telecomDomainNetworkName);
                return string.IsNullOrEmpty(xml) ? null : XmlUtil.DeserializeXMLEx<CIMDataConnection>(xml, false);
            });
        }

        /// <summary>
        /// Gathers everything needed to edit an existing circuit. Unlike the other lookups, a
        /// missing map or layer throws with a resource message. Exceptions from the service or from
        /// attribute parsing are not caught here, so they surface at the caller's await.
        /// </summary>
        internal async Task<ModifyCircuitInfo> GetCircuitPropertiesForModify(string telecomDomainNetworkName, string circuitName)
        {
            return await QueuedTask.Run(() =>
            {
                var map = MappingInternal.ActiveMapView?.Map;
                if (map is null)
                    throw new Exception(Resources.Error_NoActiveMap);

                var UNLayer = GetUNLayer(map) ?? FindUtilityNetworkLayer(map);
                if (UNLayer is null)
                    throw new Exception(Resources.Error_NoActiveFacilityNetworkLayer);

                // One call fills ten out values: the type, the sectioned flag, the start and stop
                // features, the section and subcircuit property tables, the section order JSON,
                // and three user-field tables in the six-column layout that
                // CreateCircuitAttributesFromUserFields reads.
                FacilityNetworkAnalystService.GetCircuitPropertiesForModify(Project.Current.GetID(), map.URI, UNLayer.URI, telecomDomainNetworkName, circuitName, out int circuitType, out bool isSectioned,
                    out TracingMapFeature circuitStartLocation, out TracingMapFeature circuitStopLocation, out object[,] circuitSectionProperties, out string sectionOrderJSONString,
                    out object[,] subcircuitProperties, out object[,] circuitUserFields, out object[,] circuitSectionUserFields, out object[,] subcircuitUserFields);

                CircuitAttribute[] circuitAttributes;
                // Length on a two-dimensional array counts every cell, so zero means no rows. Null
                // or empty tables become empty arrays rather than null, so the returned info never
                // holds null attribute arrays.
                if (circuitUserFields is not null && circuitUserFields.Length > 0)
                {
                    circuitAttributes = CreateCircuitAttributesFromUserFields(circuitUserFields);
                }
                else
                {
                    circuitAttributes = [];
                }

                CircuitAttribute[] circuitSectionAttributes;
                if (circuitSectionUserFields is not null && circuitSectionUserFields.Length > 0)
                {
                    circuitSectionAttributes = CreateCircuitAttributesFromUserFields(circuitSectionUserFields);
                }
                else
                {
                    circuitSectionAttributes = [];
                }

                CircuitAttribute[] subcircuitAttributes;
                if (subcircuitUserFields is not null && subcircuitUserFields.Length > 0)
                {
                    subcircuitAttributes = CreateCircuitAttributesFromUserFields(subcircuitUserFields);
                }
                else
                {
                    subcircuitAttributes = [];
                }

                // The raw section and subcircuit tables and the section order JSON are passed
                // through unchanged; only the three user-field tables are converted.
                return new ModifyCircuitInfo
                {
                    circuitType = circuitType,
                    isSectioned = isSectioned,
                    circuitStartLocation = circuitStartLocation,
                    circuitStopLocation = circuitStopLocation,
                    circuitAttributes = circuitAttributes,
                    circuitSectionAttributes = circuitSectionAttributes,
                    subcircuitAttributes = subcircuitAttributes,
                    circuitSectionProperties = circuitSectionProperties,
                    sectionOrderJSONString = sectionOrderJSONString,
                    subcircuitProperties = subcircuitProperties,
                };
            });
        }

        /// <summary>
        /// Finds the create-circuit dock pane and fills it for a new circuit. It returns null when
        /// no pane is registered under that ID or no map view is active. Otherwise it returns the
        /// pane after the QueuedTask work has run.
        /// </summary>
        internal static async Task<CreateCircuitViewModel> ShowCreateCircuitsWindow()
        {
            var createCircuitPane = FrameworkApplication.DockPaneManager.Find("esri_networkanalysis_utility_CreateCircuitPane") as CreateCircuitViewModel;
            if (createCircuitPane is null)
                return null;

            var activeMap = MappingInternal.ActiveMapView?.Map;
            if (activeMap is null) return null;

            await QueuedTask.Run(() =>
            {
                // Property collection runs on the QueuedTask thread. Initialization and Activate
                // are then handed to NAFacilityUtil.ExecuteUIThread, with InitializeForCreate
                // first so the pane is filled before it is shown.
                var createCircuitInfo = Singleton.GetCircuitPropertiesForCreate(activeMap);

                NAFacilityUtil.ExecuteUIThread(() =>
                {
                    createCircuitPane.InitializeForCreate(createCircuitInfo);
                    createCircuitPane.Activate();
                });
            });
            return createCircuitPane;
        }

        /// <summary>
        /// Turns a service field table into CircuitAttribute objects, one per row. Each row has six
        /// columns: name, alias, field type, raw value, field name, and a domain handle stored as a
        /// long. The row count is Length / 6, so for 3 fields the table holds 18 cells and the loop
        /// runs for i = 0, 1 and 2. A failure on any row throws out of the method, and no partial
        /// array is returned.
        /// </summary>
        private CircuitAttribute[] CreateCircuitAttributesFromUserFields(object[,] userFields)
        {
            var length = userFields.Length / 6;
            CircuitAttribute[] circuitAttributes = new CircuitAttribute[length];
            for (int i = 0; i < length; i++)
            {
                CircuitAttribute attribute;
                string name = userFields[i, 0]?.ToString();
                string alias = userFields[i, 1]?.ToString();
                // Unboxing requires column 2 to hold an esriFieldType or its underlying integer
                // type, otherwise InvalidCastException is thrown; by the same unboxing rule,
                // column 5 must be a boxed long.
                esriFieldType type = (esriFieldType)userFields[i, 2];
                // The raw value is converted according to the field type before it is stored, so
                // the attribute holds a value matched to its field.
                object value = NAFacilityUtil.GetConvertedValue(userFields[i, 3], type);
                string fieldName = userFields[i, 4]?.ToString();
                IntPtr domainPtr = new((long)userFields[i, 5]);
                // A zero handle means the field has no domain, and a plain attribute is built; any
                // other handle is passed back to the service to read the domain.
                if (domainPtr != IntPtr.Zero)
                {
                    // The domain is coded or range.
                    FacilityNetworkAnalystService.GetDomainValues(domainPtr, out string[] domainNames, out object[] domainValues, out object domainMin, out object domainMax);

                    // Coded value domains come back as parallel name and value arrays paired by
                    // index. For example, names Active and Retired with values 1 and 2 give a map
                    // of Active to 1 and Retired to 2. A duplicate name makes Dictionary.Add throw
                    // ArgumentException.
                    if (domainNames is not null && domainValues is not null)
                    {
                        Dictionary<string, object> map = new();
                        for (int j = 0; j < domainNames.Length; j++)
                        {
                            map.Add(domainNames[j], domainValues[j]);
                        }
                        attribute = CircuitAttribute.CreateCodedValueCircuitAttribute(fieldName, name, alias, type, value, map);
                    }
                    else if (domainMin is not null && domainMax is not null)
                    {
                        // Both bounds are converted with the same field type as the attribute's
                        // value, so the bounds and the value share one representation.
                        domainMin = NAFacilityUtil.GetConvertedValue(domainMin, type);
                        domainMax = NAFacilityUtil.GetConvertedValue(domainMax, type);
                        // Range domain
                        attribute = CircuitAttribute.CreateRangeCircuitAttribute(fieldName, name, alias, type, value, domainMin, domainMax);
                    }
                    else
                    {
                        // Neither a name and value pair nor both bounds came back, so the row
                        // cannot be classified, and the exception abandons the whole table.
                        throw new InvalidOperationException("Unable to get the domain values.");
                    }
                }
                else
                {
                    attribute = CircuitAttribute.CreateCircuitAttribute(fieldName, name, alias, type, value);
                }

                circuitAttributes[i] = attribute;
            }

            return circuitAttributes;
        }

        /// <summary>
        /// Collects the domain network names and the circuit, section and subcircuit field
        /// definitions for a new circuit. It runs on the caller's thread and never throws: errors
        /// are traced, and whatever was filled in so far is returned. For example, if the section
        /// table fails to parse, the names and circuit attributes already set remain, while the
        /// later fields keep the values CreateCircuitInfo starts with.
        /// </summary>
        internal CreateCircuitInfo GetCircuitPropertiesForCreate(Map map)
        {
            CreateCircuitInfo createCircuitInfo = new();
            try
            {
                var UNLayer = GetUNLayer(map) ?? FindUtilityNetworkLayer(map);
                if (UNLayer is null)
                {
                    return createCircuitInfo;
                }
                var telecomDomainNetworkNames = FacilityNetworkAnalystService.GetTelecomDomainNetworkNames(Project.Current.GetID(), UNLayer.URI);
                // Without at least one telecom domain network there is nothing to create a circuit
                // in, so the empty info is returned before the field query.
                if (telecomDomainNetworkNames is null || telecomDomainNetworkNames.Length < 1)
                {
                    return createCircuitInfo;
                }
                // The complete names array is passed, and all three returned tables are read in
                // the six-column field layout, including the two named as properties.
                FacilityNetworkAnalystService.GetCircuitUserFields(Project.Current.GetID(), map.URI, UNLayer.URI, telecomDomainNetworkNames, out object[,] circuitUserFields, out object[,] circuitSectionProperties, out object[,] subcircuitProperties);
                createCircuitInfo.telecomDomainNetworkNames = telecomDomainNetworkNames;

                if (circuitUserFields is not null && circuitUserFields.Length > 0)
                {
                    createCircuitInfo.circuitAttributes = CreateCircuitAttributesFromUserFields(circuitUserFields);
                }

                if (circuitSectionProperties is not null && circuitSectionProperties.Length > 0)
                {
                    createCircuitInfo.circuitSectionAttributes = CreateCircuitAttributesFromUserFields(circuitSectionProperties);
                }
                if (subcircuitProperties is not null && subcircuitProperties.Length > 0)
                {
                    createCircuitInfo.subcircuitAttributes = CreateCircuitAttributesFromUserFields(subcircuitProperties);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("--- GetCircuitPropertiesForCreate failed ---");
                Trace.WriteLine(ex.Message);
                Trace.WriteLine("--- GetCircuitPropertiesForCreate failed ---");
            }
            return createCircuitInfo;
        }
        #endregion

        #region Trace Circuit
        /// <summary>
        /// Traces the named circuit in the given map, or in the active map when none is passed. The
        /// ProgressorSource is passed to QueuedTask.Run to report progress. The using declaration
        /// disposes it once the await completes, including when the await throws.
        /// </summary>
        internal async Task TraceCircuit(Map inputMap, string telecomDomainNetworkName, string circuitName)
        {
            using var progressor = new ProgressorSource(GenericRes.TracingCircuit, false);
            await QueuedTask.Run(() =>
            {
                var map = inputMap ?? MappingInternal.ActiveMapView?.Map;
                if (map is null)
                {
                    return;
                }

                var UNLayer = GetUNLayer(map) ?? FindUtilityNetworkLayer(map);
                if (UNLayer is null)
                {
                    return;
                }

                FacilityNetworkAnalystService.TraceCircuit(Project.Current.GetID(), map.URI, UNLayer.URI, telecomDomainNetworkName, circuitName);
            }, progressor.Progressor);
        }

        /// <summary>
        /// Traces a list of circuit sections in the active map. The sections are flattened into the
        /// 13-column table before entering the QueuedTask, so a null list throws here on the
        /// caller's thread, and an empty list yields a 0 by 0 table.
        /// </summary>
        internal async Task TraceCircuitSections(string telecomDomainNetworkName, List<CircuitSection> circuitSections)
        {
            var circuitSectionProperties = CreateCircuitSectionPropertiesArray(circuitSections);
            await QueuedTask.Run(() =>
            {
                var map = MappingInternal.ActiveMapView?.Map;
                if (map is null)
                {
                    return;
                }

                var UNLayer = GetUNLayer(map) ?? FindUtilityNetworkLayer(map);
                if (UNLayer is null)
                {
                    return;
                }

                FacilityNetworkAnalystService.TraceCircuitSections(Project.Current.GetID(), map.URI, UNLayer.URI, telecomDomainNetworkName, circuitSectionProperties);
            });
        }

        /// <summary>
        /// Traces between a start feature and a stop feature and returns the raceway and splicing
        /// tables. When there is no active map or layer, both tables are 0 by 0, so callers can
        /// read Length or GetLength without a null check.
        /// </summary>
        internal async Task<(object[,] racewayProperties, object[,] splicingProperties)> TraceCircuitLocations(string telecomDomainNetworkName, TracingMapFeature startLocation, TracingMapFeature stopLocation, bool isPhysicalCircuitOrSection, bool inferConnectivity)
        {
            return await QueuedTask.Run(() =>
            {
                var map = MappingInternal.ActiveMapView?.Map;
                if (map is null)
                    return (new object[0, 0], new object[0, 0]);

                var UNLayer = GetUNLayer(map) ?? FindUtilityNetworkLayer(map);
                if (UNLayer is null)
                    return (new object[0, 0], new object[0, 0]);

                FacilityNetworkAnalystService.TraceCircuitLocations(Project.Current.GetID(), map.URI, UNLayer.URI, telecomDomainNetworkName, startLocation, stopLocation, isPhysicalCircuitOrSection, inferConnectivity, out var racewayProperties, out var splicingProperties);
                // it is possible to have a valid circuit but non traceable start or stop location for a circuit section. In this case we will have a valid
                // IDataView and the tracing methods return null for each of the properties. Make sure we handle this case and don't return null here.
                return (racewayProperties ?? new object[0, 0], splicingProperties ?? new object[0, 0]);
            });
        }

        /// <summary>
        /// Asks the service to select a virtual section between two locations in the active map; a
        /// missing map or layer returns without doing anything.
        /// </summary>
        internal async Task SelectVirtualCircuitSection(string telecomDomainNetworkName, TracingMapFeature startLocation, TracingMapFeature stopLocation)
        {
            await QueuedTask.Run(() =>
            {
                var map = MappingInternal.ActiveMapView?.Map;
                if (map is null)
                {
                    return;
                }
                var UNLayer = GetUNLayer(map) ?? FindUtilityNetworkLayer(map);
                if (UNLayer is null)
                {
                    return;
                }

                FacilityNetworkAnalystService.SelectVirtualCircuitSection(Project.Current.GetID(), map.URI, UNLayer.URI, telecomDomainNetworkName, startLocation, stopLocation);
            });
        }
        #endregion

        #region Create/Modify Circuit
        /// <summary>
        /// Creates or modifies one circuit, as chosen by isCreateOperation, which also sets the
        /// operation name and progress text. Inputs are flattened into tables and JSON on the
        /// QueuedTask thread, and the service edit runs as an EditOperation callback. The view is
        /// then redrawn and the version refreshed, and an exception carrying op.ErrorMessage is
        /// thrown if the operation failed. A missing map or layer returns with no edit.
        /// </summary>
        internal async Task EditCircuit(bool isCreateOperation, string telecomDomainNetworkName, string circuitName, Guid circuitGlobalID, int circuitType, bool isSectioned, TracingMapFeature startLocation, TracingMapFeature stopLocation, List<CircuitAttribute> circuitAttributes, List<CircuitSection> circuitSections, ObservableCollection<Subcircuit> subcircuits, Dictionary<int, List<int>> sectionOrder)
        {
            await QueuedTask.Run(async () =>
            {
                var map = MappingInternal.ActiveMapView?.Map;
                if (map is null)
                {
                    return;
                }

                var unLayer = GetUNLayer(map) ?? FindUtilityNetworkLayer(map);
                if (unLayer is null)
                {
                    return;
                }

                var circuitAttributeProperties = CreateCircuitAttributePropertiesArray(circuitAttributes);

                object[,] subcircuitProperties;
                if (subcircuits is not null && subcircuits.Count > 0)
                {
                    // The first subcircuit's attributes alone decide whether coded value handling
                    // is needed, and that decision is applied to every row. A row that also has at
                    // least one non-null value is serialized with coded values; every other row is
                    // serialized as its attributes stand.
                    var hasDomainCodedValues = subcircuits[0].UserAttributes.Any(att => att.DomainCodedValues is not null);
                    // There are four columns per subcircuit: name, global ID, consumer, and the
                    // user attributes as JSON. Null or empty subcircuits give a 0 by 0 table.
                    subcircuitProperties = new object[subcircuits.Count, 4];
                    for (int i = 0; i < subcircuits.Count; i++)
                    {
                        var subcircuit = subcircuits[i];
                        subcircuitProperties[i, 0] = subcircuit.Name;
                        subcircuitProperties[i, 1] = subcircuit.GlobalID;
                        subcircuitProperties[i, 2] = subcircuit.Consumer;
                        if (hasDomainCodedValues && subcircuit.UserAttributes.Any(att => att.Value is not null))
                        {
                            subcircuitProperties[i, 3] = GetSerializedUserAttributesWithCodedValues(subcircuit.UserAttributes);
                        }
                        else
                        {
                            subcircuitProperties[i, 3] = JsonSerializer.Serialize(subcircuit.UserAttributes);
                        }
                    }
                }
                else
                {
                    subcircuitProperties = new object[0, 0];
                }

                TracingMapFeature startPoint;
                TracingMapFeature stopPoint;
                object[,] circuitSectionProperties;
                string sectionOrderJSONString;
                // A sectioned circuit is defined by its sections and their order, so its start and
                // stop points are sent as defaults. An unsectioned circuit sends its own
                // locations, no sections, and an empty JSON object for the order.
                if (isSectioned)
                {
                    startPoint = default;
                    stopPoint = default;
                    circuitSectionProperties = CreateCircuitSectionPropertiesArray(circuitSections);
                    // Newtonsoft writes the integer keys as strings, so an order mapping 1 to [2,
                    // 3] becomes {"1":[2,3]}.
                    sectionOrderJSONString = Newtonsoft.Json.JsonConvert.SerializeObject(sectionOrder);
                }
                else
                {
                    startPoint = startLocation;
                    stopPoint = stopLocation;
                    circuitSectionProperties = new object[0, 0];
                    sectionOrderJSONString = "{}";
                }

                string name;
                string progressMessage;
                if (isCreateOperation)
                {
                    name = GenericRes.CreateCircuit;
                    progressMessage = GenericRes.CreatingCircuit;
                }
                else
                {
                    name = GenericRes.ModifyCircuit;
                    progressMessage = GenericRes.ModifyingCircuit;
                }

                EditOperation op = new()
                {
                    Name = name,
                    ShowModalMessageAfterFailure = false,
                    ShowProgressor = true,
                    ProgressMessage = progressMessage,
                };
                // The service edit runs inside the operation's callback, with unLayer as the
                // single layer in the list. The callback's own result is always true with an empty
                // message.
                AddCallback(op, () =>
                {
                    FacilityNetworkAnalystService.EditCircuit(Project.Current.GetID(), unLayer.URI, telecomDomainNetworkName, isCreateOperation,
                        circuitName, circuitGlobalID, circuitType, isSectioned, startPoint, stopPoint,
                        circuitAttributeProperties, circuitSectionProperties, subcircuitProperties, sectionOrderJSONString);
                    return new Tuple<bool, string>(true, string.Empty);
                },
                [unLayer], null);
                await op;

                // The redraw and the version refresh run before the success check, so the view is
                // refreshed even when the edit failed.
                await MapView.Active.RedrawAsync(true);

                // Edits to the default version of a service are not published to the
                // remote service or hosting server.
                await RefreshVersionIfDefaultService(unLayer);

                // The failure is rethrown only after the redraw and refresh, and it carries the
                // operation's error message.
                if (!op.IsSucceeded)
                {
                    throw new Exception(op.ErrorMessage);
                }
            });
        }

        /// <summary>
        /// Flattens circuit sections into a 13-column table for the service. Columns 0 to 3 hold
        /// the global ID, the section ID, a virtual flag, and the trace flag. The virtual flag is 1
        /// when the selected type equals the localized GenericRes.Virtual text, else 0. Column 12
        /// holds the user attributes as JSON. An empty list gives a 0 by 0 table.
        /// </summary>
        private static object[,] CreateCircuitSectionPropertiesArray(List<CircuitSection> circuitSections)
        {
            object[,] circuitSectionProperties;
            if (circuitSections.Count > 0)
            {
                var hasDomainCodedValues = circuitSections[0].UserAttributes.Any(att => att.DomainCodedValues is not null);
                circuitSectionProperties = new object[circuitSections.Count, 13];
                for (int i = 0; i < circuitSections.Count; i++)
                {
                    var circuitSection = circuitSections[i];
                    circuitSectionProperties[i, 0] = circuitSection.GlobalID;
                    circuitSectionProperties[i, 1] = circuitSection.SectionID;
                    circuitSectionProperties[i, 2] = string.Equals(circuitSection.SelectedCircuitSectionType, GenericRes.Virtual) ? 1 : 0;
                    circuitSectionProperties[i, 3] = circuitSection.IsUsingTrace;

                    // A traced section fills columns 4 to 11 with the start and stop features'
                    // source ID, global ID, first unit and last unit. The "B" format wraps each
                    // GUID in braces, as in {xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx}.
                    if (circuitSection.IsUsingTrace)
                    {
                        circuitSectionProperties[i, 4] = circuitSection.StartLocation.sourceID;
                        circuitSectionProperties[i, 5] = circuitSection.StartLocation.globalID.ToString("B");
                        circuitSectionProperties[i, 6] = circuitSection.StartLocation.firstUnit;
                        circuitSectionProperties[i, 7] = circuitSection.StartLocation.lastUnit;
                        circuitSectionProperties[i, 8] = circuitSection.StopLocation.sourceID;
                        circuitSectionProperties[i, 9] = circuitSection.StopLocation.globalID.ToString("B");
                        circuitSectionProperties[i, 10] = circuitSection.StopLocation.firstUnit;
                        circuitSectionProperties[i, 11] = circuitSection.StopLocation.lastUnit;
                    }
                    else
                    {
                        // An untraced section stores the selected circuit key, subcircuit name and
                        // subcircuit ID in columns 4 to 6, leaving columns 7 to 11 null.
                        circuitSectionProperties[i, 4] = circuitSection.SelectedCircuitKeyValuePair.Key;
                        circuitSectionProperties[i, 5] = circuitSection.SelectedSubcircuit.Name;
                        circuitSectionProperties[i, 6] = circuitSection.SelectedSubcircuit.ID;
                    }
                    // As for subcircuits, the first section's attributes decide whether coded
                    // values are present. A row is serialized with coded values only when it also
                    // has a non-null value.
                    if (hasDomainCodedValues && circuitSection.UserAttributes.Any(att => att.Value is not null))
                    {
                        circuitSectionProperties[i, 12] = GetSerializedUserAttributesWithCodedValues(circuitSection.UserAttributes);
                    }
                    else
                    {
                        circuitSectionProperties[i, 12] = JsonSerializer.Serialize(circuitSection.UserAttributes);
                    }
                }
            }
            else
            {
                circuitSectionProperties = new object[0, 0];
            }

            return circuitSectionProperties;
        }

        /// <summary>
        /// Serializes user attributes to JSON, with each coded value attribute carrying its
        /// selected coded value. Attributes without a domain list are added as they are. The rest
        /// are cloned, and the clone's Value is set from DomainCodedValue, so the attributes in the
        /// passed collection are not assigned to.
        /// </summary>
        private static string GetSerializedUserAttributesWithCodedValues(ObservableCollection<CircuitAttribute> userAttributes)
        {
            var attributes = new List<CircuitAttribute>(userAttributes.Count);
            foreach (var attribute in userAttributes)
            {
                if (attribute.DomainCodedValues is null)
                {
                    attributes.Add(attribute);
                }
                else
                {
                    var clone = attribute.Clone();
                    var fieldType = attribute.FieldType;
                    // Date, date-only and time-only fields go through DateTimePickerHelper, whose
                    // DisplayValue becomes the stored value. The coded value must then be a boxed
                    // DateTime, or the cast throws InvalidCastException.
                    bool isDateField = fieldType is esriFieldType.esriFieldTypeDate or esriFieldType.esriFieldTypeDateOnly or esriFieldType.esriFieldTypeTimeOnly;
                    if (isDateField)
                    {
                        var dateTimeHelper = new DateTimePickerHelper(attribute.FieldType);
                        dateTimeHelper.Date = (DateTime)clone.DomainCodedValue.Value;
                        clone.Value = dateTimeHelper.DisplayValue;
                    }
                    else
                    {
                        clone.Value = clone.DomainCodedValue.Value;
                    }
                    attributes.Add(clone);
                }
            }
            return JsonSerializer.Serialize(attributes);
        }

        /// <summary>
        /// Deletes the named circuit through an EditOperation without a progressor. As in
        /// EditCircuit, a missing map or layer returns quietly, and the version refresh runs
        /// whether or not the operation succeeded. A failure is then rethrown with op.ErrorMessage;
        /// no redraw is requested here.
        /// </summary>
        internal async Task DeleteCircuit(string telecomDomainNetworkName, string circuitName)
        {
            await QueuedTask.Run(async () =>
            {
                var map = MappingInternal.ActiveMapView?.Map;
                if (map is null)
                {
                    return;
                }

                var unLayer = GetUNLayer(map) ?? FindUtilityNetworkLayer(map);
                if (unLayer is null)
                {
                    return;
                }

                EditOperation op = new()
                {
                    Name = GenericRes.DeleteCircuit,
                    ShowModalMessageAfterFailure = false,
                    ShowProgressor = false,
                };
                AddCallback(op, () =>
                {
                    FacilityNetworkAnalystService.DeleteCircuit(Project.Current.GetID(), unLayer.URI, telecomDomainNetworkName, circuitName);
                    return new Tuple<bool, string>(true, string.Empty);
                },
                [unLayer], null);
                await op;
                // Edits to the default version of a service are not published to the
                // remote service or hosting server.
                await RefreshVersionIfDefaultService(unLayer);

                if (!op.IsSucceeded)
                {
                    throw new Exception(op.ErrorMessage);
                }
            });
        }
        #endregion
        #endregion
    }
}
