/*
 * Code-behind for a WPF window derived from MetroWindow; the constructor only loads the
 * XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Core
{
    internal partial class ServiceCredentialsView : ArcGIS.Desktop.Internal.Framework.Metro.MetroWindow
    {
        public ServiceCredentialsView()
        {
            // Creates the named XAML elements, so it must run before anything touches them.
            InitializeComponent();
        }
    }
}
