using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules
{
  /// <summary>
  /// A UserControl for configuring polygon overlap is sliver attribute rules.
  /// </summary>
  internal partial class PolygonOverlapIsSliverAttributeRuleView : UserControl
  {
    #region Constructor

    public PolygonOverlapIsSliverAttributeRuleView()
    {
      // Builds the controls declared in the XAML; named fields stay null until this runs.
      InitializeComponent();
    }

    #endregion
  }
}
