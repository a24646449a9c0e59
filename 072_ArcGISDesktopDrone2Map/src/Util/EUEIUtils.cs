using System;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Drone2Map.Util
{
    /// <summary>
    /// Logs the application's usage events to the user experience improvement log (kept only
    /// while the user takes part). A failure to log is written to the application's log and
    /// never reaches the caller.
    /// </summary>
    internal class EUEIUtils
    {
        private static readonly Lazy<EUEIUtils> _instance = new Lazy<EUEIUtils>(() => new EUEIUtils());

        public static EUEIUtils Instance => _instance.Value;

        private EUEIUtils()
        {
        }

        /// <summary>
        /// Logs that a sharing job runs, with the type it shares as.
        /// </summary>
        public void LogSharing(Sharing.Jobs.Model.SharingJob job)
        {
            Log(UserExperienceEventType.Workflow, "D2M_SHARING", job?.SharingType ?? string.Empty);
        }

        public void Log(UserExperienceEventType eventType, params string[] values)
        {
            try
            {
                UserExperienceImprovementLog.Log(eventType, values ?? Array.Empty<string>());
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex, nameof(EUEIUtils), nameof(Log));
            }
        }
    }
}
