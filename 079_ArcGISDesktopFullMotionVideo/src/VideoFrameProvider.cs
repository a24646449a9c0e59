/*
 * Exposes a LoadedVideo's current frame as IFrameProvider data. Each FrameReceived from the video
 * is forwarded as FrameUpdated. Each FrameInfo read builds a fresh snapshot of the pixels, size,
 * elapsed time and MISB timestamp, plus the ground area covered by the frame footprint.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.FullMotionVideo.Klv;
using ArcGIS.Desktop.FullMotionVideo.Local;

namespace ArcGIS.Desktop.FullMotionVideo
{
    internal class VideoFrameProvider : IFrameProvider
    {
        protected LoadedVideo _video;
        private EventHandler _frameReceivedHandler;

        public event EventHandler FrameUpdated;

        public VideoFrameProvider(LoadedVideo video)
        {
            if (video != null)
            {
                _video = video;
                // The handler holds only a weak reference, so the video's event does not keep this
                // provider alive; that lets the finalizer run and unsubscribe.
                var weakSelf = new WeakReference<VideoFrameProvider>(this);
                _frameReceivedHandler = (s, e) =>
                {
                    if (weakSelf.TryGetTarget(out var self))
                        self.FrameUpdated?.Invoke(self, null);
                };
                _video.FrameReceived += _frameReceivedHandler;
            }
        }

        ~VideoFrameProvider()
        {
            if (_video != null)
                _video.FrameReceived -= _frameReceivedHandler;
        }
        FrameInfo IFrameProvider.FrameInfo => CreateFrameInfo();
        string IFrameProvider.FrameSourceUri => _video.SourceURI.AbsolutePath;
        string IFrameProvider.FrameSourceName => _video.Name;

        protected FrameInfo CreateFrameInfo()
        {
            long epoch = 0;
            if (_video.MISBMetadata.Timestamp.HasValue)
            {
                // Ticks are 100 ns, so dividing by 10 gives microseconds since
                // KlvParser.UnixTime1970; without a timestamp the epoch stays 0.
                epoch = (_video.MISBMetadata.Timestamp.Value - KlvParser.UnixTime1970).Ticks / 10;
            }

            // Number is elapsed ticks divided by 330000 with integer division, e.g. 10 s is
            // 100,000,000 ticks, giving 303.
            return new FrameInfo()
            {
                Epoch = epoch,
                Data = _video.RawFrame,
                Width = _video.Width,
                Height = _video.Height,
                Time = _video.ElapsedTime.Ticks,
                Number = _video.ElapsedTime.Ticks / 330000,
                Area = FrameArea()
            };
        }

        protected double FrameArea()
        {
            // Needs at least three footprint points. The polygon is built in WGS84, projected to
            // the map's spatial reference, and its area is returned through Math.Abs so it is
            // never negative. Any failure gives 0.
            if (_video?.MISBMetadata.FrameFootprint is { Length: > 2 } points)
            {
                try
                {
                    Polygon wgs84 = PolygonBuilder.CreatePolygon(new List<MapPoint>(points.Select(mc => CreateMapPoint(mc))), VideoUtil.GetWGS84SpatialReference());
                    Polygon projected = (Polygon)GeometryEngine.Instance.Project(wgs84, MapSR());

                    return Math.Abs(projected.Area);
                }
                catch { }
            }

            return 0;
        }

        private MapPoint CreateMapPoint(ArcGIS.Desktop.Internal.DesktopService.WKSPointZ pt)
        {
            // Throwing here aborts the whole polygon, which FrameArea turns into an area of 0; a
            // NaN Z alone is replaced by 0 instead.
            if (double.IsNaN(pt.X) || double.IsNaN(pt.Y))
                throw new InvalidOperationException();

            double z = double.IsNaN(pt.Z) ? 0 : pt.Z;

            return MapPointBuilder.CreateMapPoint(pt.X, pt.Y, z, VideoUtil.GetWGS84SpatialReference());
        }

        private SpatialReference MapSR()
        {
            // A map spatial reference without a vertical system is rebuilt with the same wkid plus
            // vertical wkid 3855; with no map spatial reference the video's WGS84 reference is
            // used.
            SpatialReference sr = _video.AssociatedMap.SpatialReference;

            if (sr != null)
            {
                if (sr.HasVcs)
                    return sr;
                else
                    return SpatialReferenceBuilder.CreateSpatialReference(sr.Wkid, 3855);
            }

            return _video.WGS84;
        }
    }
}
