using System;

namespace ArcGIS.Desktop.Internal.MotionImagery.Events
{
  /// <summary>
  /// FMVWorkspace.Updated: one value of a map's workspace changed (Key, Value), a notification
  /// ended a deferred batch (Key is its name, Value null), or a map's workspace was loaded whole
  /// (Key null: every key counts as updated).
  /// </summary>
  public class FMVWorkspaceUpdatedEventArgs : EventArgs
  {
    public FMVWorkspaceUpdatedEventArgs(string mapURI)
      : this(mapURI, null, null)
    {
    }

    public FMVWorkspaceUpdatedEventArgs(string mapURI, string key, object value)
    {
      MapURI = mapURI;
      Key = key;
      Value = value;
    }

    public string MapURI { get; }

    public string Key { get; }

    public object Value { get; }

    /// <summary>
    /// True when the update is for <paramref name="mapURI"/>'s map and holds a value of type T under
    /// <paramref name="key"/>; after a whole load the value is read from the loaded workspace.
    /// </summary>
    public bool TryGetUpdatedValue<T>(string mapURI, string key, out T value)
    {
      value = default;
      if (mapURI == null || mapURI != MapURI)
        return false;

      object updated = Key == null ? FMVWorkspace.GetProperty<object>(mapURI, key) : Key == key ? Value : null;
      if (updated is not T typed)
        return false;

      value = typed;
      return true;
    }
  }
}
