using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.MotionImagery.PropertyPages
{
  /// <summary>
  /// Base of the motion imagery option and workspace pages. A page records each changed value in
  /// _modified under its settings key and writes them out when the sheet commits it; the sheet's
  /// calls are handed on to the *Internal members that the pages override.
  /// </summary>
  internal abstract class PropertyPageBase : Page
  {
    protected readonly Dictionary<string, object> _modified = new Dictionary<string, object>();

    private bool _isLoading;

    protected override async Task InitializeAsync()
    {
      // Values loaded here are no user change, so they leave the page unmodified.
      _isLoading = true;
      try
      {
        await InitializeAsyncInternal();
      }
      finally
      {
        _isLoading = false;
      }
      IsInitialized = true;
    }

    protected override Task CommitAsync() => CommitAsyncInternal();

    protected override void Uninitialize() => UninitializeInternal();

    internal virtual Task InitializeAsyncInternal() => Task.CompletedTask;

    internal virtual Task CommitAsyncInternal()
    {
      CommitInternal();
      return Task.CompletedTask;
    }

    internal virtual void CommitInternal() { }

    internal virtual void UninitializeInternal() { }

    /// <summary>
    /// A change of a page's own property (not one of Page's) marks the page modified, so that the
    /// sheet's OK commits it.
    /// </summary>
    protected override bool SetProperty<T>(ref T backingField, T value, [CallerMemberName] string propertyName = "")
    {
      bool changed = base.SetProperty(ref backingField, value, propertyName);
      if (changed && !_isLoading && GetType().GetProperty(propertyName)?.DeclaringType is Type type && type.IsSubclassOf(typeof(PropertyPageBase)))
        IsModified = true;
      return changed;
    }
  }
}
