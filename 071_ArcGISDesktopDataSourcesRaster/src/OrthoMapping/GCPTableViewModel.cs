/*
 * Implements part of a ground control point table view model: exporting the table to a CSV file,
 * editing the elevation coordinate system settings, setting point accuracies, and passing options
 * and undo-delete requests on to `_sync`. The export and accuracy commands read the `_gcpTable`
 * rows as dynamic objects. The dialog commands change this view model's state only when the dialog
 * returns true. Each command returns a Task, so callers can treat them alike.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using Microsoft.Win32;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
    internal partial class GCPTableViewModel : ViewModelBase
    {
        #region Private

        private Task OnExportGCPsAsync()
        {
            try
            {
                string file = OrthoUtils.GetOutputFilePath("esri_browseDialogFilters_textFiles_csv",
                    OrthoMappingResources.ExportGCPs);
                if (string.IsNullOrEmpty(file))
                {
                    return Task.CompletedTask;
                }

                // The null-conditional handles a path with no extension; for example "points.txt"
                // becomes "points.csv" and "points" becomes "points.csv".
                if (Path.GetExtension(file)?.ToLower() != ".csv")
                {
                    file = Path.ChangeExtension(file, ".csv");
                }

                // The file is written on a background thread; any exception there is reported
                // through ProcessException and not rethrown, so the returned task still completes
                // normally.
                return Task.Run(() =>
                {
                    try
                    {
                        using (StreamWriter sw = File.CreateText(file))
                        {
                            sw.WriteLine("Label,X,Y,Z,XY_Accuracy,Z_Accuracy,Type,Srs");
                            // Numbers use the invariant culture so that the decimal separator is
                            // always a period (1234.5, not 1234,5), which keeps it apart from the
                            // comma field separator.
                            foreach (dynamic item in _gcpTable)
                            {
                                // Rows whose IsGCP is true get "2" in the Type column and all
                                // others get "3"; every row repeats `_sr` in the Srs column.
                                var activeLink = item.IsGCP ? "2" : "3";
                                sw.WriteLine(
                                    $"{item.Label}," +
                                    $"{item.X.ToString(CultureInfo.InvariantCulture)}," +
                                    $"{item.Y.ToString(CultureInfo.InvariantCulture)}," +
                                    $"{item.Z.ToString(CultureInfo.InvariantCulture)}," +
                                    $"{item.XyAccuracy.Value.ToString(CultureInfo.InvariantCulture)}," +
                                    $"{item.ZAccuracy.Value.ToString(CultureInfo.InvariantCulture)}," +
                                    $"{activeLink}" +
                                    "," +
                                    $"{_sr}");
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        OrthoUtils.ProcessException("GCPTableViewModel", "OnExportGCPsAsync", ex);
                    }
                });
            }
            catch (Exception e)
            {
                OrthoUtils.ProcessException("GCPTableViewModel", "OnExportGCPsAsync", e);
            }

            return Task.CompletedTask;
        }

        private Task OnSetElevationVCSAsync()
        {
            var parentViewModel = new ElevationVCSViewModel(typeof(ElevationVCSViewModel), _isSatellite, _demsr, _props);
            DialogManager.ShowDialog(parentViewModel);
            // A false or null dialog result leaves `_props`, `_datumXml` and `_showWarning`
            // unchanged.
            if (!parentViewModel.DialogResult.GetValueOrDefault())
            {
                return Task.CompletedTask;
            }

            _props = parentViewModel.Props;
            _datumXml = parentViewModel.DatumTransform;
            _showWarning = false;
            return Task.CompletedTask;
        }

        private Task OnSetGCPAccuracyAsync()
        {
            var parentViewModel = new GCPAccuracyViewModel(_reservedAccuracyValues);
            DialogManager.ShowDialog(parentViewModel);
            if (!parentViewModel.DialogResult.GetValueOrDefault())
            {
                return Task.CompletedTask;
            }

            // ApplyToAll picks every row in the table; otherwise only the current selection is
            // updated.
            IEnumerable<dynamic> selectedItems = parentViewModel.ApplyToAll ? _gcpTable.Select(i => i) : SelectedGCPs.Select(i => i);
            foreach (var item in selectedItems)
            {
                item.XyAccuracy.Value = parentViewModel.XyAccuracy;
                item.ZAccuracy.Value = parentViewModel.ZAccuracy;
            }

            return Task.CompletedTask;
        }

        private Task OnGCPMangerOptionsAsync()
        {
            // When no `_sync` is set, this does nothing and returns an already completed task.
            return _sync != null ? _sync.OnGCPMangerOptionsAsync() : Task.CompletedTask;
        }

        private Task OnUndoDeleteGCPAsync()
        {
            // The deletion flag is cleared even when `_sync` is null and no undo request is sent.
            _hasDeletion = false;
            return _sync != null ? _sync.OnDeleteGCPOrLinksAsync(-9999, 0, false) : Task.CompletedTask;
        }

        #endregion
    }
}
