using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Internal;

namespace ArcGIS.Core.Data.Realtime
{
  /// <summary>
  /// A cursor subscribed to a realtime dataset: it moves over the rows already there and then
  /// over the rows that stream in, until it is unsubscribed.
  /// </summary>
  public sealed class RealtimeCursor : CoreObjectsBase
  {
    private readonly bool _isFeatureClass;
    private RowInfo _rowInfo;
    private RealtimeRow _current;

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Guid GetCLSID() => Guid.Empty;

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal RealtimeCursor(IntPtr realtimeCursorHandle, bool isFeatureClass)
    {
      if (realtimeCursorHandle == IntPtr.Zero)
        throw new ArgumentNullException(nameof(realtimeCursorHandle));
      Attach(realtimeCursorHandle);
      _isFeatureClass = isFeatureClass;
    }

    /// <summary>The row the cursor is on; a RealtimeFeature for a feature class.</summary>
    public RealtimeRow Current => _current;

    /// <summary>Moves to the next row; false when no row is there now.</summary>
    public bool MoveNext()
    {
      ValidateCall();
      try
      {
        _current = null;
        IntPtr rowHandle = Interop.RowCursor.RowCursor_Next(Handle);
        if (rowHandle == IntPtr.Zero)
          return false;
        _rowInfo ??= GeodatabaseUtil.CreateRowInfo(Handle);
        _current = _isFeatureClass ? new RealtimeFeature(rowHandle, _rowInfo) : new RealtimeRow(rowHandle, _rowInfo);
        return true;
      }
      catch (COMException comException)
      {
        throw GeodatabaseExceptionUtil.TranslateException(comException);
      }
    }

    /// <summary>Whether the cursor is subscribed, unsubscribed, or lost its connection.</summary>
    public RealtimeCursorState GetState()
    {
      ValidateCall();
      return Interop.RealtimeCursor.RealtimeCursor_GetState(Handle);
    }

    /// <summary>Stops the stream of new rows.</summary>
    public void Unsubscribe()
    {
      ValidateCall();
      Interop.RealtimeCursor.RealtimeCursor_Unsubscribe(Handle);
    }
  }
}
