/*
 * Code-behind for the reviewer rules pane. It keeps each rule's IsRuleSelected flag in step with
 * the data grid selection and switches between the rule configuration panel and a prompt message.
 * Exactly one selected rule shows its configuration and becomes the pane's SelectedRuleItem; any
 * other count shows the select-a-rule message.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.DataReviewer;
using ArcGIS.Desktop.Internal.DataReviewer.Controls;
using System.Linq;
using ArcGIS.Desktop.DataReviewer.LocalResources;
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Events;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
  /// <summary>
  /// Interaction logic for ReviewerRulesPaneView.xaml
  /// </summary>
  [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Pre-existing condition.")]
  internal partial class ReviewerRulesPaneView : UserControl
  {
    public ReviewerRulesPaneView()
    {
      InitializeComponent();
    }

    private void ReviewerRulesViewDataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      // Does nothing unless the grid is bound to the rules pane view model.
      if ((this.DataContext != null) && this.DataContext is ReviewerRulesPaneViewModel)
      {
        if (e.AddedItems != null && e.AddedItems.Count > 0)
        {
          // Flags are written only when they differ, so items already marked do not raise a
          // redundant change notification.
          foreach (var item in e.AddedItems)
          {
            if (item is IReviewerValidationRuleVM)
            {
              if (((IReviewerValidationRuleVM)item).IsRuleSelected == false)
              {
                ((IReviewerValidationRuleVM)item).IsRuleSelected = true;
              }
            }
          }
        }

        if (e.RemovedItems != null && e.RemovedItems.Count > 0)
        {
          foreach (var item in e.RemovedItems)
          {
            if (item is IReviewerValidationRuleVM)
            {
              if (((IReviewerValidationRuleVM)item).IsRuleSelected == true)
              {
                ((IReviewerValidationRuleVM)item).IsRuleSelected = false;
              }
            }
          }
        }

        // Counted from the view model's SelectedRuleItems after the flags above have been updated.
        var selection = (this.DataContext as ReviewerRulesPaneViewModel).SelectedRuleItems.Count();

        if (selection == 1)
        {
          this.txtEmptyMessage.Visibility = System.Windows.Visibility.Hidden;
          this.RuleConfigItems.Visibility = System.Windows.Visibility.Visible;

          var oldSelection = (this.DataContext as ReviewerRulesPaneViewModel)?.SelectedRuleItem;
          var newSelection = (this.DataContext as ReviewerRulesPaneViewModel)?.SelectedRuleItems?.FirstOrDefault();

          // SelectedRuleItem is reassigned only when the single selection is a different rule by
          // RuleID, so reselecting the same rule leaves the configuration panel untouched.
          if ((newSelection != null) && ((oldSelection == null) || (oldSelection.RuleID != newSelection.RuleID)))
          {
            //Focus on the sub panel
            //Need to refresh the list if selection is produced from checkbox
            (this.DataContext as ReviewerRulesPaneViewModel).SelectedRuleItem = newSelection;
          }
        }
        else
        {
          // Zero or several selected rules, for example two, show the prompt and hide the
          // configuration panel.
          this.txtEmptyMessage.Text = ReviewerRulesRes.SelectValidationRule;

          this.txtEmptyMessage.Visibility = System.Windows.Visibility.Visible;
          this.RuleConfigItems.Visibility = System.Windows.Visibility.Hidden;
        }
      }
    }
  }
}
