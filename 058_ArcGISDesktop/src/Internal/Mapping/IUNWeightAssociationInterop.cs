/*
 * Declares a COM interface linking a network weight to a source and field, exposing source name,
 * field name, weight id and weight name as getter and setter pairs.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.Mapping
{

  #region Interfaces

  /// <exclude/>
  [ComImport]
  [EditorBrowsable(EditorBrowsableState.Never)]
  [Guid("95901111-E961-4E1D-9EFF-53AD8F9FDBDD")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IUNWeightAssociationInterop
  {
    #region public methods

    [return: MarshalAs(UnmanagedType.BStr)]
    string GetSourceName();

    void SetSourceName([MarshalAs(UnmanagedType.BStr), In]string sourceName);

    [return: MarshalAs(UnmanagedType.BStr)]
    string GetFieldName();

    void SetFieldName([MarshalAs(UnmanagedType.BStr), In]string fieldName);

    /// <summary>
    /// The weight id is a 64-bit long; the names are BSTRs.
    /// </summary>
    long GetWeightId();

    void SetWeightId(long wId);

    [return: MarshalAs(UnmanagedType.BStr)]
    string GetWeightName();

    void SetWeightName([MarshalAs(UnmanagedType.BStr), In]string weightName);

    #endregion
  }
  #endregion
}
