/*
 * A ribbon gallery that offers elevation and spectral profile chart items. The constructor loads
 * both items and subscribes to the chart-created and chart-properties-changed events. Each created
 * chart is recorded as a (chart name, layer URI) pair, and the first regenerate-data-series change
 * for a recorded pair applies the default chart theme and drops the pair. Opening the drop-down
 * rebuilds the list so that it holds only the items whose products exist. A click finds or
 * prepares a layer, then either creates a chart or opens the existing one, logs a usage event,
 * clears the selection and saves the project.
 */
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using ArcGIS.Desktop.Drone2Map.Elevation;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Util;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Charts;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Drone2Map.UI.Gallery
    {
    /// <summary>
    /// Drone2Map profiles gallery
    /// </summary>
    internal class D2MRasterProfilesGallery : ArcGIS.Desktop.Framework.Contracts.Gallery
        {
        /// <summary>
        /// The arguments map to the item's constructor as type, text, image, tooltip and group,
        /// with the item enabled; both items share the same group string.
        /// </summary>
        private ProfileGalleryItem _elevationItem = new ProfileGalleryItem(ProfileTypeEnum.Elevation, Properties.Strings.ElevationProfiles, "3DAnalystInterpolateProfileGraphCreate32", Properties.Strings.CreateElevationProfile, Properties.Strings.Profile, true);
        private ProfileGalleryItem _spectralItem = new ProfileGalleryItem(ProfileTypeEnum.Spectral,  Properties.Strings.SpectralProfile, "SpectralChart32", Properties.Strings.CreateSpectralProfile, Properties.Strings.Profile, true);
        /// <summary>
        /// Charts that are created but not yet themed, keyed by (chart name, layer URI). Tuples
        /// compare by value, so a tuple rebuilt from event arguments matches a stored one. The list
        /// allows duplicates: if the same pair is created twice, two entries are stored, and the
        /// theme is applied on each of the next two regenerate events.
        /// </summary>
        private List<Tuple<string, string>> _unformattedCharts = new List<Tuple<string, string>>();

        public D2MRasterProfilesGallery()
            {
            Initialize();
            }

        internal void Initialize()
            {
            var items = new ObservableCollection<object>
                {
                _elevationItem,
                _spectralItem
                };
            // Both items are loaded here so that the gallery has content before the drop-down is
            // first opened.
            CopyFrom(items);

            // Creation is only recorded here; styling waits for the later regenerate-data-series
            // change, so a chart is themed only after it has been both created and regenerated.
            ChartCreatedEvent.Subscribe(OnChartCreated, false);
            ChartPropertiesChangedUIEvent.Subscribe(OnChartPropertiesChangedUI, false);
            }

        private async void OnChartPropertiesChangedUI(ChartPropertiesChangedEventArgs obj)
            {
            // Changes with null hints, or without the regenerate hint, are ignored.
            if (obj.Hints != null && obj.Hints.Contains(ChartPropertiesChangedHint.RegenerateDataSeries))
                {
                var chartToKey = new Tuple<string, string>(obj.ChartName, obj.LayerURI);
                if (_unformattedCharts.Contains(chartToKey))
                    {
                    // The pair is removed before theming, so later regenerations of the same chart
                    // keep their current styling.
                    _unformattedCharts.Remove(chartToKey);
                    var chart = ProfileChartUtils.Instance.GetChart(obj.LayerURI);
                    await ProfileChartUtils.Instance.ApplyDefaultChartThemeAsync(chart);
                    }
                }
            }

        private void OnChartCreated(ChartCreatedEventArgs obj)
            {
            _unformattedCharts.Add(new Tuple<string, string>(obj.ChartName, obj.LayerURI));
            }

        protected internal override async void OnDropDownOpened()
            {
            // The list is cleared before rebuilding, so an item whose products no longer exist
            // disappears.
            Clear();

            var items = new ObservableCollection<object>();

            // The product checks run inside QueuedTask.Run and only fill a local collection. The
            // gallery is updated after the await, and elevation is always listed before spectral.
            await QueuedTask.Run(async () =>
            {
                if (await ProfileChartUtils.Instance.ProductsExist(ProfileTypeEnum.Elevation))
                    {
                    items.Add(_elevationItem);
                    }

                if (await ProfileChartUtils.Instance.ProductsExist(ProfileTypeEnum.Spectral))
                    {
                    items.Add(_spectralItem);
                    }
            });

            // If neither product exists, the gallery stays empty.
            CopyFrom(items);
            }

        protected internal override async void OnClick(GalleryItem item)
            {
            try
                {
                // A non-profile item skips all work, but the finally block still clears the
                // selection and saves the project.
                var galleryItem = item as ProfileGalleryItem;
                if (galleryItem != null)
                    {
                    Mapping.Layer layer;

                    if (galleryItem.Type == ProfileTypeEnum.Spectral)
                        {
                        Drone2MapLogger.Debug("Creating New Spectral Chart");

                        layer = await ProfileChartUtils.Instance.GetSpectralLayerAsync();
                        if (layer == null)
                            {
                            Drone2MapLogger.Debug("Cannot create New Spectral Chart. Layer does not exist.");
                            return;
                            }

                        // A missing chart is created through the charts command. An existing chart
                        // is opened, and its chart pane and the charts dock pane are activated.
                        if (!ProfileChartUtils.Instance.ChartExistsAsync(layer))
                            {
                            Charts.Commands.CreateNewSpectralProfileChart();
                            }
                        else
                            {
                            await ProfileChartUtils.Instance.OpenChartAsync(layer);
                            ProfileChartUtils.Instance.ActivateChartPane(layer);
                            ProfileChartUtils.Instance.ActivateDockPane(@"esri_charts_ChartsDockPane");
                            }

                        EUEIUtils.Instance.Log(UserExperienceEventType.General, @"D2M_SPECTRAL_PROFILE_CHART", layer.URI);
                        }
                    else
                        {
                        Drone2MapLogger.Debug("Creating New Elevation Profile Chart");

                        // An already selected layer of this profile type is reused. Otherwise a
                        // layer is set up for the current project.
                        layer = await ProfileChartUtils.Instance.SelectLayerAsync(Drone2MapModule.Instance.D2MService.CurrentD2MProject, galleryItem.Type);
                        if (layer == null)
                             {
                            layer = await ElevationProfileUtils.Instance.SetupElevationProfileLayerAsync(Drone2MapModule.Instance.D2MService.CurrentD2MProject, true);
                            }

                        if (layer == null)
                            {
                            Drone2MapLogger.Debug("Cannot create New Elevation Profile Chart. Layer does not exist.");
                            return;
                            }
                        // For a new chart, this branch creates a line-series chart, sets its
                        // title, activates the elevation dock pane, applies the default theme and
                        // refreshes the pane's view model when one is found.
                        if (!ProfileChartUtils.Instance.ChartExistsAsync(layer))
                            {
                            await ProfileChartUtils.Instance.SelectLayerAsync(Drone2MapModule.Instance.D2MService.CurrentD2MProject, galleryItem.Type);
                            await ProfileChartUtils.Instance.CreateNewProfileChartAsync(Drone2MapModule.Instance.D2MService.CurrentD2MProject, layer, SeriesType.enumSeriesType_Line);
                            var chart = ProfileChartUtils.Instance.GetChart(layer);
                            await ElevationProfileUtils.Instance.SetTitleAsync(layer, chart);
                            ProfileChartUtils.Instance.ActivateDockPane(@"esri_drone2map_elevationProfileDockPane");
                            await ProfileChartUtils.Instance.ApplyDefaultChartThemeAsync(chart);

                            if (FrameworkApplication.DockPaneManager.Find("esri_drone2map_elevationProfileDockPane") is ElevationProfileViewModel vm)
                                {
                                await vm.RefreshAsync();
                                }
                            }
                        else
                            {
                            // For an existing chart, the elevation dock pane is activated and then
                            // looked up, and the chart is opened into that view model's chart. If
                            // the pane is not an ElevationProfileViewModel, nothing is opened.
                            ProfileChartUtils.Instance.ActivateDockPane(@"esri_drone2map_elevationProfileDockPane");
                            var pane = FrameworkApplication.DockPaneManager.Find("esri_drone2map_elevationProfileDockPane");
                            if (pane is ElevationProfileViewModel vm)
                                {
                                await ProfileChartUtils.Instance.OpenChartAsync(layer, vm.Chart);
                                await vm.RefreshAsync();
                                }
                            }

                        EUEIUtils.Instance.Log(UserExperienceEventType.General, @"D2M_ELEVATION_PROFILE_CHART", layer.URI);
                        }
                    }
                }
            catch (Exception ex)
                {
                // Exceptions are logged at debug level and swallowed, so a failed click leaves no
                // error for the caller.
                Drone2MapLogger.Debug(ex);
                }
            finally
                {
                // The finally block also runs on the early returns, so the selection is cleared
                // and the project is saved even when no layer was found.
                SelectedItem = null;
                await Drone2MapModule.Instance.SaveProProjectAsync();
                }

            SelectedItem = null;
            }
        }
    }
