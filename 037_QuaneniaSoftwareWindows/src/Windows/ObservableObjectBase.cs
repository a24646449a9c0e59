using System.Collections.Generic;
using System.ComponentModel;

namespace QuaneniaSoftware.Windows
{
  /// <summary>An object that tells its listeners when one of its properties changes.</summary>
  public abstract class ObservableObjectBase : INotifyPropertyChanged
  {
    public event PropertyChangedEventHandler PropertyChanged;

    protected void NotifyPropertyChanged(string propertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

    /// <summary>Sets the field and tells the listeners; false when the value was already set.</summary>
    protected bool SetProperty<T>(ref T field, T value, string propertyName)
    {
      if (EqualityComparer<T>.Default.Equals(field, value))
        return false;
      field = value;
      NotifyPropertyChanged(propertyName);
      return true;
    }
  }
}
