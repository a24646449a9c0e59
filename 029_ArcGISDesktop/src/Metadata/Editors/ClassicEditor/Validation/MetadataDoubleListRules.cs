/*
 * Metadata rule set that checks a text box's text, or a combo box's selected value, as a
 * space-separated list of plain decimal numbers. It stores the result in
 * MetadataRules.HasIssueProperty and raises MetadataIssueEvent for each bad token. When a field
 * that had an issue becomes clean, it raises MetadataCheckRulesEvent.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Text.RegularExpressions;

namespace ArcGIS.Desktop.Metadata.Editors.ClassicEditor.Validation
{
  public class MetadataDoubleListRules : MetadataRuleBase, MetadataRuleSet
  {
    /// <summary>
    /// Accepts an optional sign and digits with at most one decimal point, which must be followed
    /// by a digit: ".5" and "-3.25" match, while "3." and "1e5" do not.
    /// </summary>
    Regex re = new Regex(@"^[-+]?[0-9]*\.?[0-9]+$");

    public MetadataRuleSet GetRules()
    {
      return this;
    }

    public void RunRules(object sender, RoutedEventArgs args)
    {
      // Senders that are not FrameworkElements are ignored, but any element other than a TextBox
      // or ComboBox throws MetadataException.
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

      // The old flag is read before it is reset below; that is what lets the end of the method
      // detect a change from having an issue to being clean.
      bool hadIssue = (bool)fe.GetValue(MetadataRules.HasIssueProperty);

      string val = (string)fe.GetValue(dp);
      if (val!= null && 0 < val.Length)
      {
        string[] split = val.Split(' ');
        // The flag is cleared once and then set again by any bad token, so for "1 x y" it ends
        // true and two issue events are raised.
        fe.SetValue(MetadataRules.HasIssueProperty, false);
        foreach (string v in split)
        {
          string intswitev = v.Trim();
          // Empty tokens left by consecutive spaces are skipped and never count as invalid.
          if (intswitev != null && 0 < intswitev.Length)
          {
            if (!re.IsMatch(intswitev))
            {
              fe.SetValue(MetadataRules.HasIssueProperty, true);
              MetadataValidationIssue issue = MetadataRules.CreateIssue(this, fe);
              if (issue != null)
              {
                RoutedEventArgs ea = new RoutedEventArgs(MetadataRules.MetadataIssueEvent, issue);
                fe.RaiseEvent(ea);
              }
            }
          }
        }
      }

      // A field that was already clean raises no clearing event.
      if (hadIssue)
      {
        //If there is no longer an issue we want to remove the styling by raising the event with no issue.
        if (!(bool)fe.GetValue(MetadataRules.HasIssueProperty))
        {
          RoutedEventArgs ea = new RoutedEventArgs(MetadataRules.MetadataCheckRulesEvent);
          fe.RaiseEvent(ea);
        }
      }
    }
  }
}
