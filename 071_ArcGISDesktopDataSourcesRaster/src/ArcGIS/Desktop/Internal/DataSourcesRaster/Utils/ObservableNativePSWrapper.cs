using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.DataSourcesRaster.Utils
{
  /// <summary>
  /// The observable dynamic record over an engine property set that the raster pages bind to: each
  /// key of the set is a member, a nested property set a nested record. With implicit sync a
  /// member is written back to the set as it is assigned, with explicit sync on Flush, with None
  /// never; a record made without a set only keeps its members.
  /// </summary>
  public class ObservableNativePSWrapper : ObservableDynamicObject
  {
    private INativePropertySet _propertySet;
    private readonly ONPSWSyncMode _syncMode;
    private readonly HashSet<string> _changedKeys = new HashSet<string>();
    private bool _isLoading;

    public ObservableNativePSWrapper() : this(null, ONPSWSyncMode.None)
    {
    }

    public ObservableNativePSWrapper(INativePropertySet propertySet, ONPSWSyncMode syncMode)
    {
      _propertySet = propertySet;
      _syncMode = syncMode;
      if (propertySet == null)
        return;

      _isLoading = true;
      try
      {
        int count = propertySet.Count();
        for (int i = 0; i < count; i++)
        {
          propertySet.GetKeyValue(i, out string key, out object value);
          this[key] = value is INativePropertySet nested ? new ObservableNativePSWrapper(nested, syncMode) : value;
        }
      }
      finally
      {
        _isLoading = false;
      }
    }

    /// <summary>The property set the record reads and writes, null when it has none.</summary>
    public INativePropertySet NativePropertySet => _propertySet;

    public ONPSWSyncMode SyncMode => _syncMode;

    /// <summary>Writes the members changed since the last flush to the property set, nested records too.</summary>
    public void Flush()
    {
      if (_propertySet != null)
      {
        foreach (var key in _changedKeys)
          WriteToPropertySet(key);
      }
      _changedKeys.Clear();
      foreach (var nested in DynamicMembers.OfType<ObservableNativePSWrapper>())
        nested.Flush();
    }

    protected override bool SetProperty(string key, object value)
    {
      if (!base.SetProperty(key, value))
        return false;
      if (_isLoading || _propertySet == null || _syncMode == ONPSWSyncMode.None)
        return true;

      if (_syncMode == ONPSWSyncMode.Implicit)
        WriteToPropertySet(key);
      else
        _changedKeys.Add(key);
      return true;
    }

    protected override void Cleanup()
    {
      foreach (var nested in DynamicMembers.OfType<ObservableNativePSWrapper>())
        nested.Dispose();
      _changedKeys.Clear();
      _propertySet = null;
    }

    private void WriteToPropertySet(string key)
    {
      var value = this[key];
      // A nested record is written as the property set it stands for.
      if (value is ObservableNativePSWrapper nested)
      {
        if (nested.NativePropertySet == null)
          return;
        value = nested.NativePropertySet;
      }
      if (_propertySet.ContainsKey(key))
        _propertySet.SetValue(key, value);
      else
        _propertySet.AddKeyValue(key, value);
    }
  }

  public static class ObservableNativePSWrapperExtensions
  {
    /// <summary>The observable record over the property set.</summary>
    public static ObservableNativePSWrapper MakeObservable(this INativePropertySet propertySet, ONPSWSyncMode syncMode = ONPSWSyncMode.Implicit)
    {
      return new ObservableNativePSWrapper(propertySet, syncMode);
    }
  }
}
