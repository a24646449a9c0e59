/*
 * Code-behind for the workflow pane, which reads a WorkflowPaneViewModel from DataContext. The job
 * search box writes a query, one sort field, three result fields and their labels into the
 * selected tab's saved search, then assigns the tab back to the view model. The job template box
 * passes its text to the view model's filter. The three combo-box handlers open the drop-down and
 * narrow SavedSearches by a case-insensitive substring match on Name, each computing the text the
 * box will hold once the typing, paste or deletion is applied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ArcGIS.Desktop.Workflow.Client.Models;

namespace ArcGIS.Desktop.Workflow.Client.WorkflowPane
{
  internal partial class WorkflowPane : UserControl
  {
    /// <summary>
    /// Holds the query and the tab (compared by reference) of the last search that ran, so a repeat
    /// can be told apart from a new search.
    /// </summary>
    private string lastSearch;
    private object lastSearchTab;

    public WorkflowPane()
    {
      InitializeComponent();
    }

    private void JobSearchTextBox_Search(
      object sender,
      RoutedEventArgs e)
    {
      var workflowPaneViewModel = DataContext as WorkflowPaneViewModel;
      var searchQuery = string.IsNullOrWhiteSpace(JobSearchTextBox.Text)
        ? null
        : JobSearchTextBox.Text.Trim();
      // Blank input and a repeat of the previous query on the same tab are ignored, so losing focus
      // right after pressing Search does not run the same search twice.
      if (searchQuery == null || (searchQuery == lastSearch && ReferenceEquals(workflowPaneViewModel.SelectedTab, lastSearchTab)))
        return;
      lastSearch = searchQuery;
      lastSearchTab = workflowPaneViewModel.SelectedTab;
      // Each search overwrites the query, sort, fields and labels on the tab's saved search;
      // nothing from the previous search is kept.
      workflowPaneViewModel.SelectedTab.SavedSearch.SearchQuery = searchQuery;
      workflowPaneViewModel.SelectedTab.SavedSearch.SortFields = new List<SearchSortField>
      {
        new SearchSortField
        {
          DisplayName = ArcGIS.Desktop.Internal.Workflow.Client.Properties.Resources.JobName,
          FieldName = "jobName",
          SortOrder = SortOrder.Asc
        }
      };
      workflowPaneViewModel.SelectedTab.SavedSearch.Fields = new List<string>
      {
        "dueDate",
        "jobTemplateName",
        "currentStep"
      };
      workflowPaneViewModel.SelectedTab.SavedSearch.DisplayNames = new List<string>
      {
        ArcGIS.Desktop.Internal.Workflow.Client.Properties.Resources.DueLabel,
        ArcGIS.Desktop.Internal.Workflow.Client.Properties.Resources.TypeLabel,
        ArcGIS.Desktop.Internal.Workflow.Client.Properties.Resources.StepLabel
      };
      // Runs the SelectedTab setter with the same tab only after all four saved-search properties
      // are filled in, so it sees the complete search.
      workflowPaneViewModel.SelectedTab = workflowPaneViewModel.SelectedTab;
    }

    private void JobTemplateSearchTextBox_Search(
      object sender,
      RoutedEventArgs e)
    {
      (DataContext as WorkflowPaneViewModel).FilterJobTemplates(JobTemplateSearchTextBox.Text);
    }

    /// <summary>
    /// Depth-first search that walks a child's whole subtree before its next sibling. If the first
    /// child is a Border holding a TextBox and the second child is a TextBox, the nested one is
    /// returned. Returns null for a null root or when nothing matches.
    /// </summary>
    public static T GetChildOfType<T>(DependencyObject depObj) where T : DependencyObject
    {
      if (depObj == null)
        return default (T);
      for (int childIndex = 0; childIndex < VisualTreeHelper.GetChildrenCount(depObj); ++childIndex)
      {
        DependencyObject child = VisualTreeHelper.GetChild(depObj, childIndex);
        T obj;
        switch (child)
        {
          case T _:
            obj = child as T;
            break;
          default:
            obj = GetChildOfType<T>(child);
            break;
        }
        T childOfType = obj;
        if (childOfType != null)
          return childOfType;
      }
      return default (T);
    }

    private void PreviewTextInput_EnhanceComboSearch(
      object sender,
      TextCompositionEventArgs e)
    {
      var workflowPaneViewModel = DataContext as WorkflowPaneViewModel;
      var comboBox = (ComboBox) sender;
      comboBox.IsDropDownOpen = true;
      if (!string.IsNullOrEmpty(comboBox.Text))
      {
        // PreviewTextInput fires before the text changes, so the typed text is inserted at the
        // caret. With Text "rod", caret 1 and "a" typed, this gives "raod".
        var fullText = comboBox.Text.Insert(GetChildOfType<TextBox>(comboBox).CaretIndex, e.Text);
        // Text containing "Select a search" shows the full list instead of filtering.
        if (fullText.Contains("Select a search"))
          comboBox.ItemsSource = workflowPaneViewModel.SavedSearches;
        else
          comboBox.ItemsSource = workflowPaneViewModel.SavedSearches.Where(s => s.Name.IndexOf(fullText, StringComparison.InvariantCultureIgnoreCase) != -1).ToList();
      }
      else if (!string.IsNullOrEmpty(e.Text.Trim()))
        comboBox.ItemsSource = workflowPaneViewModel.SavedSearches.Where(s => s.Name.IndexOf(e.Text, StringComparison.InvariantCultureIgnoreCase) != -1).ToList();
      else
        comboBox.ItemsSource = workflowPaneViewModel.SavedSearches;
    }

    private void Pasting_EnhanceComboSearch(
      object sender,
      DataObjectPastingEventArgs e)
    {
      var workflowPaneViewModel = DataContext as WorkflowPaneViewModel;
      var comboBox = (ComboBox) sender;
      comboBox.IsDropDownOpen = true;
      var str = (string) e.DataObject.GetData(typeof (string));
      var textBox = GetChildOfType<TextBox>(comboBox);
      // Without an inner TextBox, the text is treated as empty and the full list is shown.
      var fullText = textBox == null 
        ? string.Empty
          : comboBox.Text.Insert(textBox.CaretIndex, str);
      if (!string.IsNullOrEmpty(fullText))
        comboBox.ItemsSource = workflowPaneViewModel.SavedSearches.Where(s => s.Name.IndexOf(fullText, StringComparison.InvariantCultureIgnoreCase) != -1).ToList();
      else
        comboBox.ItemsSource = workflowPaneViewModel.SavedSearches;
    }

    private void PreviewKeyUp_EnhanceComboSearch(
      object sender,
      KeyEventArgs e)
    {
      var workflowPaneViewModel = DataContext as WorkflowPaneViewModel;
      // Only Backspace and Delete are handled, because deletions produce no text input. On key up,
      // Text already reflects the deletion.
      if (e.Key != Key.Back && e.Key != Key.Delete)
        return;
      var cmb = (ComboBox) sender;
      cmb.IsDropDownOpen = true;
      if (!string.IsNullOrEmpty(cmb.Text))
        cmb.ItemsSource = workflowPaneViewModel.SavedSearches.Where(s => s.Name.IndexOf(cmb.Text, StringComparison.InvariantCultureIgnoreCase) != -1).ToList();
      else
        cmb.ItemsSource = workflowPaneViewModel.SavedSearches;
    }
  }
}
