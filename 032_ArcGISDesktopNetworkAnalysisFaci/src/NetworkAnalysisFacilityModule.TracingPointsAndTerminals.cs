/*
 * Forwards tracing-point, schema, capability and terminal requests for the active map to the
 * facility network analyst service, and turns the service's flat results into contract objects.
 * Each method runs its body through QueuedTask.Run. It first finds the network to use, either from
 * the map's base network layer type and path or from a utility network layer, then calls the
 * service with the current project ID. Returned object[,] tables are read row by row, using fixed
 * column positions or enum indexes. Failures are handled in three ways, depending on the method:
 * they are traced and a fallback value is returned, they are rethrown as a COM error, or they are
 * raised as a module exception.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using ServiceContracts;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
    public partial class NetworkAnalysisFacilityModule : ArcGIS.Desktop.Framework.Contracts.Module, ServiceContracts.IFacilityNetworkAnalystServiceSync, IInternalNetworkAnalysisFacilityModule
    {
        /// <summary>
        /// Applies three kinds of tracing-point change for one flag type in a single queued task.
        /// Deletes run first, then adds, then updates. Item1 of updatesFromAndTo holds the "from"
        /// points and Item2 the "to" points, and only Item1 decides whether an update happens.
        /// Moving the steps around can change the result when the same feature appears in more than
        /// one list.
        /// </summary>
        internal Task SetTracingPointsAsync(List<TracingMapFeature> addPoints, List<TracingMapFeature> deletePoints, Tuple<List<TracingMapFeature>, List<TracingMapFeature>> updatesFromAndTo, ServiceContracts.esriTracingFlagType type)
        {
            // Everything below, including reading the active view, runs inside the queued task, so
            // the caller only sees errors when it awaits the returned Task.
            return QueuedTask.Run(() =>
            {
                // With all three lists empty, the method returns before touching the view or the
                // service. An update whose Item1 is empty counts as nothing to do here, even when
                // Item2 has entries.
                if (addPoints.Count() == 0 && deletePoints.Count() == 0 && updatesFromAndTo.Item1.Count() == 0)
                    return;
                var view = MappingInternal.ActiveMapView;
                var networkLayerType = Singleton.GetBaseNetworkLayerType(view.Map);
                var networkPath = Singleton.GetBaseNetworkLayerPath(view.Map, networkLayerType);
                // If there is no recognised network layer or no path, the method returns without
                // error, so a caller cannot tell that nothing was applied.
                if (networkLayerType == esriBaseNetworkLayerType.esriBNLTUnknown || networkPath == "")
                    return;
                try
                {
                    if (deletePoints.Count() > 0)
                    {
                        var result = GetTracingPointsArray(deletePoints);
                        // Deletes are keyed only by project, layer type, point array and flag
                        // type; the network path is not passed.
                        Singleton.FacilityNetworkAnalystService.DeleteTracingPoints(Project.Current.GetID(), networkLayerType, result, type);
                    }
                    if (addPoints.Count() > 0)
                    {
                        var result = GetTracingPointsArray(addPoints);
                        // Adds also need the map URI and the network path, which is why both were
                        // resolved before the try block.
                        Singleton.FacilityNetworkAnalystService.AddTracingPoints(Project.Current.GetID(), view.Map.URI, networkPath, result, type);
                    }
                    // Updates are sent only for utility network layers. For any other layer type,
                    // update lists are silently ignored even when they have entries.
                    if (updatesFromAndTo.Item1.Count() > 0 && networkLayerType == esriBaseNetworkLayerType.esriBNLTUtilityNetwork)
                    {
                        // The from and to lists are converted separately and reach the service as
                        // two arrays, built in the same way as for adds and deletes.
                        var resultFrom = GetTracingPointsArray(updatesFromAndTo.Item1);
                        var resultTo = GetTracingPointsArray(updatesFromAndTo.Item2);
                        Singleton.FacilityNetworkAnalystService.UpdateTracingPoints(Project.Current.GetID(), resultFrom, resultTo, type, networkLayerType);
                    }
                }
                catch (COMException ex)
                {
                    // COM failures are converted by Translate and rethrown, so they fault the
                    // returned Task. Exceptions of other types are not caught here and propagate
                    // unchanged.
                    throw Translate(ex);
                }

            });
        }

        /// <summary>
        /// Asks the service for the path of the feature class that stores tracing points of the
        /// given flag type. Any exception, including one from a missing active view, is written to
        /// Trace and turned into an empty string.
        /// </summary>
        internal Task<string> GetTracingPointsFeatureClassPathAsync(esriTracingFlagType type)
        {
            return QueuedTask.Run(() =>
            {
                try
                {
                    var view = MappingInternal.ActiveMapView;
                    var networkLayerType = Singleton.GetBaseNetworkLayerType(view.Map);
                    return FacilityNetworkAnalystService.GetTracingPointsFeatureClassPath(Project.Current.GetID(), type, networkLayerType);
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine($"--- GetTracingPointsFeatureClassPathAsync failed ---");
                    System.Diagnostics.Trace.WriteLine(ex.Message);
                    System.Diagnostics.Trace.WriteLine($"--- GetTracingPointsFeatureClassPathAsync failed ---");
                }
                // Reached only through the catch block, so an empty string is how callers learn
                // that the lookup failed.
                return "";
            });
        }

        /// <summary>
        /// Returns the schema generation of the utility network behind the active view, passing the
        /// viewer ID and the network path. Every failure is traced and reported as -1.
        /// </summary>
        internal Task<long> GetUtilityNetworkSchemaGenerationAsync()
        {
            return QueuedTask.Run(() =>
            {
                try
                {
                    var view = MappingInternal.ActiveMapView;
                    var networkLayerType = Singleton.GetBaseNetworkLayerType(view.Map);
                    var path = Singleton.GetBaseNetworkLayerPath(view.Map, networkLayerType);
                    return FacilityNetworkAnalystService.GetUtilityNetworkSchemaGeneration(Project.Current.GetID(), view.ViewerID, path);
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine($"--- GetUtilityNetworkSchemaGenerationAsync failed ---");
                    System.Diagnostics.Trace.WriteLine(ex.Message);
                    System.Diagnostics.Trace.WriteLine($"--- GetUtilityNetworkSchemaGenerationAsync failed ---");
                }
                // -1 is the failure value returned to callers; it is only produced by the catch
                // path above.
                return -1;
            });
        }

        /// <summary>
        /// Unlike the method above, this one takes the map and layer type as arguments instead of
        /// reading the active view, and it resolves the path through this instance rather than
        /// Singleton. It can therefore be used for any map. The result is still awaitable, and
        /// failures give -1.
        /// </summary>
        internal Task<long> GetNetworkSchemaGeneration(Map map, esriBaseNetworkLayerType baseNetworkLayerType)
        {
            return QueuedTask.Run(() =>
            {
                try
                {
                    var path = GetBaseNetworkLayerPath(map, baseNetworkLayerType);
                    return FacilityNetworkAnalystService.GetNetworkSchemaGenerationFromPath(Project.Current.GetID(), path);
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine($"--- GetNetworkSchemaGenerationAsync failed ---");
                    System.Diagnostics.Trace.WriteLine(ex.Message);
                    System.Diagnostics.Trace.WriteLine($"--- GetNetworkSchemaGenerationAsync failed ---");
                }
                return -1;
            });
        }


        /// <summary>
        /// Asks whether filter barriers can be used on the active view's network.
        /// </summary>
        internal Task<bool> GetIsFilterBarrierSupportedAsync()
        {
            return QueuedTask.Run(() =>
            {
                try
                {
                    var view = MappingInternal.ActiveMapView;
                    var networkLayerType = Singleton.GetBaseNetworkLayerType(view.Map);
                    var path = Singleton.GetBaseNetworkLayerPath(view.Map, networkLayerType);

                    return FacilityNetworkAnalystService.GetIsFilterBarrierSupported(Project.Current.GetID(), view.ViewerID, path);
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine($"--- GetIsFilterBarrierSupportedAsync failed ---");
                    System.Diagnostics.Trace.WriteLine(ex.Message);
                    System.Diagnostics.Trace.WriteLine($"--- GetIsFilterBarrierSupportedAsync failed ---");
                }
                // Any failure reports true, so a query that throws looks the same to callers as a
                // supported network.
                return true;
            });
        }

        /// <summary>
        /// Asks whether path tracing can be used on the active view's network. Having no active
        /// view gives false, but an exception gives true, so the two cases lead to opposite
        /// answers.
        /// </summary>
        internal Task<bool> GetIsPathTraceSupportedAsync()
        {
            return QueuedTask.Run(() =>
            {
                try
                {
                    var view = MappingInternal.ActiveMapView;
                    // This is the only capability query here that checks for a missing view before
                    // calling into the service.
                    if (view == null)
                        return false;
                    var networkLayerType = Singleton.GetBaseNetworkLayerType(view.Map);
                    var path = Singleton.GetBaseNetworkLayerPath(view.Map, networkLayerType);

                    return FacilityNetworkAnalystService.GetIsPathTraceSupported(Project.Current.GetID(), view.ViewerID, path);
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine($"--- GetIsPathTraceSupportedAsync failed ---");
                    System.Diagnostics.Trace.WriteLine(ex.Message);
                    System.Diagnostics.Trace.WriteLine($"--- GetIsPathTraceSupportedAsync failed ---");
                }
                return true;
            });
        }



        /// <summary>
        /// Asks the service to create the tracing-point feature classes for the active network.
        /// Failures are only traced, so the returned Task completes normally even when nothing was
        /// created.
        /// </summary>
        internal Task CreateTracingPointsFeatureClassesAsync()
        {
            return QueuedTask.Run(() =>
            {
                try
                {
                    var view = MappingInternal.ActiveMapView;
                    var networkLayerType = Singleton.GetBaseNetworkLayerType(view.Map);
                    var path = Singleton.GetBaseNetworkLayerPath(view.Map, networkLayerType);
                    FacilityNetworkAnalystService.CreateTracingPointsFeatureClasses(Project.Current.GetID(), path, networkLayerType);
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine($"--- CreateTracingPointsFeatureClassesAsync failed ---");
                    System.Diagnostics.Trace.WriteLine(ex.Message);
                    System.Diagnostics.Trace.WriteLine($"--- CreateTracingPointsFeatureClassesAsync failed ---");
                }
            });
        }

        /// <summary>
        /// Returns one flag per input feature saying whether its group information is valid. Every
        /// entry starts as true, and entries are overwritten from the service's reply.
        /// </summary>
        internal Task<List<bool>> CheckGroupInformationTracingPointsAsync(List<TracingMapFeature> tracingFeatures)
        {
            return QueuedTask.Run(() =>
            {
                // Pre-filling with true means that non-utility networks, an empty path or a failed
                // call all leave each feature marked valid.
                List<bool> result = Enumerable.Repeat(true, tracingFeatures.Count).ToList();
                var view = MappingInternal.ActiveMapView;
                var networkLayerInfo = GetBaseNetworkLayerTypeAndPath(view.Map);
                var networkLayerType = networkLayerInfo.Item1;
                var networkPath = networkLayerInfo.Item2;
                  if (networkLayerType != esriBaseNetworkLayerType.esriBNLTUtilityNetwork || networkPath == string.Empty)
                    return result;
                try
                {
                    object[,] tracingArray = GetTracingPointsArray(tracingFeatures);
                    // The service returns one short per trace location, and only the value 1 means
                    // valid. For example, a reply of {1, 0, 1} for three features gives [true,
                    // false, true].
                    short[] values = Singleton.FacilityNetworkAnalystService.AreTraceLocationsGroupInfoValid(Project.Current.GetID(), networkPath, tracingArray);
                    // The loop runs over the service's array, not the input list. If the reply is
                    // shorter, the remaining entries stay true. If it is longer, the index
                    // exception is caught and the flags written so far are returned.
                    for (int i = 0; i < values.Length; i++)
                        result[i] = (values[i] == 1);
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine($"--- CheckGroupInformationTracingPointsAsync failed ---");
                    System.Diagnostics.Trace.WriteLine(ex.Message);
                    System.Diagnostics.Trace.WriteLine($"--- CheckGroupInformationTracingPointsAsync failed ---");
                }
                return result;
            });
        }

        /// <summary>
        /// Returns the terminals of one tracing feature from the utility network layer. The layer
        /// is found with GetUNLayer, or with FindUtilityNetworkLayer if that finds nothing. The
        /// feature is passed by ref to the service, but the method does not hand it back.
        /// </summary>
        internal Task<List<TerminalInfo>> GetTerminalInfoAsync(TracingMapFeature feature)
        {
            return QueuedTask.Run(() =>
            {
                try
                {
                    var view = MappingInternal.ActiveMapView;
                    var layer = GetUNLayer(view.Map);
                    if (layer == null)
                        layer = FindUtilityNetworkLayer(view.Map);
                    if (layer == null)
                        throw new NoUtilityNetworkLayerException("A utility network layer is needed for this operation.");
                    var temp = FacilityNetworkAnalystService.GetTerminalInfo(Project.Current.GetID(), layer.URI, ref feature);
                    List<TerminalInfo> res = new List<TerminalInfo>();
                    if (temp == null)
                        return res;
                    // The reply is a table with three columns per row: name, id and
                    // single-terminal flag. Dividing Length by 3 gives the row count; for example,
                    // 2 terminals give Length 6, which is 2 rows.
                    int arraySize = temp.Length / 3;
                    if (arraySize == 0)
                        return res;
                    for (int i = 0; i < arraySize; i++)
                    {
                        TerminalInfo terminal = new TerminalInfo();
                        terminal.name = temp[i, 0].ToString();
                        // These casts expect a boxed int and a boxed bool. Any other type throws,
                        // the catch below runs, and the rows already built are discarded in favour
                        // of an empty list.
                        terminal.id = (int)temp[i, 1];
                        terminal.isSingleTerminal = (bool)temp[i, 2];
                        res.Add(terminal);
                    }
                    return res;
                }
                catch (Exception ex) when (!(ex is NoUtilityNetworkLayerException))
                {
                    System.Diagnostics.Trace.WriteLine($"--- GetTerminalInfoAsync failed ---");
                    System.Diagnostics.Trace.WriteLine(ex.Message);
                    System.Diagnostics.Trace.WriteLine($"--- GetTerminalInfoAsync failed ---");
                }
                return new List<TerminalInfo>();
            });
        }
        /// <summary>
        /// Fills the list the caller passes in with the labels of the feature's colour scheme. It
        /// returns true on success, including when there are no labels, and false only when the
        /// service raises a COM error. Any other exception, such as a missing utility network
        /// layer, faults the Task.
        /// </summary>
        internal Task<bool> GetColorLabelsAsync(TracingMapFeature feature, List<string> colorLabels)
        {
            return QueuedTask.Run(() =>
            {
                try
                {
                    // The list is cleared first, so after a successful call it holds only this
                    // call's labels. Because it is changed on the queued thread, callers should
                    // read it only after awaiting.
                    colorLabels.Clear();
                    var view = MappingInternal.ActiveMapView;
                    var layer = GetUNLayer(view.Map);
                    if (layer == null)
                        layer = FindUtilityNetworkLayer(view.Map);
                    if (layer == null)
                        throw new NoUtilityNetworkLayerException("A utility network layer is needed for this operation.");
                    // Starts as an empty array passed by ref, which the service may replace; a
                    // null reply is treated as no labels.
                    string[] temp = { };
                    FacilityNetworkAnalystService.GetColorLabels(Project.Current.GetID(), layer.URI, feature.sourceID, feature.globalID, feature.colorScheme, ref temp);
                    if (temp == null)
                        return true;
                    for (int i = 0; i < temp.Length; i++)
                    {
                        colorLabels.Add(temp[i]);
                    }

                    return true;
                }
                catch (COMException ex)
                {
                    System.Diagnostics.Trace.WriteLine($"--- GetColorLabelsAsync failed ---");
                    System.Diagnostics.Trace.WriteLine(ex.Message);
                    System.Diagnostics.Trace.WriteLine($"--- GetColorLabelsAsync failed ---");
                    return false;
                }
            });
        }

        /// <summary>
        /// Returns the terminals for an association feature. The layer lookup and the three-column
        /// table layout are the same as in GetTerminalInfoAsync, but every failure here is traced
        /// and gives an empty list.
        /// </summary>
        internal Task<List<TerminalInfo>> GetTerminalInfoForAssociationAsync(AssociatedMapFeature connection)
        {
            return QueuedTask.Run(() =>
            {
                try
                {
                    var view = MappingInternal.ActiveMapView;
                    var layer = GetUNLayer(view.Map);
                    if (layer == null)
                        layer = FindUtilityNetworkLayer(view.Map);
                    var temp = FacilityNetworkAnalystService.GetTerminalInfoForAssociation(Project.Current.GetID(), layer.URI, ref connection);
                    List<TerminalInfo> res = new List<TerminalInfo>();
                    if (temp == null)
                        return res;
                    // Same row calculation as above: Length divided by the three columns of name,
                    // id and single-terminal flag.
                    int arraySize = temp.Length / 3;
                    if (arraySize == 0)
                        return res;
                    for (int i = 0; i < arraySize; i++)
                    {
                        TerminalInfo terminal = new TerminalInfo();
                        terminal.name = temp[i, 0].ToString();
                        terminal.id = (int)temp[i, 1];
                        terminal.isSingleTerminal = (bool)temp[i, 2];
                        res.Add(terminal);
                    }
                    return res;
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine($"--- GetTerminalInfoForAssociationAsync failed ---");
                    System.Diagnostics.Trace.WriteLine(ex.Message);
                    System.Diagnostics.Trace.WriteLine($"--- GetTerminalInfoForAssociationAsync failed ---");
                }
                return new List<TerminalInfo>();
            });
        }

        /// <summary>
        /// Returns the terminals that apply to the "to" side of a from/to pair of associated
        /// features. Only GetUNLayer is used to find the layer, and all failures are traced and
        /// give an empty list.
        /// </summary>
        internal Task<List<TerminalInfo>> GetToTerminalInfoAsync(AssociatedMapFeature from, AssociatedMapFeature to)
        {
            return QueuedTask.Run(() =>
            {
                try
                {
                    var view = MappingInternal.ActiveMapView;
                    var layer = GetUNLayer(view.Map);
                    var temp = FacilityNetworkAnalystService.GetToTerminalInfo(Project.Current.GetID(), layer.URI, ref from, ref to);
                    List<TerminalInfo> res = new List<TerminalInfo>();
                    if (temp == null)
                        return res;
                    // Rows are read with the same three-column layout as the other terminal
                    // queries.
                    int arraySize = temp.Length / 3;
                    if (arraySize == 0)
                        return res;
                    for (int i = 0; i < arraySize; i++)
                    {
                        TerminalInfo terminal = new TerminalInfo();
                        terminal.name = temp[i, 0].ToString();
                        terminal.id = (int)temp[i, 1];
                        terminal.isSingleTerminal = (bool)temp[i, 2];
                        res.Add(terminal);
                    }
                    return res;
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine($"--- GetToTerminalInfoAsync failed ---");
                    System.Diagnostics.Trace.WriteLine(ex.Message);
                    System.Diagnostics.Trace.WriteLine($"--- GetToTerminalInfoAsync failed ---");
                }
                return new List<TerminalInfo>();
            });
        }

        /// <summary>
        /// Reads subnetwork controller details for the current selection. It returns the parsed
        /// controllers together with the association and controller feature arrays that the service
        /// fills through ref parameters. Failures fault the Task instead of being swallowed.
        /// </summary>
        internal Task<Tuple<IEnumerable<ControllerMapFeature>, string[], string[]>> GetSubnetworkControllerInfoFromSelectionAsync(MapViewInternal view)
        {
            return QueuedTask.Run(() =>
            {
                try
                {
                    var layer = Singleton.GetUNLayer(view.Map);
                    if (layer == null)
                        layer = FindUtilityNetworkLayer(view.Map);
                    // When more than one feature is selected, the selection is cleared before the
                    // service is called, so the service never sees a selection of several
                    // features.
                    if (MappingInternal.ActiveMapView.SelectionCount > 1)
                        MappingInternal.ActiveMapView.ClearMapSelection();

                    List<ControllerMapFeature> result = new List<ControllerMapFeature>();
                    // Both arrays start empty, so the returned tuple holds arrays rather than null
                    // if the service leaves them unchanged.
                    string[] associationFeatures = new string[0];
                    string[] controllerFeatures = new string[0];
                    object[,] controllerFeatureInfo = FacilityNetworkAnalystService.GetSubnetworkControllerInfoFromSelection(Project.Current.GetID(), view.ViewerID, view.QuerySessionID, view.Map.URI, layer.URI, ref associationFeatures, ref controllerFeatures);

                    int arraySize = 0;
                    // Each row has one column per member of
                    // controllerFeatureInSubNetworkController, with __Count as the column count.
                    // For example, 2 rows of n columns give Length 2n, which is 2 rows.
                    if (controllerFeatureInfo != null)
                        arraySize = controllerFeatureInfo.Length / (int)controllerFeatureInSubNetworkController.__Count;
                    // When there are no rows, or the row count differs from the number of
                    // controller features, the selection is cleared and an empty controller list
                    // is returned together with the arrays.
                    if (arraySize == 0 || arraySize != controllerFeatures.Length)
                    {
                        MappingInternal.ActiveMapView.ClearMapSelection();
                        return new Tuple<IEnumerable<ControllerMapFeature>, string[], string[]>(result.ToList(), associationFeatures, controllerFeatures);
                    }

                    for (int i = 0; i < arraySize; i++)
                    {
                        ControllerMapFeature controllerFeature = new ControllerMapFeature();

                        controllerFeature.layerID = (int)controllerFeatureInfo[i, (int)controllerFeatureInSubNetworkController.layerID];
                        controllerFeature.displayName = (string)controllerFeatureInfo[i, (int)controllerFeatureInSubNetworkController.displayName];
                        controllerFeature.OID = (long)controllerFeatureInfo[i, (int)controllerFeatureInSubNetworkController.OID];
                        // The global ID arrives as a string. A value that cannot be parsed throws
                        // FormatException, which is not caught here and faults the Task.
                        controllerFeature.globalID = Guid.Parse((string)controllerFeatureInfo[i, (int)controllerFeatureInSubNetworkController.globalID]);
                        controllerFeature.tableName = (string)controllerFeatureInfo[i, (int)controllerFeatureInSubNetworkController.tableName];
                        controllerFeature.sourceID = (int)controllerFeatureInfo[i, (int)controllerFeatureInSubNetworkController.networkSourceID];
                        controllerFeature.subtype = (int)controllerFeatureInfo[i, (int)controllerFeatureInSubNetworkController.subtype];
                        controllerFeature.assetType = (int)controllerFeatureInfo[i, (int)controllerFeatureInSubNetworkController.assetType];
                        controllerFeature.terminalID = (int)controllerFeatureInfo[i, (int)controllerFeatureInSubNetworkController.terminalID];
                        controllerFeature.tierName = (string)controllerFeatureInfo[i, (int)controllerFeatureInSubNetworkController.tierName];
                        controllerFeature.subnetworkControllerName = (string)controllerFeatureInfo[i, (int)controllerFeatureInSubNetworkController.subnetworkControllerName];
                        controllerFeature.subnetworkName = (string)controllerFeatureInfo[i, (int)controllerFeatureInSubNetworkController.subnetworkName];
                        controllerFeature.description = (string)controllerFeatureInfo[i, (int)controllerFeatureInSubNetworkController.description];
                        controllerFeature.notes = (string)controllerFeatureInfo[i, (int)controllerFeatureInSubNetworkController.notes];

                        result.Add(controllerFeature);
                    }
                    return new Tuple<IEnumerable<ControllerMapFeature>, string[], string[]>(result.ToList(), associationFeatures, controllerFeatures);
                }
                catch (COMException ex)
                {
                    throw ex;  //don't swallow the exception
                }
            });
        }

        /// <summary>
        /// Groups the service's suggested subnetwork names by tier, for the given tiers and the
        /// source ID of the controller.
        /// </summary>
        internal Task<Dictionary<string, List<string>>> GetSubnetworkNameSuggestionsAsync(MapViewInternal view, string[] tiers, ControllerMapFeature subnetworkController)
        {
            return QueuedTask.Run(() =>
            {
                try
                {
                    var layer = Singleton.GetUNLayer(view.Map);
                    if (layer == null)
                        layer = FindUtilityNetworkLayer(view.Map);

                    object[,] tierAndNamePairs = FacilityNetworkAnalystService.GetSubnetworkNameSuggestions(Project.Current.GetID(), layer.URI, subnetworkController.sourceID, tiers);

                    int arraySize = 0;
                    // The reply has two columns per row, tier and name, so Length divided by 2
                    // gives the row count; a null reply gives an empty dictionary.
                    if (tierAndNamePairs != null)
                        arraySize = tierAndNamePairs.Length / 2;
                    if (arraySize == 0)
                        return new Dictionary<string, List<string>>();

                    Dictionary<string, List<string>> result = new Dictionary<string, List<string>>();

                    // Names keep the service's order within each tier, and duplicates are kept.
                    // For example, rows (A,x), (B,y), (A,z) give A→[x,z] and B→[y].
                    for (int i = 0; i < arraySize; i++)
                    {
                        string tierName = (string)tierAndNamePairs[i, 0];
                        if (!result.ContainsKey(tierName))
                            result[tierName] = new List<string>();
                        result[tierName].Add((string)tierAndNamePairs[i, 1]);
                    }
                    return result;
                }
                catch (COMException ex)
                {
                    throw ex;  //don't swallow the exception
                }
            });
        }

        /// <summary>
        /// Builds, for each selected terminal feature, the list of terminal paths that belong to
        /// its terminal configuration. It also returns whether the service reported dirty features.
        /// COM failures are raised as TerminalPathsErrorException with the same message.
        /// </summary>
        internal Task<Tuple<List<Tuple<TerminalMapFeature, IEnumerable<TerminalPathInfo>>>, bool>> GetAllTerminalInfoFromSelectionAsync(MapViewInternal view, bool includeRowSelection)
        {
            return QueuedTask.Run(() =>
            {
                try
                {
                    var layer = Singleton.GetUNLayer(view.Map);
                    if (layer == null)
                        layer = FindUtilityNetworkLayer(view.Map);

                    bool hasDirtyFeatures = false;
                    // This placeholder is passed by ref and replaced by the service's table.
                    // hasDirtyFeatures is set the same way.
                    object[,] terminalFeatures = new object[1, 8];
                    object[,] terminalInfo = FacilityNetworkAnalystService.GetAllTerminalInfoFromSelection(Project.Current.GetID(),view.ViewerID, view.Map.URI, layer.URI, includeRowSelection, ref hasDirtyFeatures, ref terminalFeatures);

                    int terminalfeaturesArraySize = 0;
                    int terminalInfoArraySize = 0;
                    // The features table is indexed by terminalFeatureInfo and the paths table by
                    // terminalInfoIndex; each enum's __Count gives the number of columns used to
                    // work out the row count.
                    if (terminalFeatures != null)
                        terminalfeaturesArraySize = terminalFeatures.Length / (int)terminalFeatureInfo.__Count;
                    if (terminalInfo != null)
                        terminalInfoArraySize = terminalInfo.Length / (int)terminalInfoIndex.__Count;

                    List<Tuple<ServiceContracts.TerminalMapFeature, IEnumerable<ServiceContracts.TerminalPathInfo>>> result = new List<Tuple<ServiceContracts.TerminalMapFeature, IEnumerable<ServiceContracts.TerminalPathInfo>>>();
                    for (int i = 0; i < terminalfeaturesArraySize; i++)
                    {
                        TerminalMapFeature mapFeature = new TerminalMapFeature();
                        mapFeature.layerID = (int) terminalFeatures[i, (int)terminalFeatureInfo.layerID];
                        mapFeature.networkSourceID = (int)terminalFeatures[i, (int)terminalFeatureInfo.networkSourceID];
                        mapFeature.subtype = (int)terminalFeatures[i, (int)terminalFeatureInfo.subtype];
                        mapFeature.assetType = (int)terminalFeatures[i, (int)terminalFeatureInfo.assetType];
                        // The global ID is parsed from the cell's string form. An invalid value
                        // throws FormatException, which escapes the COM-only catch below.
                        mapFeature.globalID = new Guid(terminalFeatures[i, (int)terminalFeatureInfo.globalID].ToString());
                        mapFeature.OID = (long)terminalFeatures[i, (int)terminalFeatureInfo.OID];
                        mapFeature.displayName = terminalFeatures[i,(int)terminalFeatureInfo.displayName].ToString();
                        mapFeature.terminalConfigName = terminalFeatures[i, (int)terminalFeatureInfo.terminalConfiguratioName].ToString();
                        mapFeature.terminalPathName = terminalFeatures[i, (int)terminalFeatureInfo.terminalPathName].ToString();

                        List<TerminalPathInfo> data = new List<TerminalPathInfo>();

                        // Every path row is checked against every feature, so the work grows with
                        // features times paths, and one path can be attached to several features.
                        for (int k = 0; k < terminalInfoArraySize; k++)
                        {
                            TerminalPathInfo temp = new TerminalPathInfo();
                            temp.name = terminalInfo[k, (int)terminalInfoIndex.name].ToString();
                            temp.description = terminalInfo[k, (int)terminalInfoIndex.description].ToString();
                            temp.terminalConfigurationName = terminalInfo[k, (int)terminalInfoIndex.terminalConfigurationName].ToString();
                            temp.isDefault = (bool)terminalInfo[k, (int)terminalInfoIndex.isDefault];
                            temp.isValid = (bool)terminalInfo[k, (int)terminalInfoIndex.isValid];
                            // Paths are matched to a feature by configuration name, ignoring case
                            // under the current culture. A feature with no matching path still
                            // gets an entry, with an empty list.
                            if (mapFeature.terminalConfigName.Equals(temp.terminalConfigurationName, StringComparison.CurrentCultureIgnoreCase))
                                data.Add(temp);
                        }
                        result.Add(new Tuple<ServiceContracts.TerminalMapFeature, IEnumerable<TerminalPathInfo>>(mapFeature, data));

                    }
                    // The dirty flag is returned as set by the service, next to the
                    // feature-to-paths pairs, which are in the service's row order.
                    return new Tuple<List<Tuple<ServiceContracts.TerminalMapFeature, IEnumerable< TerminalPathInfo>>>,bool>( result, hasDirtyFeatures); 
                }
                catch (COMException ex)
                {
                    throw new TerminalPathsErrorException(ex.Message);
                }
            });
        }
    }
}
