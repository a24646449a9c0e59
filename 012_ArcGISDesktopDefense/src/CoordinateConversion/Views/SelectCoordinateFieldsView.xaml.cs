/*
 * Code-behind for a Pro window that adds nothing beyond loading its XAML layout.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Defense.CoordinateConversion.Views
{
    /// <summary>
    /// Interaction logic for SelectCoordinateFieldsView.xaml
    /// </summary>
    internal partial class SelectCoordinateFieldsView : ArcGIS.Desktop.Framework.Controls.ProWindow
    {
        public SelectCoordinateFieldsView()
        {
            // Builds the controls defined in the markup.
            InitializeComponent();
        }
    }
}
