/*
 * Code-behind for a MetroWindow dialog whose constructor does nothing but load the layout defined
 * in its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Internal.MotionImagery.FeedManager
{
    /// <summary>
    /// Interaction logic for AddEditFeedDialogView.xaml
    /// </summary>
    internal partial class AddEditFeedDialogView : MetroWindow
    {
        public AddEditFeedDialogView()
        {
            // Named XAML elements stay null until this generated call builds them.
            InitializeComponent();
        }
    }
}
