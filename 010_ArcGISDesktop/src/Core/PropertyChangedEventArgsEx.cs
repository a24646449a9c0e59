using System.ComponentModel;

namespace ArcGIS.Desktop.Core
{
  /// <summary>A property change that carries the property's value before and after it.</summary>
  public class PropertyChangedEventArgsEx<T> : PropertyChangedEventArgs
  {
    public PropertyChangedEventArgsEx(string propertyName, T oldValue, T newValue) : base(propertyName)
    {
      OldValue = oldValue;
      NewValue = newValue;
    }

    public T OldValue { get; }

    public T NewValue { get; }
  }
}
