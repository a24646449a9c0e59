/*
 * Dialog for editing a feed's name and source. Edits are written back only when OK is pressed, so
 * cancelling leaves the feed unchanged.
 */
using ArcGIS.Desktop.Internal.Framework.Metro;
using System.Windows;

namespace ArcGIS.Desktop.FullMotionVideo.FeedManager
{
    /// <summary>
    /// Interaction logic for FeedEdit.xaml
    /// </summary>
    public partial class FeedEdit : MetroWindow
    {
        private Feed _feed;
        internal FeedEdit(Feed feed)
        {
            InitializeComponent();
            // Owned by the main window so the dialog stays above it.
            Owner = Application.Current.MainWindow;
            _feed = feed;
            FeedName.Text = feed.Name;
            Source.Text = feed.Source;
        }

        private void OkCmd(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            _feed.Name = FeedName.Text;
            _feed.Source = Source.Text;
        }
    }
}
