using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using QuaneniaSoftware.Windows;
using QuaneniaSoftware.Windows.Controls.Ribbon.UI;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// Ties a popup of a view's own to a ribbon control whose built-in popup stays shut (a split button):
  /// when the control asks to open its popup, this popup opens in its place. The show and hide callbacks
  /// run as the popup opens and closes.
  /// </summary>
  public class ControlsPopupHelper
  {
    private Action _onShow;
    private Action _onHide;
    private Popup _popup;

    /// <summary>
    /// Hooks the popup to the control that opens it.
    /// </summary>
    public void Initialize(Action onShow, Action onHide, UIElement control, Popup popup)
    {
      _onShow = onShow;
      _onHide = onHide;
      _popup = popup;
      control.AddHandler(PopupControlService.PopupOpeningEvent, new EventHandler<CancelRoutedEventArgs>(OnControlPopupOpening));
      popup.Opened += (sender, e) => _onShow?.Invoke();
      popup.Closed += (sender, e) => _onHide?.Invoke();
    }

    private void OnControlPopupOpening(object sender, CancelRoutedEventArgs e)
    {
      // The control's own popup is not opened; the helper's popup is shown instead.
      e.Cancel = true;
      _popup.IsOpen = true;
    }

    /// <summary>
    /// Closes the popup when the mouse is over its content (after a click on one of its items).
    /// </summary>
    public void DismissPopupIfMouseOver()
    {
      if (_popup != null && _popup.IsOpen && _popup.Child?.IsMouseOver == true)
        _popup.IsOpen = false;
    }
  }
}
