/*
 * Represents a Data Reviewer batch job file as a project item in the Catalog. Both constructors
 * set IsInvalid from whether the file exists on disk. The item's guid selects its behaviour: for
 * "DRBatchJobProjectItem" a double-click runs the batch job over the current map extent, and a
 * batch job context menu is used; for any other guid a double-click adds the file to the project,
 * and a folder-connection menu is used. Opening the details view marks this item as the module's
 * current batch job and copies the job's metadata into the item's metadata, then builds the pane.
 */
using ESRI.ArcGIS.ItemIndex;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Metadata;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.DataReviewer;
using ArcGIS.Desktop.Internal.DataReviewer.Utilities;
using LocalDataReviewerRes = ArcGIS.Desktop.Internal.DataReviewer.LocalResources.DataReviewerRes;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.DataReviewer
{
  [Obsolete("Data quality workflows and related tools based on the Reviewer Workspace are deprecated. As a result, the Data Reviewer Assembly and Namespaces will be removed at ArcGIS Pro 4.0, the next major release. It is recommended that users migrate to ArcGIS Data Reviewer attribute rules-based workflows. Learn more about migrating to attribute rules, https://blog.example/products/data-reviewer/data-management/migrating-to-attributes-rules/", DiagnosticId = "ELRAVO40", UrlFormat = "https://blog.example/products/data-reviewer/data-management/migrating-to-attributes-rules/")]
  public sealed class ReviewerBatchJobProjectItem : ProjectItemInfoCrawl, IProjectItemImage, IProjectItemDetailsView, IProjectItemCustom
  {
    /// <summary>
    /// Both images are looked up in the application resources on first read and cached after that.
    /// </summary>
    private ImageSource _imageSmall = null;
    private ImageSource _imageLarge = null;
    //Determines validity of the batch job file location
    private Boolean _blnHasValidPath = true;
    /// <summary>
    /// Only the name-and-path constructor creates this; items built from an ItemInfoValue start
    /// with null until GetDetailsView fills it.
    /// </summary>
    private ArcGIS.Desktop.Internal.DataReviewer.BatchJobInfo _batchJobData;
    private ICommand _doubleClickCmd;

    /// <summary>
    /// The fixed guid "DRBatchJobProjectItem" set here later picks the run-batch-job command and
    /// the batch job context menu.
    /// </summary>
    internal ReviewerBatchJobProjectItem(string name, string path, string data)
      : base(new ItemInfoValue() { name = name, catalogPath = path, typeID = "file_datareviewer_batchjob", type = "DataReviewerBatchJobs", isContainer = "false", guid = "DRBatchJobProjectItem" })
    {
      (this as IProjectItemConsolidation).SetPathSaveRelative(true);
      //Checks existence of the batch job file; sets IsInvalid accordingly
      if (System.IO.File.Exists(Path))
        IsInvalid = false;
      else
        IsInvalid = true;

      // Built after the base constructor, so Name and Path already hold the values passed in.
      _batchJobData = new BatchJobInfo(Name, Path);
    }

    /// <summary>
    /// Constructor called from Add Item To Project from an existing item on disk
    /// </summary>
    internal ReviewerBatchJobProjectItem(ItemInfoValue iiv)
      : base(iiv)
    {
      //Checks existence of the batch job file; sets IsInvalid accordingly
      if (System.IO.File.Exists(iiv.catalogPath))
        IsInvalid = false;
      else
        IsInvalid = true;
    }

    #region IProjectItemCustom Members
    /// <summary>
    /// Returns null for every view name, so no custom data template is supplied.
    /// </summary>
    Tuple<string, string> IProjectItemCustom.DataTemplateInfo(string viewName)
    {
      return null;
    }

    #endregion

    #region Overrides
    /// <summary>
    /// Gets the command that is executed when users double-click the item in the Catalog pane.
    /// </summary>
    ICommand IProjectItemCustom.DoubleClickCommand
    {
      get
      {
        // The command is created on the first read and reused, so the guid is checked only once.
        if (_doubleClickCmd == null)
        {
          if (((IItemInternal)this).ItemInfoValue.guid == "DRBatchJobProjectItem")
          {
            _doubleClickCmd = new RelayCommand(() =>
            {
              return DataReviewerModule.ExecuteBatchJob(Path, "esri_dataReviewer_batchJob_currentMapExtent");
            }, () => { return DataReviewerModule.CurrentModule != null; }, true, true);
          }
          else
          {
            // The path is copied into the list when the command is built, while the run branch
            // above reads Path each time it executes.
            List<string> itemPaths = new List<string>();
            itemPaths.Add(Path);
            _doubleClickCmd = new RelayCommand(() =>
            {
              return DataReviewerModule.AddBatchJobsToProject(itemPaths);
            }, () => { return DataReviewerModule.CurrentModule != null; }, true, true);
          }
        }

        return _doubleClickCmd;
      }
    }

    /// <summary>
    /// Depends only on whether the file exists at the time of the call.
    /// </summary>
    internal bool CanAddToProject()
    {
      return HasValidPath;
    }

    [Obsolete("Data quality workflows and related tools based on the Reviewer Workspace are deprecated. As a result, the Data Reviewer Assembly and Namespaces will be removed at ArcGIS Pro 4.0, the next major release. It is recommended that users migrate to ArcGIS Data Reviewer attribute rules-based workflows. Learn more about migrating to attribute rules, https://blog.example/products/data-reviewer/data-management/migrating-to-attributes-rules/", DiagnosticId = "ELRAVO40", UrlFormat = "https://blog.example/products/data-reviewer/data-management/migrating-to-attributes-rules/")]
    public FrameworkElement GetDetailsView(uint paneID)
    {
      // Any failure while loading or storing metadata is shown to the user, and the pane is still
      // requested below.
      try
      {
        if (HasValidPath)
        {
          DataReviewerModule.CurrentBatchJobPI = this;
          // Fills the job data for items created from an ItemInfoValue, which start without it.
          if (BatchJobInfo == null)
            _batchJobData = new BatchJobInfo(Name, Path);
          // Result blocks until the metadata task finishes, and a failure in that task ends up in
          // the catch below.
          string xml = BatchJobInfo.GetMetadata().Result;
          // A null or empty result leaves the stored item metadata unchanged.
          if (!string.IsNullOrEmpty(xml))
            ItemInfoHelper.PutMetadata(Path, TypeID, xml);
        }
      }
      catch (Exception ex)
      {
        ErrorHandlingUtilities.ShowError(LocalDataReviewerRes.DataReviewer, MessageType.Error, ex);
      }
      // Returns null when the module has no metadata service. Otherwise the pane is built even
      // when the file is missing.
      if (DataReviewerModule.InternalArcGISMetadata != null)
      {
        return DataReviewerModule.InternalArcGISMetadata.GetMetadataDetailsPane(Path, ((IItemInternal)this).ItemInfoValue, DisplayType, paneID);
      }
      return null;
    }
    #endregion

    #region Properties
    internal bool HasValidPath
    {
      get
      {
        // Checks the file on disk at every read, so it reflects the current state of the path.
        return System.IO.File.Exists(Path);
      }
      set
      {
        _blnHasValidPath = value;
        // Raises change notification so that bindings read the property again.
        NotifyPropertyChanged(() => HasValidPath);
      }
    }

    ImageSource IProjectItemImage.LargeImage
    {
      get
      {
        if (_imageLarge == null)
          _imageLarge = Application.Current.Resources["DataReviewerBatchJobFile32"] as ImageSource;
        return _imageLarge;
      }
    }

    Task<ImageSource> IProjectItemImage.SmallImage
    {
      get
      {
        if (_imageSmall == null)
          _imageSmall = Application.Current.Resources["DataReviewerBatchJobFile16"] as ImageSource;
        return Task.FromResult(_imageSmall);
      }
    }

    protected override string ContextMenuID
    {
      get
      {
        // The same guid test as the double-click command keeps the menu consistent with the
        // action.
        if (((IItemInternal)this).ItemInfoValue.guid == "DRBatchJobProjectItem")
          return "esri_dataReviewer_BatchJobsContextMenu";
        else
          return "esri_dataReviewer_batchJobFolderConnectionMenu";
      }
      set
      {
        base.ContextMenuID = value;
      }
    }
    #endregion

    #region Private Functions
    protected override string GetRepairPath()
    {
      // The filter id limits the browse dialog to batch job files.
      var  browseEnvironment = new BrowseEnvironment("esri_browseDialogFilters_batchjobs");
      browseEnvironment.Title = LocalDataReviewerRes.RepairRBJTitle;
      var result = BrowseDialog.ShowDialog(browseEnvironment);
      // The item is not repaired when the dialog is cancelled or closed without a result, and an
      // empty string is returned.
      if (!result.HasValue || !result.Value)
      {
        return string.Empty;
      }

      // Only the first selected item is used.
      var selectedItem = browseEnvironment.SelectedItems.FirstOrDefault();
      if (selectedItem == null)
        return string.Empty;

      return selectedItem.Path;
    }

    #endregion


    #region Internal Properties

    /// <summary>
    /// Can be null for an item built from an ItemInfoValue until its details view has been opened.
    /// </summary>
    internal ArcGIS.Desktop.Internal.DataReviewer.BatchJobInfo BatchJobInfo
    {
      get
      {
        return _batchJobData;
      }
    }
    #endregion
  }
}
