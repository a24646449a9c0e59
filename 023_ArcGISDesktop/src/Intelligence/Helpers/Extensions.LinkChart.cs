/*
 * Pushes state from the yFiles graph view back into a link chart and converts values between the
 * Intelligence models and the CIM link chart enumerations. The viewport, filter and GraphML
 * updates each do their chart changes inside QueuedTask.Run and return that task. Saving GraphML
 * works in steps: if the chart is marked dirty, a fresh randomized graphml URI is built from the
 * chart URI and resolved to a file path through the map. That file is emptied, the graph is
 * written to it, the path is registered to get a URI, and the chart's GraphML URI is changed only
 * if that URI differs. The nested conversion classes are pure switches, falling back to
 * MapSymbology, Solid or Clustered for unmatched input.
 */
using System;
using System.Buffers;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using static ArcGIS.Desktop.Framework.Utilities.EventLog;
using ArcGIS.Desktop.Intelligence.Models;
using ArcGIS.Desktop.Intelligence.ViewModels;
using ArcGIS.Desktop.Intelligence.yFiles.Extensions;
using static ArcGIS.Desktop.Intelligence.yFiles.Helpers.GraphStyler;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Intelligence.Enums;
using yWorks.Controls;
using yWorks.Graph;
using AlgorithmType = ArcGIS.Core.CIM.LinkChartLayoutAlgorithm;

namespace ArcGIS.Desktop.Intelligence.Helpers
{
  internal static class ExtensionsForLinkChart
  {
    /// <summary>
    /// Updates the internal LinkChart viewport with the provided yFiles GraphControl's viewport location.
    /// </summary>
    /// <param name="yFilesGraphControl"></param>
    /// <param name="linkChart"></param>
    /// <returns><see cref="Task"/></returns>
    internal static Task UpdateLinkChartViewportAsync(this LinkChart linkChart, GraphControl yFilesGraphControl)
    {
      // The control's center and zoom are read right away on the calling thread, so only these
      // three numbers, not the control, reach the queued work.
      return UpdateLinkChartViewportAsync(linkChart, yFilesGraphControl.Viewport.CenterX, yFilesGraphControl.Viewport.CenterY, yFilesGraphControl.Zoom);
    }

    /// <summary>
    /// Updates the internal LinkChart viewport with the provided center x/y, and zoom level.
    /// </summary>
    /// <param name="centerX">X value of the link chart's visible center point.</param>
    /// <param name="centerY">Y value of the link chart's visible center point.</param>
    /// <param name="zoomLevel">Value of the link chart zoom level.</param>
    /// <param name="linkChart"></param>
    /// <returns></returns>
    internal static Task UpdateLinkChartViewportAsync(this LinkChart linkChart, double centerX, double centerY, double zoomLevel)
    {
      // The returned task completes once the new CIM viewport has been set on the chart; the
      // viewport object is built fresh on every call.
      return QueuedTask.Run(() =>
      {
        CIMLinkChartViewport cimLinkChartViewport = new()
        {
          CenterX = centerX,
          CenterY = centerY,
          ZoomLevel = zoomLevel
        };

        ((IInternalLinkChart)linkChart).SetViewport(cimLinkChartViewport);
      });
    }

    /// <summary>
    /// Applies the view model's minimum-links filter settings to the chart; when the chart, its map
    /// or the map's operation manager is null, it returns a completed task and changes nothing.
    /// </summary>
    internal static Task UpdateLinkChartLinkFilteringAsync(this LinkChart linkChart, LinkChartFilterByLinksViewModel vm)
    {
      if (linkChart?.Map?.OperationManager is null)
        return Task.CompletedTask;

      IInternalLinkChart internalLinkChart = linkChart;

      // The timestamp is taken before queuing, so the logged duration covers time spent waiting in
      // the queue as well as the two setter calls.
      long startTime = Stopwatch.GetTimestamp();

      return QueuedTask.Run(() =>
      {
        // The view model is read when the queued work runs, not when this method is called, so
        // later edits made before it runs are the ones applied.
        internalLinkChart.SetFilterByMinLinks(vm.FilterByMinLinks);
        internalLinkChart.SetMinLinks(vm.MinLinks);

        // Convert.ToUInt32 rounds the elapsed milliseconds to a whole number.
        ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventType.Information, "Performance", "LinkChart.Load", "RunLayout", Convert.ToUInt32(Stopwatch.GetElapsedTime(startTime).TotalMilliseconds));
      });
    }

    /// <summary>
    /// Does nothing unless the chart exists and IsGraphMLDirty is true. copyToDefaultGraphFirst is
    /// passed through unchanged to WriteGraphMLToFileAsync.
    /// </summary>
    internal static Task UpdateGraphMLBinaryReferenceAsync(this LinkChart linkChart, IGraph graph, bool copyToDefaultGraphFirst = true)
    {
      if (linkChart?.IsGraphMLDirty != true)
        return Task.CompletedTask;

      if (graph is null)
      {
        // With no graph supplied, an empty DefaultGraph tagged with the chart URI and build number
        // is written instead, so the file still carries that document info.
        graph = new DefaultGraph()
        {
          // Lastly add the extension info to the document to indicate how it was written.
          Tag = new LinkChartDocumentInfo(linkChart.URI, ProDiagnosticsEventLogger.Instance.AssemblyBuildNumber)
        };
      }

      // The map, chart URI and current GraphML URI are captured before queuing; the later
      // comparison uses the URI as it was at call time.
      IInternalMap internalMap = linkChart.Map;

      string linkChartUri = linkChart.URI;
      string currentLinkChartGraphMLUri = linkChart.GraphMLURI;

      return QueuedTask.Run(async () =>
      {
        // A chart without a map ends the queued work silently, with no file written and no log
        // entry.
        if (internalMap is null)
          return;

        string graphMLUri = string.Empty;
        string graphMLBinRef = string.Empty;

        // Every call builds a new randomized name, so each save goes to a new path rather than
        // overwriting the previous GraphML file.
        graphMLUri = LinkChartUriToGraphMLUri(linkChartUri);

        graphMLBinRef = internalMap.GetLinkChartGraphMLPath(graphMLUri);

        // If the map resolves no file path, the error is logged and the method stops before the
        // disk is touched.
        if (string.IsNullOrWhiteSpace(graphMLBinRef))
        {
          ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventType.Error, "Failed to generate link chart GraphML binary reference for managed use.");
          return;
        }

        // Creates the parent directory if needed and truncates or creates the target file empty
        // before the graph is written into it.
        WriteToGraphMLBinaryReference(graphMLBinRef, string.Empty);

        // Write the GraphML to the new path
        await graph.WriteGraphMLToFileAsync(graphMLBinRef, copyToDefaultGraphFirst);

        // Update the GraphML URI value.
        string newGraphMLUri = internalMap.CreateLinkChartGraphML(graphMLBinRef);

        // Failing to register the written file leaves the chart's GraphML URI unchanged, even
        // though the file now exists on disk.
        if (string.IsNullOrWhiteSpace(newGraphMLUri))
        {
          ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventType.Error, "Failed to save link chart GraphML binary reference after write.");
          return;
        }

        // skip update if the registered uri matches the chart's current value
        if (string.Equals(currentLinkChartGraphMLUri, newGraphMLUri))
        {
          ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventType.Debug, "Link chart GraphML binary reference URI matches existing value.");
          return;
        }

        ((IInternalLinkChart)linkChart).SetGraphMLURI(newGraphMLUri);
      });
    }

    /// <summary>
    /// Keeps the text from the last slash on, swaps ".json" for an underscore, a random
    /// eleven-character token (GetRandomFileName with its dot removed) and ".xml", then prefixes
    /// the graphml path. Example: "CIMPATH=linkchart/chart1.json" becomes
    /// "CIMPATH=graphml/chart1_abcdefghijk.xml". A null URI gives "CIMPATH=graphml". Input without
    /// ".json" gets no random token.
    /// </summary>
    internal static string LinkChartUriToGraphMLUri(string linkChartUri)
    {
      string outputPhrase = linkChartUri ?? "";

      int indexOfFinalSlashBeforeNode = outputPhrase.LastIndexOf("/");

      // A slash at index 0, or no slash at all, leaves the whole string in place; otherwise the
      // slice keeps the slash itself, which becomes the separator after "graphml".
      if (indexOfFinalSlashBeforeNode > 0)
        outputPhrase = outputPhrase[indexOfFinalSlashBeforeNode..] ?? "";

      // The token is computed once, so every ".json" occurrence in the remaining text gets the
      // same suffix.
      outputPhrase = outputPhrase.Replace(".json", "_" + Path.GetRandomFileName().Replace(".", "") + ".xml");

      return $"CIMPATH=graphml{outputPhrase}";
    }

    /// <summary>
    /// Creates the file's directory when missing, then overwrites the whole file with the given
    /// text; a null value writes an empty file.
    /// </summary>
    private static void WriteToGraphMLBinaryReference(string graphMLPath, string valueToWrite)
    {
      string binDir = new FileInfo(graphMLPath).Directory.FullName;

      if (!Directory.Exists(binDir))
        Directory.CreateDirectory(binDir);

      // false parameter means will not append
      using (StreamWriter sw = new(graphMLPath, false))
      {
        sw.Write(valueToWrite ?? "");
        sw.Flush();
      }
    }

    /// <summary>
    /// Converts props on the internal Intelligence linkchart model to pro's LinkChart model
    /// </summary>
    internal static class IntelLinkChartToCIMLinkChart
    {
      /// <summary>
      /// Any value other than the two named options falls back to MapSymbology.
      /// </summary>
      internal static LinkChartSymbolizationSource GetCIMLinkChartSymbolizationSource(LinkChartNodeSymbologyType intelSymbologyType)
      {
        return intelSymbologyType switch
        {
          LinkChartNodeSymbologyType.MapSymbology => LinkChartSymbolizationSource.MapSymbology,
          LinkChartNodeSymbologyType.SingleSymbology => LinkChartSymbolizationSource.SingleSymbology,
          _ => LinkChartSymbolizationSource.MapSymbology
        };
      }

      internal static LinkChartLinkDashStyle GetLinkDashStyle(DashStyle dashStyle)
      {
        // Only the four named patterned styles are matched; a null DashStyle, DashStyles.Solid, or
        // any other instance returns Solid.
        if (dashStyle == DashStyles.Dash)
          return LinkChartLinkDashStyle.Dash;
        else if (dashStyle == DashStyles.DashDot)
          return LinkChartLinkDashStyle.DashDot;
        else if (dashStyle == DashStyles.DashDotDot)
          return LinkChartLinkDashStyle.DashDotDot;
        else if (dashStyle == DashStyles.Dot)
          return LinkChartLinkDashStyle.Dot;
        else
          return LinkChartLinkDashStyle.Solid;
      }

      /// <summary>
      /// The string is first turned into a WPF DashStyle by EdgeStyler, so the result depends on
      /// that conversion and then follows the same Solid fallback.
      /// </summary>
      internal static LinkChartLinkDashStyle GetLinkDashStyle(string dashStyle)
      {
        DashStyle intelConvertedDashStyle = EdgeStyler.LinkEffectDashStyleStringToClass(dashStyle);
        return GetLinkDashStyle(intelConvertedDashStyle);
      }
    }

    internal static class SharedCIMAndMappingConversions
    {
      /// <summary>
      /// This is the reverse of GetCIMLinkChartSymbolizationSource, with the same MapSymbology
      /// fallback for unmatched values.
      /// </summary>
      internal static LinkChartNodeSymbologyType GetIntelLinkChartNodeSymbologyType(LinkChartSymbolizationSource symbologyType)
      {
        return symbologyType switch
        {
          LinkChartSymbolizationSource.MapSymbology => LinkChartNodeSymbologyType.MapSymbology,
          LinkChartSymbolizationSource.SingleSymbology => LinkChartNodeSymbologyType.SingleSymbology,
          _ => LinkChartNodeSymbologyType.MapSymbology,
        };
      }

      /// <summary>
      /// The returned strings are the enum member names, and unmatched values give "Solid".
      /// </summary>
      internal static string GetIntelEdgeLinkDashStyleAsString(LinkChartLinkDashStyle linkDashStyle)
      {
        string dashStyleString;

        switch (linkDashStyle)
        {
          case LinkChartLinkDashStyle.Solid:
            dashStyleString = "Solid";
            break;
          case LinkChartLinkDashStyle.Dot:
            dashStyleString = "Dot";
            break;
          case LinkChartLinkDashStyle.Dash:
            dashStyleString = "Dash";
            break;
          case LinkChartLinkDashStyle.DashDot:
            dashStyleString = "DashDot";
            break;
          case LinkChartLinkDashStyle.DashDotDot:
            dashStyleString = "DashDotDot";
            break;
          default:
            dashStyleString = "Solid";
            break;
        }

        return dashStyleString;
      }

      /// <summary>
      /// Maps each CIM dash style to the matching static WPF DashStyles instance; unmatched values
      /// give DashStyles.Solid.
      /// </summary>
      internal static DashStyle GetIntelEdgeLinkDashStyle(LinkChartLinkDashStyle linkDashStyle)
      {
        DashStyle dashStyle;

        switch (linkDashStyle)
        {
          case LinkChartLinkDashStyle.Solid:
            dashStyle = DashStyles.Solid;
            break;
          case LinkChartLinkDashStyle.Dot:
            dashStyle = DashStyles.Dot;
            break;
          case LinkChartLinkDashStyle.Dash:
            dashStyle = DashStyles.Dash;
            break;
          case LinkChartLinkDashStyle.DashDot:
            dashStyle = DashStyles.DashDot;
            break;
          case LinkChartLinkDashStyle.DashDotDot:
            dashStyle = DashStyles.DashDotDot;
            break;
          default:
            dashStyle = DashStyles.Solid;
            break;
        }

        return dashStyle;
      }

      /// <summary>
      /// AlgorithmType is an alias for the same enum, so each known case returns its own member
      /// name through nameof; any value not listed returns "Clustered".
      /// </summary>
      internal static string GetIntelLayoutAlgorithm(LinkChartLayoutAlgorithm layoutAlgorithm)
      {
        switch (layoutAlgorithm)
        {
          case LinkChartLayoutAlgorithm.Clustered:
            return nameof(AlgorithmType.Clustered);
          case LinkChartLayoutAlgorithm.Organic:
            return nameof(AlgorithmType.Organic);
          case LinkChartLayoutAlgorithm.Hierarchy_TopToBottom:
            return nameof(AlgorithmType.Hierarchy_TopToBottom);
          case LinkChartLayoutAlgorithm.Hierarchy_BottomToTop:
            return nameof(AlgorithmType.Hierarchy_BottomToTop);
          case LinkChartLayoutAlgorithm.Hierarchy_LeftToRight:
            return nameof(AlgorithmType.Hierarchy_LeftToRight);
          case LinkChartLayoutAlgorithm.Hierarchy_RightToLeft:
            return nameof(AlgorithmType.Hierarchy_RightToLeft);
          case LinkChartLayoutAlgorithm.Circular_Default:
            return nameof(AlgorithmType.Circular_Default);
          case LinkChartLayoutAlgorithm.Circular_Substructures:
            return nameof(AlgorithmType.Circular_Substructures);
          case LinkChartLayoutAlgorithm.Organic_Substructures:
            return nameof(AlgorithmType.Organic_Substructures);
          case LinkChartLayoutAlgorithm.Organic_Clustered_Substructures:
            return nameof(AlgorithmType.Organic_Clustered_Substructures);
          case LinkChartLayoutAlgorithm.Organic_Clustered:
            return nameof(AlgorithmType.Organic_Clustered);
          case LinkChartLayoutAlgorithm.Tree_Multi_Parent_Tree_TopToBottom:
            return nameof(AlgorithmType.Tree_Multi_Parent_Tree_TopToBottom);
          case LinkChartLayoutAlgorithm.Tree_Multi_Parent_Tree_BottomToTop:
            return nameof(AlgorithmType.Tree_Multi_Parent_Tree_BottomToTop);
          case LinkChartLayoutAlgorithm.Tree_Multi_Parent_Tree_LeftToRight:
            return nameof(AlgorithmType.Tree_Multi_Parent_Tree_LeftToRight);
          case LinkChartLayoutAlgorithm.Tree_Multi_Parent_Tree_RightToLeft:
            return nameof(AlgorithmType.Tree_Multi_Parent_Tree_RightToLeft);
          case LinkChartLayoutAlgorithm.Tree_Mindmap_TopToBottom:
            return nameof(AlgorithmType.Tree_Mindmap_TopToBottom);
          case LinkChartLayoutAlgorithm.Tree_Mindmap_BottomToTop:
            return nameof(AlgorithmType.Tree_Mindmap_BottomToTop);
          case LinkChartLayoutAlgorithm.Tree_Mindmap_LeftToRight:
            return nameof(AlgorithmType.Tree_Mindmap_LeftToRight);
          case LinkChartLayoutAlgorithm.Tree_Mindmap_RightToLeft:
            return nameof(AlgorithmType.Tree_Mindmap_RightToLeft);
          case LinkChartLayoutAlgorithm.Tree_Compact_TopToBottom:
            return nameof(AlgorithmType.Tree_Compact_TopToBottom);
          case LinkChartLayoutAlgorithm.Tree_Compact_BottomToTop:
            return nameof(AlgorithmType.Tree_Compact_BottomToTop);
          case LinkChartLayoutAlgorithm.Tree_Compact_LeftToRight:
            return nameof(AlgorithmType.Tree_Compact_LeftToRight);
          case LinkChartLayoutAlgorithm.Tree_Compact_RightToLeft:
            return nameof(AlgorithmType.Tree_Compact_RightToLeft);
          case LinkChartLayoutAlgorithm.Balloon_Default:
            return nameof(AlgorithmType.Balloon_Default);
          case LinkChartLayoutAlgorithm.Balloon_Ray_Like:
            return nameof(AlgorithmType.Balloon_Ray_Like);
          case LinkChartLayoutAlgorithm.Radial_Default:
            return nameof(AlgorithmType.Radial_Default);
          case LinkChartLayoutAlgorithm.Radial_Dendrogram:
            return nameof(AlgorithmType.Radial_Dendrogram);
          case LinkChartLayoutAlgorithm.Hierarchy_Curves_TopToBottom:
            return nameof(AlgorithmType.Hierarchy_Curves_TopToBottom);
          case LinkChartLayoutAlgorithm.Hierarchy_Curves_BottomToTop:
            return nameof(AlgorithmType.Hierarchy_Curves_BottomToTop);
          case LinkChartLayoutAlgorithm.Hierarchy_Curves_LeftToRight:
            return nameof(AlgorithmType.Hierarchy_Curves_LeftToRight);
          case LinkChartLayoutAlgorithm.Hierarchy_Curves_RightToLeft:
            return nameof(AlgorithmType.Hierarchy_Curves_RightToLeft);
          case LinkChartLayoutAlgorithm.Hierarchy_Flowchart_TopToBottom:
            return nameof(AlgorithmType.Hierarchy_Flowchart_TopToBottom);
          case LinkChartLayoutAlgorithm.Hierarchy_Flowchart_BottomToTop:
            return nameof(AlgorithmType.Hierarchy_Flowchart_BottomToTop);
          case LinkChartLayoutAlgorithm.Hierarchy_Flowchart_LeftToRight:
            return nameof(AlgorithmType.Hierarchy_Flowchart_LeftToRight);
          case LinkChartLayoutAlgorithm.Hierarchy_Flowchart_RightToLeft:
            return nameof(AlgorithmType.Hierarchy_Flowchart_RightToLeft);
          default:
            return nameof(AlgorithmType.Clustered);
        }
      }
    }
  }
}
