/*
 * Code-behind for a sealed MetroWindow; its constructor only loads the window's content from the
 * matching XAML.
 */
using ArcGIS.Desktop.Internal.Framework.Metro;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    /// <summary>
    /// Interaction logic for AddRemoveSpatialLandmarksView.xaml
    /// </summary>
    public sealed partial class AddRemoveSpatialLandmarksView : MetroWindow
    {
        public AddRemoveSpatialLandmarksView()
        {
            // Run this before touching any named XAML element, since those fields are unset until
            // it returns.
            InitializeComponent();
        }
    }
}
