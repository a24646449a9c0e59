using System.Windows;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Intelligence.Interfaces;
using ArcGIS.Desktop.Intelligence.Proxy;
using TimelineModule = ArcGIS.Desktop.Intelligence.TimelineModule;

namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Services;

// The piece of the timeline service that TimelineModule calls. The whole class
// (Services\TimelineService.TimelinePropertiesLayers.cs) is held; when it comes in, this piece goes.
internal partial class TimelineService
{
    /// <summary>
    /// Up to 3000 features load without asking; above that the user is asked (default No) unless
    /// "don't remind me" has been set. False when the user declines.
    /// </summary>
    internal static bool HandleWarnUserOfFeatureCount(long featureCount, IMessageBox overrideMessageBox = null)
    {
        if (featureCount <= 3000)
            return true;

        IMessageBox messageBox = overrideMessageBox ?? new MessageBoxProxy(string.Format(ArcGIS.Desktop.Intelligence.LocalResources.TimelineRes.MsgPerformanceWarning, 3000), ArcGIS.Desktop.Intelligence.Properties.Resource.CaptionPerformanceWarning ?? "", MessageBoxButton.YesNo, MessageBoxImage.Information, MessageBoxResult.No);
        return ProHelper.PromptUserWithWarningAndAskToProceed(messageBox, ref TimelineModule._dontRemindMeAboutTheTimelineThreshold);
    }
}
