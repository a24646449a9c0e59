/*
 * Reconciles the live graph (FullGraph) with a saved graph by removing nodes and edges as needed.
 * The saved graph is IntelDefaultGraph when it is set. Otherwise it is read from the GraphML path:
 * the path is mapped on the queued task and the file is read on a background task. The loaded
 * graph's Tag decides whether a version-correction flag goes to the edge check, and the Tag is
 * rewritten as a LinkChartDocumentInfo when needed. Edges and then nodes are validated against the
 * saved graph through one lookup of FullGraph's nodes, with graph events unhooked throughout and
 * rehooked at the end.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using static ArcGIS.Desktop.Framework.Utilities.EventLog;
using ArcGIS.Desktop.Intelligence.LocalResources;
using ArcGIS.Desktop.Intelligence.Models;
using ArcGIS.Desktop.Intelligence.Services;
using ArcGIS.Desktop.Intelligence.yFiles.Extensions;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using yWorks.Geometry;
using yWorks.GraphML;
using yWorks.Graph;
using yWorks.Layout;
using yWorks.Layout.Radial;
using yWorks.Layout.SeriesParallel;
using yWorks.Layout.Tree;
using yWorks.Layout.Circular;
using yWorks.Algorithms;

namespace ArcGIS.Desktop.Intelligence.ViewModels
{
    internal partial class LinkChartMapPaneViewModel
    {
        /// <summary>
        /// Perform any node or edge removals that are required to
        /// synchronize the graph with the specified LinkedChartMapping
        /// from an external source (e.g. Incident Table).
        /// </summary>
        /// <returns>Async task to enable loading of graph in background</returns>
        private async Task ValidateGraphML(bool setFixed = false)
        {
            var graphMLPath = LinkChartMapping?.GraphMLURI;
            // This returns early only when there is neither a path nor a default graph. When
            // IntelDefaultGraph is set, the path is not used.
            if (string.IsNullOrWhiteSpace(graphMLPath) && IntelDefaultGraph == null)
                return;

            var startTimeQTRunValidateGraphML = Stopwatch.GetTimestamp();

            AnimationMessage = LinkChartMapPaneViewRes.MsgValidating;
            HookEventsForYWorks(false);

            bool versionFixForAddingMap = false;
            DefaultGraph graphFromGraphML = null;
            if (IntelDefaultGraph == null)
            {
                var ioh = new GraphMLIOHandler();
                graphFromGraphML = new DefaultGraph();

                // save off the full layout path for consistency
                string graphMLFilePath = "";
                // With a blank path, graphMLFilePath stays empty and the read below is still
                // attempted with it. Any failure there is caught and turns into success = false.
                if (!string.IsNullOrWhiteSpace(graphMLPath))
                {
                    try
                    {
                        // If mapping to an independent archive yields a blank name, the original
                        // path is used. If mapping throws, the error is logged and graphMLFilePath
                        // stays empty.
                        graphMLFilePath = await QueuedTask.Run(() =>
                        {
                            var graphfilename = FileManager.MapPathToIndependentArchive(graphMLPath, FalcoClientObjectModelsPrototype.IO.IndependentArchiveType.GraphML);
                            if (string.IsNullOrWhiteSpace(graphfilename))
                                graphfilename = graphMLPath;
                            return graphfilename;
                        });
                    }
                    catch (Exception ex)
                    {
                        ProDiagnosticsEventLogger.Instance?.EventLogException(ex, nameof(ValidateGraphML));
                    }
                    
                }

                Trace.WriteLine($"Validate GraphML load path : {Stopwatch.GetElapsedTime(startTimeQTRunValidateGraphML).TotalMilliseconds}");

                startTimeQTRunValidateGraphML = Stopwatch.GetTimestamp();
                // Use BackgroundTask for loading the GraphML so the UI stays responsive
                var success = await ArcGIS.Core.Threading.Tasks.BackgroundTask.Run(() =>
                {
                    try
                    {
                        // reading in a graph for the first time -> so LayoutPOCO records are converted to node/edge styles
                        ioh.Read(graphFromGraphML, graphMLFilePath);
                        return true;
                    }
                    catch (FileNotFoundException) { /* Normal if graph is being built from scratch */ }
                    catch (Exception ex)
                    {
                        ProDiagnosticsEventLogger.Instance?.EventLogException(ex, nameof(ValidateGraphML));
                    }
                    return false;
                });

                Trace.WriteLine($"Validate GraphML Read into graph : {Stopwatch.GetElapsedTime(startTimeQTRunValidateGraphML).TotalMilliseconds}");

                // A string Tag, or a null Tag when LinkChartUri is a string, is replaced by
                // document info. For example, Tag "" becomes LinkChartDocumentInfo(LinkChartUri,
                // 28975). All three branches that rewrite the Tag also set the version flag.
                if ((graphFromGraphML.Tag ?? LinkChartUri) is string buildNumber)
                {
                    graphFromGraphML.Tag = string.IsNullOrWhiteSpace(buildNumber) ?
                        new LinkChartDocumentInfo(LinkChartUri, 28975) :
                        new LinkChartDocumentInfo(buildNumber, 28975);
                    versionFixForAddingMap = true;
                }
                else if (graphFromGraphML.Tag is LinkChartDocumentInfo docInfo)
                {
                    // For example, BuildNumber 28975 sets the flag, while 28976 or higher leaves
                    // it false.
                    if (docInfo.BuildNumber < 28976) //Older filename version was 2023.2.0-Preview.28975, so anything < 28976 should go to this block
                        versionFixForAddingMap = true;
                }
                else
                {
                    // old graphs prior to 28950 may not be tagged, do an additional update and store new tag
                    graphFromGraphML.Tag = new LinkChartDocumentInfo(LinkChartUri, 28975);
                    versionFixForAddingMap = true;
                }

                // After a failed read, events are rehooked here, but no return follows, so edge
                // and node validation still run against the unread graph.
                if (!success)
                {
                    // no graphml, so hook the events again
                    HookEventsForYWorks(true);
                }
            }
            else
                graphFromGraphML = IntelDefaultGraph;

            startTimeQTRunValidateGraphML = Stopwatch.GetTimestamp();
            ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventType.Information, $"Before Validate GraphML Edges : {Stopwatch.GetElapsedTime(startTimeForLog).TotalMilliseconds}");
            // Each FullGraph node is keyed by its LinkChartNode conversion, so the validators can
            // find the existing graph nodes for a model item. Because this is a lookup, a key may
            // map to several nodes.
            var modelItemToOldGraphMLNodeLookup = FullGraph.Nodes.ToLookup(
                  n => (LinkChartNode)n,
                  n => n
                  );
            Trace.WriteLine($"Validate GraphML ToLookup : {Stopwatch.GetElapsedTime(startTimeQTRunValidateGraphML).TotalMilliseconds}");

            startTimeQTRunValidateGraphML = Stopwatch.GetTimestamp();
            // Edges are checked first with the version flag, and then nodes are checked with the
            // same lookup.
            LinkChartService.yFilesService.ValidateGraphMLEdges(FullGraph, graphFromGraphML, modelItemToOldGraphMLNodeLookup, versionFixForAddingMap);
            Trace.WriteLine($"Validate GraphML Edges : {Stopwatch.GetElapsedTime(startTimeQTRunValidateGraphML).TotalMilliseconds}");

            startTimeQTRunValidateGraphML = Stopwatch.GetTimestamp();
            ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventType.Information, $"Before Validate GraphML Nodes : {Stopwatch.GetElapsedTime(startTimeForLog).TotalMilliseconds}");
            // Nodes are treated as fixed when the caller requests it or when the user has moved
            // nodes.
            LinkChartService.yFilesService.ValidateGraphMLNodes(FullGraph, graphFromGraphML, modelItemToOldGraphMLNodeLookup, (setFixed || _hasMovedNodesByUser));
            Trace.WriteLine($"Validate GraphML Nodes : {Stopwatch.GetElapsedTime(startTimeQTRunValidateGraphML).TotalMilliseconds}");
            ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventType.Information, $"Validate GraphML Done : {Stopwatch.GetElapsedTime(startTimeForLog).TotalMilliseconds}");

            // Events are rehooked on every path that reaches this point, including when
            // IntelDefaultGraph was used.
            HookEventsForYWorks(true);
        }
    }
}
