using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Metadata.Editors.ClassicEditor.Validation
{
  /// <summary>
  /// People keep putting these on the template as dependency properties.  If you put the validation rules on the View there is no View Model so you get an exception.
  /// I've annotated the tempates so this should not be necessary, but it doesn't errorr and it might help if someone misses a template annotation.
  /// </summary>
  public class MetadataRulesAdapter : MetadataRuleBase, MetadataRuleSet
  {
    /// <summary>
    /// Wraps another rule set and forwards both calls to it, so the wrapped set must not be null.
    /// </summary>
    public MetadataRulesAdapter(MetadataRuleSet adapted)
    {
      _adapted = adapted;
    }

    private MetadataRuleSet _adapted;

    public MetadataRuleSet GetRules()
    {
      return _adapted.GetRules();
    }

    public void RunRules(object sender, RoutedEventArgs args)
    {
      _adapted.RunRules(sender, args);
    }
  }
}
