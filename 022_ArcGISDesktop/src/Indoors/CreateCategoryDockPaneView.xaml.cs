/*
 * Code-behind for the category creation dock pane view; it only loads its XAML markup when
 * constructed.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Indoors
{
    /// <summary>
    /// Interaction logic for CreateCategoryDockPaneView.xaml
    /// </summary>
    internal partial class CreateCategoryDockPaneView : UserControl
    {
        public CreateCategoryDockPaneView()
        {
            InitializeComponent();
        }
    }
}
