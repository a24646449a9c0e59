using System.Windows;

namespace ArcGIS.Desktop.Metadata.Editors.ClassicEditor.Validation
{
    /// <summary>
    /// A validation rule set; Min and Max are nullable, so either end of a range may be left open.
    /// </summary>
    public interface MetadataRuleSet
    {
        // Sets the message in the rule set
        string Msg { get; set; }

        // Sets the tag used to uniquely id the rule
        string Tag { get; set; }

        // Sets the min value for a range
        double? Min { get; set; }

        // Sets the max value for a range
        double? Max { get; set; }

        // method to get rules associated with the rule set
        MetadataRuleSet GetRules();

        // the rule process runs the validation rules associated with the rule
        void RunRules(object sender, RoutedEventArgs args);
    }
}
