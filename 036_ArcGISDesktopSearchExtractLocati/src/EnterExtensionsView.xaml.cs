/*
 * A themed dialog window for entering extensions; the code-behind does nothing but load its XAML.
 */
using System.Windows;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Search.ExtractLocations
{
    /// <summary>
    /// Interaction logic for EnterExtensionsView.xaml
    /// </summary>
    internal partial class EnterExtensionsView : MetroWindow
    {
        public EnterExtensionsView()
        {
            InitializeComponent();
        }
    }
}
