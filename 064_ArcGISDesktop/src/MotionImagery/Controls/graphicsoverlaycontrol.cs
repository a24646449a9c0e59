/*
 * Shows the player's Graphics value as an image, scaled uniformly to fit with layout rounding,
 * through a one-way binding to that player.
 */
using System.Windows.Controls;
using System.Windows.Data;
using ArcGIS.Desktop.Internal.MotionImagery;

namespace ArcGIS.Desktop.MotionImagery.Controls
{
    internal class GraphicsOverlayControl : Image
    {
        public GraphicsOverlayControl(VideoPlayerInternal player)
        {
            UseLayoutRounding = true;
            Stretch = System.Windows.Media.Stretch.Uniform;
            SetBinding(SourceProperty, new Binding(nameof(player.Graphics)) { Source = player, Mode = BindingMode.OneWay });
        }
    }
}
