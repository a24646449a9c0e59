/*
 * Steps through a native difference cursor one entry at a time. MoveNext stores the object ID and,
 * when one is given, a row built by the table-supplied wrapper delegate. Current and ObjectID then
 * expose that state until the next MoveNext call. There is no row before the first MoveNext.
 */
using System;
using System.ComponentModel;

namespace ArcGIS.Core.Data
{
  public sealed class DifferenceCursor : CoreObjectsBase
  {
    /// <summary>Returns the CLSID of this class.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Guid GetCLSID()
    {
      return Guid.Empty;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly Table.CreateWrapperForRowHandle _createWrapperForRowHandle;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private Row _currentRow;

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal DifferenceCursor(IntPtr differenceCursorHandle, Table.CreateWrapperForRowHandle rowHandleWrapper)
    {
      if (differenceCursorHandle == System.IntPtr.Zero)
      {
        throw new System.ArgumentNullException("differenceCursorHandle");
      }

      if (rowHandleWrapper == null)
      {
        throw new System.ArgumentNullException("rowHandleWrapper");
      }

      Attach(differenceCursorHandle);
      _createWrapperForRowHandle = rowHandleWrapper;
    }

    public bool MoveNext()
    {
      ValidateCall();

      try
      {
        long objectID = -1;
        // The native call reports the end of the differences by leaving the object ID at -1.
        System.IntPtr handle = Internal.Interop.DifferenceCursor.DifferenceCursor_Next(Handle, out objectID);
        bool hasDifference = objectID != -1L;
        // ObjectID is overwritten on every call, including the final one, so after the end is
        // reached it reads -1.
        ObjectID = objectID;
        // A difference can arrive without a row handle. For example, ID 42 with a zero handle
        // returns true, sets ObjectID to 42 and leaves Current null.
        if (hasDifference && handle != System.IntPtr.Zero)
        {
          _currentRow = _createWrapperForRowHandle.Invoke(handle);
        }
        else
        {
          _currentRow = null;
        }
        return hasDifference;
      }
      catch (System.Runtime.InteropServices.COMException comException)
      {
        throw Exceptions.GeodatabaseExceptionUtil.TranslateException(comException);
      }
    }

    public Row Current
    {
      get
      {
        return _currentRow;
      }
    }

    public long ObjectID { get; private set; }
  }
}
