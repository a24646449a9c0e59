/*
 * Saves reports in two ways. SaveAsReportFile.ApplyAsync writes a report to a .rptx file.
 * ConvertReportToTemplate.ApplyAsync writes it as a .rptt template, with a browse dialog that
 * starts in the reports module's custom template folder. Both ask for a target, build a
 * LayerShareInfo whose only path is the report URI, run the sharing service call on the queued
 * task behind a progress dialog and refresh the target folder. The report view buttons start them
 * through Util.NonAwaitCall, and the project-item button loads the report on the queued task
 * before awaiting the save.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Reports;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Internal.Reports;
using ServiceContracts;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Sharing
{
  internal class SaveAsReportFile : Button
  {
    protected override void OnClick()
    {
      ArcGIS.Desktop.Reports.Report report = ReportViewInternal.Active?.Report;
      if (report != null)
      {
        // OnClick is synchronous, so the task from ApplyAsync is handed to Util.NonAwaitCall
        // instead of being awaited.
        Util.NonAwaitCall(() => { return ApplyAsync(report); });
      }
    }

    public static async Task ApplyAsync(ArcGIS.Desktop.Reports.Report report)
    {
      if (report == null)
        return;

      string reportFileName = report.Name;
      reportFileName += ".rptx";

      string fileName = SharingHelper.ShowBrowseDialog(reportFileName,
          Properties.Resources.ReportSaveAsCaption, "esri_browseDialogFilters_local_reports_rptx", "rptx", true);
      if (fileName == null)
        return;

      // With one report the share info is filled directly: layerCount is 1, and the report URI is
      // both the only layer path and the active path.
      var shareInfo = new LayerShareInfo
      {
        name = Path.GetFileName(fileName),
        onPremisePath = Path.GetDirectoryName(fileName),
        repositoryID = (Project.Current.GetID()),
        layerPaths = new string[] { report.URI },
        layerCount = 1,
        activeMapPath = report.URI
      };

      // The progressor source is disposed in finally rather than in a using block, so it is
      // released whether the save succeeds or throws.
      ProgressDialog progressDialog = new ProgressDialog(Properties.Resources.SavingAsReportFile, false);
      ProgressorSource progSource = new ProgressorSource(progressDialog);

      try
      {
        // Unlike the layout and map saves, the try surrounds the await, so an exception from the
        // queued work comes out here and is caught below.
        await QueuedTask.Run(() =>
        {
          SharingModule.SharingService.SaveReportFile(ref shareInfo);
          SharingModule.CoreInternal.RefreshParentAsync((System.IO.Path.Combine(shareInfo.onPremisePath, fileName)));
        }, progSource.Progressor);
      }
      catch (Exception ex)
      {
        Trace.WriteLine(ex);
        DialogManager.ShowMessageBox(string.Format(Properties.Resources.FaileToSaveMessage, fileName),
          Properties.Resources.ErrorTitle, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
      }
      finally
      {
        progSource.Dispose();
      }
    }
  }

  internal class ConvertReportToTemplate : Button
  {
    protected override void OnClick()
    {
      ArcGIS.Desktop.Reports.Report report = ReportViewInternal.Active?.Report;
      if (report != null)
      {
        // As in SaveAsReportFile, the task is passed to Util.NonAwaitCall because OnClick cannot
        // await.
        Util.NonAwaitCall(() => { return ApplyAsync(report); });
      }
    }

    public static async Task ApplyAsync(ArcGIS.Desktop.Reports.Report report)
    {
      if (report == null)
        return;

      // A file-browsing filter limited to *.rptt, used with a single-select dialog in save mode.
      BrowseProjectFilter browsefilter = BrowseProjectFilter.GetFilter("esri_browseDialogFilters_browseFiles");
      browsefilter.BrowsingFilesMode = true;
      browsefilter.Name = Properties.Resources.ReportCustomTemplate;
      browsefilter.FileExtension = "*.rptt";

      var reportsModule = ReportsModule.Current as IReportsModuleInternal;
      // The dialog opens in the reports module's custom template path, with environment variables
      // expanded, and proposes the report name plus .rptt.
      var browseItem = new BrowseEnvironment(string.Empty)
      {
        Filter = browsefilter,
        Title = Properties.Resources.ReportSaveAsTemplate,
        IsSaveMode = true,
        IsMultipleSelect = false,
        InitialLocation = System.Environment.ExpandEnvironmentVariables(reportsModule?.ReportCustomTemplatePath),
        SaveLocation = true,
        SelectedText = report.Name + ".rptt"
      };

      string fileName = SharingHelper.ShowBrowseDialog(browseItem, "rptt");
      if (fileName == null)
        return;

      var shareInfo = new LayerShareInfo
      {
        name = Path.GetFileName(fileName),
        onPremisePath = Path.GetDirectoryName(fileName),
        repositoryID = (Project.Current.GetID()),
        layerPaths = new string[] { report.URI },
        layerCount = 1,
        activeMapPath = report.URI
      };

      ProgressDialog progressDialog = new ProgressDialog(Properties.Resources.SavingAsReportTemplate, false);
      // Disposed in the finally below, on success and on failure alike.
      ProgressorSource progSource = new ProgressorSource(progressDialog);

      try
      {
        await QueuedTask.Run(() =>
        {
          SharingModule.SharingService.ConvertReportToTemplate(ref shareInfo);
          SharingModule.CoreInternal.RefreshParentAsync((System.IO.Path.Combine(shareInfo.onPremisePath, fileName)));
        }, progSource.Progressor);
      }
      catch (Exception ex)
      {
        Trace.WriteLine(ex);
        DialogManager.ShowMessageBox(string.Format(Properties.Resources.FaileToSaveMessage, fileName),
          Properties.Resources.ErrorTitle, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
      }
      finally
      {
        progSource.Dispose();
      }
    }
  }

  internal class SaveAsReportFileProjectItem : Button
  {
    /// <summary>
    /// True only when the context menu reports exactly one report project item; a null list
    /// disables the button.
    /// </summary>
    private bool IsSingleLayoutProjectItemSelected
    {
      get
      {
        var projectItems = SharingModule.CoreInternal.GetContextMenuProjectItems<ReportProjectItem>();

        if (projectItems == null)
          return false;

        return projectItems.Count() == 1;
      }
    }

    protected override void OnUpdate()
    {
      //Enable if there is a single report project item selected
      Enabled = IsSingleLayoutProjectItemSelected;
      base.OnUpdate();
    }

    protected override async void OnClick()
    {
      ReportProjectItem projectItem = SharingModule.CoreInternal.GetContextMenuProjectItem() as ReportProjectItem;

      if (projectItem == null)
        return;

      // GetReport runs on the queued task, and a null report ends the click.
      var report = await QueuedTask.Run(() => { return projectItem.GetReport(); });
      if (report != null)
      {
        await SaveAsReportFile.ApplyAsync(report);
      }
    }
  }
}
