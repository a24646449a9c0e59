using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.DataSourcesRaster.Utils.Logging;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  internal partial class OrthoMapper
  {
    /// <summary>
    /// The session's run state: the tool handler of its processing runs, the logger the runs and the
    /// session's messages go to (the log window and the log file), and its state flags.
    /// </summary>
    private partial class OrthoMapperSession
    {
      private GPToolExecuteHandler _gpToolsHandler;
      private ICompositeLoggerSync _logger;
      // The remote task that runs now (its status address), empty for a local run.
      private string _currentRemoteTaskID = string.Empty;
      // Told when the session's portal work makes the caller busy (see RunProductsProcessingAsync).
      private Action<bool> _externalIsBusyStateHandler;

      /// <summary>Whether the session's runs go into the geoprocessing history.</summary>
      internal bool AddToGPHistory { get; set; }

      public bool IsObliqueCollection =>
        string.Equals(WorkspaceInfo.GetProperty(esriOrthoWksProperty.ImageCollection_SubType) as string, "Oblique", StringComparison.OrdinalIgnoreCase);

      public bool IsBlockAdjusted => WorkspaceInfo.GetState() >= esriOrthoWksState.Adjustment_Refined;

      public bool HasAnalyzedTiePoints => Convert.ToInt32(WorkspaceInfo.GetProperty(esriOrthoWksProperty.ControlPoints_TiePointsCount) ?? 0) > 0;

      /// <summary>Whether the images carry a georeferencing of their own (an estimate at least).</summary>
      public bool HasBasicGeoreferencing => WorkspaceInfo.GetState() >= esriOrthoWksState.Adjustment_Estimated || AreSourceImagesExternallyAdjusted;

      /// <summary>An adjustment that has been done, and is not running now, can be reset.</summary>
      public bool CanResetAdjustment => HasSomeAdjustmentDone && !IsAdjustmentRunning;

      /// <summary>Scanned or digital aerial images whose orientation came adjusted with them (the raster type says so).</summary>
      private bool AreSourceImagesExternallyAdjusted
      {
        get
        {
          var rasterTypeParams = WorkspaceInfo.GetProcessingParameters(esriOrthoWksProcessingParamsType.BlockAdjustmentParams);
          return OrthoUtils.GetValue(rasterTypeParams, "IsExternallyAdjusted", false);
        }
      }

      #region IInspectionViewerConfigProvider

      string IInspectionViewerConfigProvider.ImageListFilePath =>
        System.IO.Path.Combine(WorkspaceInfo.GetFolderPath(esriOrthoWksFolderType.Temp) ?? string.Empty, "InspectionImageList.txt");

      string IInspectionViewerConfigProvider.InspectionFeaturesDBPath =>
        System.IO.Path.Combine(WorkspaceInfo.GetFolderPath(esriOrthoWksFolderType.Temp) ?? string.Empty, "Inspection.gdb");

      // The engine gives the workspace's spatial reference as JSON or XML text.
      SpatialReference IInspectionViewerConfigProvider.InspectionSpatialReference
      {
        get
        {
          string sr = WorkspaceInfo.GetSpatialReference();
          if (string.IsNullOrWhiteSpace(sr))
            return null;
          return sr.TrimStart().StartsWith("{") ? SpatialReferenceBuilder.FromJson(sr) : SpatialReferenceBuilder.FromXml(sr);
        }
      }

      bool IInspectionViewerConfigProvider.IsAdjusted => HasSomeAdjustmentDone;

      #endregion

      /// <summary>The results of the last run's tools by their keys; empty before a run.</summary>
      public IReadOnlyDictionary<string, IGPResult> GetToolResults() =>
        _gpToolsHandler?.GetResults() ?? new Dictionary<string, IGPResult>();

      /// <summary>Opens (or brings forward) the session's log window, with the run's handler and logger set up.</summary>
      private void ShowLogsViewer()
      {
        SetupGPToolHandlerAndLogger(false);
        (_logger?.GetLogger(typeof(IVisualLoggerSync)) as ILogsViewer)?.Activate();
      }

      /// <summary>
      /// Logs the messages to the session's logger (its log file at least); with showMsgBox the errors among
      /// them are shown too.
      /// </summary>
      internal void LogMessages(IEnumerable<Tuple<GPMessageType, string>> messages, bool showMsgBox = false)
      {
        if (messages == null)
          return;
        if (_logger == null)
          CreateLogger(true);
        var list = messages.Where(m => m != null).ToList();
        foreach (var message in list)
          _logger.LogMessage(message.Item1, message.Item2);
        if (!showMsgBox)
          return;
        var errors = list.Where(m => m.Item1 == GPMessageType.Error).Select(m => m.Item2).ToList();
        if (errors.Count > 0)
          MessageBox.Show(string.Join(Environment.NewLine, errors), string.Empty, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
      }

      void IOrthoMapperSession.LogMessages(IEnumerable<IGPMessage> messages, bool addBreakLine)
      {
        LogMessages(messages?.Where(m => m != null).Select(m => Tuple.Create(m.Type, m.Text)));
        if (addBreakLine)
          LogMessages(new[] { Tuple.Create(GPMessageType.Informative, string.Empty) });
      }
    }
  }
}
