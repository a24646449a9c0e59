using System.Windows.Controls;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Internal.Editing.Attributes;

namespace ArcGIS.Desktop.Editing.Attributes
{
  public partial class Inspector
  {
    /// <summary>
    /// The attributes view of the inspector to host in a pane: the view model (an embeddable
    /// control over this inspector) and its view. The view shows the attributes the inspector
    /// has loaded; they can be changed there only while the inspector allows editing.
    /// </summary>
    public (EmbeddableControl, UserControl) CreateEmbeddableControl()
    {
      var control = new InspectorEmbeddableControl(this);
      return (control, new InspectorView { DataContext = control });
    }
  }
}
