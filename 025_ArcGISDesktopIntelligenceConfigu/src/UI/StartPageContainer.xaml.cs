/*
 * Code-behind for a WPF user control whose constructor only loads its XAML layout.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Intelligence.Configuration.UI
{
    internal partial class StartPageContainer : UserControl
    {
        public StartPageContainer()
        {
            InitializeComponent();
        }
    }
}
