using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.FullMotionVideo.Events;
using ArcGIS.Desktop.FullMotionVideo.LocalResources;
using ArcGIS.Desktop.FullMotionVideo.Local;
using ArcGIS.Desktop.FullMotionVideo.Metadata;
using MetadataInfo = ArcGIS.Desktop.FullMotionVideo.Metadata.MetadataInfo;
using ArcGIS.Desktop.FullMotionVideo.PropertyPages.Options;
using ArcGIS.Desktop.FullMotionVideo.Utilities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.FullMotionVideo.ServiceContracts;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.FullMotionVideo.Graphics
{
    internal class MetadataGraphicsManager : ExportableGraphicsManagerBase
    {
        #region Private Fields
        /// <summary>
        /// -1 means no trail feature has been written for the current export or trail; any other
        /// value is the object ID of the feature being extended.
        /// </summary>
        private int _cptFeatureOID = -1; // used for the Camera Point Trail; object ID of a camera point feature
        /// <summary>
        /// Cached so FMVWorkspace_Updated can react only when the label setting actually changes,
        /// not on every workspace update.
        /// </summary>
        private bool _useLabels = FMVWorkspace.IsSensorLabelDisplayed;
        #endregion

        public MetadataGraphicsManager(VideoPaneViewModel videoPaneVM)
            : base(videoPaneVM)
        {
            // Unsubscribed in UninitializeAsyncImpl; without that the static workspace event would
            // keep this manager alive.
            FMVWorkspace.Updated += FMVWorkspace_Updated;
        }

        #region Overrides
        protected override async Task UninitializeAsyncImpl()
        {
            FMVWorkspace.Updated -= FMVWorkspace_Updated;

            await RemoveAsyncImpl();
        }

        protected override async Task<bool> InvokeEnableExportImpl()
        {
            _exportParams = ExportParamsUtility.GetMTDTToFeaturesExportParams(VideoPaneVM.Video);

            // rely on external dialog
            if (ExportDialogUtility.GetMTDTToFeaturesParams(ref _exportParams))
            {
                // then, attempt to start the asynchronous procedure
                if (_exportTimer.Start(_exportParams.RateUnit, _exportParams.Rate))
                {
                    // Each export run starts a fresh trail feature; the immediate update puts
                    // current graphics in place before the first timer tick saves them.
                    _cptFeatureOID = -1;
                    // Passing false here is separate from the data argument; the call refreshes
                    // graphics from the latest metadata right after the export timer starts.
                    await UpdateAsync(VideoPaneVM.Video.MISBMetadata, false);
                    return true;
                }
            }

            return false;
        }

        protected override Task UpdateAsyncImpl(object data)
        {
            var metadata = data as MetadataInfo;

            // we can stop processing if the metadata is unavailable
            if (metadata == null)
            {
                return Task.CompletedTask;
            }

            // run the update procedure in the background
            return BackgroundTask.Run(async () => await UpdateAsyncImpl(metadata), BackgroundProgressor.None).Unwrap();
        }

        protected override Task UpdateColorAsyncImpl()
        {
            if (VideoPaneVM.Video.IsDisplayOnMapEnabled == false)
            {
                // no update needed, since all graphics are not currently added
                return Task.CompletedTask;
            }

            // first, take all graphics and add them to the map overlay (single transaction)
            return UpdateGraphicsOnMapOverlay(Graphics.ToList(), false, _useLabels);
        }

        protected override Task RemoveAsyncImpl()
        {
            // define a function to do the actual work of removing all Metadata graphics
            return ArcGIS.Core.Threading.Tasks.BackgroundTask.Run(() =>
            {
                // remove elements from map overlay
                RemoveGraphicsFromMapOverlay(null);

                // remove elements from model
                Graphics.Clear();
            }, BackgroundProgressor.None);
        }

        /// <summary>
        /// A Task that asynchronously saves the metadata and graphics into a set of new 
        /// features.
        /// </summary>
        /// <returns></returns>
        protected override Task SaveAsyncImpl(object data, List<Graphic> graphics)
        {
            var metadata = data as MetadataInfo;

            // don't export if the metadata is null
            if (metadata == null)
            {
                return Task.CompletedTask;
            }

            // define a function to build the parameters of a feature class for the metadata export
            FeatureClassParams CreateFeatureClassParamsForMetadataExport(string name, GraphicType mgType)
            {
                return new FeatureClassParams
                {
                    Name = string.Format(name, _exportParams.FilePrefix),
                    GDBPath = (Project.Current?.DefaultGeodatabasePath != _exportParams.LocationPath) ? _exportParams.LocationPath : string.Empty,
                    AddToMap = _exportParams.AddToMap,
                    FrameTime = (int)VideoPaneVM.Video.ElapsedTime.TotalMilliseconds,
                    PrecisionTimeStamp = metadata.Timestamp.HasValue ? metadata.Timestamp.Value.ToOADate() : double.NaN,
                    MapID = MapID,
                    VideoID = VideoID,
                    ProjectID = ProjectID,
                    GraphicType = mgType
                };
            }

            // define an action to do the actual work of saving features
            Action saveAction = () =>
            {
                // prepare attributes to be exported
                string[] attributeNames = Array.Empty<string>();
                object[] attributeValues = Array.Empty<object>();

                // Sorting by LDSName gives a stable field order, so names and values below stay
                // aligned by index across saves.
                var attributes = metadata.MetadataAttributes.Values.OrderBy(v => v.LDSName);

                // OrderBy never returns null, so this branch always runs; an empty metadata set
                // yields empty arrays.
                if (attributes != null)
                {
                    attributeNames = attributes.Select(m => m.EsriFieldName).ToArray();
                    // Byte array values are converted before export; all other values are passed
                    // as they are, including null.
                    attributeValues = attributes.Select(m => ((m.Value as Byte[]) == null) ? m.Value : MetadataAttribute.ConvertByteArray(m.Value as Byte[])).ToArray();
                }

                try
                {
                    // get the Sensor Pos graphic
                    if (_exportParams.SensorPositionEnabled == true)
                    {
                        // SingleOrDefault throws if two graphics share a type; that exception
                        // reaches the catch below and may disable export.
                        var graphic = graphics.SingleOrDefault(g => g.GraphicType == GraphicType.CameraPoint);
                        if (graphic != null)
                        {
                            FeatureClassParams fcParams = CreateFeatureClassParamsForMetadataExport(FMVResources.FMVPlatformPositionFeatureClassName, GraphicType.CameraPoint);

                            // -1 as the object ID argument means each save creates a new point
                            // feature rather than updating one.
                            ConvertGraphicsToFeatures(new[] { graphic }, fcParams, attributeNames, attributeValues, -1);
                        }
                    }

                    if (_exportParams.FrameCenterEnabled == true)
                    {
                        var graphic = graphics.SingleOrDefault(g => g.GraphicType == GraphicType.FrameCenter);
                        if (graphic != null)
                        {
                            FeatureClassParams fcParams = CreateFeatureClassParamsForMetadataExport(FMVResources.FMVFrameCenterFeatureClassName, GraphicType.FrameCenter);

                            ConvertGraphicsToFeatures(new[] { graphic }, fcParams, attributeNames, attributeValues, -1);
                        }
                    }

                    if (_exportParams.FrameOutlineEnabled == true)
                    {
                        var graphic = graphics.SingleOrDefault(g => g.GraphicType == GraphicType.FrameOutline);
                        if (graphic != null)
                        {
                            FeatureClassParams fcParams = CreateFeatureClassParamsForMetadataExport(FMVResources.FMVFrameOutlineFeatureClassName, GraphicType.FrameOutline);

                            ConvertGraphicsToFeatures(new[] { graphic }, fcParams, attributeNames, attributeValues, -1);
                        }
                    }

                    if (_exportParams.SensorPositionTrailEnabled == true)
                    {
                        var graphic = graphics.SingleOrDefault(g => g.GraphicType == GraphicType.CameraPointTrail);
                        if (graphic != null)
                        {
                            // The trail feature keeps one row per trail; only its end time changes
                            // after the first save, so start time is written once when
                            // _cptFeatureOID is -1.
                            var platformTime = metadata.MetadataAttributes[AvDLL.MetaDataUID.UID_UNIX_TIME_STAMP].Value;

                            FeatureClassParams fcParams = CreateFeatureClassParamsForMetadataExport(FMVResources.FMVPlatformTrailFeatureClassName, GraphicType.CameraPointTrail);

                            // for the CPT, this part of the algorithm conserves the creation of multiple features in the feature class, which avoids
                            // a lot of issues with versioned and non-versioned editing
                            List<string> finalAttributeNames;
                            List<object> finalAttributeValues;

                            // -1 means no trail feature exists yet; ConvertGraphicsToFeatures
                            // receives the field by ref, so after the first save it holds the
                            // created object ID and later saves update that feature instead of
                            // adding one.
                            if (_cptFeatureOID == -1)
                            {
                                // start with the non-trail atttributes and values
                                finalAttributeNames = new List<string>(attributeNames);

                                // tack on the absolute start time and absolute end time
                                finalAttributeNames.AddRange(new string[] { "AbsoluteStartTime", "AbsoluteEndTime" });

                                // start with the non-trail attribute values
                                finalAttributeValues = new List<object>(attributeValues);

                                // tack on the platform time associated with the camera point as both the absolute start time and end time, because
                                // the first time we create the CPT, all it has is one point, so this is both the A_STR and A_END times
                                finalAttributeValues.AddRange(new object[] { platformTime, platformTime });
                            }
                            else
                            {
                                // only the absolute end time is updated
                                finalAttributeNames = new List<string>(new string[]{ "AbsoluteEndTime" });

                                // only the platform time is used as the absolute end time
                                finalAttributeValues = new List<object>(new object[] { platformTime});
                            }

                            // create/update a feature with the CPT
                            ConvertGraphicsToFeatures(new[] { graphic }, fcParams, finalAttributeNames.ToArray(), finalAttributeValues.ToArray(), ref _cptFeatureOID);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // use utility to report and report exceptions
                    if (GeneralUtil.NotifyOnException(ex) && IsExportEnabled)
                    {
                        DisableExport();
                    }
                }
            };

            // execute the action in the background
            return ArcGIS.Core.Threading.Tasks.BackgroundTask.Run(saveAction, BackgroundProgressor.None);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Builds or moves one graphic per type: camera point, trail, frame center, view line and
        /// frame outline. Types whose metadata is missing are left untouched, not removed.
        /// </summary>
        private async Task UpdateAsyncImpl(MetadataInfo metadata)
        {
            if (metadata == null)
            {
                return;
            }

            try
            {
                var addGraphics = new List<Graphic>();
                var updateGraphics = new List<Graphic>();
                WKSPointZ[] footprint;

                // check and update the sensor position
                if (metadata.CameraPoint.HasValue)
                {
                    var mapPos = metadata.CameraPoint.Value;

                    var graphic = Graphics.SingleOrDefault(g => g.GraphicType == GraphicType.CameraPoint);
                    if (graphic != null)
                    {
                        graphic.UpdateMapGeometry(mapPos);

                        // A GraphicID above -1 means the graphic already sits in the map overlay
                        // and only needs its geometry pushed; otherwise it still has to be added.
                        if (graphic.GraphicID > -1)
                        {
                            // this is an existing graphic in the map overlay
                            updateGraphics.Add(graphic);
                        }
                        else
                        {
                            // the graphics manager has been running for some time, so the graphic is either the same (no update),
                            // or a new graphic to merge and add to the overlay and manager (see end of method)
                            addGraphics.Add(graphic);
                        }
                    }
                    else
                    {
                        // Only the camera point carries a label, the standalone video name;
                        // renaming or toggling labels removes it so this path recreates it.
                        addGraphics.Add(CreateGraphic(new WKSPointZ[] { mapPos }, GraphicType.CameraPoint, VideoPaneVM.Video.StandaloneVideo.Name));
                    }

                    graphic = Graphics.SingleOrDefault(g => g.GraphicType == GraphicType.CameraPointTrail);
                    if (graphic != null)
                    {
                        // For the trail, UpdateMapGeometry is given one new point at a time, so
                        // the trail grows with each metadata update until it is removed.
                        graphic.UpdateMapGeometry(mapPos);

                        if (graphic.GraphicID > -1)
                        {
                            // this is an existing graphic in the map overlay
                            updateGraphics.Add(graphic);
                        }
                        else
                        {
                            // the graphics manager has been running for some time, so the graphic is either the same (no update),
                            // or a new graphic to merge and add to the overlay and manager (see end of method)
                            addGraphics.Add(graphic);
                        }
                    }
                    else
                    {
                        addGraphics.Add(CreateGraphic(new WKSPointZ[] { mapPos }, GraphicType.CameraPointTrail, null));
                    }
                }

                // check and update the frame center
                if (metadata.FrameCenterPoint.HasValue)
                {
                    var mapPos = metadata.FrameCenterPoint.Value;

                    var graphic = Graphics.SingleOrDefault(g => g.GraphicType == GraphicType.FrameCenter);
                    if (graphic != null)
                    {
                        graphic.UpdateMapGeometry(mapPos);

                        if (graphic.GraphicID > -1)
                        {
                            // this is an existing graphic in the map overlay
                            updateGraphics.Add(graphic);
                        }
                        else
                        {
                            // the graphics manager has been running for some time, so the graphic is either the same (no update),
                            // or a new graphic to merge and add to the overlay and manager (see end of method)
                            addGraphics.Add(graphic);
                        }
                    }
                    else
                    {
                        addGraphics.Add(CreateGraphic(new WKSPointZ[] { mapPos }, GraphicType.FrameCenter, null));
                    }
                }

                // check and update the field of view (need both points for this work)
                if (metadata.CameraPoint.HasValue && metadata.FrameCenterPoint.HasValue)
                {
                    var mapPoints = new WKSPointZ[] { metadata.CameraPoint.Value, metadata.FrameCenterPoint.Value };

                    var graphic = Graphics.SingleOrDefault(g => g.GraphicType == GraphicType.FieldOfView);
                    if (graphic != null)
                    {
                        graphic.UpdateMapGeometry(mapPoints);

                        if (graphic.GraphicID > -1)
                        {
                            // this is an existing graphic in the map overlay
                            updateGraphics.Add(graphic);
                        }
                        else
                        {
                            // the graphics manager has been running for some time, so the graphic is either the same (no update),
                            // or a new graphic to merge and add to the overlay and manager (see end of method)
                            addGraphics.Add(graphic);
                        }
                    }
                    else
                    {
                        addGraphics.Add(CreateGraphic(mapPoints, GraphicType.FieldOfView, null));
                    }
                }

                // check and update the frame footprint
                footprint = metadata.FrameFootprint;
                // Fewer than three corners cannot form an outline, so a shorter or null footprint
                // leaves the previous outline in place.
                if ((footprint != null) && (footprint.Length > 2)) // at least three corners are needed in the footprint
                {
                    var graphic = Graphics.SingleOrDefault(g => g.GraphicType == GraphicType.FrameOutline);
                    if (graphic != null)
                    {
                        graphic.UpdateMapGeometry(footprint);

                        if (graphic.GraphicID > -1)
                        {
                            // this is an existing graphic in the map overlay
                            updateGraphics.Add(graphic);
                        }
                        else
                        {
                            // the graphics manager has been running for some time, so the graphic is either the same (no update),
                            // or a new graphic to merge and add to the overlay and manager (see end of method)
                            addGraphics.Add(graphic);
                        }
                    }
                    else
                    {
                        addGraphics.Add(CreateGraphic(footprint, GraphicType.FrameOutline, null));
                    }
                }

                // stage the addition of new graphics
                if (IsMapViewInitialized() && VideoPaneVM.Video.IsDisplayOnMapEnabled == true)
                {
                    // add graphics to the overlay first to get OIDs, then update the model
                    await AddGraphicsToMapOverlay(addGraphics.OrderBy(g => g.GraphicType).ToList(), false, _useLabels);

                    // stage the update of other graphics
                    await UpdateGraphicsOnMapOverlay(updateGraphics, false, _useLabels);
                }
            }
            catch (ArgumentNullException)
            {
                // graphic could be null sometimes, but this has all be checked
            }
            catch (InvalidOperationException)
            {
                // sequence contains more than one element
            }
        }

        private void RemoveGraphic(GraphicType type)
        {
            var graphic = Graphics.SingleOrDefault(g => g.GraphicType == type);
            if (graphic != null)
            {
                RemoveGraphicsFromMapOverlay(new[] { graphic });

                Graphics.Remove(graphic);
            }
        }

        internal Task RemoveCameraPointTrailAsync()
        {
            // Run outside the regular update flow so a pending metadata update cannot re-add the
            // trail between the reset and the removal.
            return RunOutsideUpdateInternal(true, false, () =>
            {
                // define a function to do the actual work of removing the Camera Point Trail graphic
                return BackgroundTask.Run(() =>
                {
                    // GIS data is left intact, but a new CPT feature class will be created in the Export
                    _cptFeatureOID = -1;

                    // Resetting the object ID before removing the graphic means the next export
                    // starts a new trail feature rather than extending the old one with a
                    // discontinuous path.
                    RemoveGraphic(ArcGIS.Desktop.FullMotionVideo.ServiceContracts.GraphicType.CameraPointTrail);
                }, BackgroundProgressor.None);
            });
        }

        internal void SubscribeVideo()
        {
            if (VideoPaneVM.Video.StandaloneVideo != null)
            {
                VideoPaneVM.Video.StandaloneVideo.PropertyChanged += StandaloneVideo_PropertyChanged;
            }

            VideoPaneVM.Video.PlaybackEvent += Video_OnPlaybackEvent;
        }

        internal void UnsubscribeVideo()
        {
            if (VideoPaneVM.Video.StandaloneVideo != null)
            {
                VideoPaneVM.Video.StandaloneVideo.PropertyChanged -= StandaloneVideo_PropertyChanged;
            }

            VideoPaneVM.Video.PlaybackEvent -= Video_OnPlaybackEvent;
        }

        protected override Task OnVideoViewChangedImpl(object data)
        {
            // metadata graphics do not need transform 
            return Task.CompletedTask; 
        }
        #endregion

        #region Event Subscriptions
        protected override async void MapView_ViewerInitialized(object sender, EventArgs e)
        {
            base.MapView_ViewerInitialized(sender, e);

            // run the update procedure outside of the normal update process to give priority to MapView initialization
            await RunOutsideUpdateInternal(false, true, () =>
            {
                // define a function to add metadata graphics to a map overlay
                return BackgroundTask.Run(async () =>
                {
                    await UpdateAsyncImpl(VideoPaneVM.Video.MISBMetadata);
                }, BackgroundProgressor.None).Unwrap();
            });
        }

        /// <summary>
        /// Any jump in playback position breaks the continuity the trail relies on, so the trail
        /// graphic and its feature link are dropped; plain forward play and imprecise fast playback
        /// keep the trail.
        /// </summary>
        private async void Video_OnPlaybackEvent(object sender, PlaybackEventArgs args)
        {
            // if we rewind or fast forward, the camera position data does not follow properly, 
            // so we need to remove the CPT to avoid it showing off in space
            if ((args.Type == PlaybackEventType.Seek) ||
                ((args.Type == PlaybackEventType.FastForward) && args.IsPrecise) ||
                ((args.Type == PlaybackEventType.FastReverse) && args.IsPrecise) ||
                 (args.Type == PlaybackEventType.StepForward) || (args.Type == PlaybackEventType.StepBackward) ||
                 (args.Type == PlaybackEventType.JumpToEnd) || (args.Type == PlaybackEventType.JumpToStart))
            {
                await RemoveCameraPointTrailAsync();
            }
        }

        /// <summary>
        /// This handler responds to any properties changes in the positively associated standalone 
        /// video, in this case only for the Name. (We have to perform a call to the Async version
        /// here, because the series of actions all need to happen together. If we called the async
        /// AsyncRemove and Async Update methods, we'd cut the process in terms of model updates.)
        /// </summary>
        private async void StandaloneVideo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the name affects these graphics, and only when they are shown on the map; other
            // property changes are ignored.
            if ((e.PropertyName == nameof(VideoPaneVM.Video.StandaloneVideo.Name)) && (VideoPaneVM.Video.IsDisplayOnMapEnabled == true))
            {
                // run the update procedure outside of the normal update process, because this is
                // an array of synchronous actions that need to be run together
                await RunOutsideUpdateInternal(true, false, () =>
                {
                    return BackgroundTask.Run(async () =>
                    {
                        // change the camera point to use the updated name
                        RemoveGraphic(GraphicType.CameraPoint);
                        await UpdateAsyncImpl(VideoPaneVM.Video.MISBMetadata);
                    }, BackgroundProgressor.None).Unwrap();
                });
            }
        }

        private async void FMVWorkspace_Updated(object sender, EventArgs e)
        {
            // The label setting is read when each graphic is added or updated, so the camera point
            // is rebuilt only on an actual change.
            if (FMVWorkspace.IsSensorLabelDisplayed != _useLabels)
            {
                _useLabels = FMVWorkspace.IsSensorLabelDisplayed;

                // run the update procedure outside of the normal update process, because this is
                // an array of synchronous actions that need to be run together
                await RunOutsideUpdateInternal(true, false, () =>
                {
                    return BackgroundTask.Run(async () =>
                    {
                        // change the camera point to use the updated label setting
                        RemoveGraphic(GraphicType.CameraPoint);
                        await UpdateAsyncImpl(VideoPaneVM.Video.MISBMetadata);
                    }, BackgroundProgressor.None).Unwrap();
                });
            }
        }
        #endregion

        #region Helper Methods
        /// <summary>
        /// Adds the graphic to the model right away; it is not in the map overlay until
        /// AddGraphicsToMapOverlay gives it an ID. A null label becomes an empty string.
        /// </summary>
        private Graphic CreateGraphic(IEnumerable<WKSPointZ> mapCoords, GraphicType mgType, string label)
        {
            Graphics.Add(new Graphic(mgType, mapCoords) { Label = label ?? string.Empty });

            return Graphics.Last();
        }
    }
    #endregion
}
