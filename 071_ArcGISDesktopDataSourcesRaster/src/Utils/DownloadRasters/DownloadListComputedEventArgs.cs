/*
 * The payload for DownloadListComputedEvent, set once in the constructor: a property set of
 * catalog items, an HRESULT for the outcome, and a flag that marks a list produced by clipping.
 */
using System;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.DataSourcesRaster.Utils.DownloadRasters
{
    class DownloadListComputedEventArgs : EventArgs
    {
        public DownloadListComputedEventArgs(INativePropertySet itemInfos, int hr, bool isClippingResult)
        {
            CatalogItems = itemInfos;
            HResult = hr;
            IsClippingResult = isClippingResult;
        }

        public INativePropertySet CatalogItems { get;  private set; }
        public int HResult { get; private set; }
        public bool IsClippingResult { get; private set; }
    }
}
