/*
 * WPF code-behind for a user control whose content is built from its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Workflow.Configuration
{
    /// <summary>
    /// Interaction logic for UserProfile.xaml
    /// </summary>
    internal partial class UserProfile : UserControl
    {
        public UserProfile()
        {
            // Builds the XAML-defined elements; named elements are null until this runs.
            InitializeComponent();
        }
    }
}
