using System;
using System.Globalization;
using System.Linq.Expressions;

namespace ArcGIS.Desktop.Internal.Indoors
{
  /// <summary>The part's small conversions: a property's name from its expression, and a whole number from a field or JSON value.</summary>
  internal static partial class GenericExtensionMethods
  {
    internal static string GetPropertyName<T>(Expression<Func<T>> expression)
    {
      Expression body = expression.Body is UnaryExpression unary ? unary.Operand : expression.Body;
      return ((MemberExpression)body).Member.Name;
    }

    /// <summary>A null or DBNull value reads as 0.</summary>
    internal static int ToInt(this object value)
    {
      return value is DBNull ? 0 : Convert.ToInt32(value, CultureInfo.InvariantCulture);
    }
  }
}
