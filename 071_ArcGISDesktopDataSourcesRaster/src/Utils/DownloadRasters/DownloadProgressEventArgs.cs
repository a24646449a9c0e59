/*
 * The payload for one progress update, fixed at construction: a task lookup key and a URI identify
 * the download, Value holds the completion amount, and HResult holds the status.
 */
using System;

namespace ArcGIS.Desktop.DataSourcesRaster.Utils.DownloadRasters
{
    class DownloadProgressEventArgs : EventArgs
    {
        public DownloadProgressEventArgs(string taskLookupKey, string uri, int completionValue, int hr)
        {
            TaskLookupKey = taskLookupKey;
            URI = uri;
            Value = completionValue;
            HResult = hr;
        }

        public string TaskLookupKey { get; private set; }
        public string URI { get; private set; }
        public int Value { get; private set; }
        public int HResult { get; private set; }
    }
}
