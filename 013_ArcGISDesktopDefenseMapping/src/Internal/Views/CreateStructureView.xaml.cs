/*
 * Code-behind for the CreateStructureView XAML; it only loads the markup, and behavior comes from
 * the XAML and its bindings.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.DefenseMapping.Internal.Views
{
    /// <summary>
    /// Interaction logic for CreateStructureView.xaml
    /// </summary>
    internal partial class CreateStructureView : UserControl
    {
        public CreateStructureView()
        {
            InitializeComponent();
        }
    }
}
