/*
 * Code-behind for the feed manager dock pane, which only loads its XAML.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.FullMotionVideo.FeedManager
{
    /// <summary>
    /// Interaction logic for FeedManagerDockPane.xaml
    /// </summary>
    public partial class FeedManagerDockPane : UserControl
    {
        public FeedManagerDockPane()
        {
            InitializeComponent();
        }
    }
}
