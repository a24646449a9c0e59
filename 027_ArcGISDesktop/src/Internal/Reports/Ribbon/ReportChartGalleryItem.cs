/*
 * A ribbon gallery entry for a report chart: it passes the text, image, tooltip and group on to
 * GalleryItem and keeps the map member and chart name it stands for, both read-only outside the
 * class.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using System;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.Reports.Ribbon
{
    internal class ReportChartGalleryItem : GalleryItem
    {
        internal ReportChartGalleryItem(string text, ImageSource imagePath, String toolTip, String group, MapMember mapMember, string chartName)
            : base(text, imagePath, toolTip, group)
        {
            MapMember = mapMember;
            ChartName = chartName;
        }

        internal MapMember MapMember
        {
            get; private set;
        }

        internal string ChartName
        {
            get; private set;
        }
    }
}
