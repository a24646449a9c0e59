/*
 * Writes the loaded image collection to the settings' CSV file, with a header line and then one
 * row per image in the order GetSortedImageCollection returns. Numbers and dates are written with
 * the invariant culture and text fields go through CsvField. Once the file is closed, its path is
 * stored in the parent's wizard data.
 */
using System;
using System.Globalization;
using System.IO;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
    internal partial class DroneImageCollectionViewModel : ImageCollectionViewModelBase
    {

        private void SaveImageCollectionInfoToFile()
        {
            try
            {
                // With no collection, nothing is written and the wizard data is left unchanged.
                if (_imageCollection == null) return;
                // The lock is held for the whole enumeration and write.
                lock (_imageCollectionSyncLock)
                {
                    // CreateText overwrites any existing file at this path.
                    using (var writer = System.IO.File.CreateText(Settings.ImageCollectionInfoFile))
                    {

                        writer.WriteLine("image,lat,lon,alt,date,camera,file");
                        foreach (dynamic img in GetSortedImageCollection())
                        {
                            writer.WriteLine("{0}," +
                                "{1}," +
                                "{2}," +
                                "{3}," +
                                "{4}," +
                                "{5}," +
                                "{6}",
                                CsvField(img.Name),
                                img.Latitude.ToString(CultureInfo.InvariantCulture),
                                img.Longitude.ToString(CultureInfo.InvariantCulture),
                                img.Altitude.ToString(CultureInfo.InvariantCulture),
                                img.DateTaken.ToString(CultureInfo.InvariantCulture),
                                CsvField(img.CameraID),
                                CsvField(img.ImageFile));
                        }
                    }
                }

                // This runs only after the writer is disposed, so the recorded path points to a
                // finished file.
                var wizardData = (_parent as OrthoWksProviderBase).OWCWizardData;
                if (wizardData != null) wizardData.ImageCollectionInfoFile = Settings.ImageCollectionInfoFile;
            }
            catch (Exception ex)
            {
                // Any exception is reported here rather than thrown, and the wizard data is not
                // updated.
                OrthoUtils.ProcessException(nameof(DroneImageCollectionViewModel), nameof(SaveImageCollectionInfoToFile), ex);
            }

        }

        /// <summary>
        /// Returns the value as a CSV field, quoted when it holds a comma, quote or line break.
        /// </summary>
        private static string CsvField(object value)
        {
            var text = value?.ToString() ?? string.Empty;
            // Null becomes an empty field. For example, a,b becomes "a,b" and say "hi" becomes
            // "say ""hi""".
            if (text.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0) return text;
            return "\"" + text.Replace("\"", "\"\"") + "\"";
        }
    }
}
