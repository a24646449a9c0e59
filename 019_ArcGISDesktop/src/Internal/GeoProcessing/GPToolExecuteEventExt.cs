/*
 * Publishes paired start and end notifications for a geoprocessing tool run through
 * GPToolExecuteEvent, carrying the same ID, path and result so subscribers can match the two
 * events.
 */
using ArcGIS.Desktop.Internal.Core.Events;
using ArcGIS.Desktop.Core.Geoprocessing;


namespace ArcGIS.Desktop.Internal.GeoProcessing
{
    internal static class GPToolExecuteEventExt
    {
        public static void PublishStart(string id, string path, bool inEditSession, IGPResult result)
        {
            // Any exception from building or publishing the event is swallowed, so a failing
            // subscriber never breaks the tool run.
            try
            {
                var evArgs = new GPToolExecuteEventArgs
                {
                    Path = path,
                    IsStarting = true,
                    ID = id,
                    GPResult = result,
                    InEditSession = inEditSession,
                };

                GPToolExecuteEvent.Publish(evArgs);
            }
            catch { }
        }

        public static void PublishEnd(string id, string path, IGPResult result)
        {
            try
            {
                // The end event leaves InEditSession unset; only the start event reports it.
                var evArgs = new GPToolExecuteEventArgs();
                evArgs.IsStarting = false;
                evArgs.Path = path;
                evArgs.ID = id;
                evArgs.GPResult = result;
                GPToolExecuteEvent.Publish(evArgs);
            }
            catch { }
        }
    }
}
