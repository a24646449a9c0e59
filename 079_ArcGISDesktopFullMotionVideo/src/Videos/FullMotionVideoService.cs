/*
 * Wraps a native IFullMotionVideoService that ServiceManager looks up lazily on first use. Each
 * operation runs the native call on QueuedTask or QueuedWorker and returns a Task. Overlay methods
 * turn GraphicInfo geometry into CIM graphic XML through VideoUtil before passing it on with
 * graphic IDs and a viewer ID. Most methods catch every exception and return -1, false or null
 * instead. UpdateOverlaysExAsync's final service call and both footprint-color methods let
 * exceptions surface through the returned Task. Dispose unadvises and drops the native service.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Hosting.Threading.Tasks;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.FullMotionVideo.Enums;
using ArcGIS.Desktop.FullMotionVideo.Graphics;
using ArcGIS.Desktop.FullMotionVideo.Local;
using ArcGIS.Desktop.FullMotionVideo.ServiceContracts;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;
using ESRI.ArcGIS.ItemIndex;
using DesktopService = ArcGIS.Desktop.Internal.DesktopService;
using SpatialReference = ArcGIS.Core.Geometry.SpatialReference;

namespace ArcGIS.Desktop.FullMotionVideo.Videos
{
    internal sealed class FullMotionVideoService : IFullMotionVideoSync, IDisposable
    {
        /// <summary>
        /// Null until first use through Service, and again after Dispose.
        /// </summary>
        private IFullMotionVideoService _nativeCodeService;

        /// <summary>
        /// Guards only the lazy lookup and Advise, not the later calls on the service.
        /// </summary>
        private readonly object _serviceLock = new object();

        private static int CurrentProjectID => FullMotionVideoModule.CurrentProjectID;

        private static int ActiveMapViewID => FullMotionVideoModule.ActiveMapViewID;

        /// <summary>
        /// Reads the field without locking. Only when it is null does construction take the lock
        /// and check again, so concurrent first callers share one instance and Advise runs once.
        /// After Dispose, the next access looks up and advises a fresh instance.
        /// </summary>
        private IFullMotionVideoService Service => _nativeCodeService ?? ConstructFullMotionVideoService();

        private IFullMotionVideoService ConstructFullMotionVideoService()
        {
            lock (_serviceLock)
            {
                if (_nativeCodeService == null)
                {
                    // If Find yields null, the field stays null and every later access tries
                    // again.
                    _nativeCodeService = ServiceManager.Find<IFullMotionVideoService>();

                    // Advise is passed this object, and only for services that implement
                    // IDesktopServiceRegisterSync. The Dispose path applies the same test before
                    // Unadvise, so the two calls stay paired.
                    if (_nativeCodeService is IDesktopServiceRegisterSync)
                        ((IDesktopServiceRegisterSync) _nativeCodeService).Advise(this);
                }

                return _nativeCodeService;
            }
        }

        /// <summary>
        /// Every exception is swallowed, so the returned Task completes normally even when the
        /// transform failed.
        /// </summary>
        internal async Task AffineTransformImageAsync(string imagePath, double[] cornerCoordinates)
        {
            await QueuedTask.Run(() =>
            {
                try
                {
                    Service.AffineTransformImage(imagePath, cornerCoordinates);
                }
                catch (AggregateException)
                {
                }
                catch (Exception)
                {
                }
            });
        }

        /// <summary>
        /// Returns the service's coordinate array, or null if the call throws. Callers must treat
        /// null as failure.
        /// </summary>
        internal async Task<double[]> CameraTransformCoordinatesAsync(Coordinate[] coordinateArray,
            esriTransformDirection transformDirection, double constantElevation, double horizontalFOV,
            double verticalFOV, double relativeAzimuth, double relativeDip, double imageColumns, double imageRows,
            double platformLongitude, double platformLatitude, double platformAltitude, double platformRoll,
            double platformPitch, double platformHeading)
        {
            return await QueuedTask.Run(() =>
            {
                try
                {
                    return Service.CameraTransformCoordinates(
                       coordinateArray,
                    transformDirection,
                    constantElevation,
                    horizontalFOV,
                    verticalFOV,
                    relativeAzimuth,
                    relativeDip,
                    imageColumns,
                    imageRows,
                    platformLongitude,
                    platformLatitude,
                    platformAltitude,
                    platformRoll,
                    platformPitch,
                    platformHeading);
                }
                catch (AggregateException)
                {
                    return null;
                }
                catch (Exception)
                {
                    return null;
                }
            });
        }

        internal async Task<bool> CameraTransformImageAsync(string imagePath, double averageElevation,
            double horizontalFOV, double verticalFOV, double relativeAzimuth, double relativeDip, double imageColumns,
            double imageRows, double platformLongitude, double platformLatitude, double platformAltitude,
            double platformRoll, double platformPitch, double platformHeading)
        {
            return await QueuedTask.Run(() =>
            {
                try
                {
                    // Starts as false and is overwritten by the service through ref. A throw
                    // returns false instead.
                    var succeeded = false;
                    Service.CameraTransformImage(imagePath, averageElevation, horizontalFOV, verticalFOV,
                        relativeAzimuth, relativeDip, imageColumns, imageRows,
                        platformLongitude, platformLatitude, platformAltitude, platformRoll, platformPitch,
                        platformHeading, ref succeeded);

                    return succeeded;
                }
                catch (AggregateException)
                {
                    return false;
                }
                catch (Exception)
                {
                    return false;
                }
            });
        }

        /// <summary>
        /// Runs on QueuedWorker rather than QueuedTask. Returns the overlay ID from the service, or
        /// -1 when the geometry type is not a point, polyline or polygon, when the XML comes back
        /// empty, or when anything throws.
        /// </summary>
        internal async Task<int> AddOverlayExAsync(GraphicInfo graphicInfo, bool isRelativeToGround, bool isRasterized,
            SpatialReference spatialReference)
        {
            return await QueuedWorker.Run(() =>
            {
                try
                {
                    var xml = default(string);
                    switch (graphicInfo.GeometryType)
                    {
                        case GeometryType.Point:
                            // Points draw as circles except the frame center, which draws as a
                            // square.
                            var markerStyle = SimpleMarkerStyle.Circle;
                            if (graphicInfo.GraphicInfoType == GraphicInfoType.FrameCenter)
                                markerStyle = SimpleMarkerStyle.Square;
                            xml = VideoUtil.GetCIMPointGraphicXML(graphicInfo.Color, markerStyle, graphicInfo.Size, graphicInfo.WksPointZs, spatialReference);
                            break;
                        case GeometryType.Polyline:
                            // Polylines are solid except the field of view, which is dashed.
                            var lineStyle = SimpleLineStyle.Solid;
                            if (graphicInfo.GraphicInfoType == GraphicInfoType.FieldOfView)
                                lineStyle = SimpleLineStyle.Dash;
                            xml = VideoUtil.GetCIMPolylineGraphicXML(graphicInfo.Color, lineStyle, graphicInfo.Size,
                                graphicInfo.WksPointZs, spatialReference);
                            break;
                        case GeometryType.Polygon:
                            // Polygons always use solid outline and fill, whatever GraphicInfoType
                            // they carry.
                            var lStyle = SimpleLineStyle.Solid;
                            var fStyle = SimpleFillStyle.Solid;

                            xml = VideoUtil.GetCIMPolygonGraphicXML(graphicInfo.Color, lStyle, fStyle,
                                graphicInfo.Size, graphicInfo.WksPointZs, spatialReference);
                            break;
                        default:
                            return -1;
                    }

                    if (string.IsNullOrEmpty(xml))
                        return -1;

                    // The overlay is anchored at the first vertex, keeping its Z value.
                    var point = graphicInfo.WksPointZs.FirstOrDefault();
                    var coordinate = new Coordinate {x = point.X, y = point.Y, z = point.Z};
#pragma warning disable CS0612
                    return Service.AddOverlayEx(xml, coordinate, isRelativeToGround, isRasterized, graphicInfo.ViewerID);
#pragma warning restore CS0612
                }
                catch (AggregateException)
                {
                    return -1;
                }
                catch (Exception)
                {
                    return -1;
                }
            });
        }

        /// <summary>
        /// Fills one XML and ID slot for each of five GraphicInfoTypes. If several entries share a
        /// type, the last one wins, and other types are ignored. A slot that is never filled, or
        /// whose XML build throws, keeps empty XML and ID -1. The final service call is outside any
        /// try, so its exceptions fault the returned Task.
        /// </summary>
        internal async Task UpdateOverlaysExAsync(List<GraphicInfo> graphicInfos, int viewerID,
            SpatialReference spatialReference)
        {
            await QueuedWorker.Run(() =>
            {
                #region Define graphic XMLs and GraphicIDs

                var footprintPointGraphicID = -1;
                var footprintLineGraphicID = -1;
                var fieldOfViewLineGraphicID = -1;
                var frameCenterGraphicID = -1;
                var frameOutlineGraphicID = -1;
                var sensorPointGraphiDXML = string.Empty;
                var sensorTrail3DGraphiDXML = string.Empty;
                var fieldOfViewGraphicXML = string.Empty;
                var frameCenterGraphicXML = string.Empty;
                var frameOutlineGraphicXML = string.Empty;

                // Each case catches its own failure, so one bad graphic resets only its own slot
                // while the rest are still sent.
                foreach (var gInfo in graphicInfos)
                    switch (gInfo.GraphicInfoType)
                    {
                        case GraphicInfoType.CameraPoint:
                            try
                            {
                                sensorPointGraphiDXML = VideoUtil.GetCIMPointGraphicXML(gInfo.Color,
                                    SimpleMarkerStyle.Circle,
                                    gInfo.Size, gInfo.WksPointZs, spatialReference);
                                footprintPointGraphicID = gInfo.GraphicID;
                            }
                            catch
                            {
                                sensorPointGraphiDXML = string.Empty;
                                footprintPointGraphicID = -1;
                            }

                            break;
                        case GraphicInfoType.CameraPointTrail:
                            try
                            {
                                sensorTrail3DGraphiDXML = VideoUtil.GetCIMPolylineGraphicXML(gInfo.Color,
                                    SimpleLineStyle.Solid, gInfo.Size, gInfo.WksPointZs,
                                    spatialReference);
                                footprintLineGraphicID = gInfo.GraphicID;
                            }
                            catch
                            {
                                sensorTrail3DGraphiDXML = string.Empty;
                                footprintLineGraphicID = -1;
                            }

                            break;
                        case GraphicInfoType.FieldOfView:
                            try
                            {
                                fieldOfViewGraphicXML = VideoUtil.GetCIMPolylineGraphicXML(gInfo.Color,
                                    SimpleLineStyle.Dash, gInfo.Size, gInfo.WksPointZs, spatialReference);
                                fieldOfViewLineGraphicID = gInfo.GraphicID;
                            }
                            catch
                            {
                                fieldOfViewGraphicXML = string.Empty;
                                fieldOfViewLineGraphicID = -1;
                            }

                            break;
                        case GraphicInfoType.FrameCenter:
                            try
                            {
                                frameCenterGraphicXML = VideoUtil.GetCIMPointGraphicXML(gInfo.Color,
                                    SimpleMarkerStyle.Square, gInfo.Size, gInfo.WksPointZs, spatialReference);
                                frameCenterGraphicID = gInfo.GraphicID;
                            }
                            catch
                            {
                                frameCenterGraphicXML = string.Empty;
                                frameCenterGraphicID = -1;
                            }

                            break;
                        case GraphicInfoType.FrameOutline:
                            try
                            {
                                frameOutlineGraphicXML = VideoUtil.GetCIMPolylineGraphicXML(gInfo.Color,
                                    SimpleLineStyle.Solid, gInfo.Size, gInfo.WksPointZs,
                                    spatialReference);
                                frameOutlineGraphicID = gInfo.GraphicID;
                            }
                            catch
                            {
                                frameOutlineGraphicXML = string.Empty;
                                frameOutlineGraphicID = -1;
                            }

                            break;
                    }

                #endregion

                // Slots go in a fixed positional order: sensor point, sensor trail, field of view,
                // frame center, frame outline, then viewerID. Only frame center and frame outline
                // pass true in the first flag, and only frame outline passes true in the second.
                // The IDs go by ref, but the values written back are not read afterward.
                Service.UpdateVideoOverlaysEx(sensorPointGraphiDXML, false, false, ref footprintPointGraphicID,
                    sensorTrail3DGraphiDXML, false, false, ref footprintLineGraphicID, fieldOfViewGraphicXML, false,
                    false,
                    ref fieldOfViewLineGraphicID, frameCenterGraphicXML, true, false, ref frameCenterGraphicID,
                    frameOutlineGraphicXML, true, true, ref frameOutlineGraphicID, viewerID);
            });
        }

        /// <summary>
        /// Both geometries are passed on as serialized strings. A false result means either not
        /// contained or that the call threw.
        /// </summary>
        internal async Task<bool> IsGeometryContainedWithinAsync(string geomSerialzed, string containerGeomSerialized)
        {
            return await QueuedTask.Run(() =>
            {
                try
                {
                    var result = false;
                    Service.IsGeometryContainedWithin(geomSerialzed, containerGeomSerialized, ref result);
                    return result;
                }
                catch (Exception)
                {
                    return false;
                }
            });
        }

        /// <summary>
        /// Builds a multipoint from the first vertex of each graphic, keeping only X and Y. An
        /// empty collection sends an empty multipoint.
        /// </summary>
        internal Task<bool> ConvertVideoGraphicToFeature(FeatureClassParams fcParams,
            ReadOnlyCollection<GraphicInfo> mapGraphics, SpatialReference sRef)
        {
            return QueuedTask.Run(() =>
            {
                try
                {
                    using (var pointBuilder = new MultipointBuilder(sRef))
                    {
                        foreach (var graphicInfo in mapGraphics)
                        {
                            var coord = new Coordinate2D();
                            var point = graphicInfo.WksPointZs.FirstOrDefault();
                            coord.X = point.X;
                            coord.Y = point.Y;

                            pointBuilder.Add(coord);
                        }

                        // The native handle comes from the builder, so the service call stays
                        // inside the using block, before the builder is disposed.
                        var handle = Interop.GetHandle(pointBuilder);

                        var result = false;
                        Service.ConvertVideoGraphicToFeature(fcParams, handle, ref result);
                        // Returns the flag the service writes through ref, or false if building or
                        // converting throws.
                        return result;
                    }
                }
                catch (Exception)
                {
                    return false;
                }
            });
        }

        /// <summary>
        /// Not wrapped in try, so service or deserialization errors fault the Task. Empty XML, or
        /// XML that does not deserialize to a CIMColor, yields null.
        /// </summary>
        internal Task<CIMColor> GetCIMFootprintColorAsync(int projectID, int videoID)
        {
            return QueuedTask.Run(() =>
            {
                var footprintColorXML = string.Empty;
                var color = default(CIMColor);

                Service.GetCIMFootprintColor(projectID, videoID, ref footprintColorXML);

                if (!string.IsNullOrEmpty(footprintColorXML))
                    color = XmlUtil.DeserializeCIMObject(footprintColorXML) as CIMColor;

                return color;
            });
        }

        /// <summary>
        /// Serializes the color to CIM XML and passes it to the service. Exceptions are not caught
        /// and fault the returned Task.
        /// </summary>
        internal Task SetCIMFootprintColorAsync(int projectID, int videoID, CIMColor footprintColor)
        {
            return QueuedTask.Run(() =>
            {
                var footprintColorXML = footprintColor.ToXml();
                Service.SetCIMFootprintColor(projectID, videoID, footprintColorXML);
            });
        }

        public void OnAddOverlayEx()
        {
        }

        public void OnAffineTransformImage()
        {
        }

        public void OnCameraTransformCoordinates()
        {
        }

        public void OnCameraTransformImage()
        {
        }

        public void OnIsGeometryContainedWithin()
        {
        }

        public void OnUpdateVideoOverlaysEx(int viewerID)
        {
        }

        #region IDisposable

        /// <summary>
        /// Unadvises only when the service implements the interface that received Advise. Clearing
        /// the field lets Service look the native service up again if it is used later.
        /// </summary>
        private void DisposeFullMotionVideoService()
        {
            if (_nativeCodeService is IDesktopServiceRegisterSync)
                ((IDesktopServiceRegisterSync) _nativeCodeService).Unadvise();

            _nativeCodeService = null;
        }

        /// <summary>
        /// The IsDisposed check makes repeated calls do nothing. The flag is not guarded by
        /// _serviceLock.
        /// </summary>
        public void Dispose()
        {
            if (!IsDisposed)
            {
                IsDisposed = true;
                DisposeFullMotionVideoService();
            }
        }

        private bool IsDisposed { get; set; }

        #endregion
    }
}
