/*
 * Holds at most one disposable at a time: assigning Content disposes the previous one, and Dispose
 * clears it by assigning null.
 */
using System;

namespace ArcGIS.Desktop.Core
{
  internal sealed class SerialDisposable : IDisposable
  {
    private IDisposable content;
    public IDisposable Content
    {
      set
      {
        if (content != null)
          content.Dispose();

        content = value;
      }
      get
      {
        return content;
      }
    }
    public void Dispose()
    {
      Content = null;
    }
  }
}
