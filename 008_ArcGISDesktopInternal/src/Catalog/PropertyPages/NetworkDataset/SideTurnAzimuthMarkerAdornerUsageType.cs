/*
 * Whether the azimuth adorner is used as a marker or for hit testing.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    public enum SideTurnAzimuthMarkerAdornerUsageType
    {
        Marker,
        HitTest
    }
}
