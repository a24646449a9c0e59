using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerTable
{
  /// <summary>
  /// One row of the reviewer results table as the results grid pages it in: its values by the item
  /// properties' positions, the values changed since it was read, and the geometry it was found on
  /// (the point, line or polygon table related by the result's geometry type).
  /// </summary>
  internal class ReviewerValidatedItem : IValidatedItem, IRelatedFeatureItem
  {
    private object[] _data = Array.Empty<object>();
    private IReadOnlyListItemPropertyCollection _properties;
    private readonly HashSet<int> _modified = new HashSet<int>();
    private bool _isDirty, _selected, _expanded;

    public event PropertyChangedEventHandler PropertyChanged;

    public int ID { get; private set; } = -1;
    public int Index { get; private set; } = -1;

    /// <summary>The grid shows the row: something listens to it.</summary>
    public bool InUse => PropertyChanged != null;

    public bool IsDirty { get => _isDirty; set => Set(ref _isDirty, value, nameof(IsDirty)); }
    public bool Selected { get => _selected; set => Set(ref _selected, value, nameof(Selected)); }
    public bool Expanded { get => _expanded; set => Set(ref _expanded, value, nameof(Expanded)); }

    public object this[string name]
    {
      get => this[IndexOfProperty(name)];
      set => this[IndexOfProperty(name)] = value;
    }

    public object this[int index]
    {
      get => index >= 0 && index < _data.Length ? _data[index] : null;
      set
      {
        if (index < 0 || index >= _data.Length || Equals(_data[index], value))
          return;
        _data[index] = value;
        _modified.Add(index);
        IsDirty = true;
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Item[]")); // the indexer, as bindings name it
      }
    }

    public int[] ModifiedProperties => _modified.OrderBy(index => index).ToArray();

    public int IndexOfProperty(string properyName) =>
      properyName != null && _properties != null && _properties.TryGetValue(properyName, out var property) ? property.Index : -1;

    /// <summary>The value of the property as T; the default of T where the row has none.</summary>
    public T GetValue<T>(string Name)
    {
      object value = this[Name];
      if (value == null || value is DBNull)
        return default;
      return value is T typed ? typed : (T)Convert.ChangeType(value, typeof(T));
    }

    public void Copy(IListItem sourceItem)
    {
      if (sourceItem is not ReviewerValidatedItem source)
        return;
      ID = source.ID;
      Index = source.Index;
      _properties = source._properties;
      _data = (object[])source._data.Clone();
      _modified.Clear();
      _modified.UnionWith(source._modified);
      IsDirty = source.IsDirty;
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(null));
    }

    public void Initialize(IReadOnlyListItemPropertyCollection itemProperties) =>
      Initialize(-1, -1, new object[itemProperties?.Count ?? 0], itemProperties);

    public void Initialize(int itemId, int itemIndex, object[] data, IReadOnlyListItemPropertyCollection itemProperties)
    {
      ID = itemId;
      Index = itemIndex;
      _data = data ?? new object[itemProperties?.Count ?? 0];
      _properties = itemProperties;
      _modified.Clear();
      _isDirty = false;
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(null));
    }

    public bool Equals(IListItem other) => other != null && other.ID == ID;

    public int CompareTo(IListItem other) => other == null ? 1 : Index.CompareTo(other.Index);

    #region The validated row

    /// <summary>The result's record id.</summary>
    public int Identifier => GetValue<int>("RECORDID");

    /// <summary>The table or layer the result was found in.</summary>
    public string SourceName => GetValue<string>("ORIGINTABLE");

    /// <summary>A feature's result (with a geometry and its source), a location's (a geometry only), or a row's.</summary>
    public ItemValidatedType TypeOfItemValidated =>
      !HasRelatedFeature ? ItemValidatedType.Row : string.IsNullOrEmpty(SourceName) ? ItemValidatedType.Location : ItemValidatedType.Feature;

    public bool HasRelatedFeature => RelationshipName != null;

    /// <summary>The relationship to the table of the result's geometry, by its geometry type (point or multipoint, polyline, polygon).</summary>
    public string RelationshipName => GetValue<int>("GEOMETRYTYPE") switch
    {
      1 or 2 => "REVTABLEPOINT_RELATIONSHIP",
      3 => "REVTABLELINE_RELATIONSHIP",
      4 => "REVTABLEPOLY_RELATIONSHIP",
      _ => null
    };

    #endregion

    private void Set(ref bool field, bool value, string name)
    {
      if (field == value)
        return;
      field = value;
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }
  }
}
