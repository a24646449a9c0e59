/*
 * Code-behind for a command picker that reads its view model from DataContext: double-clicking a
 * selected command or search result sets DialogResult to true, and Enter in the search box copies
 * its text into SearchText.
 */
namespace ArcGIS.Desktop.Internal.TaskAssistant.Designer
{
    /// <summary>
    /// Interaction logic for SelectCommandView.xaml
    /// </summary>
    internal partial class SelectCommandView : System.Windows.Controls.UserControl
    {
        public SelectCommandView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Yields null when DataContext is unset or another type, so the double-click handlers
        /// return early.
        /// </summary>
        private SelectCommandViewModel ViewModel { get { return base.DataContext as SelectCommandViewModel; } }

        private void CommandsControl_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (ViewModel == null) return;
            if (ViewModel.SelectedCommand != null)
            {
                ViewModel.DialogResult = true;
            }
        }

        private void stext_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if ((e.Key == System.Windows.Input.Key.Enter) && (sender is ArcGIS.Desktop.Internal.Framework.Controls.SearchTextBox))
            {
                (this.DataContext as ArcGIS.Desktop.Internal.TaskAssistant.Designer.SelectCommandViewModel).SearchText = (sender as ArcGIS.Desktop.Internal.Framework.Controls.SearchTextBox).Text;
                // Marking Enter handled stops the key from bubbling further once the search is
                // applied.
                e.Handled = true;
            }
        }
        private void listBoxItem_DoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (ViewModel == null) return;
            // With no search result selected, the double-click leaves the dialog open.
            if (ViewModel.search_result_cur_sel != null)
            {
                ViewModel.DialogResult = true;
            }
        }
    }
}
