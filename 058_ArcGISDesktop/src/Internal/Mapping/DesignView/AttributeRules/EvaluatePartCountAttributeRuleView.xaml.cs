/*
 * Code-behind for a WPF user control whose content is defined in its XAML. The constructor's only
 * step is InitializeComponent, which loads and connects that markup.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Internal.Core;

using System.Windows.Controls;
using System.Windows;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules
{
  /// <summary>
  /// Interaction logic for EvaluatePartCountAttributeRuleView.xaml
  /// </summary>
  internal partial class EvaluatePartCountAttributeRuleView : System.Windows.Controls.UserControl
  {
    public EvaluatePartCountAttributeRuleView()
    {
      InitializeComponent();
    }
  }
}
