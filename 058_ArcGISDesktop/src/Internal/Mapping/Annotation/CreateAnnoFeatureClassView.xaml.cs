/*
 * WPF user control code-behind whose constructor likewise only loads its markup.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.Annotation
{
  /// <summary>
  /// Interaction logic for CreateAnnotationFeatureClassView.xaml
  /// </summary>
  internal partial class CreateAnnoFeatureClassView : UserControl
  {
    public CreateAnnoFeatureClassView()
    {
      // Elements named in the markup stay null until this call runs.
      InitializeComponent();
    }
  }
}
