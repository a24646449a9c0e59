/*
 * Extends ContentControl with dependency properties for a header, error display, tooltip texts and
 * a validation error value, each with a CLR property that reads and writes the dependency property
 * store. The class holds no logic of its own and only carries these values. ShowError defaults to
 * true. ContentAsHeader, ShowErrorTooltip and ShowDisabledTooltip default to false. The object,
 * Style and string properties default to null.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.DataReviewer.Controls
{
  internal class InfoContentControl : ContentControl
  {
    /// <summary>
    /// The name string passed to Register must match the CLR property name, or XAML setters and
    /// bindings that use the name will not find the property.
    /// </summary>
    public static readonly DependencyProperty ContentAsHeaderProperty =
      DependencyProperty.Register("ContentAsHeader", typeof(bool), typeof(InfoContentControl), new PropertyMetadata(false));

    public static readonly DependencyProperty HeaderProperty =
      DependencyProperty.Register("Header", typeof(object), typeof(InfoContentControl), new PropertyMetadata());

    public static readonly DependencyProperty HeaderTextBlockStyleProperty =
      DependencyProperty.Register("HeaderTextBlockStyle", typeof(Style), typeof(InfoContentControl), new PropertyMetadata());

    /// <summary>
    /// This is the only boolean here that defaults to true, so errors are shown unless a user of
    /// the control turns them off.
    /// </summary>
    public static readonly DependencyProperty ShowErrorProperty =
       DependencyProperty.Register("ShowError", typeof(bool), typeof(InfoContentControl), new PropertyMetadata(true));

    public static readonly DependencyProperty ShowErrorTooltipProperty =
      DependencyProperty.Register("ShowErrorTooltip", typeof(bool), typeof(InfoContentControl), new PropertyMetadata(false));

    public static readonly DependencyProperty TooltipHeaderProperty =
        DependencyProperty.Register("TooltipHeader", typeof(string), typeof(InfoContentControl), new PropertyMetadata());

    public static readonly DependencyProperty TooltipDescProperty =
      DependencyProperty.Register("TooltipDesc", typeof(string), typeof(InfoContentControl), new PropertyMetadata());

    public static readonly DependencyProperty TooltipDisabledTextProperty =
       DependencyProperty.Register("TooltipDisabledText", typeof(string), typeof(InfoContentControl), new PropertyMetadata());

    public static readonly DependencyProperty ShowDisabledTooltipProperty =
       DependencyProperty.Register("ShowDisabledTooltip", typeof(bool), typeof(InfoContentControl), new PropertyMetadata(false));

    /// <summary>
    /// Typed as object with a null default, so any value can be bound here.
    /// </summary>
    public static readonly DependencyProperty ValidationErrorHookProperty =
      DependencyProperty.Register("ValidationErrorHook", typeof(object), typeof(InfoContentControl), new PropertyMetadata());


    public bool ContentAsHeader
    {
      // The cast cannot fail, because the property is registered as bool with a bool default and
      // WPF rejects values of other types.
      get => (bool)GetValue(ContentAsHeaderProperty);
      set => SetValue(ContentAsHeaderProperty, value);
    }

    public object Header
    {
      // These wrappers only forward to GetValue and SetValue. XAML setters and bindings reach the
      // dependency property directly and skip the wrappers, so logic added here would not run for
      // them.
      get => GetValue(HeaderProperty);
      set => SetValue(HeaderProperty, value);
    }

    public Style HeaderTextBlockStyle
    {
      get => (Style)GetValue(HeaderTextBlockStyleProperty);
      set => SetValue(HeaderTextBlockStyleProperty, value);
    }

    public bool ShowError
    {
      get => (bool)GetValue(ShowErrorProperty);
      set => SetValue(ShowErrorProperty, value);
    }

    public bool ShowErrorTooltip
    {
      get => (bool)GetValue(ShowErrorTooltipProperty);
      set => SetValue(ShowErrorTooltipProperty, value);
    }

    public string TooltipHeader
    {
      get => (string)GetValue(TooltipHeaderProperty);
      set => SetValue(TooltipHeaderProperty, value);
    }

    public string TooltipDesc
    {
      get => (string)GetValue(TooltipDescProperty);
      set => SetValue(TooltipDescProperty, value);
    }

    public string TooltipDisabledText
    {
      get => (string)GetValue(TooltipDisabledTextProperty);
      set => SetValue(TooltipDisabledTextProperty, value);
    }

    public bool ShowDisabledTooltip
    {
      get => (bool)GetValue(ShowDisabledTooltipProperty);
      set => SetValue(ShowDisabledTooltipProperty, value);
    }

    public object ValidationErrorHook
    {
      get => GetValue(ValidationErrorHookProperty);
      set => SetValue(ValidationErrorHookProperty, value);
    }
  }
}
