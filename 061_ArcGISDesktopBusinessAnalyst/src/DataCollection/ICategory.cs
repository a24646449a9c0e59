/*
 * A category with an alias, comparable for equality with other categories.
 */
using System;

namespace ArcGIS.Desktop.BusinessAnalyst.DataCollection
{
  public interface ICategory : IEquatable<ICategory>
  {
    string Alias { get; }
  }
}
