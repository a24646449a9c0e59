using System;
using System.Collections.Concurrent;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.Framework.Utilities
{
  /// <summary>
  /// Finds the application's services by their interface: a service registered in this process,
  /// else the native engine's service of that interface (its IID), which is kept once found.
  /// </summary>
  public static class ServiceManager
  {
    private static readonly ConcurrentDictionary<Type, object> _services = new ConcurrentDictionary<Type, object>();

    /// <summary>Asks the engine's service host for the service of the interface (0 when it has one).</summary>
    [DllImport("DADFLib.dll", EntryPoint = "ServiceManager_FindService")]
    private static extern int FindService(ref Guid iid, [MarshalAs(UnmanagedType.IUnknown)] out object service);

    /// <summary>The service of the interface; null when there is none.</summary>
    public static T Find<T>() where T : class
    {
      if (_services.TryGetValue(typeof(T), out object registered))
        return (T)registered;
      Guid iid = typeof(T).GUID;
      object native;
      try
      {
        if (FindService(ref iid, out native) != 0)
          return null;
      }
      catch (Exception e) when (e is DllNotFoundException || e is MarshalDirectiveException)
      {
        // No native engine in this process (nor, off Windows, its COM marshalling): only registered services exist.
        return null;
      }
      if (native is T service)
        return (T)_services.GetOrAdd(typeof(T), service);
      return null;
    }

    /// <summary>Registers the service of the interface (a later one replaces it).</summary>
    public static void Register<T>(T service) where T : class
    {
      if (service == null)
        _services.TryRemove(typeof(T), out _);
      else
        _services[typeof(T)] = service;
    }
  }
}
