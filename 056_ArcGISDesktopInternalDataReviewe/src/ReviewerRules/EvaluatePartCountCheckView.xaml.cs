/*
 * Code-behind for a WPF user control; the constructor only calls InitializeComponent to build the
 * element tree declared in its XAML.
 */
using System.Windows.Controls;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Markup;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
  /// <summary>
  /// Interaction logic for EvaluatePartCountCheckView.xaml
  /// </summary>
  internal partial class EvaluatePartCountCheckView : UserControl
  {
    public EvaluatePartCountCheckView()
    {
      InitializeComponent();
    }
  }
}
