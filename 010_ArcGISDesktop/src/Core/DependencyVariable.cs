/*
 * Wraps one WPF dependency property, Value, so a value can be bound in code: SetBinding attaches a
 * Binding to Value, after which reading Value returns whatever the bound source currently
 * supplies.
 */
using System.Windows;
using System.Windows.Data;

namespace ArcGIS.Desktop.Core
{
  internal sealed class DependencyVariable<T> : DependencyObject
  {
    public void SetBinding(Binding binding)
    {
      BindingOperations.SetBinding(this, ValueProperty, binding);
    }
    /// <summary>
    /// Binds Value to propertyPath, resolved against dataContext as the binding source.
    /// </summary>
    public void SetBinding(object dataContext, string propertyPath)
    {
      SetBinding(new Binding(propertyPath)
                   {
                     Source = dataContext
                   });
    }

    static readonly DependencyProperty valueProperty =
      DependencyProperty.Register("Value", typeof(T), typeof(DependencyVariable<T>));
    public static DependencyProperty ValueProperty
    {
      get
      {
        return valueProperty;
      }
    }

    public T Value
    {
      get
      {
        return (T)GetValue(ValueProperty);
      }
      set
      {
        SetValue(ValueProperty, value);
      }
    }
  }
}
