/*
 * This payload pairs one inspection feature with a hint. The hint is stored by the
 * InspectionViewerEventArgs base constructor, and both values are fixed once the object is built.
 */
using ArcGIS.Core.Events;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Model.Feature;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Events
{
    internal sealed class InspectionViewerEntryEventArgs : InspectionViewerEventArgs
    {
        internal InspectionFeature Entry { get; private set; }

        internal InspectionViewerEntryEventArgs(InspectionFeature entry, InpsectionViewerEventHint hint)
            : base(hint)
        {
            Entry = entry;
        }
    }
}
