/*
 * Code-behind for a WPF user control; its constructor only loads the markup-defined layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Aviation.Controls.Selectors
{
    /// <summary>
    /// Interaction logic for SelectablesDataGridView.xaml
    /// </summary>
    public partial class SelectablesDataGridView : UserControl
    {
        public SelectablesDataGridView()
        {
            // Builds the element tree from the XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
