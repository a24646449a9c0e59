using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Drone2Map.Util
{
    /// <summary>
    /// Switches the application's named states (the conditions that enable commands and show tabs).
    /// </summary>
    internal static class ApplicationStateUtils
    {
        /// <summary>Turns the state on (true) or off (false).</summary>
        internal static void SetState(string stateId, bool active)
        {
            if (active)
                FrameworkApplication.State.Activate(stateId);
            else
                FrameworkApplication.State.Deactivate(stateId);
        }
    }
}
