/*
 * A provenance row keeps its values in Values and follows the edit cycle BeginEdit, then EndEdit
 * or CancelEdit, then Reset once the edits are written. The first BeginEdit after a Reset
 * snapshots the values as the start, and each BeginEdit snapshots them again. CancelEdit writes
 * back the latest snapshot, or the start one with ForceCancel. A value is found by the name the
 * details view model gives its provenance property kind, so lookups, bulk updates and the
 * hyperlink need Parent set. Validation keeps one message per failing value name and raises
 * ErrorsChanged when that set changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Media;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Core.Utilities;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// One row of the provenance page: a provenance record of the selected instances with its
  /// values, the instances aggregated into it, and its edit and validation state. An edit of one
  /// of its values is passed on to the page's other selected rows while CanBulkUpdate is on.
  /// </summary>
  public class InstanceProvenance : PropertyChangedBase, IProvenancePropertyParent, IBulkUpdateHelper, IProvenancePropertyValues,
    IEditableObject, INewInstanceHelper, INotifyDataErrorInfo
  {
    /// <summary>
    /// Error messages by value name; a name holds at most one message and is present only while its
    /// value fails.
    /// </summary>
    private readonly Dictionary<string, List<string>> _errors = new Dictionary<string, List<string>>();
    /// <summary>
    /// Values at the first BeginEdit since the last Reset, null before that; later edits keep it,
    /// so ForceCancel and FindDifference() reach back to it.
    /// </summary>
    private Dictionary<string, object> _startValues;
    /// <summary>
    /// Values at the latest BeginEdit: what a plain CancelEdit restores and what EndEdit compares
    /// against.
    /// </summary>
    private Dictionary<string, object> _editValues;
    private BulkObservableCollection<InstancePropertyForProvenance> _currentInstanceProperties;
    private InstancePropertyForProvenance _selectedProperty;
    private ProvenanceSourceType? _selectedSourceType;
    private string _sourceDisplayExpression;
    private ImageSource _sourceDisplayIcon;
    private string _value;
    private DataType _selectedDataType;
    private bool _isSelected;
    private bool _isDirty;
    private bool _isEditing;

    /// <summary>
    /// Leaves Parent null, so DetailsVM, FindValue and Hyperlink give null and BulkUpdate only
    /// marks the row dirty.
    /// </summary>
    public InstanceProvenance()
    {
    }

    public InstanceProvenance(ProvenanceDetailsPage parent, BulkObservableCollection<InstancePropertyForProvenance> currentInstanceProperties)
    {
      Parent = parent;
      _currentInstanceProperties = currentInstanceProperties;
    }

    public ProvenanceDetailsPage Parent { get; set; }
    /// <summary>
    /// The page's own parent; null while no page is set.
    /// </summary>
    public KnowledgeGraphViewDetailsControlVM DetailsVM => Parent?.Parent;
    public List<ProvenanceProperty> Values { get; set; }
    public DetailsViewNamedObject NamedObject { get; set; }
    public DetailsViewNamedObject DocumentNamedObject { get; set; }
    /// <summary>The other records with the same values, shown through this row.</summary>
    public List<InstanceProvenance> AggregatedProvenanceInstance { get; set; } = new List<InstanceProvenance>();

    public bool CanBulkUpdate { get; set; }
    public bool IsNewInstance { get; set; }
    public bool IsDifferentProvenanceRow { get; set; }
    public bool HasDifferentProperty { get; set; }
    public bool HasDifferentEditor { get; set; }
    public bool HasDifferentCreator { get; set; }
    public bool HasDifferentEditDate { get; set; }
    public bool HasDifferentCreationDate { get; set; }
    public bool HasDifferentComment { get; set; }
    public bool HasDifferentInstanceID { get; set; }
    public bool ForceCancel { get; set; }
    public object SourceBackupValue { get; set; }
    public bool HasSourceBackUpValue { get; set; }

    public BulkObservableCollection<InstancePropertyForProvenance> CurrentInstanceProperties
    {
      get => _currentInstanceProperties;
      set => SetProperty(ref _currentInstanceProperties, value);
    }

    /// <summary>
    /// The property of the instances this record is about; choosing one writes its name into the
    /// record's property name value.
    /// </summary>
    public InstancePropertyForProvenance SelectedProperty
    {
      get => _selectedProperty;
      set
      {
        // Stops when the choice is unchanged or cleared; a null choice leaves the property name
        // value as it was.
        if (!SetProperty(ref _selectedProperty, value) || value == null)
          return;
        var nameValue = FindValue(ProvenancePropertyNameEnum.PropertyName);
        // Written only when different, so choosing the same name again raises no change on the
        // value.
        if (nameValue != null && !Equals(nameValue.Value, value.Name))
          nameValue.Value = value.Name;
      }
    }

    /// <summary>The value of the selected property on the instance.</summary>
    public string Value { get => _value; set => SetProperty(ref _value, value); }
    public DataType SelectedDataType { get => _selectedDataType; set => SetProperty(ref _selectedDataType, value); }
    public bool IsSelected { get => _isSelected; set => SetProperty(ref _isSelected, value); }
    public bool IsDirty { get => _isDirty; set => SetProperty(ref _isDirty, value); }
    public bool IsEditing { get => _isEditing; private set => SetProperty(ref _isEditing, value); }
    public ProvenanceSourceType? SelectedSourceType { get => _selectedSourceType; set => SetProperty(ref _selectedSourceType, value); }
    public string SourceDisplayExpression { get => _sourceDisplayExpression; set => SetProperty(ref _sourceDisplayExpression, value); }
    public ImageSource SourceDisplayIcon { get => _sourceDisplayIcon; set => SetProperty(ref _sourceDisplayIcon, value); }

    public string GetProvenancePropertyName(ProvenancePropertyNameEnum propertyNameEnum) =>
      DetailsVM?.GetProvenancePropertyName(propertyNameEnum);

    /// <summary>
    /// The first value whose Name equals, ordinally and case-sensitively, the name the view model
    /// gives for the kind; null when there is no view model, no Values or no match.
    /// </summary>
    private ProvenanceProperty FindValue(ProvenancePropertyNameEnum name)
    {
      var propertyName = GetProvenancePropertyName(name);
      return propertyName == null ? null : Values?.Find(v => string.Equals(v.Name, propertyName));
    }

    /// <summary>
    /// Raises change notices for both display properties without changing them, so bindings read
    /// them again.
    /// </summary>
    public void RefreshSourceExpressionRelatedValues()
    {
      NotifyPropertyChanged(nameof(SourceDisplayExpression));
      NotifyPropertyChanged(nameof(SourceDisplayIcon));
    }

    #region Bulk update
    public void BulkUpdate(ProvenanceProperty property)
    {
      // The row is marked dirty before the page passes the value on; without a page only the mark
      // is set.
      IsDirty = true;
      Parent?.BulkProvenancePropertyUpdate(this, property);
    }
    #endregion

    #region Hyperlink
    /// <summary>
    /// The source value read as an absolute address that the security options let open; none
    /// while the source type is unknown.
    /// </summary>
    public Uri Hyperlink
    {
      get
      {
        if (SelectedSourceType == null)
          return null;
        var source = FindValue(ProvenancePropertyNameEnum.Source)?.Value as string;
        // Example: a source of folder/file.txt is not absolute, so TryCreate fails and there is no
        // link; an absolute address is kept only if TableHyperlinkHelper.IsSafeUri, called with
        // true, accepts it.
        if (string.IsNullOrEmpty(source) || !Uri.TryCreate(source, UriKind.Absolute, out var uri))
          return null;
        return TableHyperlinkHelper.IsSafeUri(uri, true) ? uri : null;
      }
    }

    /// <summary>
    /// Computed from Hyperlink on each read; it has no field of its own.
    /// </summary>
    public bool HasHyperlink => Hyperlink != null;

    /// <summary>
    /// Hyperlink is derived from Values and SelectedSourceType but raises no change by itself, so
    /// callers call this after either changes.
    /// </summary>
    public void UpdateHyperlink()
    {
      NotifyPropertyChanged(nameof(Hyperlink));
      NotifyPropertyChanged(nameof(HasHyperlink));
    }
    #endregion

    #region Editing
    /// <summary>
    /// Name to value; when two values share a name the first one wins, and null Values gives an
    /// empty map.
    /// </summary>
    private Dictionary<string, object> TakeValues() =>
      (Values ?? new List<ProvenanceProperty>()).GroupBy(v => v.Name).ToDictionary(g => g.Key, g => g.First().Value);

    public void BeginEdit()
    {
      // A second BeginEdit during an open edit is ignored, so the edit snapshot is not replaced
      // mid-edit.
      if (_isEditing)
        return;
      _editValues = TakeValues();
      // Only the first edit since Reset sets the start. Example: a value goes from 1 to 2 in one
      // edit; at the next BeginEdit the edit snapshot holds 2 and the start still holds 1.
      _startValues ??= _editValues;
      IsEditing = true;
    }

    public void EndEdit()
    {
      if (!_isEditing)
        return;
      IsEditing = false;
      // Dirty when any value differs from the edit snapshot or is marked dirty; an edit that
      // changed nothing leaves IsDirty as it was and never clears it.
      if (FindDifference(_editValues).Any())
        IsDirty = true;
    }

    /// <summary>
    /// Takes back the open edit; with ForceCancel, every change since the last Reset.
    /// </summary>
    public void CancelEdit()
    {
      // Without ForceCancel only an open edit is taken back; with it the call works outside an
      // edit too.
      if (!ForceCancel && !_isEditing)
        return;
      // Continuing the example: a plain cancel writes back 2, a forced one writes back 1. With no
      // BeginEdit since Reset both snapshots are null and nothing is restored.
      var restore = ForceCancel ? _startValues ?? _editValues : _editValues;
      IsEditing = false;
      if (restore != null)
      {
        bool canBulkUpdate = CanBulkUpdate;
        // Values are written back with CanBulkUpdate off, and the earlier setting is put back
        // afterwards.
        CanBulkUpdate = false;
        foreach (var v in Values ?? new List<ProvenanceProperty>())
          if (restore.TryGetValue(v.Name, out var old) && !Equals(v.Value, old))
            v.Value = old;
        CanBulkUpdate = canBulkUpdate;
      }
      if (ForceCancel)
      {
        // A forced cancel also clears every dirty mark, as the values are back at the start.
        foreach (var v in Values ?? new List<ProvenanceProperty>())
          v.IsDirty = false;
        IsDirty = false;
      }
    }

    /// <summary>After the edits are written: the current values are the starting ones.</summary>
    public void Reset()
    {
      // Clearing both snapshots makes the next BeginEdit take a new start.
      _startValues = null;
      _editValues = null;
      IsEditing = false;
      IsDirty = false;
      IsNewInstance = false;
      HasSourceBackUpValue = false;
      SourceBackupValue = null;
      foreach (var v in Values ?? new List<ProvenanceProperty>())
        v.IsDirty = false;
    }

    /// <summary>The values changed since the last Reset (or marked changed).</summary>
    public List<ProvenanceProperty> FindDifference() => FindDifference(_startValues);

    /// <summary>
    /// With no snapshot only values marked dirty count; a name missing from the snapshot also
    /// counts only when marked.
    /// </summary>
    private List<ProvenanceProperty> FindDifference(Dictionary<string, object> from) =>
      (Values ?? new List<ProvenanceProperty>()).Where(v => v.IsDirty || (from != null && from.TryGetValue(v.Name, out var old) && !Equals(old, v.Value))).ToList();
    #endregion

    #region Validation
    public bool HasErrors => _errors.Count > 0;

    public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

    /// <summary>
    /// Only per-value errors are kept: a null or empty name gives null.
    /// </summary>
    public IEnumerable GetErrors(string propertyName) =>
      !string.IsNullOrEmpty(propertyName) && _errors.TryGetValue(propertyName, out var list) ? list : null;

    public void ValidateValues()
    {
      foreach (var v in Values ?? new List<ProvenanceProperty>())
        ValidateValue(v);
    }

    /// <summary>
    /// A value may not be empty where the data model allows no null (a string: no blank text when
    /// it is also required); read-only values are not checked.
    /// </summary>
    public void ValidateValue(ProvenanceProperty property)
    {
      string error = null;
      // Read-only and system-maintained values get no error, but an old error on them is still
      // cleared below.
      if (!property.IsReadOnly && !property.IsSystemMaintained)
      {
        if ((property.Value == null || property.Value == DBNull.Value) && !property.IsNullAllowed)
          error = Properties.Resources.ProvenancePropertyValidation_NullValue;
        else if (property.Type == quaraRel.esriFieldType.esriFieldTypeString && property.Value is string s
                 && string.IsNullOrWhiteSpace(s) && !property.IsNullAllowed && property.IsRequired)
          error = Properties.Resources.ProvenancePropertyValidation_NullValue;
      }

      // Any earlier message for the name is dropped first, so a name never holds two.
      bool had = _errors.Remove(property.Name);
      if (error != null)
        _errors[property.Name] = new List<string>() { error };
      // Notices go out only if the name had or now has an error; a value that passes twice in a
      // row raises nothing.
      if (had || error != null)
      {
        ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(property.Name));
        NotifyPropertyChanged(nameof(HasErrors));
      }
    }
    #endregion
  }
}
