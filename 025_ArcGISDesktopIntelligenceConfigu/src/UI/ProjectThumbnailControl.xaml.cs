/*
 * Code-behind for a WPF user control; its constructor only loads the XAML layout through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Intelligence.Configuration.UI
{
    /// <summary>
    /// Interaction logic for ProjectThumbnailControl.xaml
    /// </summary>
    internal partial class ProjectThumbnailControl : UserControl
    {
        public ProjectThumbnailControl()
        {
            InitializeComponent();
        }
    }
}
