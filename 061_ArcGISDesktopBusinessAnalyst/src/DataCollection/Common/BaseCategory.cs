/*
 * Category value identified only by its alias string: equality and hash code both use Alias alone,
 * so two instances with the same alias behave as one dictionary key.
 */
using System;

namespace ArcGIS.Desktop.BusinessAnalyst.DataCollection.Common
{
  /// <summary>
  /// Represents a category of variables.
  /// </summary>
  internal class BaseCategory : ICategory
  {
    #region ICategory Members
    public string Alias { get; }

    public bool Equals(ICategory other)
    {
      return this.Alias == other.Alias;
    }

    public override int GetHashCode()
    {
      return Alias.GetHashCode();
    }

    public override string ToString()
    {
      return Alias;
    }
    #endregion
    #region Constructors
    public BaseCategory(string alias)
    {
      Alias = alias;
    }

    public override bool Equals(object obj)
    {
      // A null or non-ICategory argument fails the type test and returns false before the typed
      // comparison runs.
      return obj is ICategory && this.Equals((ICategory) obj);
    }

    #endregion
  }

}
