/*
 * Supplies the code-behind for the event-gaps check view, which only loads the control's
 * XAML-defined content in its constructor.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DataReviewer.Controls;
using ArcGIS.Desktop.Internal.DataReviewer.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using System.Runtime.InteropServices.ComTypes;
using System.Windows;
using System.Windows.Controls;
using Window = System.Windows.Window;
using ContentControl = System.Windows.Controls.ContentControl;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
    /// <summary>
    /// Interaction logic for FindEventGapsCheckView.xaml
    /// </summary>
    internal partial class FindEventGapsCheckView : UserControl
    {
        public FindEventGapsCheckView()
        {
            // Builds the elements and bindings declared in the XAML; without this call the control
            // would show nothing.
            InitializeComponent();
        }
    }
}
