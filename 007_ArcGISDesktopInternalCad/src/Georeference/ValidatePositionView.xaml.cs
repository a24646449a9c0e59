/*
 * WPF code-behind for a user control whose constructor only loads its XAML layout.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Cad.Georeference
{
    public partial class ValidatePositionView : UserControl
    {
        public ValidatePositionView()
        {
            InitializeComponent();
        }
    }
}
