using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Framework
{
  /// <summary>The OK button of a dialog window: a click closes its window with a positive result.</summary>
  public class ProWindowOkButton : Button
  {
    public ProWindowOkButton()
    {
      Content = "OK";
      IsDefault = true;
    }

    protected override void OnClick()
    {
      base.OnClick();
      var window = Window.GetWindow(this);
      if (window != null)
        window.DialogResult = true;
    }
  }

  /// <summary>The Cancel button of a dialog window: a click (or Esc) closes its window with a negative result.</summary>
  public class ProWindowCancelButton : Button
  {
    public ProWindowCancelButton()
    {
      Content = "Cancel";
      IsCancel = true;
    }
  }
}
