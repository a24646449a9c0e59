/*
 * Runs context-menu commands for big data connection files through one shared BDCManager. Each
 * dataset command gets the context-menu project item from the core module, which is looked up by
 * id. It then reads that item's file as JSON and builds a BDCDatasetProperties for the dataset
 * whose name matches the item, before handing it to the manager. Errors from parsing and from the
 * manager calls are shown in message boxes. The module and the manager live in static fields, and
 * Dispose only sets a flag that makes Current return null from then on.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Mapping;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Documents;
using System.Xml.Schema;
using ProjItem = ArcGIS.Desktop.Core.Item;
using ArcGIS.Desktop.GeoProcessing.BDC.Pages;
using ArcGIS.Desktop.Internal.Framework;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.GeoProcessing.BDC
{
  public sealed class BDCModule : ArcGIS.Desktop.Framework.Contracts.Module, IDisposable
  {
    #region Fields

    /// <summary>
    /// Cached on the first Current access by looking up the module id; it is never cleared after
    /// that.
    /// </summary>
    private static BDCModule _module;
    /// <summary>
    /// Static and created lazily by the BDCManager property, so every command uses the same manager
    /// instance.
    /// </summary>
    private static BDCManager _bdcManager;

    /// <summary>
    /// Names of every dataset in the file last parsed by GetMFCObjectFromSelection, in file order.
    /// The list is replaced on each parse and passed to DuplicateMFC.
    /// </summary>
    private List<string> _datasetNamesList = new List<string>();
    private bool _disposed = false;

    #endregion

    /// <summary>
    /// Retrieve the singleton instance to this module here
    /// </summary>
    public static BDCModule Current
    {
      get
      {
        if (_module == null)
          _module = FrameworkApplication.FindModule("esri_bdc_module") as BDCModule;

        // Once Dispose or Uninitialize has run, Current returns null even though the cached
        // instance is still held.
        if (!_module._disposed)
          return _module;

        return null;
      }
    }


    /// <summary>
    /// Creates the manager on the first access and returns the cached one after that.
    /// </summary>
    private BDCManager BDCManager
    {
      get
      {
        if (_bdcManager == null)
          _bdcManager = new BDCManager();

        return _bdcManager;
      }
    }
    

    #region Overrides
    protected override bool Initialize()
    {
      return base.Initialize();
    }

    /// <summary>
    /// Called by Framework when ArcGIS Pro is closing
    /// </summary>
    protected override void Uninitialize()
    {
      base.Uninitialize();
      // Passing false still sets _disposed, so any later Current access returns null.
      Dispose(false);
    }

    #endregion

    #region commands    

    internal void NewBigDataConnection()
    {
      // If the pane is missing or has another view model type, the cast yields null and both calls
      // below are skipped.
      var dockPaneViewModel = FrameworkApplication.DockPaneManager.Find("esri_bdc_NewBigDataConnectionDockPane") as BDCWizardDockPaneViewModel;

      // Initialize runs on every invocation, before the pane is activated.
      dockPaneViewModel?.Initialize();

      dockPaneViewModel?.Activate();
    }

    /// <summary>
    /// Declared async void, so callers cannot await it. Only exceptions thrown by the sync step are
    /// caught here.
    /// </summary>
    internal async void SyncMFCDatasetsAsync()
    {
      if (InternalCoreModule == null)
        return;
      var selectedItem = InternalCoreModule.GetContextMenuProjectItem();

      if (selectedItem == null)
        return;

      try
      {
        // The sync works on the whole file path of the context-menu item, not on a single dataset.
        await BDCManager.SyncMFCDatasets(selectedItem.PhysicalPath);
      }
      catch (Exception ex)
      {
        DialogManager.ShowMessageBox(ex.Message, LocalResources.BDCResources.BDC_Error, MessageBoxButton.OK, MessageBoxImage.Error);
        return;
      }

      // After a successful sync, the item from GetContextItem is refreshed so that a container
      // shows its updated children.
      var projectItem = InternalCoreModule.GetContextItem();

      if (projectItem == null)
        return;

      if (projectItem?.IsContainer == true)
      {
        // RefreshChildren runs on the QueuedTask worker thread, and the method awaits it before
        // returning.
        await QueuedTask.Run(() =>
        {

          ((IItemInternal)(projectItem)).RefreshChildren(null);
        });

      }
    }

    internal void ShowBDCProjectItemProperties()
    {
      if (InternalCoreModule == null)
        return;
      var selectedItem = InternalCoreModule.GetContextMenuProjectItem();

      if (selectedItem == null)
        return;

      try
      {
        BDCDatasetProperties datasetProperties = GetMFCObjectFromSelection(selectedItem);
        if (datasetProperties== null)
        {
          DialogManager.ShowMessageBox(LocalResources.BDCResources.BDC_Error_NoDatasetFoundInFile, 
                                        LocalResources.BDCResources.BDC_Error,MessageBoxButton.OK, MessageBoxImage.Warning);
          return;
        }
        // The same properties object is passed both as the one-element selection array and as the
        // item to show.
        BDCManager.ShowBDCProperties(new object[] { datasetProperties }, datasetProperties);
      }
      catch (Exception ex)
      {
        DialogManager.ShowMessageBox(ex.Message, LocalResources.BDCResources.BDC_Error, MessageBoxButton.OK, MessageBoxImage.Error);
      }
    }

    internal void RemoveMFCProjectItem()
    {
      if (InternalCoreModule == null)
        return;
#pragma warning disable ElraVoInternal001 // Internal Esri-use only APIs
      var selectedItem = InternalCoreModule.GetContextMenuProjectItem();
#pragma warning restore ElraVoInternal001 // Internal Esri-use only APIs
      if (selectedItem == null)
        return;

      try
      {
        BDCDatasetProperties datasetProperties = GetMFCObjectFromSelection(selectedItem);
        if (datasetProperties == null)
        {
          DialogManager.ShowMessageBox(LocalResources.BDCResources.BDC_Error_NoDatasetFoundInFile, 
                                      LocalResources.BDCResources.BDC_Error, MessageBoxButton.OK, MessageBoxImage.Warning);
          return;
        }

        // GetMFCObjectFromSelection above must succeed first, because RemoveMFC receives only the
        // parsed dataset properties.
        BDCManager.RemoveMFC(datasetProperties);
      }
      catch (Exception ex)
      {
        DialogManager.ShowMessageBox(ex.Message, LocalResources.BDCResources.BDC_Error_ErrorWhilePreviewingDataset, MessageBoxButton.OK, MessageBoxImage.Error);
      }
    }

    internal void DuplicateMFCProjectItem()
    {
      if (InternalCoreModule == null)
        return;
#pragma warning disable ElraVoInternal001 // Internal Esri-use only APIs
      var selectedItem = InternalCoreModule.GetContextMenuProjectItem();
#pragma warning restore ElraVoInternal001 // Internal Esri-use only APIs
      if (selectedItem == null)
        return;

      try
      {
        BDCDatasetProperties datasetProperties = GetMFCObjectFromSelection(selectedItem);
        if (datasetProperties == null)
        {
          DialogManager.ShowMessageBox(LocalResources.BDCResources.BDC_Error_NoDatasetFoundInFile, 
                                        LocalResources.BDCResources.BDC_Error, MessageBoxButton.OK, MessageBoxImage.Warning);
          return;
        }

        // _datasetNamesList was just filled by GetMFCObjectFromSelection, so it holds every
        // dataset name in this file.
        BDCManager.DuplicateMFC(datasetProperties, _datasetNamesList);
      }
      catch (Exception ex)
      {
        DialogManager.ShowMessageBox(ex.Message, LocalResources.BDCResources.BDC_Error_ErrorWhileDuplicatingDataset, MessageBoxButton.OK, MessageBoxImage.Error);
      }
    }

    internal void PreviewMFCProjectItem()
    {
      if (InternalCoreModule == null)
        return;
      var selectedItem = InternalCoreModule.GetContextMenuProjectItem();

      if (selectedItem == null)
        return;

      try
      {
        BDCDatasetProperties datasetProperties = GetMFCObjectFromSelection(selectedItem);
        if (datasetProperties == null)
        {
          DialogManager.ShowMessageBox(LocalResources.BDCResources.BDC_Error_NoDatasetFoundInFile, 
                                      LocalResources.BDCResources.BDC_Error, MessageBoxButton.OK, MessageBoxImage.Warning);
          return;
        }

        BDCManager.PreviewMFC(datasetProperties);
      }
      catch (Exception ex)
      {
        DialogManager.ShowMessageBox(ex.Message, LocalResources.BDCResources.BDC_Error_ErrorWhilePreviewingDataset, MessageBoxButton.OK, MessageBoxImage.Error);
      }

    }

    /// <summary>
    /// Parses the selected item's file as a JSON object with a datasets array and finds the entry
    /// whose name equals the item name. It also rebuilds _datasetNamesList as a side effect.
    /// Returns null for an empty file or an empty datasets array.
    /// </summary>
    private BDCDatasetProperties GetMFCObjectFromSelection(ProjItem selectedItem)
    {
      _datasetNamesList = new List<string>();

      // A missing or unreadable file throws here, and the calling command shows the exception in a
      // message box.
      string mfcContent = File.ReadAllText(selectedItem.PhysicalPath, Encoding.UTF8);
      if (!String.IsNullOrEmpty(mfcContent))
      {
        dynamic dataContractObj = JsonConvert.DeserializeObject<object>(mfcContent);

        // The explicit cast throws if datasets is absent or is not a JSON array.
        JArray datasets = (JArray)dataContractObj.datasets;

        if (datasets.Count() == 0)
          return null;

        var indexFound = -1;
        var currentIndex = 0;
        // Every name is collected, and later matches overwrite earlier ones. For names a, b, a and
        // a selected item named a, indexFound ends at 2.
        foreach (dynamic dataset in datasets)
        {
          var datasetName = dataset.name.Value;
          _datasetNamesList.Add(datasetName);
          if (datasetName == selectedItem.Name)
            indexFound = currentIndex;

          currentIndex++;
        }

        // With no match, only the path, the name and the combined path are filled. For path D:\f
        // and name roads, the combined path is D:\f\roads.
        if (indexFound == -1)
        {
          return new BDCDatasetProperties(selectedItem.PhysicalPath,
                                        selectedItem.Name,
                                        selectedItem.PhysicalPath + @"\" + selectedItem.Name,
                                        null, null, null,
                                        null, null, null,
                                        null);
        }
        else
        {
          // The file format is read from properties.fileformat, and the filter expression starts
          // as a new empty QueryBuilderExpression. Fields, geometry, time, properties and filter
          // are passed as raw JSON tokens.
          return new BDCDatasetProperties(selectedItem.PhysicalPath,
                                          dataContractObj.datasets[indexFound].name.Value,
                                          selectedItem.PhysicalPath + @"\" + dataContractObj.datasets[indexFound].name.Value,

                                          dataContractObj.datasets[indexFound].properties.fileformat.Value,
                                          new QueryBuilderExpression(),
                                          dataContractObj.datasets[indexFound].fields,
                                          dataContractObj.datasets[indexFound].geometry,
                                          dataContractObj.datasets[indexFound].time,
                                          dataContractObj.datasets[indexFound].properties,
                                          dataContractObj.datasets[indexFound].filter
                                          );
        }
      }

      // Reached only when the file is empty, and callers treat this the same as no dataset found.
      return null;
    }

    #region Default Disposable Pattern
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Can be called repeatedly, since only the first call changes state. The disposing argument
    /// does not affect what happens.
    /// </summary>
    public void Dispose(bool disposing)
    {
      if (!_disposed)
      {

        _disposed = true;
      }
    }



    #endregion
    #endregion

    /// <summary>
    /// Looked up again on every access rather than cached. It is null if the module is not found or
    /// does not implement the interface, and every command then returns early.
    /// </summary>
    internal static IInternalCoreModule InternalCoreModule
    {
      get { return FrameworkApplication.FindModule("esri_core_module") as IInternalCoreModule; }
    }
  }

}
