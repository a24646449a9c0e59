/*
 * Tears down the settings view model's pickers and saves a confirmation flag, and turns the chosen
 * raster analysis environment into a JSON string. UninitializeAsync disposes each picker that
 * implements IDisposable, clears its reference, saves the flag to the raster registry and then
 * disposes Settings itself, so Settings must not be read after it. GetSettingsAsJSON builds a
 * dictionary from private fields and Settings entries, adds each optional key only when its value
 * passes a check, and passes the result to RFxEditorUtils.JsonToString.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Contracts;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor
{
    internal partial class RasterAnalysisSettingsViewModel : ViewModelBase
    {
        public Task UninitializeAsync()
        {
            // A picker is disposed only if it implements IDisposable, but its reference is cleared
            // either way.
            if (Settings.CoordinateSystemPicker is IDisposable)
                (Settings.CoordinateSystemPicker as IDisposable).Dispose();
            Settings.CoordinateSystemPicker = null;

            if (Settings.ExtentPicker is IDisposable)
                (Settings.ExtentPicker as IDisposable).Dispose();
            Settings.ExtentPicker = null;

            if (Settings.SnapRasterPicker is IDisposable)
                (Settings.SnapRasterPicker as IDisposable).Dispose();
            Settings.SnapRasterPicker = null;

            if (Settings.CellSizePicker is IDisposable)
                (Settings.CellSizePicker as IDisposable).Dispose();
            Settings.CellSizePicker = null;

            // The flag is saved before Settings is disposed below.
            DataSourcesRasterModule.SaveToRasterRegistry("Prompt4ConfWenEstCrdtsXedLmt", ConfirmWhenEstCreditsExceedsLimit);

            (Settings as IDisposable).Dispose();
            return Task.CompletedTask;
        }

        public string GetSettingsAsJSON()
        {
            try
            {
                Dictionary<string, object> inArgs = new();
                // A code of -1 or less leaves the key out; a code of 4326 gives outSR as { wkid =
                // 4326 }.
                if (_coordSysCode > -1)
                    inArgs.Add("outSR", new { wkid = _coordSysCode });
                if (_extentType == "MINOF" || _extentType == "MAXOF")
                    inArgs.Add("extent", _extentType);
                else if (_extentType == "AS-SPECIFIED" && _extent != null)
                {
                    // spatialReference stays null when the extent has no spatial reference or its
                    // Wkid is null.
                    var extent = new { 
                        extent = "extent",
                        xmin = _extent.XMin, 
                        xmax = _extent.XMax, 
                        ymin = _extent.YMin, 
                        ymax = _extent.YMax,
                        spatialReference = _extent.SpatialReference?.Wkid != null ? new { wkid = _extent.SpatialReference.Wkid, latestWkid = _extent.SpatialReference.LatestWkid } : null
                    };
                    inArgs.Add("extent", extent);
                }
                // The snap raster is sent only if it starts with http in any letter case and
                // contains /rest/services/, so a local path is dropped.
                if (!string.IsNullOrWhiteSpace(_snapRaster) && _snapRaster.ToLower().StartsWith("http") && _snapRaster.ToLower().Contains("/rest/services/"))
                    inArgs.Add("snapRaster", new { url = _snapRaster });
                if (_cellSizeType == "MINOF" || _cellSizeType == "MAXOF")
                    inArgs.Add("cellSize", _cellSizeType);
                else if (double.TryParse(_cellSizeType?.Trim(), out double val))
                    inArgs.Add("cellSize", val);


                string resamplingMethod = Settings.ResamplingMethod as string;
                Dictionary<string, string> resamplingMethods = Settings.ResamplingMethods as Dictionary<string, string>;
                // A method is sent only if it is a key of ResamplingMethods.
                if (!string.IsNullOrWhiteSpace(resamplingMethod) && resamplingMethods.ContainsKey(resamplingMethod))
                    inArgs.Add("resamplingMethod", resamplingMethod);

                // A setting that is missing or not an int becomes an empty string, so both keys
                // below are always present.
                Func<string,string> getSettings = (string prop) =>
                {
                    int? value = Settings[prop] as int?;
                    return value == null ? string.Empty : value.ToString();
                };
                inArgs.Add("recycleProcessingWorkers", getSettings("RecycleInterval"));
                inArgs.Add("retryOnFailures", getSettings("NumberOfRetries"));
                inArgs.Add("parallelProcessingFactor", Settings.ParallelProcessingFactor as string);

                return RFxEditorUtils.JsonToString(inArgs);
            }
            catch (Exception) { }
            // Any exception thrown above is caught and ends here, so the caller gets an empty
            // string instead.
            return string.Empty;
        }
    }
}
