using System;

namespace ArcGIS.Desktop.Internal.Mapping
{
  public abstract partial class View
  {
    /// <summary>The viewer's window handle, asked without a parent window (as the view's own calls ask it).</summary>
    public IntPtr GetWindowHandle() => GetWindowHandle(IntPtr.Zero);
  }
}
