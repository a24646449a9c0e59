/*
 * Keeps a table pinned open for the lifetime of the object. Each constructor starts a pin request
 * through Util.NonAwaitCall, without awaiting it. One constructor pins by data connection with an
 * empty ItemInfoValue; the other pins by item info with a null connection. Dispose sends the
 * matching close request with the same kind of arguments.
 */
using System;
using ArcGIS.Core.CIM;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Models.Utilities;

namespace ArcGIS.Desktop.Internal.Core.CommonControls
{
  public class PinnedOpenTableModel : IDisposable
  {
    private bool disposed = false;
    private CIMDataConnection _connection;
    private ItemInfoValue _itemInfoValue;

    public PinnedOpenTableModel(CIMDataConnection connection)
    {
      _connection = connection;
      var dummyItemInfoValue = new ItemInfoValue();
      Util.NonAwaitCall(() => ItemInfoHelper.PinTableOpenAsync(connection, dummyItemInfoValue));
    }

    public PinnedOpenTableModel(ItemInfoValue itemInfoValue)
    {
      _itemInfoValue = itemInfoValue;
      Util.NonAwaitCall(() => ItemInfoHelper.PinTableOpenAsync(null, itemInfoValue));
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
      // Repeated Dispose calls do nothing after the first.
      if (disposed)
        return;

      if (disposing)
      {
        // A stored connection means the connection constructor was used; otherwise it closes by
        // the stored item info.
        if (_connection != null)
        {
          var dummyItemInfoValue = new ItemInfoValue();
          Util.NonAwaitCall(() => ItemInfoHelper.ClosePinnedOpenTableAsync(_connection, dummyItemInfoValue));
        }
        else
          Util.NonAwaitCall(() => ItemInfoHelper.ClosePinnedOpenTableAsync(null, _itemInfoValue));
      }
      disposed = true;
    }

  }
}
