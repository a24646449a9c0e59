/*
 * Prepares the orthorectification step's elevation settings when the step opens. It reads the
 * session workspace and builds a map of usable DEM products, keyed by marker constants for the
 * product DTM and DSM and by path for other raster datasets in the products DEM folder. It then
 * copies elevation options from the orthomosaic parameters into Settings and attaches change
 * handlers. Finally it settles the DEM mode, which custom-products wizard data can override, and
 * warns when a reference or input DEM is used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Mapping;
using System.ComponentModel;
using ArcGIS.Desktop.DataSourcesRaster.Controls;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  internal partial class OrthoProdOrthorectifyViewModel : OrthoProdProviderBase
  {
    public async override Task InitializeAsync()
    {
      var demProducts = new Dictionary<string, string>();

      if (this.Host?.GetProperty("Session") is IOrthoMapperSession session)
      {
        var workspaceInfo = session?.WorkspaceInfo;
        // Satellite workspaces never read a reference DEM, so _wksRefDEM keeps its earlier value.
        if (workspaceInfo?.GetType() != esriOrthoWksType.Satellite)
        {
          _wksRefDEM = workspaceInfo?.GetItemPath(esriOrthoWksItemType.ReferenceDEM);
        }
        string dtm = workspaceInfo?.GetItemPath(esriOrthoWksItemType.ProductDTM);
        string dsm = workspaceInfo?.GetItemPath(esriOrthoWksItemType.ProductDSM);

        if (!string.IsNullOrEmpty(dtm))
          demProducts.Add(c_USE_PROD_DTM, LocalResources.OrthoMappingResources.DTM);
        if (!string.IsNullOrEmpty(dsm))
          demProducts.Add(c_USE_PROD_DSM, LocalResources.OrthoMappingResources.DSM);

        var folder = ItemFactory.Instance.Create(workspaceInfo?.GetFolderPath(esriOrthoWksFolderType.Products_DEMs)) as FolderConnectionProjectItem;

        // Catalog item enumeration runs on the application's queued worker thread, and the method
        // awaits it before reading demProducts.
        await QueuedTask.Run(() => {
          foreach (var item in folder.GetItems())
          {
            // The product DTM and DSM paths are skipped here because they are already listed under
            // their marker keys.
            if (item.Type == "Raster Dataset" && item.Path != dtm && item.Path != dsm)
            {
              demProducts.Add(item.Path, item.Name);
            }
          }
        });
      }

      Settings.DEMProducts = demProducts;
      // Any other string, including null, falls back to InputDEM.
      Settings.DEMMode = (Settings.OrthomosaicParams.DEMMode == "RefDEM") ? esriDEMMode.RefDEM : (Settings.OrthomosaicParams.DEMMode == "DEMProduct") ? esriDEMMode.DEMProduct : esriDEMMode.InputDEM;      
      Settings.ZFactor = Settings.OrthomosaicParams.ZFactor;
      Settings.ZOffset = Settings.OrthomosaicParams.ZOffset; 
      Settings.ApplyGeoid = Settings.OrthomosaicParams.ApplyGeoid;      
      Settings.DEMProductLabel = IsCustomProductsWizardMode ? LocalResources.OrthoMappingResources.DEMProduct : LocalResources.OrthoMappingResources.UseDEMProducts;
      Settings.HasDEMProducts = demProducts.Count > 0;
      if (demProducts.Count > 0)
        Settings.SelectedDEMProduct = demProducts.Keys.FirstOrDefault();

      OrthoUtils.AddElevationSourcePicker(Settings as ObservableDynamicObject, "CollectionOrthorectificationDEMProxy", "CollectionOrthorectificationDEMPicker", null, !OWPWizardData.IsRemoteProcessingMode, LocalResources.RasterResources.SelectDEM);

      (Settings as INotifyPropertyChanged).PropertyChanged += OnSettingsChanged;
      (Settings.OrthomosaicParams as INotifyPropertyChanged).PropertyChanged += OnSettingsChanged;
      // This is assigned after the handlers are attached, so any notification it raises reaches
      // OnSettingsChanged.
      Settings.RefDEMPath = _wksRefDEM;

      if (IsCustomProductsWizardMode)
      {
        // The customization data is read dynamically, so a missing DEMProcessingIsEnabled member
        // fails only at runtime.
        dynamic demData = OWPWizardData.CustomizationParameters;
        _usingDEM = demData.DEMProcessingIsEnabled;
        if (_usingDEM)
          Settings.DEMMode = esriDEMMode.DEMProduct;
        // In custom mode, the enabled flag replaces the folder scan's result.
        Settings.HasDEMProducts = _usingDEM;
      }

      // The mode selector is shown only outside custom mode, and only when DEMProduct is chosen.
      Settings.ShowDEMMode = !IsCustomProductsWizardMode && Settings.DEMMode == esriDEMMode.DEMProduct;

      if (Settings.DEMMode == esriDEMMode.RefDEM)
      {
        // In RefDEM mode, the workspace reference DEM is written to both Settings and the
        // orthomosaic parameters.
        Settings.OrthomosaicParams.CollectionOrthorectificationDEM = Settings.CollectionOrthorectificationDEM = _wksRefDEM;
      }
      else if (Settings.DEMMode == esriDEMMode.DEMProduct && !string.IsNullOrWhiteSpace(Settings.CollectionOrthorectificationDEMProxy))
      {
        // An existing proxy value overrides the first-product default chosen earlier.
        Settings.SelectedDEMProduct = Settings.CollectionOrthorectificationDEMProxy;
      }

      if (Settings.DEMMode == esriDEMMode.RefDEM || Settings.DEMMode == esriDEMMode.InputDEM)
      {
        ShowNotification(MessageType.Warning, LocalResources.OrthoMappingResources.DEMWarning, "", -1, true, "120001193");
      }

      await base.InitializeAsync();
    }
  }
}
