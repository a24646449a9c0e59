/*
 * Code-behind for a window that only loads its XAML-defined layout through InitializeComponent and
 * adds no behavior of its own.
 */
using System.Windows;
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.ContentProviders
{
    /// <summary>
    /// Interaction logic for DomainEditorView.xaml
    /// </summary>
    internal partial class DomainEditorView : MetroWindow
    {
        public DomainEditorView()
        {
            InitializeComponent();
        }
    }
}
