/*
 * Code-behind for the Offline view: the given ConfigureViewModel becomes its DataContext, so the
 * XAML bindings resolve against that view model.
 */
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Core.Licensing.Configuration;

namespace ArcGIS.Desktop.Core.Licensing.Configuration
{
    /// <summary>
    /// Interaction logic for Offline.xaml
    /// </summary>
    internal partial class Offline : UserControl
    {
        public Offline(ConfigureViewModel vm)
        {
            InitializeComponent();
            DataContext = vm;
        }
    }
}
