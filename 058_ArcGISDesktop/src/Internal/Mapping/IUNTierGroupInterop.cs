/*
 * Declares a COM interface for one tier group, holding its name and creation time as BSTR getter
 * and setter pairs in fixed vtable order.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.Mapping
{

  #region Interfaces

  /// <exclude/>
  [ComImport]
  [EditorBrowsable(EditorBrowsableState.Never)]
  [Guid("5AB87A67-6312-43E2-BACF-30227645411B")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IUNTierGroupInterop
  {
    #region public methods

    [return: MarshalAs(UnmanagedType.BStr)]
    string GetTierGroupName();

    void SetTierGroupName([MarshalAs(UnmanagedType.BStr), In]string tierGroupName);

    /// <summary>
    /// Creation time is kept as text.
    /// </summary>
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetCreationTime();

    void SetCreationTime([MarshalAs(UnmanagedType.BStr), In]string time);

    #endregion
  }
  #endregion
}
