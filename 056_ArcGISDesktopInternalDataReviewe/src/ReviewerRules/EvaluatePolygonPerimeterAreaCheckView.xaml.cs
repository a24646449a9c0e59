/*
 * Code-behind for a WPF user control; its constructor only calls InitializeComponent to build the
 * elements declared in the matching XAML.
 */
using System.Windows.Controls;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Markup;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
  /// <summary>
  /// Interaction logic for EvaluatePolygonPerimeterAreaCheckView.xaml
  /// </summary>
  internal partial class EvaluatePolygonPerimeterAreaCheckView : UserControl
  {
    public EvaluatePolygonPerimeterAreaCheckView()
    {
      InitializeComponent();
    }
  }
}
