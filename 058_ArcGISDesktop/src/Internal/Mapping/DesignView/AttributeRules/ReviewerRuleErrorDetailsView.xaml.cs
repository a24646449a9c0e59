/*
 * Code-behind for a user control whose constructor only loads its XAML-defined layout through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules
{
  /// <summary>
  /// Interaction logic for ReviewerRuleErrorDetailsView.xaml
  /// </summary>
  internal partial class ReviewerRuleErrorDetailsView : UserControl
  {

    public ReviewerRuleErrorDetailsView()
    {
      InitializeComponent();
    }

  }
}
