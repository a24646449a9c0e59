/*
 * Code-behind for a WPF user control whose XAML layout InitializeComponent loads.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.MotionImagery.VideoGeoreference;

public partial class VideoGeoreferenceDockPane : UserControl
{
    public VideoGeoreferenceDockPane()
    {
        InitializeComponent();
    }
}
