/*
 * Resolves, in XAML, to the first focusable child of the element it is set on. For an element that
 * is already loaded, it returns that child at once. Otherwise it returns null and waits for the
 * Loaded event. At that point it either focuses the child, when the target is
 * FocusManager.FocusedElement, or writes the child into the target dependency property.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterProcessing.Utils
{
  internal sealed class FirstFocusableElement : MarkupExtension
  {
    public bool OneTime { get; set; }
    public FirstFocusableElement()
    {
      OneTime = true;
    }

    public override object ProvideValue(IServiceProvider serviceProvider)
    {
      if (serviceProvider.GetService(typeof(IProvideValueTarget)) is IProvideValueTarget pvt)
      {
        var fe = pvt.TargetObject as DependencyObject as FrameworkElement;
        var targetProperty = pvt.TargetProperty;
        if (fe != null)
        {
          if (!fe.IsLoaded)
          {
            RoutedEventHandler deferredFocusHookup = null;
            deferredFocusHookup = (_, __) =>
            {
              // Returning here also skips the unsubscribe below. With OneTime set, a hidden
              // element therefore keeps the handler until some Loaded event finds it visible.
              if (!fe.IsVisible)
                return;

              var firstItem = fe.GetFirstFocusableChild();
              if (targetProperty is DependencyProperty && firstItem != null)
              {
                if (targetProperty == FocusManager.FocusedElementProperty)
                  firstItem.Focus();
                else
                  fe.SetValue((DependencyProperty)targetProperty, firstItem);
              }

              if (OneTime)
                fe.Loaded -= deferredFocusHookup;
            };
            fe.Loaded += deferredFocusHookup;
          }
          else
          {
            return fe.GetFirstFocusableChild() as IInputElement;
          }
        }
      }

      return null;
    }
  }
}
