/*
 * Turns pixel queries on the map into spectral profiles and library samples, and removes samples
 * again. A null geometry means a dynamic query at the map view's current coordinates. A non-null
 * geometry is a sketched sample: it gets a chart location, an overlay graphic (unless the feature
 * selection tool is active) and a library entry. Shared fields link these steps: _spectralValues
 * holds the parsed band values, _lastProfileIsDynamic records whether the chart's last series is a
 * dynamic profile, and _paneStatus is unlocked on each sketch exit path. Removal keeps library
 * samples, chart profiles, overlay graphics and sensors consistent.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using System.Linq;
using ArcGIS.Desktop.Internal.Mapping;
using System.Runtime.InteropServices;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.DataSourcesRaster.SpectralAnalysis.SpectralLibrary;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using Geometry = ArcGIS.Core.Geometry.Geometry;

namespace ArcGIS.Desktop.DataSourcesRaster.SpectralAnalysis.SpectralViewer
{
    internal partial class SpectralViewerViewModel : ViewModelBase, IDisposable
    {
        #region Methods

        /// <summary>
        /// Every early return on a sketch query unlocks the pane, so a failed sketch never leaves
        /// it locked. A dynamic query returns without touching the lock.
        /// </summary>
        private async Task OnMapGeometryQueriedAsync(Geometry geometry, CIMSymbolReference sketchSymbol, CIMRGBColor selectedColor)
        {
            if (!DataSourceIsLoaded) return;
            try
            {
                if (_selectedRasterLayer != null && !string.IsNullOrEmpty(_layerDataConnectionXml))
                {
                    // 1: modify geometry based on tool mode
                    // 2: --- Query pixels at this geometry
                    bool sketchQuery = geometry != null;
                    // The fallback point uses the map view's CoordX and CoordY in the map's
                    // spatial reference.
                    if (!sketchQuery)
                        geometry = MapPointBuilderEx.CreateMapPoint(_mapView.CoordX, _mapView.CoordY, _mapView.Map.SpatialReference);

                    // The returned string is parsed below as a JSON object. An empty or null
                    // result ends the query.
                    string pixCSVString = await DataSourcesRasterUtils.SafeQueuedTaskRunAsync(() =>
                        QueryPixelCSVString(_mapView, _selectedRasterLayer, _selectedRenderingRule, geometry), c_class_name, "OnMapGeometryQueriedAsync", default);

                    if (string.IsNullOrEmpty(pixCSVString))
                    {
                        if(sketchQuery)
                            _paneStatus = LockedStatus.Unlocked;

                        return;
                    }

                    // --- Set widget panel to show this information
                    ReadOnlyDictionary<string, object> pixelData = null;
                    try
                    {
                        // A parse failure is logged and leaves pixelData null, which the following
                        // check treats as no data.
                        pixelData = new(RFxEditorUtils.DeserializeJSONObject<Dictionary<string, object>>(pixCSVString));
                    }
                    catch (Exception ex)
                    {
                        DataSourcesRasterUtils.ProcessException(c_class_name, nameof(OnMapGeometryQueriedAsync), ex);// Deserialization of pixel data failed
                    }
                    if(pixelData == null || !pixelData.ContainsKey(c_pixelInfo_BandValues))
                    {
                        if (sketchQuery)
                            _paneStatus = LockedStatus.Unlocked;
                        return;
                    }
                    _spectralValues.Clear();
                    // Each band value is converted to a double. The list is discarded if its count
                    // does not match _displayBands.
                    foreach (var br in (IEnumerable)pixelData[c_pixelInfo_BandValues])
                        _spectralValues.Add(Convert.ToDouble(br));

                    if (_spectralValues.IsNullOrEmpty() || _spectralValues.Count != _displayBands.Count)
                    {
                        if (sketchQuery)
                            _paneStatus = LockedStatus.Unlocked;
                        return;
                    }

                    string sampleId = null;
                    // A new ID and name are made in three cases: the chart has no series; a
                    // dynamic query when the last profile was not dynamic and every series is a
                    // library sample; or a sketch with no retained dynamic profile. Otherwise the
                    // existing _spectralSampleId is kept, so a sketch that follows a hover turns
                    // that hover profile into the sample. In that case sampleId stays null.
                    if (_spectralViewerChartData.series.IsNullOrEmpty() ||
                        // New sample addition to empty library or dynamic profile retained
                        (!_lastProfileIsDynamic && !sketchQuery && _spectralLibrary.Samples.Count == _spectralViewerChartData.series.Count) ||
                        // Sketched sample without a retained dynamic profile
                        (!_lastProfileIsDynamic && sketchQuery))
                    {
                        _spectralSampleId = Guid.NewGuid();
                        sampleId = _spectralSampleId.ToString("B").ToUpper();

                        // The name uses _sketchCount + 1 because the count is only incremented
                        // further down, once the sketch is accepted.
                        _spectralSampleName = $"{SpectralAnalysisResources.SignatureDefaultNamePrefix}{_sketchCount + 1}";// +1 since this has not yet been added
                    }

                    if (sketchQuery)
                    {
                        // The feature selection tool gets no overlay graphic, so _graphicId
                        // becomes null.
                        if (GetToolId(_lastSelectedToolAutomationID) != c_sketchToolId_ftrsel)
                        {
                            _graphicId = await _sketchToolset.AddOverlayGraphicAsync(geometry, sketchSymbol);
                        }
                        else
                        {
                            _graphicId = null;
                        }

                        _sketchCount++;
                        
                        // Add new chart point
                        _chartLocations.Add(new CIMChartLocationDefinition()
                        {
                            Enabled = true,
                            Label = _spectralSampleName,
                            Symbol = sketchSymbol,
                            Geometry = geometry
                        });
                        // The first series' locations are rebuilt from the whole list, so earlier
                        // sketched points are kept.
                        _CIMChart.Series.First().Locations = _chartLocations.ToArray();

                        // Create and add new sample to library
                        SpecLibSample sample = null;
                        // If the sample cannot be created, the dynamic profile is removed from the
                        // chart and the pane is unlocked before returning. Nothing is added to the
                        // library.
                        if (!SpecLibSample.TryCreate(
                                _spectralLibSensor.SensorId,
                                _spectralSampleName,
                                _spectralValues.Cast<double?>().ToList(),
                                out sample, null, _spectralSampleId,
                            new SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)selectedColor.Alpha, (byte)selectedColor.R, (byte)selectedColor.G, (byte)selectedColor.B))))
                        {
                            DeleteDynamicSpectralProfileFromChart();
                            _paneStatus = LockedStatus.Unlocked;
                            return;
                        }

                        // Add new sensor information to library, if this is an embedded library
                        if (_spectralLibSensor.Characteristics?.ContainsKey(SpecLibGlobals.c_LayerURI) == true &&
                            !_spectralLibrary.Sensors.Any(sensor => sensor.SensorId == _spectralLibSensor.SensorId))
                        {
                            _spectralLibrary.Sensors.Add(_spectralLibSensor);
                        }
                        _spectralLibrary.Samples.Add(sample);
                        IsDirty = true;
                    }

                    // Regenerate Min-Max values for the new query
                    UpdateSpectralMinMaxValues();
                    await TryUpdateCIMChartPropertiesAsync(false);

                    // 4. profile addition or updation
                    if (_spectralViewerChartData.series.IsNullOrEmpty() ||
                        !(_lastProfileIsDynamic || sketchQuery || (_spectralLibrary.Samples.Count != _spectralViewerChartData.series.Count)) ||
                        (!_lastProfileIsDynamic && sketchQuery))
                    {
                        await AddSpectralProfileToChartAsync(sampleId, _spectralSampleName, selectedColor, sketchQuery, _graphicId);
                    }
                    else
                    {
                        await UpdateSpectralProfileDataInChartAsync(_spectralViewerChartData.series.Count - 1, sketchQuery);
                    }
                    // A dynamic query leaves its profile as the chart's last series. The next
                    // query either updates that series or converts it into a sample.
                    _lastProfileIsDynamic = !sketchQuery;
                    if (sketchQuery)
                    {
                        _paneStatus = LockedStatus.Unlocked;
                        // Save is enabled only while the library holds at least one sample.
                        IsSaveButtonEnabled = IsSaveAsButtonEnabled = _spectralLibrary != null && !_spectralLibrary.Samples.IsNullOrEmpty();

                        // Update gallery if opened
                        _specSignaturePaneHostVM?.OnSpectralLibraryUpdated();
                    }

                    sampleId = null;

                }
            }
            catch (Exception ex)
            {
                DataSourcesRasterUtils.ProcessException(c_class_name, nameof(OnMapGeometryQueriedAsync), ex);
                // On any exception the pane is unlocked if it was locked, so the tool remains
                // usable.
                if (_paneStatus == LockedStatus.Locked)
                    _paneStatus = LockedStatus.Unlocked;
            }
        }
        /// <summary>
        /// Takes the IDs of samples to remove and removes their overlay graphics, chart profiles,
        /// library entries and any sensors left without samples.
        /// </summary>
        private async Task RemoveSpectralSamplesAsync(List<Guid> sampletoRemoveIds)
        {
            try
            {
                // Nothing happens for an empty ID list or an empty library.
                if (sampletoRemoveIds.IsNullOrEmpty() || _spectralLibrary.Samples.IsNullOrEmpty()) return;

                // remove sample and chart profiles
                var sampleIndices = _spectralLibrary.Samples.Select((
                                    value, index) => new { value, index })
                                    .Where((item) => sampletoRemoveIds.Contains(item.value.SampleId))
                                    .Select((item) => item.index).ToList();
                // Overlay IDs come from chart metadata series whose uid parses to one of the
                // removed sample GUIDs.
                var sampleOverlayIds = _spectralViewerCIMChartMetaData.series.Select((
                                            value, index) => new { value, index })
                                            .Where((item) => sampletoRemoveIds.Contains(Guid.Parse(item.value.uid)))
                                            .Select((item) => item.value.GraphicId.Value).ToList();
                RemoveOverlayGraphics(sampleOverlayIds);
                // The indices were computed before RemoveAll, so they refer to sample positions
                // that the chart removal can still match.
                await RemoveSpectralProfilesFromChartAsync(sampleIndices, true);

                _spectralLibrary.Samples.RemoveAll((s) => sampletoRemoveIds.Contains(s.SampleId));
                // Sensors that no remaining sample references are dropped from the library.
                var sensorIdsLeft = _spectralLibrary.Samples.Select(sample => sample.SensorId).Distinct().ToList();
               _spectralLibrary.Sensors.RemoveAll(sensor => !sensorIdsLeft.Contains(sensor.SensorId));
                IsSaveButtonEnabled = IsSaveAsButtonEnabled = _spectralLibrary != null && !_spectralLibrary.Samples.IsNullOrEmpty();
                // Dirty follows the save state, so a library emptied by removal is not marked
                // dirty.
                IsDirty = IsSaveButtonEnabled;
            }
            catch (Exception ex)
            {
                DataSourcesRasterUtils.ProcessException(c_class_name, nameof(RemoveSpectralSamplesAsync), ex);
            }
        }
        #endregion
    }
}
