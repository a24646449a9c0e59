/*
 * Sets the app-starting cursor over the whole application from construction until Dispose clears
 * the override, so it suits a using block.
 */
using System;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
  internal sealed class WaitCursor : IDisposable
  {
    public WaitCursor()
    {
      Mouse.OverrideCursor = Cursors.AppStarting;
    }
    public void Dispose()
    {
      Mouse.OverrideCursor = null;
    }
  }
}
