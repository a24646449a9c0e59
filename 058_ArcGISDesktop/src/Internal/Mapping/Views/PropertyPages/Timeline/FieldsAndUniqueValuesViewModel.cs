using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.Timelineing;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Timeline
{
  /// <summary>
  /// The category field of a lane fed by one map member and the values of that field: the member's fields of the
  /// types a category can have, after a "&lt;None&gt;" entry, and for the chosen field each value with its count,
  /// checked where the lane has a category value layer of it.
  /// </summary>
  internal class FieldsAndUniqueValuesViewModel : PropertyChangedBase
  {
    internal const string NoneFieldName = "<None>";

    /// <summary>The values that have a category value layer in the lane (of the originally selected field), with the layer's ID.</summary>
    private List<(object Value, string LayerId)> _valuesInCimLayers;
    private MapMember _mapMember;
    private CategoryField _currentlySelectedField;

    public FieldsAndUniqueValuesViewModel(string mapMemberUri, CIMTimelineLayer[] layers)
    {
      MapMemberUri = mapMemberUri;
      var sources = (layers ?? []).Where(l => l.LayerType is TimelineLayerType.Leftover or TimelineLayerType.CategoryValue)
        .SelectMany(l => (l.DataSources ?? []).OfType<CIMTimelineLaneMapMemberDataSource>().Select(s => (Layer: l, Source: s))).ToList();
      OriginallySelectedField = sources.Select(x => x.Source.CategoryField).FirstOrDefault(f => !string.IsNullOrEmpty(f)) ?? NoneFieldName;
      _valuesInCimLayers = sources.Where(x => x.Layer.LayerType == TimelineLayerType.CategoryValue)
        .Select(x => (x.Source.CategoryValue, x.Layer.ID)).ToList();
      ValuesDisplaying.PropertyChanged += (s, e) => NotifyPropertyChanged(e.PropertyName);
    }

    public string MapMemberUri { get; }

    public string OriginallySelectedField { get; private set; }

    public List<CategoryField> Fields { get; private set; } = new List<CategoryField>();

    /// <summary>Choosing another field lists its values.</summary>
    public CategoryField CurrentlySelectedField
    {
      get => _currentlySelectedField;
      set
      {
        if (SetProperty(ref _currentlySelectedField, value, () => CurrentlySelectedField))
          QueuedTask.Run(() => LoadValues());
      }
    }

    public CategoryValuesViewModel ValuesDisplaying { get; } = new CategoryValuesViewModel();

    /// <summary>Reads the map member's fields and the values of the lane's category field (on the worker thread).</summary>
    public Task InitializeAsync()
    {
      _mapMember = MappingModule.Current.GetMapMember(MapMemberUri);
      var fields = (_mapMember as IDisplayTable)?.GetFieldDescriptions() ?? new List<FieldDescription>();
      Fields = new[] { new CategoryField(NoneFieldName, esriFieldType.esriFieldTypeString) }
        .Concat(fields.Where(f => Util.AllowedFieldTypes.Contains((esriFieldType)(int)f.Type)).Select(f => new CategoryField(f.Name, (esriFieldType)(int)f.Type)))
        .ToList();
      NotifyPropertyChanged(nameof(Fields));
      _currentlySelectedField = Fields.FirstOrDefault(f => string.Equals(f.FieldName, OriginallySelectedField, StringComparison.OrdinalIgnoreCase));
      NotifyPropertyChanged(nameof(CurrentlySelectedField));
      LoadValues();
      return Task.CompletedTask;
    }

    /// <summary>What is shown now becomes what the lane holds: the field chosen and the values checked.</summary>
    public void ResetOriginalFieldsAndValues()
    {
      OriginallySelectedField = CurrentlySelectedField?.FieldName ?? NoneFieldName;
      _valuesInCimLayers = ValuesDisplaying.Values.Where(v => v.IsInCimLayer).Select(v => (v.Value, v.LayerId)).ToList();
      NotifyPropertyChanged(nameof(ValuesDisplaying.CheckboxesAreDifferentState));
    }

    /// <summary>
    /// Counts the values of the current field in the map member's rows; a value that has a category value layer but no
    /// row is listed too (not in the map member).
    /// </summary>
    private void LoadValues()
    {
      var field = CurrentlySelectedField;
      var values = new List<CategoryValueViewModel>();
      if (field != null && field.FieldName != NoneFieldName)
      {
        var counts = new Dictionary<object, long>();
        long nullCount = 0;
        if (_mapMember is IDisplayTable table)
        {
          using var cursor = table.Search(new QueryFilter { SubFields = field.FieldName });
          while (cursor.MoveNext())
          {
            using var row = cursor.Current;
            var value = row[field.FieldName];
            if (value is null or DBNull)
              nullCount++;
            else
              counts[value] = counts.TryGetValue(value, out var count) ? count + 1 : 1;
          }
        }

        var inCim = string.Equals(field.FieldName, OriginallySelectedField) ? _valuesInCimLayers : new List<(object Value, string LayerId)>();
        var rows = counts.Select(c => (Value: c.Key, Count: c.Value)).ToList();
        if (nullCount > 0)
          rows.Add((null, nullCount));
        foreach (var (value, count) in rows)
        {
          var layer = inCim.FirstOrDefault(c => SameValue(c.Value, value));
          values.Add(new CategoryValueViewModel(value, count, field.FieldType, true, layer.LayerId != null, layer.LayerId));
        }
        foreach (var layer in inCim.Where(c => !rows.Any(r => SameValue(r.Value, c.Value))))
          values.Add(new CategoryValueViewModel(layer.Value, 0, field.FieldType, false, true, layer.LayerId));
      }

      foreach (var value in values)
        value.IsChecked = value.IsInCimLayer;
      ValuesDisplaying.SetValues(values.OrderBy(v => v.Name, StringComparer.CurrentCulture));
    }

    /// <summary>A stored category value read back may differ in type from the row's (an integer as a long, a date as text).</summary>
    private static bool SameValue(object a, object b)
    {
      if (a == null || b == null)
        return a == null && b == null;
      return Equals(a, b) || string.Equals(Convert.ToString(a, CultureInfo.InvariantCulture), Convert.ToString(b, CultureInfo.InvariantCulture));
    }

    /// <summary>A field the lane's category can be taken from.</summary>
    internal sealed class CategoryField
    {
      public CategoryField(string fieldName, esriFieldType fieldType)
      {
        FieldName = fieldName;
        FieldType = fieldType;
      }

      public string FieldName { get; }

      public esriFieldType FieldType { get; }
    }
  }

  /// <summary>The values of the chosen category field; checking one that has no category value layer (or unchecking one that has) is a change.</summary>
  internal class CategoryValuesViewModel : PropertyChangedBase
  {
    private readonly object _lock = new object();

    public CategoryValuesViewModel()
    {
      BindingOperations.EnableCollectionSynchronization(Values, _lock);
      ValuesCollectionView = CollectionViewSource.GetDefaultView(Values);
    }

    internal ObservableCollection<CategoryValueViewModel> Values { get; } = new ObservableCollection<CategoryValueViewModel>();

    public ICollectionView ValuesCollectionView { get; }

    public bool CheckboxesAreDifferentState
    {
      get
      {
        lock (_lock)
          return Values.Any(v => v.IsChecked != v.IsInCimLayer);
      }
    }

    internal void SetValues(IEnumerable<CategoryValueViewModel> values)
    {
      lock (_lock)
      {
        foreach (var value in Values)
          value.PropertyChanged -= ValuePropertyChanged;
        Values.Clear();
        foreach (var value in values)
        {
          value.PropertyChanged += ValuePropertyChanged;
          Values.Add(value);
        }
      }
      NotifyPropertyChanged(nameof(CheckboxesAreDifferentState));
    }

    private void ValuePropertyChanged(object sender, PropertyChangedEventArgs args)
    {
      if (args.PropertyName == nameof(CategoryValueViewModel.IsChecked))
        NotifyPropertyChanged(nameof(CheckboxesAreDifferentState));
    }
  }
}
