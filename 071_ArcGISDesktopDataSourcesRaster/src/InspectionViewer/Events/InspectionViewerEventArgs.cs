/*
 * This base payload holds a single hint, which defaults to InpsectionViewerEventHint.None when
 * omitted. The private setter fixes the hint at construction, and derived args pass their own hint
 * through this constructor.
 */
using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Events
{
    internal class InspectionViewerEventArgs : EventArgs
    {
        public InpsectionViewerEventHint Hint { get; private set; }

        public InspectionViewerEventArgs(InpsectionViewerEventHint hint = InpsectionViewerEventHint.None)
        {
            Hint = hint;
        }
    }
}
