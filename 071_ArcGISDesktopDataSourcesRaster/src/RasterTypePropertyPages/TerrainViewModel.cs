/*
 * Backs the terrain raster type property page: cache folder, maximum number of cached surfaces,
 * cell size and the TIN-to-raster interpolation method. InitializeAsync loads these values through
 * the public setters from the property set held by RasterTypePropertiesManager. It then clears
 * IsModified and builds the interpolation choices and the folder-browse command. Edits made
 * through the setters set IsModified, and CommitAsync writes the values back only then,
 * translating the interpolation label to its stored integer. Failures during commit are traced and
 * shown in a message box rather than passed on.
 */
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.GeoProcessing;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Common;
using System.Diagnostics;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterTypePropertyPages
{
    internal class TerrainViewModel : RasterTypePropertyPageBase
    {
        private ReadOnlyObservableCollection<KeyValuePair<string, string>> _interpolationTypes;
        /// <summary>
        /// The interpolation method is held as the localized label shown in the picker, not as the
        /// stored integer; CommitAsync maps it back.
        /// </summary>
        private string _activeInterpolationType = RasterResources.RTInterpolateLinear;
        private string _cacheFolder = string.Empty;
        private int _numCachedSurfaces = 0;
        private double _cellSize = 0.0d;
        private double _zFactor = 1.0d;
        private RelayCommand _selectCacheFolderCommand = null;

        /// <summary>
        /// Disconnects the browse command during finalization if InitializeAsync created it.
        /// </summary>
        ~TerrainViewModel()
        {
            _selectCacheFolderCommand?.Disconnect();
        }

        protected override async Task InitializeAsync()
        {
            await base.InitializeAsync();

            if (RasterTypePropertiesManager == null)
                return;

            INativePropertySet pset = RasterTypePropertiesManager.GetRasterTypeProperties();

            if (pset == null)
                return;

            // These casts unbox the stored objects, so the values must be a boxed int and a boxed
            // double respectively. For example, a boxed long under CacheMaxNumSurfaces makes the
            // cast throw.
            object numCachedSurfacesObj = pset.GetValue("CacheMaxNumSurfaces");
            if (numCachedSurfacesObj != null)
                NumberCachedSurfaces = (int)numCachedSurfacesObj;

            object cellSizeObj = pset.GetValue("CellWidth");
            if (cellSizeObj != null)
                CellSize = (double)cellSizeObj;

            object cacheFolderObj = pset.GetValue("CacheFolder");
            if (cacheFolderObj != null)
                CacheFolder = cacheFolderObj as string;

            // A stored 0 maps to the linear label, and any other integer maps to natural neighbor.
            // For example, 1 and 2 both select natural neighbor.
            object interpType = pset.GetValue("TinToRasterInterpolationType");
            if (interpType != null)
                ActiveInterpolationType = (int)interpType == 0
                                             ? RasterResources.RTInterpolateLinear
                                             : RasterResources.RTInterpolateNaturalNeighbor;
            IsModified = false;

            // Both options use the localized label as key and display text, and these exact
            // strings are what CommitAsync compares against.
            List<KeyValuePair<string, string>> sinterpol = new List<KeyValuePair<string, string>>();
            sinterpol.Add(new KeyValuePair<string, string>(RasterResources.RTInterpolateLinear, RasterResources.RTInterpolateLinear));
            sinterpol.Add(new KeyValuePair<string, string>(RasterResources.RTInterpolateNaturalNeighbor, RasterResources.RTInterpolateNaturalNeighbor));
            _interpolationTypes = new ReadOnlyObservableCollection<KeyValuePair<string, string>>(new ObservableCollection<KeyValuePair<string, string>>(sinterpol));

            // The command exists only after a successful load; an early return above leaves
            // SelectCacheFolderCommand null.
            _selectCacheFolderCommand = new RelayCommand(() =>
            {
                SelectCacheFolder();
            }, true);

        }

        public RelayCommand SelectCacheFolderCommand
        {
            get { return _selectCacheFolderCommand; }
        }
        public ReadOnlyObservableCollection<KeyValuePair<string, string>> InterpolationTypes
        {
            get { return _interpolationTypes; }
        }
        public string ActiveInterpolationType
        {
            get { return _activeInterpolationType; }
            set
            {
                SetProperty(ref _activeInterpolationType, value, () => ActiveInterpolationType);
                IsModified = true;
            }
        }
        public double CellSize
        {
            get { return _cellSize; }
            set
            {
                SetProperty(ref _cellSize, value, () => CellSize);
                IsModified = true;
            }
        }
        protected override Task CommitAsync()
        {
            if (!IsModified || RasterTypePropertiesManager == null)
                return Task.FromResult(0);

            // Failures while writing are traced and shown to the user.
            try
            {

                INativePropertySet pset = RasterTypePropertiesManager.GetRasterTypeProperties();
                if (pset != null)
                {
                    pset.SetValue("CacheMaxNumSurfaces", NumberCachedSurfaces);
                    // A label that matches neither option keeps the default 0, so it is committed
                    // as linear. Natural neighbor commits 1.
                    int interpType = 0;
                    if (ActiveInterpolationType == RasterResources.RTInterpolateLinear)
                        interpType = 0;
                    else if (ActiveInterpolationType == RasterResources.RTInterpolateNaturalNeighbor)
                        interpType = 1;
                    pset.SetValue("TinToRasterInterpolationType", interpType);
                    pset.SetValue("CellWidth", CellSize);
                    pset.SetValue("CacheFolder", CacheFolder);

                    RasterTypePropertiesManager.PropertiesModified = true;
                }
            }
            catch (Exception Ex)
            {
                // Because the exception is caught here, the returned task still completes
                // successfully and the caller is not told the commit failed.
                Trace.WriteLine("TerrainViewModel::Commit Failed");
                Trace.WriteLine(Ex.Message);
                ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(Ex.Message);
            }

            return Task.FromResult(0);
        }

        public string CacheFolder
        {
            get { return _cacheFolder; }
            set
            {
                SetProperty(ref _cacheFolder, value, () => CacheFolder);
                IsModified = true;
            }
        }
        public int NumberCachedSurfaces
        {
            get { return _numCachedSurfaces; }
            set
            {
                SetProperty(ref _numCachedSurfaces, value, () => NumberCachedSurfaces);
                // As with the other setters, IsModified is set even when the value is unchanged.
                IsModified = true;
            }
        }
        public double ZFactor
        {
            get { return _zFactor; }
            set
            {
                SetProperty(ref _zFactor, value, () => ZFactor);
                IsModified = true;
            }
        }

        /// <summary>
        /// The current cache folder is passed to BrowseFolder. CacheFolder and IsModified change
        /// only when BrowseFolder returns true, so a cancelled dialog leaves both as they were.
        /// </summary>
        private void SelectCacheFolder()
        {
            string selectedFolder;
            if (
              BrowseFolder(
                RasterResources.RTSelectCacheFolder,
                "esri_browseDialogFilters_folders_withCloudStorage",
                _cacheFolder,
                out selectedFolder))
            {
                CacheFolder = selectedFolder;
            }
        }
    }
}
