/*
 * Lets markup supply a Binding object for the ribbon split button's IsChecked. The binding is
 * applied when IsCheckedExternal is set and cleared when it is set to anything that is not a
 * Binding, such as null.
 */
using System.Windows;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.MotionImagery.Controls.Extensions
{
  public class SplitButton : QuaneniaSoftware.Windows.Controls.Ribbon.Controls.SplitButton
  {
    public static readonly DependencyProperty IsCheckedExternalProperty = DependencyProperty.Register("IsCheckedExternal", typeof(Binding), typeof(SplitButton), new FrameworkPropertyMetadata(null, OnIsCheckedExternalChanged));

    public Binding IsCheckedExternal
    {
      get { return (Binding)GetValue(IsCheckedExternalProperty); }
      set { SetValue(IsCheckedExternalProperty, value); }
    }

    private static void OnIsCheckedExternalChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      // The property stores the Binding object itself rather than a bound value, so the binding
      // must be attached to IsChecked by hand.
      var binding = e.NewValue as Binding;
      if (binding != null)
        (d as SplitButton)?.SetBinding(IsCheckedProperty, binding);
      else if (d is SplitButton)
        BindingOperations.ClearBinding(d, IsCheckedProperty);
    }
  }
}
