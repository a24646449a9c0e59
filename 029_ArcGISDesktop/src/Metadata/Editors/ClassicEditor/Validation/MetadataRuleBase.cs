/*
 * Abstract DependencyObject base for the metadata rule sets, holding the shared en-US culture, the
 * optional numeric bounds, and Msg and Tag as dependency properties, which default to an empty
 * string.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Metadata.Editors.ClassicEditor.Validation
{
  public abstract class MetadataRuleBase : DependencyObject
  {
    /// <summary>
    /// MetadataIntegerRules parses with this culture, so '.' is always the decimal separator.
    /// </summary>
    protected static CultureInfo enCulture = new CultureInfo("en-US");

    #region Dependency Properties

    public static readonly DependencyProperty MsgProperty = DependencyProperty.Register("Msg", typeof(string), typeof(MetadataRuleBase), new FrameworkPropertyMetadata(string.Empty));

    public static readonly DependencyProperty TagProperty = DependencyProperty.Register("Tag", typeof(string), typeof(MetadataRuleBase), new FrameworkPropertyMetadata(string.Empty));

    #endregion

    #region CLR Property Wrappers

    /// <summary>
    /// Min and Max are plain properties rather than dependency properties, so they can be set but
    /// not used as binding targets; null means no bound. MetadataIntegerRules reads them and
    /// MetadataDoubleListRules does not.
    /// </summary>
    public double? Min { get; set; }

    public double? Max { get; set; }

    public string Msg
    {
      get { return (string)this.GetValue(MetadataRuleBase.MsgProperty); }
      set { this.SetValue(MetadataRuleBase.MsgProperty, value); }
    }

    public string Tag
    {
      get { return (string)this.GetValue(MetadataRuleBase.TagProperty); }
      set { this.SetValue(MetadataRuleBase.TagProperty, value); }
    }
    #endregion
  }
}
