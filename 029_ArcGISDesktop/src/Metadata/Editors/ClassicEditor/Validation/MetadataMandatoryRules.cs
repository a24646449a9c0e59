/*
 * Metadata rule set that flags an empty text box text or combo box selected value through
 * MetadataRules.HasIssueProperty, and raises MetadataIssueEvent carrying the issue from
 * MetadataRules.CreateIssue.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ArcGIS.Desktop.Metadata.Editors.ClassicEditor.Validation
{
  public class MetadataMandatoryRules : MetadataRuleBase, MetadataRuleSet
  {
    public MetadataRuleSet GetRules()
    {
      return this;
    }

    public void RunRules(object sender, RoutedEventArgs args)
    {
      if (!(sender is FrameworkElement))
        return;

      FrameworkElement fe = sender as FrameworkElement;

      DependencyProperty dp = null;
      if (fe is TextBox)
      {
        dp = TextBox.TextProperty;
      }
      else if (fe is ComboBox)
      {
        dp = Selector.SelectedValueProperty;
      }
      else
        throw new MetadataException("Validation not handled for type: " + fe.GetType());
      if (dp == null)
        return;

      string val = (string)fe.GetValue(dp);
      // Only null or zero-length text counts as missing, so a value of a single space passes.
      if (val == null || val.Length == 0)
      {
        fe.SetValue(MetadataRules.HasIssueProperty, true);
        var issue = MetadataRules.CreateIssue(this, fe);
        if (issue != null)
        {
          RoutedEventArgs e = new RoutedEventArgs(MetadataRules.MetadataIssueEvent, issue);
          fe.RaiseEvent(e);
          return;
        }
      }
      else
      {
        // Any non-empty value clears the flag without raising an event.
        fe.SetValue(MetadataRules.HasIssueProperty, false);
      }
    }
  }
}
