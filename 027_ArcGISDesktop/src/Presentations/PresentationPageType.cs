/*
 * Lists the four kinds a presentation page can be: map, blank, image or video.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Framework;
using Newtonsoft.Json;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Presentations
{
    public enum PresentationPageType
    {
        Map,
        Blank,
        Image,
        Video
    }
}
