/*
 * Keeps an aerial image collection's loader options and input visibility flags in step with edits
 * to its Settings object, reacting to one property change at a time. The handler reads the wizard
 * data from the parent provider, copies the changed value into that data's loader option
 * dictionary or fields, and updates which input groups the panel shows. After any handled or
 * unhandled property name, it marks the parent and itself dirty and starts a parameter refresh
 * without waiting for it.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DataSourcesRaster;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.Views;
using ArcGIS.Desktop.Internal.Models.Utilities;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
    internal partial class AerialImageCollectionViewModel : ImageCollectionViewModelBase
    {
        /// <summary>
        /// Handles every Settings property change; exceptions are traced, and a failing step
        /// skips the dirty marking and parameter refresh below.
        /// </summary>
        private void OnSettingsChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                IOrthoWorkspaceWizardData projInfo = (this._parent as OrthoWksProviderBase).OWCWizardData;
                // Missing wizard data or loader options makes the view model invalid and returns
                // early, so nothing is marked dirty.
                if (projInfo == null)
                {
                    this.IsValid = false;
                    return;
                }
                var dataLoaderOptions = projInfo.ImageCollectionLoaderOptions;
                if (dataLoaderOptions == null)
                {
                    this.IsValid = false;
                    return;
                }

                // This runs before the switch because "AuxInputTable" has no case of its own; the
                // table is rebuilt as parameters from the current aux inputs.
                if (e.PropertyName == "AuxInputTable")
                    dataLoaderOptions["AuxInputTable"] = AuxInputsAsParams();

                object val = null;

                switch (e.PropertyName)
                {
                    case "RasterType":
                        // The raster type decides which input groups are visible. For example,
                        // "Vexcel UltraCam" turns on the Vexcel aux, aerial imagery, project file
                        // or folder and data path inputs, hides the format extension, and uses the
                        // ProjectFile label. "Raster Dataset" shows aerial imagery inputs and a
                        // data path but no project file or folder.
                        projInfo.RasterType = Settings.RasterType;

                        Settings.ShowFrameCameraInputs =
                       Settings.RasterType == "Frame Camera"
                       || Settings.RasterType == "Scanned Aerial Imagery";
                        Settings.ShowMATInputs = Settings.RasterType == ("Match-AT");
                        Settings.ShowISATInputs = Settings.RasterType == ("ISAT");

                        Settings.ShowApplanixInputs =
                         Settings.RasterType == ("Applanix");
                        Settings.ShowVexcelAuxInputs =
                         Settings.RasterType == ("Vexcel UltraCam");
                        Settings.ShowAerialImageryInputs =
                          Settings.RasterType == ("MOD")
                          || Settings.RasterType == ("PAR")
                          || Settings.RasterType == ("SOCET SET")
                          || Settings.RasterType == ("Raster Dataset")
                          || Settings.RasterType == ("Leica HxMap")
                          || Settings.RasterType == ("ADS")
                          || Settings.RasterType == ("Vexcel UltraCam");

                        Settings.CanShowAerialImageryProjFileOrFolder =
                          Settings.RasterType == ("MOD")
                          || Settings.RasterType == ("PAR")
                          || Settings.RasterType == ("SOCET SET")
                          || Settings.RasterType == ("Leica HxMap")
                          || Settings.RasterType == ("ADS")
                          || Settings.RasterType == ("Vexcel UltraCam");

                        Settings.CanShowAerialImageryDataPath =
                          Settings.RasterType == ("MOD")
                          || Settings.RasterType == ("PAR")
                          || Settings.RasterType == ("Raster Dataset")
                          || Settings.RasterType == ("Vexcel UltraCam");

                        Settings.CanShowAerialImageryFormatExt =
                          Settings.RasterType == ("MOD")
                          || Settings.RasterType == ("PAR");

                        // The chained assignment gives both flags the same value. It is true only
                        // for "MOD" in an AerialScanned workspace, so "MOD" in any other workspace
                        // type hides the pixel size input.
                        Settings.CanShowPixelSizeInput = Settings.IsScanned =
                          Settings.RasterType == ("MOD")
                          && _wksType == esriOrthoWksType.AerialScanned;

                        Settings.CanEditGeoTransformations = CanEditGeoTransformations;

                        if (Settings.RasterType == ("Vexcel UltraCam"))
                            Settings.ProjectFileOrFolderLabel = ArcGIS.Desktop.DataSourcesRaster.LocalResources.OrthoMappingResources.ProjectFile;
                        else
                            Settings.ProjectFileOrFolderLabel =
                              ArcGIS.Desktop.DataSourcesRaster.LocalResources.OrthoMappingResources.ProjectFileOrFolder;

                        SetupAdjustedImagesSupport();
                        break;

                    case "SpatialReferenceWKT":
                        dataLoaderOptions["SpatialReference"] = Settings.SpatialReferenceWKT;
                        break;

                    case "PrimaryInput":
                        // The loader expects a collection, so the single primary input is wrapped
                        // in a one-element array.
                        dataLoaderOptions["InputImageCollection"] = new string[] { Settings.PrimaryInput };
                        break;

                    case "ApplanixInputFolder":
                    case "CamerasTable":
                    case "MatchATCameraFile":
                    case "ISATPhotoFile":
                    case "ImageDataPath":
                    case "ISATCameraFile":
                    case "ShrinkDistance":
                    case "ImageExtension":
                    case "ApplanixCameraProperties":
                    case "BuildFootprints":
                    case "PixelSize":
                    case "IsScanned":
                        // The loader option key is the Settings property name itself. A null
                        // value, or Settings that is not an ObservableDynamicObject, keeps
                        // whatever option value was already stored.
                        val = (Settings as ObservableDynamicObject)?[e.PropertyName];
                        if (val == null)
                            break;
                        dataLoaderOptions[e.PropertyName] = val;
                        break;

                    case "ImagesAreAdjusted":
                        projInfo.PreparedCollectionIsAdjusted = Settings.ImagesAreAdjusted;
                        break;

                    case "NumCameras":
                        // A camera count of zero or less leaves the current aux input records
                        // untouched. The change still counts as an edit, so the view model is
                        // marked dirty below.
                        if ((Settings.NumCameras > 0) == false)
                            break;

                        var dataObj = Settings.AuxInputs as RFxTabularData;
                        var recs = dataObj.Records.ToList();
                        // Old records are unsubscribed from OnCustomHeaderChanged before they are
                        // replaced, so discarded records stop raising header-change callbacks.
                        foreach (var x in recs)
                        {
                            var rr = x as System.ComponentModel.INotifyPropertyChanged;
                            rr.PropertyChanged -= OnCustomHeaderChanged;
                        }
                        recs.Clear();

                        var headerRecords = new ObservableCollection<object>();

                        // Each camera gets a header record named by its zero-based index. For
                        // example, NumCameras = 3 yields "Camera-0", "Camera-1" and "Camera-2".
                        for (int i = 0; i < Settings.NumCameras; i++)
                        {
                            string name = string.Format("Camera-{0}", i);
                            var x = this.CreateHeaderRecord(name, null, string.Empty);
                            headerRecords.Add(x);
                        }

                        // The records are built on the calling thread, but the new table is
                        // assigned to AuxInputs on the UI thread.
                        DataSourcesRasterUtils.RunOnUIThread(() =>
                        {
                            Settings.AuxInputs = new RFxTabularData(headerRecords);
                        });
                        break;
                }

                // This point is reached for every property name that gets past the early returns,
                // including names that match no case.
                _parent?.SetDirty(true);
                // OnParametersChanged is started without being awaited, so IsDirty is set before
                // the refresh finishes.
                Util.NonAwaitCall(() => OnParametersChanged(), "OnSettingsChanged");
                this.IsDirty = true;
            }
            catch (System.Exception ex)
            {
                OrthoUtils.ProcessException(nameof(AerialImageCollectionViewModel), nameof(OnSettingsChanged), ex);
            }
        }
    }
}
