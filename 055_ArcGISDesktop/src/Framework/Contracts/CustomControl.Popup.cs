using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace ArcGIS.Desktop.Framework.Contracts
{
  public abstract partial class CustomControl
  {
    /// <summary>Closes the drop-down that shows the control's content; nothing when none holds it.</summary>
    protected internal void ClosePopup()
    {
      for (DependencyObject d = Content as DependencyObject; d != null; d = LogicalTreeHelper.GetParent(d) ?? (d is Visual ? VisualTreeHelper.GetParent(d) : null))
      {
        if (d is Popup popup)
        {
          popup.IsOpen = false;
          return;
        }
      }
    }
  }
}
