using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.MotionImagery.Controls.Extensions;

namespace ArcGIS.Desktop.Internal.MotionImagery.PropertyPages
{
  /// <summary>
  /// Base of the motion imagery option and workspace pages. A page records each changed value in
  /// _modified under its settings key and writes them out when the sheet commits it; the sheet's
  /// calls are handed on to the *Internal members that the pages override. Its paths are checked
  /// as a form's fields are (INotifyDataErrorInfoImpl), which keeps IsValid.
  /// </summary>
  internal abstract class PropertyPageBase : Page, INotifyDataErrorInfoImpl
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

    /// <summary>
    /// The errors of a path field: none while the field is not in use; else the given message when
    /// <paramref name="validate"/> refuses the path, which is checked off the UI thread.
    /// </summary>
    protected static Task<List<string>> ValidatePathAsync(CancellationToken token, string path, string errorMessage, Func<string, bool> validate, bool isEnabled)
    {
      if (!isEnabled)
        return Task.FromResult<List<string>>(null);

      return Task.Run(() => validate(path) ? null : new List<string> { errorMessage }, token);
    }

    /// <summary>
    /// A workspace page shows the FMV workspace of the active map: false when there is no active
    /// map or its workspace can't be loaded.
    /// </summary>
    protected static async Task<bool> VerifyFMVWorkspaceAvailabilityAsync()
    {
      string mapURI = MapView.Active?.Map?.URI;
      return !string.IsNullOrEmpty(mapURI) && await FMVWorkspace.LoadWorkspaceAsync(mapURI);
    }

    #region INotifyDataErrorInfo

    public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

    bool INotifyDataErrorInfoImpl.IsValidating { get; set; }

    Dictionary<string, List<string>> INotifyDataErrorInfoImpl.Errors { get; } = new Dictionary<string, List<string>>();

    Dictionary<string, Validation> INotifyDataErrorInfoImpl.Validations { get; } = new Dictionary<string, Validation>();

    void INotifyDataErrorInfoImpl.InvokeErrorsChanged(string propertyName)
      => ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));

    #endregion
  }
}
