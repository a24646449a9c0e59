using System.Collections;
using System.Collections.Generic;

namespace ArcGIS.Desktop.LocationReferencing
{
  #region IItemsWrapper

  /// <summary>
  /// Interface for the ItemsWrapper class
  /// </summary>
  public interface IItemsWrapper
  {
    /// <summary>
    /// Untyped so any sequence can be bound to an items control.
    /// </summary>
    IEnumerable Items { get; set; }
  }

  #endregion

  #region ItemsWrapper

  /// <summary>
  /// Wraps an enumeration of items.
  /// </summary>
  public class ItemsWrapper : IItemsWrapper
  {
    public IEnumerable Items
    {
      get;
      set;
    }
  }
  #endregion
}
