/*
 * Builds the GPS-import sub view model for a raster type property page and writes its edits back
 * to the raster type properties. InitializeAsync fills an orientation property set, either the
 * stored OrientationParameters or a default set, with the top-level OrientationFile and
 * EstimatedFlightHeight and with the GPS spatial reference and transformations saved under
 * CurrentParameters, then wraps it in ImportGPSInfoVM. CommitAsync reverses that split: file and
 * height go back to the top level, the GPS spatial reference and transformations are handed to
 * CurrentParameters, and the remainder is stored as OrientationParameters. Uninitialize releases
 * the sub view model, and errors in all three methods are traced.
 */
using System;
using ArcGIS.Desktop.Framework.Contracts;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.DataSourcesRaster.OrthoMapping;
using ArcGIS.Desktop.Framework.Dialogs;
using System.Diagnostics;
using ArcGIS.Desktop.DataSourcesRaster.Controls.UAV;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterTypePropertyPages
{
    internal class UAVUASAuxInputsViewModel : RasterTypePropertyPageBase
    {
        /// <summary>
        /// The setter raises no change notification, so InitializeAsync raises it by name after
        /// assigning.
        /// </summary>
        public ImportGPSInfoViewModel ImportGPSInfoVM { get; private set; } = null;

        /// <summary>
        /// Any exception is traced and reported to the user. ImportGPSInfoVM then stays null, which
        /// Uninitialize and CommitAsync reach through their own catch blocks.
        /// </summary>
        protected override async Task InitializeAsync()
        {
            try
            {
                await base.InitializeAsync();

                var RTParams = RasterTypePropertiesManager.GetRasterTypeProperties();
                if (RTParams == null) return;

                var orientationParameters = RTParams.GetValue("OrientationParameters") as INativePropertySet;
                if (orientationParameters != null)
                {
                    // update the orientation parameters w/ the "OrientationFile", "EstimatedFlightHeight" properties from the raster type properties
                    var uploadedGPSFilePath = RTParams.GetValue("OrientationFile") as string;
                    orientationParameters.SetValue("OrientationFile", uploadedGPSFilePath);
                    // Unboxing needs a boxed double: a missing or differently typed value throws,
                    // and the catch below reports it.
                    var estFlightHeight = (double)RTParams.GetValue("EstimatedFlightHeight");
                    orientationParameters.SetValue("EstimatedFlightHeight", estFlightHeight);
                }
                else
                {
                    // create default props set
                    orientationParameters = await OrthoUtils.CreateDefaultGPSPropertiesSetAsync(true);
                    // Without a default set there is nothing to edit, and ImportGPSInfoVM stays
                    // null.
                    if (orientationParameters == null) return;
                }

                var gpsCurrentInfo = RTParams.GetValue("CurrentParameters");
                var CurrentRTParams = gpsCurrentInfo as INativePropertySet;
                if (CurrentRTParams != null)
                {
                    {
                        // update the orientation parameters w/ the currently saved gps props from raster type
                        var GPSSrsWkidString = OrthoUtils.GetValue<string>(CurrentRTParams, "GPSSRS");
                        if (!string.IsNullOrEmpty(GPSSrsWkidString))
                        {
                            // The stored value holds two WKIDs joined by ';'. For example,
                            // "100;200" splits into "100" and "200", which are parsed and passed
                            // as the horizontal and vertical WKIDs. A single value or three parts
                            // is skipped and leaves GPSSRS as it was. A non-numeric part makes
                            // int.Parse throw, which the catch reports.
                            var wkidStrings = GPSSrsWkidString.Split(';');
                            if (wkidStrings != null && wkidStrings.Length == 2)
                            {
                                var GPSWkids = Array.ConvertAll(wkidStrings, int.Parse);
                                if (GPSWkids != null)
                                {
                                    // SpatialReferenceBuilder is an ArcGIS Pro SDK call that must
                                    // run on the main CIM thread, hence QueuedTask.Run.
                                    var gpsSRS = await QueuedTask.Run(() =>
                                    {
                                        return SpatialReferenceBuilder.CreateSpatialReference(GPSWkids[0], GPSWkids[1]);
                                    });

                                    if (gpsSRS != null && orientationParameters != null)
                                        orientationParameters.SetValue("GPSSRS", gpsSRS);
                                }
                            }
                        }
                    }

                    var geoCurrentInfo = CurrentRTParams.GetValue("HorizontalGeoTransformations") as string[];
                    if (geoCurrentInfo != null)
                        orientationParameters.SetValue("HorizontalGeoTransformations", geoCurrentInfo);

                    var vertCurrentInfo = CurrentRTParams.GetValue("VerticalTransformations") as string[];
                    if (vertCurrentInfo != null)
                        orientationParameters.SetValue("VerticalTransformations", vertCurrentInfo);
                }

                ImportGPSInfoVM = new ImportGPSInfoViewModel(orientationParameters, esriOrientationMode.ImportGPS);
                ImportGPSInfoVM.Initialize();
                // Lets the view's binding pick up the new sub view model, since the property
                // setter is silent.
                this.NotifyPropertyChanged("ImportGPSInfoVM");
            }
            catch (Exception e)
            {
                Trace.WriteLine($"UAVUASAuxInputsViewModel : {e.Message}");
                MessageBox.Show(e.Message);
            }
        }

        protected override void Uninitialize()
        {
            try
            {
                base.Uninitialize();

                // Released before the reference is dropped, so the sub view model can undo its own
                // setup.
                ImportGPSInfoVM.Uninitialize();
                ImportGPSInfoVM = null;
            }
            catch(Exception e)
            {
                Trace.WriteLine($"UAVUASAuxInputsViewModel : {e.Message}");
            }
       }

        protected override async Task CommitAsync()
        {
            try
            {
                await base.CommitAsync();

                // No write-back at all when nothing was edited, so PropertiesModified stays
                // untouched.
                if (!ImportGPSInfoVM.IsDirty) return;
                if (RasterTypePropertiesManager == null) return;

                var RTParams = RasterTypePropertiesManager?.GetRasterTypeProperties();
                if (RTParams != null)
                {
                    // Parses the GPS file first so that the updated orientation parameters fetched
                    // next reflect the file's contents.
                    await ImportGPSInfoVM.ParseGPSFileAsync();

                    var updatedGPSproperties = ImportGPSInfoVM.GetUpdatedOrientationParameters();
                    if (updatedGPSproperties == null) return;

                    // File and height live at the top level of the raster type properties, where
                    // InitializeAsync reads them from.
                    RTParams.SetValue("OrientationFile", ImportGPSInfoVM.OrientationParameters.OrientationFile as string);
                    RTParams.SetValue("EstimatedFlightHeight", (double)ImportGPSInfoVM.OrientationParameters.EstimatedFlightHeight);

                    // They are removed from the set stored as OrientationParameters so they are
                    // kept in one place only.
                    if (updatedGPSproperties.ContainsKey("OrientationFile"))
                        updatedGPSproperties.RemoveKey("OrientationFile");

                    if (updatedGPSproperties.ContainsKey("EstimatedFlightHeight"))
                        updatedGPSproperties.RemoveKey("EstimatedFlightHeight");

                    var currentRTParams = RTParams.GetValue("CurrentParameters") as INativePropertySet;
                    if (currentRTParams != null)
                    {
                        // These three entries go to CurrentParameters, where InitializeAsync looks
                        // for them. If CurrentParameters is absent they are not moved and stay in
                        // the set stored below.
                        OrthoUtils.MoveProperty<SpatialReference>(updatedGPSproperties, currentRTParams, "GPSSRS");
                        OrthoUtils.MoveProperty<string[]>(updatedGPSproperties, currentRTParams, "HorizontalGeoTransformations");
                        OrthoUtils.MoveProperty<string[]>(updatedGPSproperties, currentRTParams, "VerticalTransformations");
                    }

                    RTParams.SetValue("OrientationParameters", updatedGPSproperties);

                    // Tells the owning manager that the raster type properties changed.
                    RasterTypePropertiesManager.PropertiesModified = true;
                }
            }
            catch(Exception e)
            {
                Trace.WriteLine($"UAVUASAuxInputsViewModel : {e.Message}");
                MessageBox.Show(e.Message);
            }
        }
    }

}
