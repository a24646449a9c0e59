/*
 * Contract for one item on a timeline. It holds the item's layer id and layer info, name, OID,
 * start and end times, selection and filter state, preview images, swimlane index and view box
 * size.
 */
using ArcGIS.Desktop.Intelligence.Configuration.Enums;
using ArcGIS.Desktop.Intelligence.Configuration.Models;
using System.Windows.Media;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Intelligence.Configuration.Interfaces.Timeline
{
    internal interface ITemporalItem
    {
        string TimelineLayerId { get; set; }
        string Name { get; set; }
        System.DateTime ItemStartDateTime { get; set; }
        System.DateTime ItemEndDateTime { get; set; }
        bool IsStartAndEndDateTimeEqual { get; }
        TimelineLayerInfo LayerInfo { get; set; }
        long OID { get; set; }
        bool IsSelected { get; set; }
        TimelineFilteredByEnum IsFilteredBy { get; set; }
        ImageSource PreviewImage { get; }
        (ImageSource PreviewImage, ImageSource defaultPreimage, CIMColor CIMColor) PreviewImages { get; set; }
        bool HasPreviewImage { get; }
        ulong SwimlaneIndex { get; set; }
        object FilterValue { get; set; }
        int ViewboxHeight { get; set; }
        int ViewboxWidth { get; set; }
    }
}
