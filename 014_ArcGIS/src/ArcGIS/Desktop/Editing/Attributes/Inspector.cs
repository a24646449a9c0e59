using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Editing.Attributes
{
  /// <summary>
  /// The attributes of one or more rows of a layer or table: loaded on the worker thread, changed
  /// by field name, and written back by an edit operation (<see cref="EditOperation.Modify(Inspector)"/>
  /// or <see cref="ApplyAsync"/>). Enumerating it gives its attributes, filtered by the filter set on it.
  /// </summary>
  public partial class Inspector : PropertyChangedBase, IEnumerable<Attribute>, IDisposable
  {
    private readonly List<Attribute> _attributes = new List<Attribute>();
    private readonly List<long> _oids = new List<long>();
    private Func<Attribute, bool> _filter;

    public Inspector(bool isFeatureEditing = true)
    {
      IsFeatureEditing = isFeatureEditing;
    }

    /// <summary>Whether the inspector edits features of a map (rather than only showing a table's schema).</summary>
    public bool IsFeatureEditing { get; }

    public bool WantsContingentValues { get; set; } = true;

    public bool AllowEditing { get; set; } = true;

    /// <summary>The layer or table whose rows are loaded.</summary>
    public MapMember MapMember { get; private set; }

    /// <summary>The object ids of the loaded rows.</summary>
    public IReadOnlyList<long> OIDSet => _oids;

    /// <summary>The object id of the loaded row; -1 unless exactly one row is loaded.</summary>
    public long ObjectID => _oids.Count == 1 ? _oids[0] : -1;

    public bool HasAttributes => _attributes.Count > 0;

    public bool IsDirty => _attributes.Any(attribute => attribute.IsDirty);

    /// <summary>Whether the changed values can be written: something changed and only editable fields changed.</summary>
    public bool HasValidEdits => IsDirty && _attributes.Where(attribute => attribute.IsDirty).All(attribute => attribute.IsEditable);

    public Attribute ObjectIDAttribute => _attributes.FirstOrDefault(attribute => attribute.FieldType == FieldType.OID);

    public SubtypeAttribute SubtypeAttribute => _attributes.OfType<SubtypeAttribute>().FirstOrDefault();

    public bool HasGeometry => _attributes.Any(attribute => attribute.IsGeometryField);

    /// <summary>The geometry of the loaded row (null when the rows differ or have none).</summary>
    public Geometry Shape
    {
      get => _attributes.FirstOrDefault(attribute => attribute.IsGeometryField)?.CurrentValue as Geometry;
      set
      {
        var shape = _attributes.FirstOrDefault(attribute => attribute.IsGeometryField);
        if (shape == null)
          throw new InvalidOperationException("The loaded rows have no geometry.");
        shape.CurrentValue = value;
      }
    }

    /// <summary>The value of the field (case ignored); setting it gives the value to every loaded row.</summary>
    public object this[string fieldName]
    {
      get => Find(fieldName).CurrentValue;
      set => Find(fieldName).CurrentValue = value;
    }

    public object this[int index]
    {
      get => _attributes[index].CurrentValue;
      set => _attributes[index].CurrentValue = value;
    }

    /// <summary>The attribute of the field (case ignored), or null.</summary>
    public Attribute FindInspectorAttribute(string fieldName) =>
      _attributes.FirstOrDefault(attribute => string.Equals(attribute.FieldName, fieldName, StringComparison.OrdinalIgnoreCase));

    private Attribute Find(string fieldName) =>
      FindInspectorAttribute(fieldName) ?? throw new ArgumentException($"The field '{fieldName}' is not among the inspector's attributes.", nameof(fieldName));

    /// <summary>Loads one row of the layer or table. Call on the worker thread.</summary>
    public void Load(MapMember mapMember, long oid) => Load(mapMember, new[] { oid });

    /// <summary>Loads rows of the layer or table. Call on the worker thread.</summary>
    public void Load(MapMember mapMember, IEnumerable<long> oids)
    {
      if (mapMember == null)
        throw new ArgumentNullException(nameof(mapMember));
      using (var table = GetTable(mapMember))
        Load(mapMember, table, oids);
    }

    /// <summary>Loads one row of a table that no layer shows. Call on the worker thread.</summary>
    public void Load(Table table, long oid)
    {
      if (table == null)
        throw new ArgumentNullException(nameof(table));
      Load(null, table, new[] { oid });
    }

    private void Load(MapMember mapMember, Table table, IEnumerable<long> oids)
    {
      var ids = oids?.Distinct().ToList() ?? new List<long>();
      {
        var fields = table.GetDefinition().GetFields();
        var values = fields.Select(field => new List<object>()).ToList();
        var loaded = new List<long>();
        if (ids.Count > 0)
        {
          using (var cursor = table.Search(new QueryFilter { ObjectIDs = ids }, false))
          {
            while (cursor.MoveNext())
            {
              using (var row = cursor.Current)
              {
                loaded.Add(row.GetObjectID());
                for (int i = 0; i < fields.Count; i++)
                  values[i].Add(row is Feature feature && fields[i].FieldType == FieldType.Geometry ? feature.GetShape() : row[i]);
              }
            }
          }
        }
        Fill(mapMember, loaded, Attributes(table, fields, values));
      }
    }

    public Task LoadAsync(MapMember mapMember, long oid) => QueuedTask.Run(() => Load(mapMember, oid));

    public Task LoadAsync(MapMember mapMember, IEnumerable<long> oids) => QueuedTask.Run(() => Load(mapMember, oids));

    /// <summary>Loads the fields of the layer or table without rows. Call on the worker thread.</summary>
    public void LoadSchema(MapMember mapMember)
    {
      if (mapMember == null)
        throw new ArgumentNullException(nameof(mapMember));
      using (var table = GetTable(mapMember))
      {
        var fields = table.GetDefinition().GetFields();
        Fill(mapMember, new List<long>(), Attributes(table, fields, fields.Select(field => new List<object>()).ToList()));
      }
    }

    public Task LoadSchemaAsync(MapMember mapMember) => QueuedTask.Run(() => LoadSchema(mapMember));

    /// <summary>Empties the inspector.</summary>
    public void Clear() => Fill(null, new List<long>(), new List<Attribute>());

    public Task ClearAsync()
    {
      Clear();
      return Task.CompletedTask;
    }

    /// <summary>Puts back the values the rows had when they were loaded.</summary>
    public void Cancel()
    {
      foreach (var attribute in _attributes)
        attribute.Cancel();
      NotifyPropertyChanged(nameof(IsDirty));
    }

    public Task CancelAsync()
    {
      Cancel();
      return Task.CompletedTask;
    }

    /// <summary>Writes the changed values to the loaded rows in one edit operation; the values then count as loaded.</summary>
    public async Task<bool> ApplyAsync()
    {
      if (!IsDirty)
        return true;
      var operation = new EditOperation { Name = "Modify attributes" };
      operation.Modify(this);
      bool succeeded = await operation.ExecuteAsync();
      if (succeeded && MapMember != null)
        await LoadAsync(MapMember, _oids.ToList());
      return succeeded;
    }

    /// <summary>The attributes that show: all of them, or those that the filter passes.</summary>
    internal void SetFilter(Func<Attribute, bool> predicate)
    {
      _filter = predicate;
    }

    /// <summary>The changed values by field name.</summary>
    internal Dictionary<string, object> GetChangedValues() =>
      _attributes.Where(attribute => attribute.IsDirty).ToDictionary(attribute => attribute.FieldName, attribute => attribute.CurrentValue, StringComparer.OrdinalIgnoreCase);

    /// <summary>Takes the rows' attributes as loaded.</summary>
    internal void Fill(MapMember mapMember, IEnumerable<long> oids, IEnumerable<Attribute> attributes)
    {
      MapMember = mapMember;
      _oids.Clear();
      _oids.AddRange(oids);
      _attributes.Clear();
      _attributes.AddRange(attributes);
      foreach (var attribute in _attributes)
        attribute.MapMember = mapMember;
      NotifyPropertyChanged(string.Empty);
    }

    /// <summary>The table behind a layer or standalone table.</summary>
    internal static Table GetTable(MapMember mapMember)
    {
      switch (mapMember)
      {
        case BasicFeatureLayer layer:
          return layer.GetTable();
        case StandaloneTable table:
          return table.GetTable();
        default:
          throw new ArgumentException($"'{mapMember?.Name}' is no layer or table with rows.", nameof(mapMember));
      }
    }

    /// <summary>The fields that the feature layer's unique value or class breaks renderer draws by.</summary>
    internal static IEnumerable<string> RendererFields(MapMember mapMember)
    {
      switch ((mapMember as FeatureLayer)?.GetRenderer())
      {
        case ArcGIS.Core.CIM.CIMUniqueValueRenderer uniqueValueRenderer:
          return uniqueValueRenderer.Fields ?? Array.Empty<string>();
        case ArcGIS.Core.CIM.CIMClassBreaksRenderer classBreaksRenderer:
          return new[] { classBreaksRenderer.Field };
        default:
          return Array.Empty<string>();
      }
    }

    /// <summary>The fields that the layer's or table's field descriptions hide.</summary>
    internal static IEnumerable<string> HiddenFields(MapMember mapMember)
    {
      var descriptions = mapMember switch
      {
        BasicFeatureLayer layer => layer.GetFieldDescriptions(),
        StandaloneTable table => table.GetFieldDescriptions(),
        _ => null
      };
      return descriptions?.Where(description => !description.IsVisible).Select(description => description.Name) ?? Enumerable.Empty<string>();
    }

    /// <summary>A geodatabase coded value domain as the desktop keeps it, its codes in the geodatabase's order.</summary>
    private static Domain DesktopDomain(ArcGIS.Core.Data.Domain domain) =>
      domain is ArcGIS.Core.Data.CodedValueDomain codedValueDomain
        ? new CodedValueDomain(domain.GetName(), domain.GetDescription(), codedValueDomain.GetCodedValuePairs().Select(pair => new CodedValueDomain.CodedValue(pair.Value, pair.Key)))
        : null;

    private static List<Attribute> Attributes(Table table, IReadOnlyList<Field> fields, List<List<object>> values)
    {
      var definition = table.GetDefinition();
      string subtypeField = definition.GetSubtypeField();
      var attributes = new List<Attribute>(fields.Count);
      for (int i = 0; i < fields.Count; i++)
      {
        var field = fields[i];
        object defaultValue = field.HasDefaultValue ? field.GetDefaultValue() : null;
        if (!string.IsNullOrEmpty(subtypeField) && string.Equals(field.Name, subtypeField, StringComparison.OrdinalIgnoreCase))
        {
          var subtypes = definition.GetSubtypes().Select(subtype => new SubtypeValue(subtype.GetCode(), subtype.GetName())).ToList();
          attributes.Add(new SubtypeAttribute(field.Name, field.AliasName, field.FieldType, field.IsEditable, defaultValue, values[i], subtypes) { IsNullable = field.IsNullable, CurrentDomain = DesktopDomain(field.GetDomain()) });
        }
        else
          attributes.Add(new Attribute(field.Name, field.AliasName, field.FieldType, field.IsEditable, field.GetDomain() != null, defaultValue, values[i]) { IsNullable = field.IsNullable, CurrentDomain = DesktopDomain(field.GetDomain()) });
      }
      return attributes;
    }

    public IEnumerator<Attribute> GetEnumerator() => (_filter == null ? _attributes : _attributes.Where(_filter)).GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    /// <summary>Lets go of the loaded rows' attributes.</summary>
    public void Dispose() => Clear();
  }
}
