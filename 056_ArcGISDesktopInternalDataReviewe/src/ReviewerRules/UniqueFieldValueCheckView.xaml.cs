/*
 * Code-behind for the unique-field-value check view; the constructor only loads the XAML-defined
 * content.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
    /// <summary>
    /// Interaction logic for UniqueFieldValueCheckView.xaml
    /// </summary>
    internal partial class UniqueFieldValueCheckView : UserControl
    {
        public UniqueFieldValueCheckView()
        {
            InitializeComponent();
        }
    }
}
