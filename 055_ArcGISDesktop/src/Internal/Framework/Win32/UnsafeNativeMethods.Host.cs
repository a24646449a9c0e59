using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.Framework.Win32
{
  /// <summary>The native engine's registration of the managed application (declarations of the native side).</summary>
  internal static partial class UnsafeNativeMethods
  {
    /// <summary>Hands the engine the application, which loads modules, runs on the GUI thread and shuts down for it.</summary>
    [DllImport("UIFrameworkUtil.dll")]
    internal static extern void RegisterManagedHost([MarshalAs(UnmanagedType.Interface)] IManagedHost host);

    /// <summary>Hands the engine the application's handler of the engine's warnings.</summary>
    [DllImport("UIFrameworkUtil.dll")]
    internal static extern void RegisterSystemWarningHandler([MarshalAs(UnmanagedType.Interface)] ISystemWarningHandler handler);
  }
}
