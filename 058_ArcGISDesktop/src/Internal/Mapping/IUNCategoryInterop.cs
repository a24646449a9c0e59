/*
 * Declares a COM interface for one network category, holding a name and a creation time as BSTR
 * getter and setter pairs in fixed vtable order.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.Mapping
{

  #region Interfaces

  /// <exclude/>
  [ComImport]
  [EditorBrowsable(EditorBrowsableState.Never)]
  [Guid("A75968B0-92A5-4844-A147-CAFD3C0C3502")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IUNCategoryInterop
  {
    #region public methods

    [return: MarshalAs(UnmanagedType.BStr)]
    string GetCategoryName();

    void SetCategoryName([MarshalAs(UnmanagedType.BStr), In]string categoryName);

    /// <summary>
    /// The time stays a string; marshaling does no date conversion.
    /// </summary>
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetCreationTime();

    void SetCreationTime([MarshalAs(UnmanagedType.BStr), In]string time);

    #endregion
  }
  #endregion
}
