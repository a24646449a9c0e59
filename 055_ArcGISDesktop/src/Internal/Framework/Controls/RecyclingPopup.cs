using System.Windows;
using System.Windows.Controls.Primitives;

namespace ArcGIS.Desktop.Internal.Framework.Controls
{
  /// <summary>
  /// The one popup that the hover popups of the views share (RecyclingPopupBehavior): each show
  /// puts its content in it, next to the element (or to the part of it that the caller names).
  /// It fades in and out unless fading is turned off for the content shown.
  /// </summary>
  public static class RecyclingPopup
  {
    private static Popup _popup;
    private static bool _disableFading;

    private static Popup Popup => _popup ??= new Popup { AllowsTransparency = true, StaysOpen = true };

    /// <summary>The element whose content the popup shows now, or null.</summary>
    public static object Owner { get; private set; }

    /// <summary>Shows the content next to the target content when there is one, else next to the element.</summary>
    public static void Show(FrameworkElement popupContent, UIElement element, FrameworkElement targetPopupContent,
      PlacementMode placementMode, bool disableFading, object owner)
    {
      if (popupContent == null)
        return;
      Popup popup = Popup;
      popup.IsOpen = false;
      if (!ReferenceEquals(popup.Child, popupContent))
      {
        if (popupContent.Parent is Popup other)
          other.Child = null;
        popup.Child = popupContent;
      }
      _disableFading = disableFading;
      popup.PopupAnimation = disableFading ? PopupAnimation.None : PopupAnimation.Fade;
      popup.PlacementTarget = (UIElement)targetPopupContent ?? element;
      popup.Placement = placementMode;
      Owner = owner;
      popup.IsOpen = true;
    }

    /// <summary>Closes the popup, fading unless the content shown turned fading off.</summary>
    public static void Close()
    {
      if (_popup == null)
        return;
      _popup.PopupAnimation = _disableFading ? PopupAnimation.None : PopupAnimation.Fade;
      _popup.IsOpen = false;
      Owner = null;
    }

    /// <summary>Closes the popup at once.</summary>
    public static void CloseNoFading()
    {
      if (_popup == null)
        return;
      _popup.PopupAnimation = PopupAnimation.None;
      _popup.IsOpen = false;
      Owner = null;
    }
  }
}
