using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Editing
{
  /// <summary>Runs work inside a scope: the scope object is made before and disposed after it.</summary>
  internal static class RAII
  {
    /// <summary>Makes a T, runs the work and disposes the T when the work ends, also when it fails.</summary>
    public static async Task Using<T>(Func<Task> work) where T : IDisposable, new()
    {
      using (new T())
        await work();
    }
  }

  /// <summary>
  /// A scope in which the editor computes no elevations for the geometries it makes; scopes nest,
  /// computation comes back when the last one is disposed.
  /// </summary>
  internal sealed class SuppressElevationComputation : IDisposable
  {
    private static int _count;
    private bool _disposed;

    public SuppressElevationComputation() => System.Threading.Interlocked.Increment(ref _count);

    /// <summary>Whether a scope is open.</summary>
    public static bool IsSuppressed => System.Threading.Volatile.Read(ref _count) > 0;

    public void Dispose()
    {
      if (_disposed)
        return;
      _disposed = true;
      System.Threading.Interlocked.Decrement(ref _count);
    }
  }
}
