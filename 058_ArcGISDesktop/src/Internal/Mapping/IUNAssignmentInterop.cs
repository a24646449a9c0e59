/*
 * Declares a COM interface for one attribute assignment, with string getter and setter pairs for
 * attribute, source and field names and a field-evaluator flag. Every value crosses as a BSTR, and
 * members must keep their vtable order.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.Mapping
{

  #region Interfaces

  /// <exclude/>
  [ComImport]
  [EditorBrowsable(EditorBrowsableState.Never)]
  [Guid("F623E797-6DE9-4D5D-B716-51D84FCEBD6A")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IUNAssignmentInterop
  {
    #region public methods

    [return: MarshalAs(UnmanagedType.BStr)]
    string GetAttributeName();

    void SetAttributeName([MarshalAs(UnmanagedType.BStr), In]string attributeName);

    [return: MarshalAs(UnmanagedType.BStr)]
    string GetSourceName();

    void SetSourceName([MarshalAs(UnmanagedType.BStr), In]string sourceName);

    /// <summary>
    /// The evaluator flag is carried as a string, not a bool.
    /// </summary>
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetIsFieldEvaluator();

    void SetisFieldEvaluator([MarshalAs(UnmanagedType.BStr), In]string isFieldEvaluator);

    [return: MarshalAs(UnmanagedType.BStr)]
    string GetFieldName();

    void SetFieldName([MarshalAs(UnmanagedType.BStr), In]string fieldName);

    #endregion
  }
  #endregion
}
