using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.CommonControls
{
  /// <summary>
  /// Attached behavior that shows the normal tooltip while enabled and DisabledToolTip while
  /// disabled.
  /// </summary>
  internal class DisabledToolTipBehavior
  {
    private static readonly DependencyProperty DisabledToolTipProperty =
        DependencyProperty.RegisterAttached(
            "DisabledToolTip",
            typeof(string),
            typeof(DisabledToolTipBehavior),
            new FrameworkPropertyMetadata(string.Empty, OnDisabledToolTip));

    public static string GetDisabledToolTip(FrameworkElement frameworkElement)
    {
      return (string)frameworkElement.GetValue(DisabledToolTipProperty);
    }

    public static void SetDisabledToolTip(FrameworkElement frameworkElement, string value)
    {
      frameworkElement.SetValue(DisabledToolTipProperty, value);
    }

    /// <summary>
    /// fe.ToolTip must be a string or null when this is set, because the cast throws otherwise. The
    /// tooltip captured here is the one restored on enable.
    /// </summary>
    private static void OnDisabledToolTip(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      FrameworkElement fe = d as FrameworkElement;

      // Verify incoming object is a framework element.
      if (fe == null)
        return;

      // If the DisabledMessage is empty or null, then we're going to unsubscribe from the Events.
      if (string.IsNullOrEmpty((string)e.NewValue))
      {
        // Ensure that we don't leak an event handler if setting null or empty.
        fe.IsEnabledChanged -= OnEnabledStateChanged;

        // Set back to controls default of false.
        ToolTipService.SetShowOnDisabled(fe, false);
      }
      else
      {
        // Store the incoming default control tooltip.
        if (fe.IsEnabled || string.IsNullOrEmpty((string)e.OldValue))
          SetDefaultToolTip(fe, (string)fe.ToolTip);

        // This makes the EnabledStateChanged work for the control.
        ToolTipService.SetShowOnDisabled(fe, true);
        // Applied at once so the current enabled state is reflected before any change event.
        SetToolTip(fe);

        // Subscribe to the IsEnabledChanged Event.
        fe.IsEnabledChanged -= OnEnabledStateChanged;
        fe.IsEnabledChanged += OnEnabledStateChanged;
      }
    }

    private static void OnEnabledStateChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      SetToolTip(sender as FrameworkElement);
    }

    private static void SetToolTip(FrameworkElement fe)
    {
      if (fe == null)
        return;

      // Enabling restores the tooltip captured when DisabledToolTip was last set, replacing any
      // ToolTip assigned since.
      if (fe.IsEnabled)
        fe.ToolTip = GetDefaultToolTip(fe);
      else
        fe.ToolTip = GetDisabledToolTip(fe);
    }

    /// <summary>
    /// Private store for the element's original tooltip.
    /// </summary>
    private static readonly DependencyProperty DefaultToolTipProperty =
       DependencyProperty.RegisterAttached(
           "DefaultToolTip",
           typeof(string),
           typeof(DisabledToolTipBehavior),
           new PropertyMetadata());

    private static string GetDefaultToolTip(FrameworkElement frameworkElement)
    {
      return (string)frameworkElement.GetValue(DefaultToolTipProperty);
    }

    private static void SetDefaultToolTip(FrameworkElement frameworkElement, string value)
    {
      frameworkElement.SetValue(DefaultToolTipProperty, value);
    }

  }
}
