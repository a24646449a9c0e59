using System.Windows.Controls;
using System.Windows.Data;

namespace ArcGIS.Desktop.Framework.Controls
{
  /// <summary>Shows the attributes of its data context (an inspector or another collection of attributes), one row each.</summary>
  public class AttributeEditor : ItemsControl
  {
    public AttributeEditor()
    {
      SetBinding(ItemsSourceProperty, new Binding());
    }
  }
}
