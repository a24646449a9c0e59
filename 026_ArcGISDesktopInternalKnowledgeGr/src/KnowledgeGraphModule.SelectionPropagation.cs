/*
 * Moves selections between knowledge graph layers, the investigation view, maps and link charts,
 * manages link chart root nodes, and raises warnings about chronological layout requirements. The
 * Task-returning wrappers run their synchronous workers on the QueuedTask thread, and each worker
 * calls ThrowOnWrongThread and checks that the link chart is still valid before using it.
 * Selections are grouped by type name into comma-separated OID strings. Each string is paired by
 * index with a list of type names and passed to KnowledgeLinkChartService with
 * SelectionCombinationMethod.New, which replaces the link chart selection. The chronological
 * layout checks keep the latest notification for each message category in a shared, locked
 * dictionary, and the older notification is removed when a newer one is shown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using ArcGIS.Core.Data;
using ArcGIS.Core.Events;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Editing;
using ArcGIS.Desktop.Internal.KnowledgeGraph.LocalResources;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using HWND = System.IntPtr;
using quaraRel;
using static ArcGIS.Core.Internal.Interop;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    /// <summary>
    /// Desktop's module for Knowledge Graph.
    /// </summary>
    public sealed partial class KnowledgeGraphModule : Module,
                                              IInternalKnowledgeGraphModule, IKnowledgeGraphSync, IKnowledgeLinkChartServiceSync
    {
        /// <summary>
        /// This method tells the user through an appressing notification of the requirements to use chronological layout and displays a message and a link how to get there
        /// </summary>
        private static async Task ValidateChronologicalLayoutRequirements(KnowledgeGraphLayer knowledgeGraphLayer, ulong countRelationshipsEntityEventsMismatch)
        {
            // Without a link chart for the layer nothing is checked, so even a non-zero
            // countRelationshipsEntityEventsMismatch raises no notification.
            var linkChart = GetLinkChart(knowledgeGraphLayer);
            if (linkChart == null) return;

            // Both results are written inside the QueuedTask lambda and read only after the await,
            // so they are complete before any notification is built.
            bool hasNoTimeEnabledLayer = false;
            var incompatibleDataTypeProperties = new List<string>();
            await QueuedTask.Run(() =>
            {
                try
                {
                    var linkChartRef = linkChart.ToLinkChartStruct();
                    // The returned arrays are parallel, and index i describes one event
                    // definition. entityType[i] is set for an entity event; otherwise
                    // relationshipType[i] names a relationship event. startProperty[i] and
                    // endProperty[i] hold that definition's time fields.
                    var timeEvents = KGService_GetPotentialEventDefinitionsFromLinkChart(linkChartRef);
                    // An empty entityType array is taken to mean that no time-enabled layer is
                    // configured, and the schema type check below is then skipped.
                    hasNoTimeEnabledLayer = timeEvents.entityType.Length == 0;
                    if(!hasNoTimeEnabledLayer)
                    {
                        // A null workspace connection skips the type check, so
                        // incompatibleDataTypeProperties stays empty and only the missing-time
                        // case can warn.
                        CIMWorkspaceConnection workspaceConnection = Utilities.DataConnectionHelper.GetWorkspaceConnectionFromKGDataConnection(knowledgeGraphLayer.GetDataConnection());
                        if(workspaceConnection != null)
                        {
                            // try to resolve timeStart and timeEnd field using graph service schema and check their data type
                            for (int i = 0; i < timeEvents.entityType.Length; i++)
                            { 
                                List<IGraphProperty>? properties = null;
                                string nameOfContainer = string.Empty;
                                // Example: when entityType[i] is "Person", Person's entity
                                // properties are looked up; when entityType[i] is empty,
                                // relationshipType[i] is resolved against relationship properties
                                // instead.
                                if(!string.IsNullOrEmpty(timeEvents.entityType[i]))
                                {
                                    properties = DataModelHelper.GetEntityPropertiesNameAndType(timeEvents.entityType[i], workspaceConnection);
                                    nameOfContainer = timeEvents.entityType[i];
                                }
                                else
                                {
                                    properties = DataModelHelper.GetRelationshipPropertiesNameAndType(timeEvents.relationshipType[i], workspaceConnection);
                                    nameOfContainer = timeEvents.relationshipType[i];
                                }

                                // A time field is flagged only when it is found in the schema and
                                // its type is not TimestampOffset; a field name missing from the
                                // schema is not reported. Entries read as container.field, e.g.
                                // "Person.BirthDate".
                                if(!string.IsNullOrEmpty(timeEvents.startProperty[i]))
                                {
                                    var startProperty = properties.FirstOrDefault(prop => prop.Name == timeEvents.startProperty[i]);
                                    if(startProperty != null && startProperty.Type != quaraRel.esriFieldType.esriFieldTypeTimestampOffset)
                                        incompatibleDataTypeProperties.Add(nameOfContainer + "." + startProperty.Name);
                                }
                                if (!string.IsNullOrEmpty(timeEvents.endProperty[i]))
                                {
                                    var endProperty = properties.FirstOrDefault(prop => prop.Name == timeEvents.endProperty[i]);
                                    if (endProperty != null && endProperty.Type != quaraRel.esriFieldType.esriFieldTypeTimestampOffset)
                                        incompatibleDataTypeProperties.Add(nameOfContainer + "." + endProperty.Name);
                                }
                            }
                        }
                    }
                    
                }
                catch (Exception exception)
                {
                    // The error is traced and the lambda ends; the flags and list entries gathered
                    // before the failure are still used to decide the notification below.
                    Trace.TraceError(exception.Message);
                    return;
                }
            });

            // Keep currently shown notifications, so they can be replaced by new ones, if positive
            // Each category of notifications should be maintained separately
            LinkNotification currentNotification = null;
            // Receives the notification previously shown for the same category so that it can be
            // removed before its replacement is added; both categories below reuse this variable.
            LinkNotification currentRelationshipsEntityEventsMismatchNotification = null;
            if (hasNoTimeEnabledLayer || incompatibleDataTypeProperties.Any())
            {
                // display warning notification below
                if (hasNoTimeEnabledLayer)
                {
                    // A missing time-enabled layer takes precedence over type mismatches. Because
                    // the schema loop is skipped in that case, the list of incompatible properties
                    // is empty anyway.
                    currentNotification = new LinkNotification()
                    {
                        Title = Properties.Resources.Lc_ChronologicalLayoutCaption,
                        Message = Properties.Resources.Lc_NoTimeEnabledLayerMessage,
                        ImageSource = Application.Current.Resources["GenericWarning16"] as ImageSource,
                        Severity = Notification.SeverityLevel.Warning,
                        HelpText = null,
                        MessageCategory = LinkNotificationMessageCategory.ChronologicalLayoutRequirementsTimeNotConfigured,
                    };
                }
                else if (incompatibleDataTypeProperties.Any())
                {
                    // Entry 1 of this RTF color table is the color that \cf1 in the hyperlink
                    // below refers to; under the default theme a different entry 1 is used for the
                    // link text.
                    string colorBlue = @"{\colortbl;\red63\green166\blue255;}";

                if(FrameworkApplication.ApplicationTheme == ApplicationTheme.Default)
                {
                        colorBlue = @"{\colortbl;\red255\green255\blue255;}";
                }
                // An RTF HYPERLINK field: the instruction part names the Convert Time Field
                // geoprocessing command, and the result part is the underlined, colored caption
                // the user sees.
                string gpToolLink = @"{\field{\*\fldinst{ HYPERLINK ""command:management.ConvertTimeField""}}{\fldrslt{\cf1\ul " + Properties.Resources.Lc_ConvertTemporalFieldToolCaption + @"}}}}";
                    // The link is substituted into the localized hint text at its {0} placeholder.
                    string gpToolHint = string.Format(Properties.Resources.Lc_DataTypeNotTimestampOffsetGPToolHint, gpToolLink);
                    var ip = string.Empty;
                    foreach (var property in incompatibleDataTypeProperties)
                    {
                        // Each flagged property becomes one bold line: \b starts bold, \b0 ends it
                        // and \par closes the paragraph. So "Person.BirthDate" and "Event.End"
                        // give two bold lines.
                        ip = ip + @"\b " + property + @" \b0\par ";
                    }
                    // The whole message is one RTF document: font table, color table, caption,
                    // invalid-properties hint, the bold property list and finally the tool hint
                    // containing the link.
                    var messageContent =
                        @"{\rtf1\ansi\deff0{\fonttbl{\f0\fnil\fcharset0 Segoe UI;}}" +
                        colorBlue + @"\viewkind4\uc1\pard\f0\fs18 " + Properties.Resources.Lc_DataTypeNotTimestampOffsetCaption + @"\line " +
                        Properties.Resources.Lc_DataTypeNotTimestampOffsetInvalidPropertiesHint + @"\line\line " +
                        ip + @"\line " +
                        gpToolHint;

                    // The LinkCommand lambda captures currentNotification. After it opens the tool
                    // dialog for the clicked string, it removes the same notification the link was
                    // clicked in.
                    currentNotification = new LinkNotification()
                    {
                        Title = Properties.Resources.Lc_ChronologicalLayoutCaption,
                        Message = messageContent,
                        ImageSource = Application.Current.Resources["GenericWarning16"] as ImageSource,
                        Severity = Notification.SeverityLevel.Warning,
                        HelpText = null,
                        MessageCategory = LinkNotificationMessageCategory.ChronologicalLayoutRequirementsTimeHasWrongDataType,
                        LinkCommand = new RelayCommand(linkData =>
                        {
                            // Only string link data is acted on; any other payload is ignored and
                            // the notification stays visible.
                            if (linkData is string message)
                            {
                                Geoprocessing.OpenToolDialog(message, null, null, false);
                                FrameworkApplication.RemoveNotification(currentNotification);
                                return;
                            }
                            return;
                        }, () => true, true, true)
                    };
                }

                // The previous entry is read and the new one stored under a single lock, so each
                // replaced notification is handed to exactly one caller for removal.
                lock (_chronologicalLayoutNotificationsSync)
                {
                    _chronologicalLayoutNotifications.TryGetValue(currentNotification.MessageCategory, out currentRelationshipsEntityEventsMismatchNotification);
                    _chronologicalLayoutNotifications[currentNotification.MessageCategory] = currentNotification;
                }

                // The UI calls happen outside the lock. The old notification is removed before the
                // new one is added, so only the latest one per category remains visible.
                if (currentRelationshipsEntityEventsMismatchNotification != null)
                    FrameworkApplication.RemoveNotification(currentRelationshipsEntityEventsMismatchNotification);
                FrameworkApplication.AddNotification(currentNotification);
            }

            // Checked independently of the time-field checks, so a mismatch warning can appear
            // next to a time configuration warning. For example, a count of 3 is formatted into
            // the resource message, and a count of zero adds nothing.
            if (countRelationshipsEntityEventsMismatch > 0u)
            {
                var mismatchNotification = new LinkNotification()
                {
                    Title = Properties.Resources.Lc_ChronologicalLayoutCaption,
                    Message = string.Format(Properties.Resources.Lc_RelationshipsEntityEventsMismatch, countRelationshipsEntityEventsMismatch),
                    ImageSource = Application.Current.Resources["GenericWarning16"] as ImageSource,
                    Severity = Notification.SeverityLevel.Warning,
                    HelpText = null,
                    MessageCategory = LinkNotificationMessageCategory.ChronologicalLayoutRequirementsRelationshipEntityEventsMismatch,
                };

                lock (_chronologicalLayoutNotificationsSync)
                {
                    _chronologicalLayoutNotifications.TryGetValue(mismatchNotification.MessageCategory, out currentRelationshipsEntityEventsMismatchNotification);
                    _chronologicalLayoutNotifications[mismatchNotification.MessageCategory] = mismatchNotification;
                }

                if (currentRelationshipsEntityEventsMismatchNotification != null)
                    FrameworkApplication.RemoveNotification(currentRelationshipsEntityEventsMismatchNotification);
                FrameworkApplication.AddNotification(mismatchNotification);
            }
        }

        /// <summary>
        /// Must run on the worker thread. It gathers the editable polyline feature layers that hold
        /// at least one feature and returns true when there are none. Otherwise the redraw runs as
        /// a callback inside an operation chained to chainWithOperation, with those layers as the
        /// edited members. Any exception, including a wrong-thread one, yields false.
        /// </summary>
        internal static bool RedrawRelationshipsBetweenEntities(KnowledgeGraphLayer knowledgeGraphLayer, LinkChartRef linkChart, object entityKGUID1, object entityKGUID2, EditOperation chainWithOperation)
        {
            try
            {
                ThrowOnWrongThread();

                var map = knowledgeGraphLayer?.Map;

                List<MapMember> editableMapMembers = EnumerateEditableMapMembers(knowledgeGraphLayer).ToList();
                List<MapMember> fcMapMembers = new List<MapMember>();
                foreach (var member in editableMapMembers)
                {
                    if (member is FeatureLayer featureLayer && featureLayer.ShapeType == mitaDorType.mitaDorPolyline)
                    {
                        // The feature class is disposed after each check; layers whose feature
                        // class is null or holds no features are left out.
                        using var fc = featureLayer.GetFeatureClass();
                            if (fc != null)
                                if (fc.GetCount() > 0)
                                    fcMapMembers.Add(featureLayer);
                    }
                }

                if (Utilities.IsEmpty(fcMapMembers))
                    return true;

                var op = chainWithOperation.CreateChainedOperation();
                EditingModuleInternal.AddCallback(op, () =>
                {
                    KnowledgeLinkChartService.RedrawRelationshipsBetweenEntities(ref linkChart, entityKGUID1, entityKGUID2);
                    return new Tuple<bool, string>(true, string.Empty);

                }, fcMapMembers);
                // ThrowIfErrored runs only after a successful Execute; if it throws, the catch
                // below turns the result into false.
                bool opResult = op.Execute();
                if (opResult == true)
                    ThrowIfErrored(op);
                return opResult;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Runs the worker on the QueuedTask thread under the given progressor; the task completes
        /// when the propagation finishes or its error has been traced.
        /// </summary>
        private Task PropagateSelectionToLinkChartFromKGLsAsync(LinkChart linkChart, Progressor progressor, HashSet<KnowledgeGraphLayer> kgls)
        {
            return QueuedTask.Run(() =>
            {
                PropagateSelectionToLinkChartFromKGLs(linkChart, kgls);
            }, progressor);
        }

        /// <summary>
        /// Same QueuedTask wrapper as above, for the active pane or active map source.
        /// </summary>
        private Task PropagateSelectionToLinkChartFromMapOrInvestigationViewAsync(LinkChart linkChart, Progressor progressor)
        {
            return QueuedTask.Run(() =>
            {
                PropagateSelectionToLinkChartFromMapOrInvestigationView(linkChart);
            }, progressor);
        }

        /// <summary>
        /// Replaces the link chart selection with the union of the selections across all given
        /// knowledge graph layers. OIDs are grouped by table name, so a table reached through two
        /// layers yields one entry, and its HashSet drops duplicate OIDs.
        /// </summary>
        private void PropagateSelectionToLinkChartFromKGLs(LinkChart linkChart, HashSet<KnowledgeGraphLayer> kgls)
        {
            ThrowOnWrongThread();
            // A null chart makes the ?. yield null, and a closed chart yields false; either one
            // fails the != true test and ends the call.
            if (linkChart?.IsValid() != true) return;//the graph is closed or removed by then

            try
            {
                //create unique list from all KGLayers' selections
                var mergedSelections = new Dictionary<string, HashSet<long>>();
                foreach (var kgl in kgls)
                {
                    foreach (var ce in EnumerateEditableMapMembers(kgl))
                    {
                        var fl = ce as FeatureLayer;
                        // Layers without selected rows add nothing, and their tables are never
                        // opened.
                        using var sel = fl.GetSelection();
                        if (sel == null || sel.GetCount() <= 0)
                            continue;

                        using (var tbl = fl.GetTable())
                        {
                            if (tbl != null)
                            {
                                var tname = tbl.GetName();
                                if (!mergedSelections.TryGetValue(tname, out var hs))
                                {
                                    hs = new HashSet<long>();
                                    mergedSelections.Add(tname, hs);
                                }
                                var oids = sel.GetObjectIDs();
                                foreach (var oid in oids)
                                {
                                    hs.Add(oid);
                                }
                            }
                        }
                    }
                    // Standalone tables of the layer are merged into the same per-name sets, so
                    // feature layer and table selections under one table name combine.
                    foreach (var st in kgl?.StandaloneTables.Safe())
                    {
                        using var sel = st.GetSelection();
                        if (sel == null || sel.GetCount() <= 0)
                            continue;

                        using (var tbl = st.GetTable())
                        {
                            if (tbl != null)
                            {
                                var tname = tbl.GetName();
                                if (!mergedSelections.TryGetValue(tname, out var hs))
                                {
                                    hs = new HashSet<long>();
                                    mergedSelections.Add(tname, hs);
                                }
                                var oids = sel.GetObjectIDs();
                                foreach (var oid in oids)
                                {
                                    hs.Add(oid);
                                }
                            }
                        }
                    }//foreach standalone tables
                }//foreach kgl

                // Builds the two parallel arrays the service expects, where typeList[i] pairs with
                // idsList[i]. Example: {Person: {4, 7}} gives typeList ["Person"] and an idsList
                // entry such as "4,7".
                var typeList = new List<string>();
                var idsList = new List<string>();
                foreach (var kvp in mergedSelections)
                {
                    typeList.Add(kvp.Key);
                    bool firstThru = true;
                    var sb = new StringBuilder();
                    foreach (var oid in kvp.Value)
                    {
                        if (firstThru == true)
                            sb.AppendFormat("{0}", oid);
                        else
                            sb.AppendFormat(",{0}", oid);
                        firstThru = false;
                    }
                    idsList.Add(sb.ToString());
                }
                // Unlike the map and investigation-view path, this path still calls the service
                // when nothing is selected, passing empty arrays.
                var lc = linkChart.ToLinkChartStruct();
                KnowledgeLinkChartService.SelectInLinkChart(ref lc,
                        typeList.ToArray(),
                        idsList.ToArray(),
                        SelectionCombinationMethod.New,
                        true);
            }
            catch (Exception ex)
            {
                // Failures are only traced, so the awaiting caller sees a normally completed task.
                Trace.WriteLine("--- PropagateSelectionToLinkChart : begin ---");
                Trace.WriteLine(ex.Message);
                Trace.WriteLine("--- PropagateSelectionToLinkChart : end ---");
            }
        }//PropagateSelectionToLinkChartFromKGLs

        /// <summary>
        /// Encoding for lists from Type name to list of OIDs to Lists for Type Names and IDs (encoded)
        ///     the arrays from Type Names and OIds are used to call IKnowledgeLinkChartService 
        /// </summary>
        internal static void TypedOIDDictToLCEncodedArrays(Dictionary<string, List<long>> typedOIDDict,
                                                out List<string> lTypeNames, out List<string> IDsList)
        {
            // Both outputs are always set to new lists, so a null dictionary yields two empty
            // lists. Keys and encoded strings are appended in step, which keeps index i of both
            // lists paired; OIDs keep their list order and duplicates are kept. Example: {Person:
            // [1, 1, 2]} gives ["Person"] and ["1,1,2"].
            lTypeNames = new List<string>();
            IDsList = new List<string>();
            if (typedOIDDict == null)
                return;
            foreach (var kvp in typedOIDDict)
            {
                lTypeNames.Add(@kvp.Key);//nameOfEntityType

                bool firstThru = true;
                var sb = new StringBuilder();
                foreach (var oid in kvp.Value)
                {
                    if (firstThru == true)
                        sb.AppendFormat("{0}", oid);
                    else
                        sb.AppendFormat(",{0}", oid);
                    firstThru = false;
                }
                IDsList.Add(sb.ToString());
            }
        }//TypedIDsDictToLCEncodedArrays

        /// <summary>
        /// The source depends on the active pane. If it is a knowledge graph investigation view,
        /// its selected items are used; otherwise the merged selection of the knowledge graphs in
        /// the active map is used.
        /// </summary>
        private void PropagateSelectionToLinkChartFromMapOrInvestigationView(LinkChart linkChart)
        {
            ThrowOnWrongThread();
            if (linkChart?.IsValid() != true) return;//the graph is closed or removed by then

            try 
            {
                List<string> typeList = new List<string>();
                List<string> idsList = new List<string>();
                var kgvm = FrameworkApplication.Panes.ActivePane as KnowledgeGraphViewVM;
                if (kgvm != null)
                {
                    var sel = kgvm?.SelectedItemsInView;
                    if (sel != null)
                    {
                        Dictionary<string, List<long>> typedOIDDict = new Dictionary<string, List<long>>();
                        foreach (var item in sel)
                        {
                            // Only named objects carry a type and an object ID; other selected
                            // items are ignored. Two selected Person items with IDs 5 and 9 give
                            // Person: [5, 9].
                            if (item is QueryResultValue_NamedObject namedObject)
                            {
                                if (typedOIDDict.TryGetValue(namedObject.Type, out var hs))
                                    hs.Add(namedObject.ObjectID);
                                else
                                    typedOIDDict.Add(namedObject.Type, new List<long> { namedObject.ObjectID });
                            }
                        }

                        TypedOIDDictToLCEncodedArrays(typedOIDDict, out typeList, out idsList);
                    }
                }
                else
                {
                    //get merged selections for kgs in the current activeMap
                    var mySel = GetMergedKGsSelections(EmptySelectionMeans.Empty).Where(s => Utilities.DataConnectionHelper.GetServiceURIFromDataConnection(s.DataConnection) == linkChart.ServiceURI).FirstOrDefault();

                    // mySel is the first merged selection whose data connection resolves to this
                    // link chart's service URI; when none matches, there is nothing to propagate.
                    if (mySel == null)
                        return;

                    foreach (var kvp in mySel.SelectionByType)
                    {
                        bool firstThru = true;
                        var sb = new StringBuilder();
                        foreach (var oid in kvp.Value)
                        {
                            if (firstThru == true)
                                sb.AppendFormat("{0}", oid);
                            else
                                sb.AppendFormat(",{0}", oid);
                            firstThru = false;
                        }

                        typeList.Add(kvp.Key);
                        idsList.Add(sb.ToString());
                    }
                }

                // An empty type list returns before the service call, so an empty source selection
                // leaves the link chart selection as it was instead of clearing it.
                if (Utilities.IsEmpty(typeList))
                    return;

                var lc = linkChart.ToLinkChartStruct();
                KnowledgeLinkChartService.SelectInLinkChart(ref lc,
                        typeList.ToArray(),
                        idsList.ToArray(),
                        SelectionCombinationMethod.New,
                        true);
            }
            catch (Exception ex)
            {
                Trace.WriteLine("--- PropagateSelectionToLinkChart : begin ---");
                Trace.WriteLine(ex.Message);
                Trace.WriteLine("--- PropagateSelectionToLinkChart : end ---");
            }
        }//PropagateSelectionToLinkChartFromMapOrInvestigationView

        /// <summary>
        /// Passes the link chart's current selection to the service, which applies it to toMap
        /// using scm; a missing map or an invalid chart does nothing.
        /// </summary>
        private void PropagateSelectionToKGMap(LinkChart linkChart, Map toMap, SelectionCombinationMethod scm)
        {
            ThrowOnWrongThread();
            if (linkChart?.IsValid() != true) return;//the graph is closed or removed by then
            if (toMap == null)
                return;

            try
            {
                var lc = linkChart.ToLinkChartStruct();
                KnowledgeLinkChartService.SelectFromLinkChart(ref lc, toMap.URI, scm, true);
            }
            catch (Exception ex)
            {
                Trace.WriteLine("--- PropagateSelectionToKGMap : begin ---");
                Trace.WriteLine(ex.Message);
                Trace.WriteLine("--- PropagateSelectionToKGMap : end ---");
            }
        }

        /// <summary>
        /// Applies a named-object selection, rather than a link chart, to toMap. The graph is
        /// identified by the current project ID and by the service URI taken from the selection's
        /// data connection.
        /// </summary>
        private void PropagateSelectionToKGMap(NamedObjectSelection sel, Map toMap, SelectionCombinationMethod scm)
        {
            ThrowOnWrongThread();
            if (toMap == null)
                return;

            try
            {
                //create list of type names and a list with the size of each id list followed by its ids
                List<long> oidList = new List<long>();
                List<string> typeList = new List<string>();
                foreach (var sbt in sel.SelectionByType)
                {
                    var tn = sbt.Key;
                    typeList.Add(tn);
                    // The count written before each group lets the receiver split the flat array
                    // again. Example: Person [4, 7] and Event [9] give typeList [Person, Event]
                    // and oidList [2, 4, 7, 1, 9].
                    oidList.Add(sbt.Value.Count);
                    oidList.AddRange(sbt.Value);
                }

                //get lc.uri
                string userServiceURI = Utilities.DataConnectionHelper.GetServiceURIFromDataConnection(sel.DataConnection);

                KnowledgeLinkChartService.SelectFromTypesAndKGOIDs(
                                   CoreModule.CurrentProject.ID,
                                   userServiceURI,
                                   typeList.ToArray(),
                                   oidList.ToArray(),
                                   toMap.URI, scm, true);

            }
            catch (Exception ex)
            {
                Trace.WriteLine("--- PropagateSelectionToKGMap : begin ---");
                Trace.WriteLine(ex.Message);
                Trace.WriteLine("--- PropagateSelectionToKGMap : end ---");
            }
        }

        /// <summary>
        /// QueuedTask wrapper that runs the chart-to-chart propagation under the given progressor.
        /// </summary>
        private Task PropagateSelectionFromToLinkChartAsync(LinkChart fromLinkChart, LinkChart toLinkChart, Progressor progressor)
        {
            return QueuedTask.Run(() =>
            {
                PropagateSelectionFromToLinkChart(fromLinkChart, toLinkChart);
            }, progressor);
        }

        /// <summary>
        /// Copies the selection of one link chart onto another through the service; if either chart
        /// is closed or missing, nothing happens.
        /// </summary>
        private void PropagateSelectionFromToLinkChart(LinkChart fromLinkChart, LinkChart toLinkChart)
        {
            ThrowOnWrongThread();
            if (fromLinkChart?.IsValid() != true) return;//the graph is closed or removed by then
            if (toLinkChart?.IsValid() != true) return;//the graph is closed or removed by then

            try
            {
                var fcs = fromLinkChart.ToLinkChartStruct();
                var tcs = toLinkChart.ToLinkChartStruct();
                KnowledgeLinkChartService.SelectFromToLinkChart(ref fcs, ref tcs, true);
            }
            catch (Exception ex)
            {
                Trace.WriteLine("--- PropagateSelectionFromToLinkChart : begin ---");
                Trace.WriteLine(ex.Message);
                Trace.WriteLine("--- PropagateSelectionFromToLinkChart : end ---");
            }
        }

        /// <summary>
        /// The worker is an async method, so the lambda returns its Task to QueuedTask.Run; the
        /// root node parameter defaults to true, which sets roots rather than clearing them.
        /// </summary>
        internal Task SetLinkChartRootNodesAsync(KnowledgeGraphLayer knowledgeGraphLayer, Progressor progressor, bool setRootNodes = true)
        {
            return QueuedTask.Run(() =>
            {
                return SetLinkChartRootNodes(knowledgeGraphLayer, setRootNodes);
            }, progressor);
        }
        private async Task SetLinkChartRootNodes(KnowledgeGraphLayer knowledgeGraphLayer, bool setRootNodes = true, long[] roots = null)
        {
            // Root OIDs come from one of three sources: explicit roots when they are given and
            // non-empty, otherwise the current link chart selection as an encoded array. When
            // setRootNodes is false, an empty array is used, which clears the roots. After the
            // roots are stored, the root node overlay is rebuilt on the chart's map.
            ThrowOnWrongThread();

            var lc = GetLinkChart(knowledgeGraphLayer);
            if (lc == null || !lc.IsValid()) return;

            // If the map at the chart's map path cannot be resolved, the roots are left unchanged.
            var map = await MappingInternal.GetMapAsync(lc.MapPath);
            if (map == null) return;

            try
            {
                long[] roidList;
                if(setRootNodes)
                {
                    if(roots != null && !Utilities.IsEmpty(roots))
                    {
                        roidList = roots;
                    }
                    else
                    {
                        roidList = GetLinkChartSelectionAsEncodedArray(knowledgeGraphLayer);
                    }
                }
                else
                {
                    roidList = new long[]{};
                }

                SetActiveLinkChartRootNodes(knowledgeGraphLayer, roidList);
                KnowledgeGraphModule.Current.MakeRootNodesOverlay(map, lc);
                return;
            }
            catch (Exception ex)
            {
                // Errors are reported through HandleCommandError under the set-root title instead
                // of reaching the caller.
                HandleCommandError(ex, LinkChartRes.SetRootTitle, "SetLinkChartRootNodes");
            }
            return;
        }

        /// <summary>
        /// QueuedTask wrapper for selecting the stored root nodes under the given progressor.
        /// </summary>
        private Task SelectLinkChartRootNodesAsync(KnowledgeGraphLayer knowledgeGraphLayer, Progressor progressor)
        {
            return QueuedTask.Run(() =>
            {
                SelectLinkChartRootNodes(knowledgeGraphLayer);
            }, progressor);
        }

        /// <summary>
        /// Puts the link chart of fromKGLayer into toMap, or into a newly created map when toMap is
        /// null. It returns the map that was used, or null after an error has been reported. Map
        /// creation and the service call run on the worker thread; opening or redrawing views
        /// happens after the await.
        /// </summary>
        private async Task<Map> AddLinkChartToMapAsync(KnowledgeGraphLayer fromKGLayer, Map toMap, CancelableProgressor cancelableProgressor, MapViewingMode newMapViewingMode = MapViewingMode.Map, MapType newMapType = MapType.Map)
        {
            try
            {
                var lc = KnowledgeGraphModule.GetLinkChart(fromKGLayer);
                // For a null chart, ?. yields null and ?? turns it into true, so both a missing
                // chart and an invalid chart throw here.
                if (!lc?.IsValid() ?? true) throw new Exception("Link Chart is invalid.");

                Map outmap = null;

                await QueuedTask.Run(() =>
                {
                    if (toMap == null)
                    {
                        //if map is null, create a new map and put the link chart on that.
                        outmap = KnowledgeGraphModule.MappingInternal.CreateNewMap(newMapViewingMode, newMapType);

                        if (outmap == null)
                            throw new Exception("Failed to create new Map");
                    }

                    // outmap is set only when toMap is null, so exactly one of the two supplies
                    // the target URI.
                    var mapUri = toMap != null ? toMap.URI : outmap.URI;
                    string exceptionMessage = null;
                    // The service reports failure through exceptionMessage rather than by
                    // throwing; a non-empty message is rethrown so that the catch below reports
                    // it.
                    KnowledgeGraphModule.KnowledgeLinkChartService.AddLinkChartToMap(lc.ProjectID, fromKGLayer.URI, mapUri, ref exceptionMessage);
                    if (!string.IsNullOrEmpty(exceptionMessage))
                        throw new Exception(exceptionMessage);

                    // Cancellation is checked after the chart has been added; the resulting
                    // exception is handled by the same catch and the method returns null.
                    cancelableProgressor?.ThrowOperationCanceledExceptionIfCanceled();
                }, cancelableProgressor);


                // A non-null outmap means the map was created above, so a view is opened for it
                // instead of redrawing existing ones.
                if(outmap != null)
                {
                    //map was newly created. In theory, that would imply that map was never opened. In that case
                    //OpenMapView will open a new view for that "map"

                    MappingInternal.OpenMapView(outmap.URI, outmap.DefaultViewingMode);
                }
                else
                {
                    //existing map with possibility of new map views opened without the link chart visible.
                    //redraw all views so that the link chart is present in all of them
                    var views = MappingInternal.GetMapViews(toMap).Safe();
                    foreach (var mapView in views)
                    {
                        // Every view of the existing map is redrawn in turn so the newly added
                        // link chart appears in each of them.
                        await mapView.RedrawAsync(true);
                    }
                }
                // toMap is returned when it was given; otherwise the newly created map is
                // returned.
                return toMap ?? (outmap); 
            }
            catch (Exception ex)
            {
                HandleCommandError(ex, LinkChartRes.AddLinkChartToMapTitle, "AddLinkChartToMapAsync");
            }
            return null;
        }

        private void SelectLinkChartRootNodes(KnowledgeGraphLayer knowledgeGraphLayer)
        {
            // Selects the chart's stored root node OIDs in the link chart. A missing or invalid
            // chart is thrown and then reported as a command error, so it never reaches the
            // caller.
            ThrowOnWrongThread();

            try
            {
                var lc = GetLinkChart(knowledgeGraphLayer);
                if (lc?.IsValid() != true)
                    throw new Exception("Link Chart is invalid");

                var lcs = lc.ToLinkChartStruct();
                KnowledgeLinkChartService.SelectFromOIDs(ref lcs, lc.RootNodeOIDs);
            }
            catch (Exception ex)
            {
                HandleCommandError(ex, LinkChartRes.SelectRootNodeTitle, "SelectLinkChartRootNodes");
            }
        }
    }//end class KnowledgeGraphModule
}
