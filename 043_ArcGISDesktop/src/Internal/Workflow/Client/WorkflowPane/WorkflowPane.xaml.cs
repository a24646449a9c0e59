using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using ArcGIS.Desktop.Workflow.Client.Models;
using ArcGIS.Desktop.Internal.Workflow.Client.Properties;
using QuaneniaSoftware.Windows.Controls;
using ArcGIS.Desktop.Internal.Workflow.Client.WorkflowPane;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.Internal.Workflow.Client.WorkflowPane
{
    /// <summary>
    /// Interaction logic for WorkflowPane.xaml
    /// </summary>
    internal partial class WorkflowPane : ExtendedUserControl
    {
        /// <summary>
        /// Starts null, so the first search runs even when empty. Both focus loss and Search call
        /// the handler, and this stops a repeated query from running twice.
        /// </summary>
        private string lastSearch;
        private object lastSearchTab;
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkflowPane"/> class.
        /// </summary>
        public WorkflowPane()
        {
            InitializeComponent();
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Handles the Search event of the JobSearchTextBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void JobSearchTextBox_Search(object sender, RoutedEventArgs e)
        {
            // DataContext must be a WorkflowPaneViewModel with a selected tab.
            WorkflowPaneViewModel viewModel = DataContext as WorkflowPaneViewModel;
            // Whitespace-only text becomes empty, and trimming means trailing spaces never count
            // as a new search.
            string search = (string.IsNullOrWhiteSpace(this.JobSearchTextBox.Text)) ? string.Empty : this.JobSearchTextBox.Text.Trim();
            if (search != null && (search != lastSearch || !ReferenceEquals(viewModel.SelectedTab, lastSearchTab)))
            {
                lastSearch = search;
                lastSearchTab = viewModel.SelectedTab;

                viewModel.SelectedTab.SavedSearch.SearchQuery = search;
                // Every new query resets sorting to job name ascending.
                viewModel.SelectedTab.SavedSearch.SortFields = new List<SortField>()
                {
                    new SortField { FieldName = "jobName", SortOrder = SortOrder.Asc }
                };
                // Fields and DisplayNames pair by index (dueDate with DueLabel, and so on), so
                // keep their order and length matched.
                viewModel.SelectedTab.SavedSearch.Fields = new List<string>()
                {
                    "dueDate",
                    "jobTemplateName",
                    "currentStep",
                };
                viewModel.SelectedTab.SavedSearch.DisplayNames = new List<string>()
                {
                    Properties.Resources.DueLabel,
                    Properties.Resources.TypeLabel,
                    Properties.Resources.StepLabel
                };
                // Reassigning the same tab runs the SelectedTab setter again so the changed saved
                // search is picked up.
                viewModel.SelectedTab = viewModel.SelectedTab;
            }
        }

        /// <summary>
        /// Handles the Search event of the JobTemplateSearchTextBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void JobTemplateSearchTextBox_Search(object sender, RoutedEventArgs e)
        {
            (DataContext as WorkflowPaneViewModel).FilterJobTemplates(JobTemplateSearchTextBox.Text);
        }

        #endregion
    }
}
