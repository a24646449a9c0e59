/*
 * An exception that stores only the HRESULT given at construction and builds its Message from that
 * code on every read, so the text comes from the localized raster resources rather than from a
 * stored string.
 */
using System;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;

namespace ArcGIS.Desktop.DataSourcesRaster.Utils.DownloadRasters
{
    sealed class DownloadException : Exception
    {
        public override string Message => GetMessageFromHR(HResult);

        public DownloadException(int hr) => HResult = hr;

        private string GetMessageFromHR(int hr)
        {
            // Three specific codes map to resource strings, and any other code yields an empty
            // message.
            switch (hr)
            {
                case -2147220990:
                    return RasterResources.DownloadSourceNotSupportedError;
                case -2147220989:
                    return RasterResources.DownloadQueryError;
                case -2147220988:
                    return RasterResources.DownloadSelectRecordsMessage;
                default:
                    return "";
            }
        }
    }
}
