/*
 * Supplies the mapping module's helpers for creating and opening maps, reading registry-backed
 * feature switches, showing raster custom colorizers in the symbology dock pane, importing mobile
 * scenes, and exposing mapping settings through IMappingSettingsInternal. Each registry switch is
 * read once and then cached in a nullable field, so later registry edits are not picked up by this
 * instance. Setting setters write to Properties.Settings.Default and save straight away. Font
 * information is queried once from the text symbol font service and kept in a shared list, which
 * QueryFontInfo and SetDefaultFont build on. Several members first check that they are on the
 * worker thread.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Metadata;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Internal.Mapping.TOC;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Mapping.Controls;
using Properties = ArcGIS.Desktop.Internal.Mapping.Properties;

namespace ArcGIS.Desktop.Mapping
{
  #region Mapping Module
  internal sealed partial class MappingModule : Module, IDesignViewItem, IInternalDesignView, ILinkChartSync, _ILabelingServiceCallback, _IAnalyst3DLayerServiceCallback, _IMapAuthoringServiceCallback, _IRendererServiceCallback, IInternalMappingItemInfo, IInternalMappingModule, IArcGISModuleMetadata, IDataSourcesContentProvider, IMappingSettingsInternal, IPreplannedMapAreasHelper, _IObject3DRenderingFilterServiceCallback, IOrientedImagerySync, IPointCloudLayerSync, ITimelineSync, IVoxelLayerSync
  {
    /// <summary>
    /// Internal method used to grab one of DataSourceCategory's assigned items.
    /// </summary>
    /// <remarks>Could return null</remarks>
    internal static DataSourceCategory GetSelectedDataSourceCategory()
    {
      // Returns null when no TOC is active or when it has no most recently selected data source
      // category; otherwise it returns that category unchanged.
      MapTOC activeTOC = ActiveTOC;
      if (activeTOC == null)
        return null;
      DataSourceCategory mostRecentlySelectedDataSourceCategory = activeTOC.MostRecentlySelectedDataSourceCategory;
      if (mostRecentlySelectedDataSourceCategory == null)
        return null;
      return mostRecentlySelectedDataSourceCategory;
    }

    internal Task<MapInfo> CreateOrOpenNewMapAsync(string mapName = null)
    {
      // Always builds a standard 2D map and opens it in a view; mapName is passed through
      // unchanged.
      return InternalOpenCreateNewMapAsync(MapType.Map, true, MapViewingMode.Map, mapName);
    }

    /// <summary>
    /// Creates the map under a progressor, optionally opens and activates a pane for it, and
    /// returns a MapInfo holding the new map's name and URI. It returns null when creation yields
    /// no map. When open is false, no pane is created and ActiveMapViewInternal is left untouched.
    /// </summary>
    internal async Task<MapInfo> InternalOpenCreateNewMapAsync(MapType mapType, bool open, MapViewingMode mapViewingMode, string mapName = null)
    {
      Mapping.Map newMap = null;
      // Catalog find initialization is finished before the map creation call starts.
      CatalogFindManager.FinishInitialization();
      // The progress text depends on the viewing mode: stereo maps get their own message. The
      // progressor source is disposed as soon as creation completes.
      using (var progSource = new ProgressorSource(mapViewingMode == MapViewingMode.MapStereo ? Properties.Resources.OpeningNewStereoMap : Properties.Resources.OpeningNewMap, false))
      {
        newMap = await Internal.CreateNewMapAsync(progSource.Progressor, mapViewingMode, mapType, false, mapName);
      } 

      if (newMap == null)
        return null;
      // The new map's URI is cleared from MapControl's removed-map tracking before any view is
      // created for it.
      MapControl.RemoveRemovedMap(newMap.URI);

      IMapPane mapPane = null;
      if (open) //open a view
      {
        mapPane = CreateMapPane(newMap.URI, mapViewingMode);
        (mapPane as Pane).Activate();
      }

      var actionParam = new MapInfo();
      actionParam.Name = newMap.Name;
      actionParam.URI = newMap.URI;

      // This runs only when a pane was opened; if that pane has no MapView, the active internal
      // view is set to null.
      if (mapPane != null)
        ActiveMapViewInternal = (mapPane.MapView != null) ? mapPane.MapView.MapViewInternal : null;
      return actionParam;
    }

    #region IInternalMappingItemInfo Members

    /// <summary>
    /// A null item yields an empty preview control; a supported item yields a control with its
    /// content set; an unsupported item yields null.
    /// </summary>
    public IInternalMapPreview CreatePreview(Item item)
    {
      if (item == null || (MapControlContentFactory.IsItemSupported(item)))
      {
        IInternalMapPreview preview = new MapPreviewControl();
        if (item != null)
          preview.SetViewContent(item);
        return preview;
      }
      return null;
    }
    #endregion

    // should be false if no coordinate systems are installed on the machine - (GCS and PCS stand alone only). 
    internal bool IsCoordinateSystemsDataInstalled
    {
      get
      {
        // The first access does up to three registry lookups; the result is then cached, and later
        // accesses return it without touching the registry.
        if (_isCoordinateSystemsDataInstalled.HasValue)
          return _isCoordinateSystemsDataInstalled.Value;
        // Lookup order is HKCU, then the 32-bit WOW6432Node view under HKLM, then native HKLM.
        // Each later lookup runs only when the ones before it found no key or threw. Example: key
        // absent in HKCU but present under WOW6432Node gives true, and the third lookup is
        // skipped.
        try
        {
          using (Microsoft.Win32.RegistryKey cdr = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\ESRI\Data\CoordinateSystemsData"))
          {
            _isCoordinateSystemsDataInstalled = (cdr != null);
          }
        }
        catch
        {
          _isCoordinateSystemsDataInstalled = false; // default
        }
        if (_isCoordinateSystemsDataInstalled.HasValue && (_isCoordinateSystemsDataInstalled == false))
        {
          try
          {
            using (Microsoft.Win32.RegistryKey cdr = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\WOW6432Node\ESRI\Data\CoordinateSystemsData"))
            {
              _isCoordinateSystemsDataInstalled = (cdr != null);
            }
          }
          catch
          {
            _isCoordinateSystemsDataInstalled = false; // default
          }
        }
        if (_isCoordinateSystemsDataInstalled.HasValue && (_isCoordinateSystemsDataInstalled == false))
        {
          try
          {
            using (Microsoft.Win32.RegistryKey cdr = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\ESRI\Data\CoordinateSystemsData"))
            {
              _isCoordinateSystemsDataInstalled = (cdr != null);
            }
          }
          catch
          {
            _isCoordinateSystemsDataInstalled = false; // default
          }
        }
        // Every path above assigns the field, so reading Value here cannot throw.
        return _isCoordinateSystemsDataInstalled.Value;
      }
    }

    // should debug keys be enabled
    internal bool DebugKeysEnabled
    {
      get
      {
        // Only a registry value stored as Int32 and equal to 1 enables debug keys. A missing
        // Settings key, a missing value, a non-integer value such as the string "1", or any
        // exception all cache false.
        if (_debugKeysEnabled.HasValue)
          return _debugKeysEnabled.Value;
        try
        {
          // The key path is built from the running product's ProductID, so each product reads its
          // own Settings key.
          using (Microsoft.Win32.RegistryKey cdr = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\ESRI\" + global::ArcGIS.Desktop.Internal.Framework.FrameworkApplication.ProductID + "\\Settings"))
          {
            if (cdr == null)
            {
              _debugKeysEnabled = false;
              return _debugKeysEnabled.Value;
            }
            object value = cdr.GetValue("EnableDebugKeys");
            if (value == null || !(value is Int32))
            {
              _debugKeysEnabled = false;  // default
              return _debugKeysEnabled.Value;
            }
            _debugKeysEnabled = (int)value == 1;
          }
        }
        catch
        {
          _debugKeysEnabled = false;  // default
        }
        return _debugKeysEnabled.Value;
      }
    }

    // should we use mesh's built in tricks
    internal bool EnableSmartMesh
    {
      get
      {
        // Follows the same rules as DebugKeysEnabled, using the EnableSmartMesh value. Example: a
        // DWORD of 2 caches false, because only exactly 1 counts.
        if (_enableSmartMesh.HasValue)
          return _enableSmartMesh.Value;
        try
        {
          using (Microsoft.Win32.RegistryKey cdr = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\ESRI\" + global::ArcGIS.Desktop.Internal.Framework.FrameworkApplication.ProductID + "\\Settings"))
          {
            if (cdr == null)
            {
              _enableSmartMesh = false;
              return _enableSmartMesh.Value;
            }
            object value = cdr.GetValue("EnableSmartMesh");
            if (value == null || !(value is Int32))
            {
              _enableSmartMesh = false;  // default
              return _enableSmartMesh.Value;
            }
            _enableSmartMesh = (int)value == 1;
          }
        }
        catch
        {
          _enableSmartMesh = false;  // default
        }
        return _enableSmartMesh.Value;
      }
    }

    // should invalid event checks be visibile on TOC in 3.0
    internal bool IsInvaldEventChecksVisibleAt30
    {
      get
      {
        // Follows the same rules with the ShowInvalidEventChecks30 value; the result is cached
        // after the first read.
        if (_isInvaldEventChecksVisible.HasValue)
          return _isInvaldEventChecksVisible.Value;
        try
        {
          using (Microsoft.Win32.RegistryKey cdr = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\ESRI\" + global::ArcGIS.Desktop.Internal.Framework.FrameworkApplication.ProductID + "\\Settings"))
          {
            if (cdr == null)
            {
              _isInvaldEventChecksVisible = false;
              return _isInvaldEventChecksVisible.Value;
            }
            object value = cdr.GetValue("ShowInvalidEventChecks30");
            if (value == null || !(value is Int32))
            {
              _isInvaldEventChecksVisible = false;  // default
              return _isInvaldEventChecksVisible.Value;
            }
            _isInvaldEventChecksVisible = (int)value == 1;
          }
        }
        catch
        {
          _isInvaldEventChecksVisible = false;  // default
        }
        return _isInvaldEventChecksVisible.Value;
      }
    }

    internal bool IsSimulationEnabled
    {
      get
      {
        // Not cached: every read checks the advanced license again.
        return LicensingUtilities.HasAdvancedLicense();
      }
    }

    internal static SymbologyDockPaneContentProvider RetrieveSymbologyDockPane()
    {
      // Throws instead of returning null, so callers can use the result directly;
      // SetRasterCustomColorizerInSymbologyDockPane catches this exception.
      var symbologyDockPaneVM = SymbolizerUtils.InstantiateSymbologyDockPane();
      if (symbologyDockPaneVM == null)
        throw new Exception("ActivateSymbologyDockPane failed : symbology dock pane view model is null");

      return symbologyDockPaneVM;
    }

    internal static void ActivateSymbologyDockPane(SymbologyDockPaneContentProvider symbologyDockPaneVM, bool waitForIdle = false)
    {
      // A null view model is ignored, and the visibility state is not activated in that case.
      if (symbologyDockPaneVM == null)
        return;

      // The pane visibility state is activated before the pane itself.
      FrameworkApplication.State.Activate("esri_mapping_symbologyPaneVisibility");
      
      // With waitForIdle, activation is queued until the framework is idle and passes true to
      // Activate. In test mode, activation always happens immediately.
      if (waitForIdle && !FrameworkApplication.TestMode)
      {
        FrameworkApplication.QueueIdleAction(() => { symbologyDockPaneVM.Activate(true); });
      }
      else
      {
        symbologyDockPaneVM.Activate();
      }     
    }

    /// <summary>
    /// Finds the custom colorizer matching colorizerName, applies it to the most recently selected
    /// raster layer, then shows that layer's colorizer in the symbology dock pane. Any exception,
    /// including the ones thrown here for a missing layer or a failed deserialization, is caught
    /// and only written to Trace, so callers never see a failure.
    /// </summary>
    internal static async Task SetRasterCustomColorizerInSymbologyDockPane(string colorizerName)
    {
      try
      {
        var selectedLayer = MapTOC_MostRecentlySelectedRasterLayer;
        if (selectedLayer == null)
          throw new Exception("MappingModule:SetRasterCustomColorizerInInSymbologyDockpane failed : selected TOC layer is null");

        IInternalBasicRasterLayer rasterLayerInternal = MapTOC_MostRecentlySelectedRasterLayer as BasicRasterLayer;

        // The colorizer lookup and assignment are skipped when the layer already uses this custom
        // symbology name; the pane is still shown afterwards.
        if (rasterLayerInternal.CustomSymbologyName != colorizerName)
        {
          string colorizerXml = "";
          string VariableName = "";
          string RFTName = "";
          // Only the text after the first colon is matched. Example: "Custom:Foo" splits into
          // ["Custom","Foo"], so any colorizer whose Name starts with "Foo" matches. A name
          // without a colon skips the search entirely, and colorizerXml stays empty.
          string[] heading = colorizerName.Split(':');
          var toComparecustomColorizers = await QueryLayerCustomColorizersAsync(selectedLayer.ProjectID, selectedLayer.Map.URI, selectedLayer.URI, Progressor.None);
          if (heading.Length > 1)
          {
            // When the query returns null, the lifted comparison with a null Length is false, so
            // the loop does not run.
            for (int i = 0; i < toComparecustomColorizers?.Length; i++)
            {
              CIMRasterColorizer colorizer = await Util.DeserializeCIMObjectAsync<CIMRasterColorizer>(toComparecustomColorizers[i]);
              if (colorizer == null)
                throw new Exception("SetRasterCustomColorizerInSymbology DeserializeXMLEx failed");
              string candidateName = colorizer.Name;
              // The first colorizer whose name starts with the requested text wins; break stops
              // the search there. The match is case-sensitive.
              if (candidateName.StartsWith(heading[1]))
              {
                colorizerXml = toComparecustomColorizers[i];
                // Names with more than three backslash-separated parts carry a second segment that
                // becomes VariableName when the third segment is "variable" in any case, and
                // RFTName otherwise. Example: "Foo\Elev\variable\x" sets VariableName to "Elev".
                string[] partNames = candidateName.Split('\\');
                if (partNames.Length > 3)
                {
                  if (partNames[2].ToLower() == "variable")
                    VariableName = partNames[1];
                  else
                    RFTName = partNames[1];
                }
                break;
              }
            }
          }


          if (colorizerXml != null)
          {
            await SetRasterCustomColorizer(rasterLayerInternal, VariableName, RFTName, colorizerName, colorizerXml);
          }
        }

        // Steps run in order: build the layer content, show it in the pane, await the raster
        // colorizer view, then activate the pane with that content already in place.
        var rasterLayerPropsContVm = new LayerSymbologyContentProvider(selectedLayer);

        var symbologyDockPaneVM = RetrieveSymbologyDockPane();
        symbologyDockPaneVM.ShowLayerContent(new LayerContentIdentifier(selectedLayer), rasterLayerPropsContVm);

        await rasterLayerPropsContVm.ShowRasterColorizer();

        ActivateSymbologyDockPane(symbologyDockPaneVM);
      }
      catch (Exception ex)
      {
        System.Diagnostics.Trace.WriteLine("--- Symbology dock pane : begin ---");
        System.Diagnostics.Trace.WriteLine(ex.Message);
        System.Diagnostics.Trace.WriteLine("--- Symbology dock pane : end ---");
      }
    }

    internal static bool IsSingleItemSelected
    {
      get
      {
        // True when exactly one catalog item is selected, or when nothing is selected but the
        // catalog is a project view with a current item. It is false when there is no active
        // catalog window or when two or more items are selected.
        var catalog = Core.Project.GetActiveCatalogWindow();
        if (catalog == null)
          return false;
        if (catalog.SelectionCount == 1)
          return true;
        if (catalog.SelectionCount == 0 && catalog is IProjectView && (catalog as IProjectView).CurrentItem != null)
          return true;
        return false;
      }
    }

    #region Common Repo
    /// <summary>
    /// Specifies whether to sync cursor positions or not.
    /// </summary>
    public bool EnableCursorSync
    {
      // Returns false when no sync manager exists.
      get { return (MapViewSyncManager.Manager?.EnableCursorSync)??false; }
    }

    #endregion

    #region MotionImageryModule

    internal static IInternalMotionImageryModule InternalMotionImageryModule
    {
      get
      {
        // Looked up on every access and not cached; the result is null when the module is not
        // found or does not implement the interface.
        return FrameworkApplication.FindModule("esri_motionimagery") as IInternalMotionImageryModule;
      }
    }

    #endregion

    #region Intel Module

    internal static IInternalIntelModule InternalIntelModule
    {
      get
      {
        // Cached in a static field once a lookup returns non-null; a null result means the lookup
        // runs again on the next access.
        if (_internalIntelModule == null)
          _internalIntelModule = FrameworkApplication.FindModule("esri_intel_linkchart_module") as IInternalIntelModule;

        return _internalIntelModule;
      }
    }
    #endregion Intel Module

    /// <summary>
    /// Must run on the worker thread. Creates a map from the mobile scene, opens its view outside
    /// test mode, posts a success notification and returns the new map URI. The progress source is
    /// disposed by the outer finally on every path, including the early null returns.
    /// </summary>
    private string OpenImportMobileScene(string mobileScenePath)
    {
      Utilities.EnsureWorkerThread();
      string mapUri = null;

      var progSrc = new CancelableProgressorSource(new ProgressDialog(Properties.Resources.MapImport_Title, Properties.Resources.MapImport_Cancel, 1, false));
      try
      {
      try
      {
        var itemInfoValue = ItemInfoHelper.GetItemInfoValue(mobileScenePath, String.Empty);
        // When the item info cannot be resolved, the method returns null without an error message
        // or notification.
        if (itemInfoValue.HasValue == false)
          return null;

        mapUri = MapAuthoringService.CreateNewMapFromMobileScene(Core.Project.Current.GetID(), itemInfoValue.Value);
        if (String.IsNullOrEmpty(mapUri))
          return null;

        //Open the new map
        var mapItem = Core.Project.Current.FindItem(mapUri) as IItemInternal;
        // The view is not opened in test mode, and a found item that is not an IItemInternal is
        // not opened.
        if (mapItem != null && (!FrameworkApplication.TestMode))
          mapItem.OpenView();
      }
      catch (Exception ex)
      {
        // On failure the error is traced and shown in a message box, and no success notification
        // is posted. mapUri is still returned, so it is non-null when the failure came after the
        // map was created, for example while opening its view.
        Trace.WriteLine(string.Format("{0}: {1}", Properties.Resources.ImportError, ex.ToString()));
        ArcGIS.Desktop.Internal.Framework.DialogManager.ShowMessageBox(string.Format(Properties.Resources.ImportError, mobileScenePath), Properties.Resources.MapImport_Title,
         MessageBoxButton.OK, MessageBoxImage.Error);
        return mapUri;
      }

      // The notification text is the "imported" prefix followed directly by the scene path.
      var imported = String.Format("{0}{1}", Properties.Resources.MapImportNotification_Imported, mobileScenePath);
      NotificationManager.AddNotification(new NotificationItem(imported, delay: false, description: imported,
        iconSource: null, notificationType: NotificationType.Success, category: String.Empty,
        callback: null, callbackParameters: null, identifier: "", isUserDismissable: true, telemetryId: "120001276",
        timestamp: DateTime.Now, imageFilename: string.Empty));

      return mapUri;
      }
      finally
      {
        progSrc.Dispose();
      }
    }

    #region Analyst3DServiceCallback members

    internal static AsyncFilterType CheckAsyncFilterEligibility(string mapMemberContainerPath)
    {
      // Worker thread only. The service's integer result is cast to AsyncFilterType, and any
      // exception from the service yields None.
      Utilities.EnsureWorkerThread();
      try
      {
        return (AsyncFilterType)Current.MapAuthoringService.CheckAsyncFilterEligibility(Core.Project.Current.GetID(), mapMemberContainerPath);
      }
      catch(Exception)
      {
      }
      return AsyncFilterType.None;
    }

    #endregion


    internal static Commands Commands
    {
        get
        {
            // Created on first access and reused for every later access.
            if (_commands == null)
            {
                _commands = new Commands();
            }

            return _commands;
        }
    }

    #region IInternalMappingModule Members

    /// <summary>
    /// method to return DataSources content
    /// </summary>
    /// <param name="paneId">pane id for which we request data Source content</param>
    /// <param name="item">Item</param>
    /// <returns>Control that needs to be shown in pane</returns>
    FrameworkElement IDataSourcesContentProvider.GetDataSourcesContent(uint paneId, Item item)
    {
      // Delegates to the shared DataSourcesEditor instance.
      return DataSourcesEditor.Instance.GetDataSourcesContent(paneId, item);
    }

    /// <summary>
    /// A View has been closed. Check if DataSources catalog view is opened for
    /// any item on any project, and raise event OnCatalogViewClosing.
    /// </summary>
    /// <param name="paneId">pane id of the view closed</param>
    void IDataSourcesContentProvider.OnCatalogViewClosed(uint paneId)
    {
      DataSourcesEditor.Instance.OnCatalogViewClosed(paneId);
    }

    List<FontFamilyInfo> IMappingSettingsInternal.GetAllAvailableFontInfo()
    {
      // Once filled, the cached list itself is returned, so every caller gets the same list
      // instance.
      if (_fontFamilyInfo.Count() > 0)
        return _fontFamilyInfo;

      // The thread check comes after the cache check, so calls served from the cache are not
      // checked.
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

      object[] fontInfoArr = null;
      fontInfoArr = MappingModule.Current.TextSymbolFontService.QueryAvailableFontsInCIMFormat();

      List<FontFamilyInfo> families = new List<FontFamilyInfo>();
      // The service returns a flat array with four entries per font: family name, font type, an
      // entry this code does not read, and comma-separated style names. Example: "Arial", type, x,
      // "Regular, Bold" gives FamilyName "Arial" and styles ["Regular","Bold"] after trimming.
      for(int i = 0; i < fontInfoArr.Length; i += 4)
      {
        FontFamilyInfo info = new FontFamilyInfo();
        info.FamilyName = fontInfoArr[i] as string;
        info.FontType = (FontType)fontInfoArr[i + 1];
        string styleNames = fontInfoArr[i + 3] as string;
        if (!string.IsNullOrEmpty(styleNames))
        {
          var names = styleNames.Split(",".ToCharArray());
          if(names != null)
          {
            foreach(var n in names)
            {
              info.FontStyles.Add(n.Trim());
            }
          }
        }
        families.Add(info);
      }

      // Only the AddRange into the shared list is done under the lock.
      lock(_fontInfoLock)
      {
        _fontFamilyInfo.AddRange(families);
      }

      return _fontFamilyInfo;
    }

    FontFamilyInfo IMappingSettingsInternal.QueryFontInfo(string fontFamilyName)
    {
      // Family names are matched case-insensitively; an unknown family returns null.
      var info = ((IMappingSettingsInternal)this).GetAllAvailableFontInfo().FirstOrDefault(f => string.Compare(f.FamilyName, fontFamilyName, true) == 0);
      if (info == null)
        return null;

      // Variations are added to the returned copy, not to the entry found in the cached list.
      var retVal = info.Copy();

      string[] tagNames, labelNames;
      double[] defaultValues;
      double[] lowerBounds;
      double[] upperBounds;
      bool[] hiddens;
      TextSymbolFontService.QueryVariableFontAxisInfo(new string[] { info.FamilyName }, new FontType[] { info.FontType }, out tagNames, out labelNames, out defaultValues, out lowerBounds, out upperBounds, out hiddens);
      // Variation axes are added only when the tag and default arrays have the same length, and
      // each axis is set to its default value. Labels, bounds and hidden flags are not used.
      if (tagNames != null && defaultValues != null && tagNames.Length == defaultValues.Length)
      {
        for (int i = 0; i < tagNames.Length; i++)
        {
          retVal.FontVariations.Add(new CIMFontVariation { TagName = tagNames[i], Value = defaultValues[i] });
        }
      }

      return retVal;
    }

    Tuple<string, string> IMappingSettingsInternal.QueryDefaultFont()
    {
        ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

        // The default font pair is rebuilt as a new tuple of its two strings.
        var defaultFontInfo = MappingModule.Current.QueryDefaultFont();
        return new Tuple<string, string>(defaultFontInfo.Item1, defaultFontInfo.Item2);
    }

    void IMappingSettingsInternal.SetDefaultFont(FontFamilyInfo fontInfo, string fontStyleName)
    {
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

      // An empty style name falls back to the family's first style. Otherwise the family's own
      // spelling of a case-insensitive match is used, and an unmatched name also falls back to the
      // first style. Example with ["Regular","Bold"]: "bold" becomes "Bold", and "Heavy" becomes
      // "Regular".
      if (string.IsNullOrEmpty(fontStyleName))
      {
        fontStyleName = fontInfo.FontStyles[0];
      }
      else
      {
        var find = fontInfo.FontStyles.FirstOrDefault(fs => string.Compare(fs, fontStyleName, true) == 0);
        if (!string.IsNullOrEmpty(find))
          fontStyleName = find;
        else
          fontStyleName = fontInfo.FontStyles[0];
      }
      MappingModule.Current.SetDefaultFont(fontInfo.FamilyName, fontStyleName, fontInfo.FontType, fontInfo.FontVariations.ToArray());
    }

    /// <summary>
    /// Each assignment writes the setting and saves user settings immediately; this holds for the
    /// other settings setters below as well.
    /// </summary>
    uint IMappingSettingsInternal.Default2DNavigationMode
    {
      get { return Properties.Settings.Default.Default2DNavigation; }
      set
      {
        Properties.Settings.Default.Default2DNavigation = value;
        Properties.Settings.Default.Save();
      }
    }

    uint IMappingSettingsInternal.Default3DNavigationMode
    {
      get { return Properties.Settings.Default.Default3DNavigation; }
      set 
      {
        Properties.Settings.Default.Default3DNavigation = value;
        Properties.Settings.Default.Save();
      }
    }

    double IMappingSettingsInternal.DefaultNavigationControlScale
    {
      get { return Properties.Settings.Default.DefaultNavigationControlScale; }
      set
      {
        Properties.Settings.Default.DefaultNavigationControlScale = value;
        Properties.Settings.Default.Save();
      }
    }

    double IMappingSettingsInternal.AutoPilotSpeed
    {
      get
      {
        return Properties.Settings.Default.AutopilotSpeed;
      }
    }
    Task IMappingSettingsInternal.SetAutoPilotSpeedAsync(double speed)
    {
      // The native speed change starts first, and its task is returned without being awaited,
      // while the setting is stored and saved synchronously. The saved value can therefore update
      // before the native change completes.
      var result = global::ArcGIS.Desktop.Mapping.DisplaySettings.SetNativeAutopilotSpeed(speed);
      Properties.Settings.Default.AutopilotSpeed = speed;
      Properties.Settings.Default.Save();

      return result;
    }

    bool IMappingSettingsInternal.ClearCacheWhenAppClosing
    {
      get
      {
        return Properties.Settings.Default.ClearCacheWhenAppClosing;
      }
      set
      {
        Properties.Settings.Default.ClearCacheWhenAppClosing = value;
        Properties.Settings.Default.Save();
      }
    }

    string IMappingSettingsInternal.CheckMapsWhenDeleting
    {
      get
      {
        return Properties.Settings.Default.DefaultCheckMapsWhenDeleting;
      }
    }

    string IMappingSettingsInternal.CheckMapsWhenRenaming
    {
      get
      {
        return Properties.Settings.Default.DefaultCheckMapsWhenRenaming;
      }
    }

    bool IMappingSettingsInternal.NewLayersVisible
    {
      get
      {
        return Properties.Settings.Default.LayerVisibleByDefault;
      }
      set
      {
        Properties.Settings.Default.LayerVisibleByDefault = value;
        Properties.Settings.Default.Save();

        // After saving, map and scene defaults are rebuilt without awaiting, through
        // Util.NonAwaitCall.
        Util.NonAwaitCall(() => InitMapAndSceneDefaults(), nameof(IMappingSettingsInternal.NewLayersVisible));
      }
    }

    CIMColor IMappingSettingsInternal.DefaultHighlightColor
    {
      get
      {
        // The Default* colors return the system defaults from SelectionEnvironment; the properties
        // without that prefix return the current configured colors.
        return SelectionEnvironment.SystemDefaultHighlightColor;
      }
    }

    CIMColor IMappingSettingsInternal.DefaultSelectionColor
    {
      get
      {
        return SelectionEnvironment.SystemDefaultSelectionColor;
      }
    }

    CIMColor IMappingSettingsInternal.DefaultSelectionFillColor
    {
      get
      {
        return SelectionEnvironment.SystemDefaultSelectionFillColor;
      }
    }

    CIMColor IMappingSettingsInternal.SelectionColor
    {
      get
      {
        return SelectionEnvironment.DefaultColor;
      }
    }

    void IMappingSettingsInternal.SetSelectionColor(CIMColor color)
    {
      // Selection colors, highlight colors and the fill hatching flag are delegated to
      // SelectionEnvironment without further checks here.
      SelectionEnvironment.SetDefaultColor(color);
    }

    CIMColor IMappingSettingsInternal.HighlightColor
    {
      get
      {
        return SelectionEnvironment.DefaultHighlightColor;
      }
    }

    void IMappingSettingsInternal.SetHighlightColor(CIMColor color)
    {
      SelectionEnvironment.SetDefaultHighlightColor(color);
    }

    CIMColor IMappingSettingsInternal.SelectionFillColor
    {
      get
      {
        return SelectionEnvironment.DefaultSelectionFillColor;
      }
    }

    void IMappingSettingsInternal.SetSelectionFillColor(CIMColor color)
    {
      SelectionEnvironment.SetDefaultSelectionFillColor(color);
    }

    bool IMappingSettingsInternal.IsSelectionFillHatched
    {
      get
      {
        return SelectionEnvironment.DefaultSelectionFillColorHatched;
      }
    }

    void IMappingSettingsInternal.SetSelectionFillIsHatched(bool isHhatched)
    {
      SelectionEnvironment.SetDefaultSelectionFillColorHatched(isHhatched);
    }

    #endregion
  }
  #endregion Mapping Module
}
