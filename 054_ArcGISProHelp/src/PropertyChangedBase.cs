using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;

namespace ArcGIS.Pro.Help
{
  /// <summary>
  /// Base class for change notification. Property names come from lambdas, so () =&gt; CurrentNote
  /// raises "CurrentNote".
  /// </summary>
  abstract class PropertyChangedBase : INotifyPropertyChanged
  {
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Checks if a property already matches a desired value.  Sets the property and
    /// notifies listeners only when necessary.
    /// </summary>
    /// <typeparam name="T">Type of the property.</typeparam>
    /// <param name="backingField">Reference to a property.</param>
    /// <param name="value">Desired value for the property.</param>
    /// <param name="property">Lamba expression of the property's getter.</param>
    /// <returns>True if the value was changed, false if the existing value matched the
    /// desired value.</returns>
    protected bool SetProperty<T>(ref T backingField, T value, Expression<Func<T>> property)
    {
      // Uses the default equality comparer. For strings this compares values, so assigning equal
      // text sets nothing and raises nothing.
      if (!EqualityComparer<T>.Default.Equals(backingField, value))
      {
        backingField = value;
        NotifyPropertyChanged(property);

        return true;
      }
      else
        return false;
    }

    public void NotifyPropertyChanged<T>(Expression<Func<T>> property)
    {
      // Nothing is parsed when no handler is attached.
      if (PropertyChanged != null)
      {
        LambdaExpression lambda = (LambdaExpression)property;
        MemberExpression memberExpression;

        // A Convert node wraps the member when the lambda's result type differs from the
        // property's, for example a bool property read as object. Any lambda body other than a
        // member access fails the cast and throws.
        if (lambda.Body is UnaryExpression)
        {
          UnaryExpression unaryExpression = (UnaryExpression)lambda.Body;
          memberExpression = (MemberExpression)unaryExpression.Operand;
        }
        else
          memberExpression = (MemberExpression)lambda.Body;

        PropertyChanged(this, new PropertyChangedEventArgs(memberExpression.Member.Name));
      }
    }
    protected virtual void NotifyPropertyChanged(PropertyChangedEventArgs args)
    {
      if (PropertyChanged != null)
      {
        PropertyChanged(this, args);
      }
    }
  }
}
