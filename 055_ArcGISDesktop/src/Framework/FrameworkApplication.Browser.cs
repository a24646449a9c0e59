namespace ArcGIS.Desktop.Framework
{
  /// <summary>The embedded browser's engine, started once for the application.</summary>
  public partial class FrameworkApplication
  {
    /// <summary>Whether the embedded browser's engine has been started.</summary>
    internal bool IsCefInitialized { get; private set; }

    /// <summary>
    /// Starts the embedded browser's engine the first time a browser is made. The engine is a stand-in
    /// (stubs/CefSharp.Wpf) that each browser control starts itself, so only the start is recorded.
    /// </summary>
    internal void InitializeCef()
    {
      if (!IsCefInitialized)
        IsCefInitialized = true;
    }
  }
}
