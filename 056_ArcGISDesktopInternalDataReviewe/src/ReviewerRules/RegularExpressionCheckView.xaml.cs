/*
 * Code-behind for the regular expression check view; its focus-loss handler commits the pending
 * cell edit of a DataGrid.
 */
namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
    /// <summary>
    /// Interaction logic for RegularExpressionCheckView.xaml
    /// </summary>
    internal partial class RegularExpressionCheckView
    {
        public RegularExpressionCheckView()
        {
            InitializeComponent();
        }

        private void TextBox_LostKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            try
            {
                // Only a DataGrid sender is handled; any other sender gives null and nothing is
                // committed, and exceptions thrown by the commit are ignored.
                System.Windows.Controls.DataGrid grid = sender as System.Windows.Controls.DataGrid;
                grid?.CommitEdit(System.Windows.Controls.DataGridEditingUnit.Cell, true);
            }
            catch { }
        }
    }
}
