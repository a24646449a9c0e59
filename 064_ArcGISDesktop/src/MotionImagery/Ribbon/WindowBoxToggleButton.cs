/*
 * Ribbon toggle for the window box plug-in of the module's active player; PlugIn is null when that
 * player isn't a VideoPlayerInternal.
 */
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.MotionImagery;

namespace ArcGIS.Desktop.MotionImagery.Ribbon
{
    internal class WindowBoxToggleButton : PlayerPaneToggleButtonBase<PlugIns.WindowBoxPlugIn>
    {
        protected override PlugIns.WindowBoxPlugIn PlugIn => (MotionImageryModule.ActivePlayerInternal as VideoPlayerInternal)?.WindowBoxPlugIn;
    }
}
