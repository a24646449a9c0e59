using System.Windows;

namespace ArcGIS.Desktop.Metadata.Editors.ClassicEditor.Validation
{
    /// <summary>
    /// What the editor's rules mark on the elements they check: the flag of an element whose value
    /// breaks a rule, the event that carries the issue up to the editor, and the event that asks
    /// the editor to check its rules again.
    /// </summary>
    public static class MetadataRules
    {
        public static readonly DependencyProperty HasIssueProperty = DependencyProperty.RegisterAttached(
            "HasIssue", typeof(bool), typeof(MetadataRules), new FrameworkPropertyMetadata(false));

        public static readonly RoutedEvent MetadataIssueEvent = EventManager.RegisterRoutedEvent(
            "MetadataIssue", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(MetadataRules));

        public static readonly RoutedEvent MetadataCheckRulesEvent = EventManager.RegisterRoutedEvent(
            "MetadataCheckRules", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(MetadataRules));

        public static bool GetHasIssue(DependencyObject element)
        {
            return (bool)element.GetValue(HasIssueProperty);
        }

        public static void SetHasIssue(DependencyObject element, bool value)
        {
            element.SetValue(HasIssueProperty, value);
        }

        /// <summary>
        /// The error that a rule reports for an element: its message and tag, named after the
        /// element; none for a rule without a message.
        /// </summary>
        public static MetadataValidationIssue CreateIssue(MetadataRuleBase rule, FrameworkElement element)
        {
            if (string.IsNullOrEmpty(rule.Msg))
                return null;
            return new MetadataValidationIssue(true, rule.Msg)
            {
                TagName = rule.Tag,
                Name = element.Name,
            };
        }
    }
}
