/*
 * Code-behind for a resource dictionary whose toggle button opens its context menu below itself on
 * click instead of staying checked.
 */
using System.Windows;
using System.Windows.Controls.Primitives;

namespace ArcGIS.Desktop.DefenseMapping.Internal.Views
{
    /// <summary>
    /// Interaction logic for SelectToolTemplate.xaml
    /// </summary>
    internal partial class SelectToolTemplate : ResourceDictionary
    {
        public SelectToolTemplate()
        {
            InitializeComponent();
        }
        private void SelectToolsButton_Click(object sender, RoutedEventArgs e)
        {
            var button = (ToggleButton)sender;
            if (button.ContextMenu == null)
                return;
            // Unchecking first stops the toggle from staying pressed; placement is set before
            // IsOpen so the menu opens below the button rather than at the mouse.
            button.IsChecked = false;
            button.ContextMenu.PlacementTarget = button;
            button.ContextMenu.Placement = PlacementMode.Bottom;
            button.ContextMenu.IsOpen = true;
        }
    }
}
