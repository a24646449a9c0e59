/*
 * Code-behind for a control whose expanders and buttons sit inside DataGrid rows. Expanding or
 * collapsing an Expander walks up the visual tree to the row that holds it and shows or hides that
 * row's details. The delete and release buttons run their bound command on preview mouse-down and
 * mark the event handled.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.Workflow.JobPane.JobPanels
{
    internal partial class Holds : UserControl
    {
        public Holds()
        {
            InitializeComponent();
        }

        #region --- Events
        private void Expander_Expanded(object sender, RoutedEventArgs e)
        {
            Visual visual = sender as Visual;

            // The walk stops at the nearest DataGridRow ancestor; if the sender is not inside a
            // row, the loop ends quietly and nothing changes.
            while (visual != null)
            {
                if (visual is DataGridRow)
                {
                    (visual as DataGridRow).DetailsVisibility = Visibility.Visible;
                    break;
                }

                // A parent that is not a Visual becomes null here, which also ends the walk.
                visual = VisualTreeHelper.GetParent(visual) as Visual;
            }
        }

        private void Expander_Collapsed(object sender, RoutedEventArgs e)
        {
            Visual visual = sender as Visual;

            while (visual != null)
            {
                if (visual is DataGridRow)
                {
                    (visual as DataGridRow).DetailsVisibility = Visibility.Collapsed;
                    break;
                }

                visual = VisualTreeHelper.GetParent(visual) as Visual;
            }
        }

        private void DeleteButton_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;   //// prevent from bubbling up to the grid or any parent pane.

            // Handled is already set above, so a press whose source is not a Button is still
            // swallowed, but no command runs.
            if (!(e.Source is Button button))
                return;

            //// Execute the command
            button.Command.Execute(button.CommandParameter);
        }

        private void ReleaseButton_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;   //// prevent from bubbling up to the grid or any parent pane.

            if (!(e.Source is Button button))
                return;

            //// Execute the command
            button.Command.Execute(button.CommandParameter);
        }

        #endregion    
    }
}
