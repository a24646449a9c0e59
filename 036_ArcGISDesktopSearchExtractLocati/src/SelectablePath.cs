/*
 * Wraps a file path as a list item with a selection flag. Only FullPath is serialized by
 * Json.NET's opt-in mode, and IsSelected raises change notifications through SetProperty. Name,
 * NameNoExt and Exists are worked out from the path on each read. Equality and hashing ignore
 * letter case, so "C:\A.txt" and "c:\a.txt" are the same item.
 */
using System;
using Newtonsoft.Json;
using System.IO;

namespace ArcGIS.Desktop.Search.ExtractLocations
{
  [JsonObject(MemberSerialization.OptIn)]
  internal class SelectablePath : ArcGIS.Desktop.Framework.Contracts.PropertyChangedBase, IEquatable<SelectablePath>
  {
    [JsonProperty]
    public string FullPath { get; } = "";

    public SelectablePath(string fullPath)
    {
      FullPath = fullPath;
    }

    /// <summary>
    /// Lets a plain string stand wherever a SelectablePath is expected, creating a new instance
    /// each time.
    /// </summary>
    public static implicit operator SelectablePath(string fullPath)
    {
      return new SelectablePath(fullPath);
    }

    private bool _isSelected;

    public bool IsSelected
    {
      get => _isSelected; set => SetProperty(ref _isSelected, value);
    }
    public string Name
    {
      get
      {
        try
        {
          // Any exception while parsing the path yields an empty name instead of propagating to
          // the caller.
          return Path.GetFileName(FullPath);
        }
        catch { return ""; }
      }
    }
    public string NameNoExt
    {
      get
      {
        try
        {
          // For example, "C:\data\pts.csv" gives "pts".
          return Path.GetFileNameWithoutExtension(FullPath);
        }
        catch { return ""; }
      }
    }
    public bool Exists
    {
      get
      {
        return System.IO.File.Exists(FullPath);
      }
    }
    public bool Equals(SelectablePath other)
    {
      if (other is null)
        return false;
      try
      {
        return string.Equals(FullPath, other.FullPath, StringComparison.OrdinalIgnoreCase);
      }
      catch { return false; }
    }

    public override bool Equals(object other)
    {
      return Equals(other as SelectablePath);
    }

    public override int GetHashCode()
    {
      if (FullPath == null)
      {
        return 0;
      }
      // Upper-casing invariantly keeps the hash consistent with the case-insensitive Equals, so
      // equal paths share a hash.
      return FullPath.ToUpperInvariant().GetHashCode();
    }
    public static bool operator ==(SelectablePath lhs, SelectablePath rhs)
    {
      // Casting to object avoids recursing into this operator, so two nulls compare equal and a
      // single null compares unequal.
      if ((object)lhs is null || (object)rhs is null)
        return object.Equals(lhs, rhs);
      return lhs.Equals(rhs);
    }

    public static bool operator !=(SelectablePath lhs, SelectablePath rhs)
    {
      return !(lhs == rhs);
    }
    public override string ToString()
    {
      return this.Name;
    }
  }
}
