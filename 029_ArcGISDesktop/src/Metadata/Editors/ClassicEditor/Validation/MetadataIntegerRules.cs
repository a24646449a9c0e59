/*
 * Metadata rule set that checks a text box's text, or a combo box's selected value, as a whole
 * number, optionally within the Min and Max bounds from MetadataRuleBase. Empty input is accepted.
 * The outcome is written to MetadataRules.HasIssueProperty, and invalid input raises
 * MetadataIssueEvent.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Globalization;

namespace ArcGIS.Desktop.Metadata.Editors.ClassicEditor.Validation
{
  public class MetadataIntegerRules : MetadataRuleBase, MetadataRuleSet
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
      if (val != null && 0 < val.Length)
      {
        bool invalid = false;
        double point;
        // Parsing as a double in en-US lets "5.0" and "1e3" through as whole numbers, while text
        // such as "abc" goes to the unparsable branch.
        if (double.TryParse(val, NumberStyles.Float, enCulture, out point))
        {
          // "2.5" is invalid because it differs from its truncation 2, while "5.0" equals 5 and
          // passes.
          if (point != Math.Truncate(point))
            invalid = true;
          // Bounds are checked against the parsed value, so "5.0" and values beyond
          // the int range are also checked against Min and Max.
          {
            // Both bounds are inclusive: with Min 1 and Max 10, "10" passes and "11" is invalid.
            if (Min.HasValue)
            {
              var min = Min.Value;
              if (point < min)
                invalid = true;
            }

            if (Max.HasValue)
            {
              if (Max.Value < point)
                invalid = true;
            }
          }
          if (invalid)
          {
            // If CreateIssue returns null the flag stays set with no event raised, and the method
            // ends without returning early.
            fe.SetValue(MetadataRules.HasIssueProperty, true);
            MetadataValidationIssue issue = MetadataRules.CreateIssue(this, fe);
            if (issue != null)
            {
              RoutedEventArgs ea = new RoutedEventArgs(MetadataRules.MetadataIssueEvent, issue);
              fe.RaiseEvent(ea);
              return;
            }
          }
          else
          {
            // Clearing only resets the flag; unlike MetadataDoubleListRules, this rule raises no
            // event when the field becomes clean.
            fe.SetValue(MetadataRules.HasIssueProperty, false);
            return;
          }
        }
        else
        {
          fe.SetValue(MetadataRules.HasIssueProperty, true);
          MetadataValidationIssue issue = MetadataRules.CreateIssue(this, fe);
          if (issue != null)
          {
            RoutedEventArgs ea = new RoutedEventArgs(MetadataRules.MetadataIssueEvent, issue);
            fe.RaiseEvent(ea);
            return;
          }
        }
      }
      else
      {
        // Empty text counts as valid here, so whether a value is required is left to a separate
        // rule such as MetadataMandatoryRules.
        fe.SetValue(MetadataRules.HasIssueProperty, false);
      }
    }
  }
}
