/*
 * WPF user control code-behind whose constructor only loads its XAML markup.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.Annotation
{       
  /// <summary>
  /// Interaction logic for AnnotationFeatureClassView.xaml
  /// </summary>
  internal partial class AnnotationFeatureClassView : UserControl
  {
    public AnnotationFeatureClassView()
    {
      // Without this call the control shows none of its markup.
      InitializeComponent();
    }
  }
}
