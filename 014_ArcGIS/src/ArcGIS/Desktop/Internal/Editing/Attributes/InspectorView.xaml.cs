using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Editing.Attributes
{
  /// <summary>The attributes view of an inspector (its data context an InspectorEmbeddableControl).</summary>
  internal partial class InspectorView : UserControl
  {
    public InspectorView()
    {
      InitializeComponent();
    }
  }
}
