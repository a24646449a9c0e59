using ArcGIS.Desktop.Internal.Layouts.Properties;
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes
{
  internal partial class ExportDockPaneVM : IExportStatusUpdate, IDataErrorInfo
  {
    private static readonly string status_Preparing = Resources.ExportDockPaneExportPreparing;
    private static readonly string status_InProgress = Resources.ExportDockPaneExportInProgress;
    private static readonly string status_Cancelling = Resources.ExportDockPaneExportCancelling;
    private static readonly string status_Cancelled = Resources.ExportDockPaneExportCancelled;
    private static readonly string status_Failed = Resources.ExportDockPaneExportFailed;
    private static readonly string status_Succeeded = Resources.ExportDockPaneExportSucceeded;
    private static readonly string status_SucceededWithWarnings = Resources.ExportDockPaneExportSucceededWithWarnings;

    /// <summary>The kind of pane that is exported from: the map, a layout, a report or a presentation.</summary>
    internal ExportPane ActiveExportPane => _activeExportPane;

    /// <summary>The source that the active pane exports: its map view, layout, report or presentation.</summary>
    private object ActiveExportSource
    {
      get
      {
        switch (_activeExportPane)
        {
          case ExportPane.Map: return _mapView;
          case ExportPane.Layout: return _layout;
          case ExportPane.Report: return _report;
          case ExportPane.Presentation: return _presentation;
          default: return null;
        }
      }
    }

    /// <summary>The status line of the pane.</summary>
    public string Status
    {
      get { return _status; }
      set { SetProperty(ref _status, value, () => Status); }
    }

    /// <summary>Whether the shown export can still be cancelled.</summary>
    public bool IsCancelable
    {
      get { return _isCancelable; }
      set { SetProperty(ref _isCancelable, value, () => IsCancelable); }
    }

    public string SuccessMessage
    {
      get { return _successMessage; }
      set { SetProperty(ref _successMessage, value, () => SuccessMessage); }
    }

    public string ErrorMessage
    {
      get { return _errorMessage; }
      set { SetProperty(ref _errorMessage, value, () => ErrorMessage); }
    }

    public string ViewExportedFile
    {
      get { return _viewExportedFile; }
      set { SetProperty(ref _viewExportedFile, value, () => ViewExportedFile); }
    }

    public string ViewExportedFileLocation
    {
      get { return _viewExportedFileLocation; }
      set { SetProperty(ref _viewExportedFileLocation, value, () => ViewExportedFileLocation); }
    }

    /// <summary>The alerts file that an export with warnings leaves, shown as a link.</summary>
    public string ViewAlertsFile
    {
      get { return _viewAlertsFile; }
      set { SetProperty(ref _viewAlertsFile, value, () => ViewAlertsFile); }
    }

    /// <summary>
    /// The export of the active pane's source: one instance a source, made on first use, so an
    /// export keeps running (and can be cancelled) while another source is shown.
    /// </summary>
    private ExportInstance GetOrCreateExportTask()
    {
      object source = ActiveExportSource;
      if (source == null)
        return null;
      if (!_exportInstances.TryGetValue(source, out ExportInstance export))
      {
        export = new ExportInstance(this);
        _exportInstances[source] = export;
      }
      _previousExportInstance = export;
      return export;
    }

    /// <summary>
    /// Shows an export's status when it is the export of the active pane's source; an export of
    /// another source is not handled, so its last status is shown when its source is active again.
    /// </summary>
    public bool OnStatusUpdate(IExportInstance instance, bool cloneFailed = false, bool singleRasterTileExportFailed = false)
    {
      if (instance == null || instance.ExportSource == null || instance.ExportSource != ActiveExportSource)
        return false;

      SuccessMessage = "";
      ErrorMessage = "";
      ViewAlertsFile = null;
      switch (instance.Status)
      {
        case ExportStatus.NotStarted:
          Status = "";
          IsCancelable = false;
          break;
        case ExportStatus.Initiated:
          Status = status_Preparing;
          IsCancelable = true;
          break;
        case ExportStatus.Started:
        case ExportStatus.InProgress:
          Status = string.IsNullOrEmpty(instance.DisplayMessage) ? status_InProgress : instance.DisplayMessage;
          IsCancelable = true;
          break;
        case ExportStatus.Cancelling:
          Status = status_Cancelling;
          IsCancelable = false;
          break;
        case ExportStatus.Canceled:
          Status = status_Cancelled;
          IsCancelable = false;
          break;
        case ExportStatus.Failed:
          Status = status_Failed;
          ErrorMessage = instance.ErrorMessage;
          IsCancelable = false;
          break;
        case ExportStatus.Finished:
        case ExportStatus.FinishedWithWarnings:
          // A failed clone or a single raster tile too large for memory still writes the file,
          // with alerts: they are reported as warnings.
          bool warnings = instance.Status == ExportStatus.FinishedWithWarnings || cloneFailed || singleRasterTileExportFailed;
          Status = warnings ? status_SucceededWithWarnings : status_Succeeded;
          SuccessMessage = Status;
          ViewExportedFile = instance.ViewExportedFile;
          ViewExportedFileLocation = instance.ViewExportedFileLocation;
          if (warnings)
            ViewAlertsFile = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "ExportAlerts.txt");
          IsCancelable = false;
          break;
      }
      return true;
    }

    #region IDataErrorInfo

    public string Error => _error;

    /// <summary>
    /// The export location must be valid, and a PDF's passwords, where the document is restricted,
    /// must match their confirmations.
    /// </summary>
    public string this[string columnName]
    {
      get
      {
        string error = "";
        switch (columnName)
        {
          case "ExportLocation":
            if (!_isExportLocationValid)
              error = Resources.ExportInvalidLocation;
            break;
          case "PasswordtoOpenDocument":
          case "ConfPasswordtoOpenDocument":
            if (_restrictOpeningDocument && (_passwordtoOpenDocument ?? "") != (_confPasswordtoOpenDocument ?? ""))
              error = Resources.ExportPDFDocumentOpenPasswordMismatch;
            break;
          case "PasswordtoEditDocument":
          case "ConfPasswordtoEditDocument":
            if (_restrictPrintingEditing && (_passwordtoEditDocument ?? "") != (_confPasswordtoEditDocument ?? ""))
              error = Resources.ExportPDFPermissionPasswordMismatch;
            break;
        }
        _error = error;
        return error;
      }
    }

    #endregion
  }
}
