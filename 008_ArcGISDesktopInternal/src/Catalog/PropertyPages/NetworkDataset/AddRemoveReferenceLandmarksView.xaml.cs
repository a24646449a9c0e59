/*
 * Code-behind for a sealed MetroWindow whose only logic is a constructor that builds the window
 * from its XAML.
 */
using ArcGIS.Desktop.Internal.Framework.Metro;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    /// <summary>
    /// Interaction logic for AddRemoveReferenceLandmarksView.xaml
    /// </summary>
    public sealed partial class AddRemoveReferenceLandmarksView : MetroWindow
    {
        public AddRemoveReferenceLandmarksView()
        {
            // Elements named in the XAML stay null until this call loads the markup.
            InitializeComponent();
        }
    }
}
