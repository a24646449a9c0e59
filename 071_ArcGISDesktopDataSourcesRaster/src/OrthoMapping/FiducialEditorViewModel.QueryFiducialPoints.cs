/*
 * Rebuilds the fiducial grid from the parallel per-point arrays that a query callback delivers. It
 * turns sentinel values into NaN, sorts the rows by point ID, and rebuilds the maps that tie
 * internal location IDs to grid rows and combobox entries. In coordinate edit mode it calls
 * RenderFiducialsAsync before and after the rebuild and publishes a residual summary. It shares
 * _fiducialsTable, _positionIndex, _fidToViewId and _currentFcs with the rest of the view model,
 * and every array must hold at least imagex.Length entries.
 */
using ArcGIS.Desktop.Editing
;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Core.Events;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ArcGIS.Desktop.Framework;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Editing;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
    internal partial class FiducialEditorViewModel : ViewModelBase
    {
        #region Callback from FiducialQuery Subclass ref [fiducialEditor_OnQueryFiducialPoints] in fiducialeditor.tcl
        /// <summary>
        /// The arrays are read in parallel by one index. As async void, the caller cannot await it,
        /// so failures surface only through the catch block.
        /// </summary>
        public async void OnQueryFiducialPoints(int[] oids, double[] imagex, double[] imagey, double[] filmx, double[] filmy, double[] scores, 
                                                double[] residuals, double[] mapx, double[] mapy, int[] status, int[] locations, int fcs)
        {
            try
            {
                // Returning here leaves the existing rows untouched, because the table has not yet
                // been cleared.
                if (FiducialPointIndex == null) return;

                // The graphics are rendered with false while the old rows still exist, and with
                // true only after the new rows are in place.
                if (IsCoordsEditMode && !_isLoading)
                    await RenderFiducialsAsync(false);

                _fiducialsTable.Clear(); // trigger a datagrid refresh, all items removed
                // A null imagex leaves the grid empty and _currentFcs unchanged.
                if (imagex == null) return;
                _currentFcs = fcs;

                CurrentFCSIcon = FCSInfos[fcs]?.IconLarge; NotifyPropertyChanged("CurrentFCSIcon");

                // construct a list to replace _fiducialsTable in order to have fidstatus/residual change readily propagate to the datagrid control
                List<double> residuallist = new List<double>();
                List<dynamic> _deferredFiducials = new List<dynamic>();
                for (int cnt = 0; cnt < imagex.Length; cnt++)
                {
                    dynamic cv = new ObservableDynamicObject();
                    cv.OID = oids[cnt];
                    cv.PointID = locations[cnt]; // obtained from the pseudo locationid in the map server
                    // double.MaxValue marks a missing measurement, and a point with no
                    // correspondence is also blanked. For example, 512.3 with status
                    // rpNoCorrespondence becomes NaN.
                    cv.ImageX = (imagex[cnt] == double.MaxValue || status[cnt] == (int)RPointStatus.rpNoCorrespondence ? double.NaN : imagex[cnt]);
                    cv.ImageY = (imagey[cnt] == double.MaxValue || status[cnt] == (int)RPointStatus.rpNoCorrespondence ? double.NaN : imagey[cnt]);
                    cv.FilmX = filmx[cnt];
                    cv.FilmY = filmy[cnt];
                    cv.MapX = mapx[cnt];
                    cv.MapY = mapy[cnt];
                    cv.Score = (scores[cnt] == double.MaxValue ? double.NaN : scores[cnt]);
                    cv.Residual = (residuals[cnt] == double.MaxValue ? double.NaN : residuals[cnt]);
                    // Locations arrive 1-based, so location 3 becomes internal index 2.
                    cv.LocationID = locations[cnt] - 1;                      // LocationID is now the index of the fiducial as it is known internally.
                    cv.OvrlyGrfxObjRef = null;                               // overlay graphics pointer
                    cv.Status = status[cnt];
                    // Only rpIdentified counts as valid; every other status is invalid.
                    cv.IsValid = status[cnt] == (int)RPointStatus.rpIdentified;
                    _deferredFiducials.Add(cv);

                    // update residuals stdev sim. to TransformationParametersViewModel.report()
                    if (!double.IsNaN(cv.Residual))
                    {
                        // NaN residuals are excluded so they cannot poison the statistics below.
                        residuallist.Add(cv.Residual);
                    }
                }

                // Rows are sorted before insertion so the grid shows them in PointID order.
                // OrderBy is stable, so equal IDs keep their input order.
                _deferredFiducials.OrderBy(x => x.PointID).ToList().ForEach(_fiducialsTable.Add);
            
                _positionIndex.Clear(); // locationid tobe managed after re-ordering 
                // This maps each LocationID to its grid row. If a LocationID repeats, the last row
                // wins.
                for (int cnt = 0; cnt < _fiducialsTable.Count; cnt++) _positionIndex[_fiducialsTable[cnt].LocationID] = cnt;

                // maintain the order as the combobox may then populate its items differently with each useFlightID argument            
                for (int cnt = 0; cnt < _fiducialsTable.Count; cnt++)
                {
                    // When nothing matches, FirstOrDefault yields 0, and IndexOf then returns the
                    // position of the first 0 in c_FiducialIndex, or -1.
                    int i = c_FiducialIndex.FirstOrDefault(x => _fiducialsTable[cnt].LocationID == LocationWithFcs(x));
                    _fidToViewId[cnt] = Array.IndexOf(c_FiducialIndex, i);
                }

                if (IsCoordsEditMode) // skip for the interior / exterior stage
                {
                    if (!_isLoading)
                        await RenderFiducialsAsync(true);

                    // update residual if available
                    FiducialResiduals = string.Format("{0} : n/a", OrthoMappingResources.FiducialResiduals);

                    // Calculate residual stats (do not use native code as it does not account for the valid fiducial marks only)
                    int count = residuallist.Count;
                    // With no finite residuals, the text stays at the n/a form.
                    if (count > 0)
                    {
                        double average = residuallist.Average();
                        double minimum = residuallist.Min();
                        double maximum = residuallist.Max();
                        double sum = 0;
                        foreach (double d in residuallist)
                            sum += (d - average) * (d - average);
                        // This is the population deviation, divided by count. For residuals 1 and
                        // 3, the average is 2, the sum is 2 and the result is 1.
                        double stdiviation = Math.Sqrt(sum / count);

                        FiducialResiduals = string.Format("{0} : {1:0.000000}, {2:0.000000}, {3:0.000000}",
                                                          OrthoMappingResources.FiducialResiduals, stdiviation, minimum, maximum);
                    }
                    NotifyPropertyChanged("FiducialResiduals");
                }
            }
            catch (Exception exc)
            {
                // Any exception from the rebuild or rendering is handed to
                // OrthoUtils.ProcessException, which leaves the table partly rebuilt.
                OrthoUtils.ProcessException("FiducialEditorViewModel", "OnQueryFiducialPoints", exc);
            }
        }
        #endregion
    }
}
