/*
 * Panel for creating a new project that stops its list boxes from scrolling themselves into view
 * unless the request follows a key press, and scrolls the outer viewer directly from the mouse
 * wheel. The preview key-down handler sets a flag that the next bring-into-view request consumes,
 * so keyboard navigation still scrolls while mouse selection leaves the view in place.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Core
{
    /// <summary>
    /// Interaction logic for StartPageNewProjectContent.xaml
    /// </summary>
    public partial class StartPageNewProjectContent : UserControl
    {
        /// <summary>
        /// True from a list box key press until the next bring-into-view request, which resets it.
        /// </summary>
        bool _isKeyDown = false;
        public StartPageNewProjectContent()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Names the system template list as the element meant to take initial focus.
        /// </summary>
        internal UIElement FirstFocuabelElement
        {
            get
            {
                return this.systemProjectTemplatesList;
            }
        }

        private void ListBox_RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            // Handling the request stops it from reaching the enclosing scroll viewer, so no
            // scrolling happens.
            if (!_isKeyDown)
                e.Handled = true;
            // Reset every time, so one key press allows only one scroll.
            _isKeyDown = false;
        }

        private void ListBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            _isKeyDown = true;
        }

        private void OuterScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            var SV = sender as ScrollViewer;
            //Set the new scrollviewer position
            SV.ScrollToVerticalOffset(SV.VerticalOffset - e.Delta);
            // Handling the tunnelling event keeps inner lists from also scrolling, e.g. a Delta of
            // +120 lowers the offset by 120.
            e.Handled = true;
        }
    }
}
