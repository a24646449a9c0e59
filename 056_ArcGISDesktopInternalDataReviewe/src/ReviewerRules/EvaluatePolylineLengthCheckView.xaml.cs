/*
 * Code-behind for a WPF user control whose constructor only calls InitializeComponent to build the
 * elements declared in its XAML.
 */
using System.Windows.Controls;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Markup;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
  /// <summary>
  /// Interaction logic for EvaluatePolylineLengthCheckView.xaml
  /// </summary>
  internal partial class EvaluatePolylineLengthCheckView : UserControl
  {
    public EvaluatePolylineLengthCheckView()
    {
      InitializeComponent();
    }
  }
}
