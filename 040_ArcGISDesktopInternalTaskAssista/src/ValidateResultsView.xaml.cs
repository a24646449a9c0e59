/*
 * Shows the task assistant's validation results. The data context is the ValidateResultsVM of the
 * task assistant view model, and a double-click on a list item moves to the selected result.
 */
using System.Windows.Controls;
using System.Windows.Input;
using ArcGIS.Desktop.TaskAssistant;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
    /// <summary>
    /// Interaction logic for ValidateResultsView.xaml
    /// </summary>
    internal partial class ValidateResultsView : UserControl
    {
        public ValidateResultsView()
        {
            InitializeComponent();
            var taViewModel = TaskAssistantModule.Current.GetTaskAssistantViewModel();
            if (taViewModel != null)
            {
                DataContext = taViewModel.ValidateResultsVM;
            }
        }
        /// <summary>
        /// This is null when no task assistant view model existed at construction, and the
        /// double-click handler then does nothing.
        /// </summary>
        private ValidateResultsViewModel ViewModel => DataContext as ValidateResultsViewModel;

        private async void listBoxItem_DoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (ViewModel == null) return;
            if (ViewModel.SelectedResult != null)
            {
                await ViewModel.MoveToResult();
            }
        }
    }
}
