using quaraRel;
using System;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  #region Interface declaration            
  /// <summary>
  /// Describes a custom column.
  /// </summary>
  public interface ICustomColumn : IComparable
  {
    #region Properties

    /// <summary>
    /// Returns true if the column is selected.
    /// </summary>            
    bool IsSelected { get; set; }

    /// <summary>
    /// Returns true if the column is the Value column.
    /// </summary>            
    bool IsValueColumn { get; set; }

    /// <summary>
    /// Returns true if the column is ready to be shown.
    /// </summary>            
    bool IsVisible { get; set; }

    /// <summary>
    /// Returns the column's name.
    /// </summary>
    string Name { get; set; }

    /// <summary>
    /// Returns the column's type if it is valid.
    /// Null means it was not set (it is invalid). 
    /// </summary>
    esriFieldType? Type { get; set; }
    #endregion

    /// <summary>
    /// Column state flags and the default value; these sit outside the documented properties and,
    /// unlike Type, carry no null state.
    /// </summary>
    bool IsAlwaysVisible { get; set; }
    bool IsReadOnly { get; set; }
    bool IsFocused { get; set; }
    bool IsNullAllowed { get; set; }
    object DefaultValue { get; set; }

    /// <summary>
    /// Returns object, so callers cast the copy back to ICustomColumn themselves.
    /// </summary>
    object Clone();
  }
  #endregion
}
