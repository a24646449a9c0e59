/*
 * Quick-launch toggle for the given player's WindowBoxPlugIn; the base class gets
 * BindingMode.TwoWay, linking the button and plug-in state both ways.
 */
using ArcGIS.Desktop.Internal.MotionImagery;
using ArcGIS.Desktop.Internal.MotionImagery.Controls.QuickLaunch;
using System.Windows.Data;

namespace ArcGIS.Desktop.MotionImagery.QuickLaunch
{
    internal class WindowBoxToggleButton : PlayerPaneToggleButtonBase<PlugIns.WindowBoxPlugIn>
    {
        public WindowBoxToggleButton(ButtonModel model, VideoPlayerInternal player) : 
            base(model, player.WindowBoxPlugIn, BindingMode.TwoWay)
        {
        }
    }
}
