using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace ArcGIS.Desktop.Framework.Contracts
{
  /// <summary>
  /// Base class of the framework's bindable objects: raises PropertyChanged when a property is set
  /// to a new value.
  /// </summary>
  public abstract class PropertyChangedBase : INotifyPropertyChanged
  {
    /// <summary>Raised when a property value changes.</summary>
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>Raises PropertyChanged for the property named by the expression, e.g. () => Name.</summary>
    protected virtual void NotifyPropertyChanged<T>(Expression<Func<T>> propertyExpression)
    {
      NotifyPropertyChanged(GetPropertyName(propertyExpression));
    }

    /// <summary>Raises PropertyChanged for the named property (the caller's name by default).</summary>
    protected virtual void NotifyPropertyChanged([CallerMemberName] string name = "")
    {
      NotifyPropertyChanged(new PropertyChangedEventArgs(name));
    }

    /// <summary>Raises PropertyChanged with the given arguments.</summary>
    protected virtual void NotifyPropertyChanged(PropertyChangedEventArgs args)
    {
      PropertyChanged?.Invoke(this, args);
    }

    /// <summary>
    /// Sets the field and raises PropertyChanged when the value differs. Returns whether it changed.
    /// </summary>
    protected virtual bool SetProperty<T>(ref T backingField, T value, Expression<Func<T>> propertyExpression)
    {
      return SetProperty(ref backingField, value, GetPropertyName(propertyExpression));
    }

    /// <summary>
    /// Sets the field and raises PropertyChanged for the named property (the caller's name by
    /// default) when the value differs. Returns whether it changed.
    /// </summary>
    protected virtual bool SetProperty<T>(ref T backingField, T value, [CallerMemberName] string propertyName = "")
    {
      if (EqualityComparer<T>.Default.Equals(backingField, value))
        return false;
      backingField = value;
      NotifyPropertyChanged(propertyName);
      return true;
    }

    /// <summary>Reads the member name of an expression such as () => this.Name.</summary>
    internal static string GetPropertyName<T>(Expression<Func<T>> propertyExpression)
    {
      if (propertyExpression == null)
        throw new ArgumentNullException(nameof(propertyExpression));
      Expression body = propertyExpression.Body;
      if (body is UnaryExpression unary)
        body = unary.Operand;
      if (body is MemberExpression member)
        return member.Member.Name;
      throw new ArgumentException("The expression does not name a property.", nameof(propertyExpression));
    }
  }

  /// <summary>Base class of the framework's view models; the dialog manager links each to its view.</summary>
  public abstract class ViewModelBase : PropertyChangedBase, IView
  {
    private System.Windows.Controls.ContentControl _view;
    private object _model;

    /// <summary>The object the view model shows (a descriptor, a schema, an enumeration value...).</summary>
    public object Model { get => _model; set => SetProperty(ref _model, value); }

    System.Windows.Controls.ContentControl IView.View { get => _view; set => _view = value; }
  }
}
