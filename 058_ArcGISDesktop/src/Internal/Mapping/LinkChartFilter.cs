/*
 * Holds the state of one link chart filter and sends its edits through an operation while keeping
 * a log of changed properties. LinkChartFilterBase compares incoming values with the backing
 * fields and, when they differ, raises PropertyChanged and records which filter property changed.
 * LinkChartFilter holds the common properties and a lock-guarded set of string values. Values
 * reach the fields in three ways: Initialize reads a property set, UpdateProperty applies one
 * value, and SetProperty or SetPropertyAsync check CanSetProperty and hand the change to
 * UpdateLinkChartFilterOperation. The value-set helpers build a new array from a snapshot and send
 * it as the ValueSet key.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping.LinkCharting;
using ArcGIS.Desktop.Internal.Mapping.Operations;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping;

public abstract class LinkChartFilterBase : ArcGIS.Desktop.Framework.Contracts.PropertyChangedBase
{
  /// <summary>
  /// Returns the live list, not a copy, so a caller that keeps it sees later additions and clears.
  /// </summary>
  internal virtual List<LinkChartFilterProperty> ChangedLinkChartProperties =>
    _changedLinkChartProperties;

  /// <summary>
  /// Copies one key into a backing field only when its converted value differs. A missing key
  /// leaves the field untouched, and a present key that converts to null sets the field to default.
  /// </summary>
  internal void TrySetProperty<T>(ILinkChartFilterPropertySet propertySet, LinkChartFilterProperty property,
    ref T value, bool fireEvent, string propSetter = null)
  {
    if (!propertySet.ContainsKey(property))
    {
      return;
    }

    var propVal = Util.ConvertPropertyValueToCorrectType(property, propertySet.GetValue(property));
    // The enum branch is chosen from the current value, which for an enum T is always a boxed
    // enum; Enum.ToObject turns an underlying integer into T before the compare. Other types are
    // cast directly, so a value of an incompatible type throws InvalidCastException.
    var typedVal = propVal is not null ? value is Enum ? (T)Enum.ToObject(typeof(T), propVal) : (T)propVal : default;

    // Arrays such as TargetIds compare with Equals, which is reference equality, so a new array
    // with the same entries still counts as a change. When both the incoming value and the field
    // are null, nothing changes.
    if ((typedVal == null && value != null) || (typedVal != null && typeof(T) != typeof(CIMColor) &&
                                                !typedVal.Equals(value)) || (typedVal != null &&
                                                                             !CIMColor.AreEqual(
                                                                               typedVal as CIMColor,
                                                                               value as CIMColor)))
    {
      value = typedVal;
      // fireEvent is false while a filter is being created, so the field changes with no
      // PropertyChanged and no entry in the change list.
      if (fireEvent)
      {
        NotifyPropertyChangedAndAddToEventCollection(propSetter, property);
      }
    }
  }

  protected void NotifyPropertyChangedAndAddToEventCollection(string propertySetter, LinkChartFilterProperty property)
  {
    if (!string.IsNullOrWhiteSpace(propertySetter))
    {
      NotifyPropertyChanged(propertySetter);
    }

    AddedPropertyToEventCollection(property);
  }

  /// <summary>
  /// The first change of a property adds it. Any repeat before the list is cleared adds Any once
  /// instead. Example: Name, Enabled, Name gives [Name, Enabled, Any], and a further Enabled leaves
  /// the list as it is.
  /// </summary>
  protected void AddedPropertyToEventCollection(LinkChartFilterProperty property)
  {
    if (!_changedLinkChartProperties.Contains(property))
    {
      _changedLinkChartProperties.Add(property);
      return;
    }

    if (!_changedLinkChartProperties.Contains(LinkChartFilterProperty.Any))
    {
      _changedLinkChartProperties.Add(LinkChartFilterProperty.Any);
    }
  }

  /// <summary>
  /// Starts a new change window, so the next change of each property is logged as a first change
  /// again.
  /// </summary>
  internal virtual void ClearChangedPropertiesCollection()
  {
    _changedLinkChartProperties.Clear();
  }

  protected List<LinkChartFilterProperty> _changedLinkChartProperties =
    new List<LinkChartFilterProperty>();
}

public class LinkChartFilter :
  LinkChartFilterBase,
  IInternalLinkChartFilter,
  ILinkChartFilter
{
  #region Private Fields

  private string _id;
  private string _name;
  private string _description;
  private bool _enabled;
  private bool _isExclusion;
  private LinkChartFilterStage _filterStage;
  private LinkChartFilterType _filterType;
  private LinkChartFilterScope _filterScope;
  private string[] _targetIds;
  private string _valueSetURI;
  /// <summary>
  /// Backing store for the value set. ValueSetCollection is a read-only view of this same instance,
  /// and _accessLock guards its replacement and the snapshot copies.
  /// </summary>
  private readonly BulkObservableCollection<string> _valueSetCollection = new();
  private readonly object _accessLock = new();

  #endregion

  #region Constructors

  internal LinkChartFilter(LinkChartFilterGroup filterGroup)
  {
    InternalLinkChart = filterGroup.LinkChart;
    InternalFilterGroup = filterGroup;
    ValueSetCollection = new ReadOnlyObservableCollection<string>(_valueSetCollection);
  }

  /// <summary>
  /// Copies the CIM values straight into the backing fields, so no PropertyChanged is raised and
  /// nothing is logged. The value set collection starts empty.
  /// </summary>
  internal LinkChartFilter(LinkChartFilterGroup filterGroup, CIMLinkChartFilter cimLinkChartFilter)
    : this(filterGroup)
  {
    _id = cimLinkChartFilter.ID;
    _name = cimLinkChartFilter.Name;
    _description = cimLinkChartFilter.Description;
    _enabled = cimLinkChartFilter.Enabled;
    _isExclusion = cimLinkChartFilter.IsExclusion;
    _filterStage = cimLinkChartFilter.FilterStage;
    _filterType = cimLinkChartFilter.FilterType;
    _filterScope = cimLinkChartFilter.FilterScope;
    _targetIds = cimLinkChartFilter.TargetIds;
    _valueSetURI = cimLinkChartFilter.ValueSetURI;
  }

  #endregion

  #region Public Properties

  public string ID
  {
    get => _id;
    private set => SetProperty(ref _id, value, nameof(ID));
  }

  public string Name
  {
    get => _name;
    private set => SetProperty(ref _name, value, nameof(Name));
  }

  public string Description
  {
    get => _description;
    private set => SetProperty(ref _description, value, nameof(Description));
  }

  public bool Enabled
  {
    get => _enabled;
    private set => SetProperty(ref _enabled, value, nameof(Enabled));
  }

  public bool IsExclusion
  {
    get => _isExclusion;
    private set => SetProperty(ref _isExclusion, value, nameof(IsExclusion));
  }

  public LinkChartFilterStage FilterStage
  {
    get => _filterStage;
    private set => SetProperty(ref _filterStage, value, nameof(FilterStage));
  }

  public LinkChartFilterType FilterType
  {
    get => _filterType;
    protected set => SetProperty(ref _filterType, value, nameof(FilterType));
  }

  public LinkChartFilterScope FilterScope
  {
    get => _filterScope;
    private set => SetProperty(ref _filterScope, value, nameof(FilterScope));
  }

  public string[] TargetIds
  {
    get => _targetIds;
    private set => SetProperty(ref _targetIds, value, nameof(TargetIds));
  }

  public string ValueSetURI
  {
    get => _valueSetURI;
    private set => SetProperty(ref _valueSetURI, value, nameof(ValueSetURI));
  }

  #endregion

  #region Internal Properties

  /// <summary>
  /// The underlying LinkChart object.
  /// </summary>
  internal LinkChart InternalLinkChart { get; }

  internal LinkChartFilterGroup InternalFilterGroup { get; }

  #endregion

  /// <summary>
  /// With creating true, the fields fill silently. With false, the call acts as a refresh in which
  /// each changed key raises PropertyChanged and is logged. Keys absent from the set leave their
  /// fields as they are.
  /// </summary>
  internal virtual void Initialize(ILinkChartFilterPropertySet properties, bool creating = true)
  {
    TrySetProperty(properties, LinkChartFilterProperty.Id, ref _id, !creating, nameof(ID));
    TrySetProperty(properties, LinkChartFilterProperty.Name, ref _name, !creating, nameof(Name));
    TrySetProperty(properties, LinkChartFilterProperty.Description, ref _description, !creating, nameof(Description));
    TrySetProperty(properties, LinkChartFilterProperty.Enabled, ref _enabled, !creating, nameof(Enabled));
    TrySetProperty(properties, LinkChartFilterProperty.IsExclusion, ref _isExclusion, !creating, nameof(IsExclusion));
    TrySetProperty(properties, LinkChartFilterProperty.FilterStage, ref _filterStage, !creating, nameof(FilterStage));
    TrySetProperty(properties, LinkChartFilterProperty.FilterType, ref _filterType, !creating, nameof(FilterType));
    TrySetProperty(properties, LinkChartFilterProperty.FilterScope, ref _filterScope, !creating, nameof(FilterScope));
    TrySetProperty(properties, LinkChartFilterProperty.TargetIds, ref _targetIds, !creating, nameof(TargetIds));
    TrySetProperty(properties, LinkChartFilterProperty.ValueSetURI, ref _valueSetURI, !creating, nameof(ValueSetURI));
    // The value set is not compared like the other keys. A non-null array always replaces the
    // collection, and when not creating, the key is logged even if the content is unchanged.
    if (properties.ContainsKey(LinkChartFilterProperty.ValueSet))
    {
      var values = properties.GetValue(LinkChartFilterProperty.ValueSet).ValueAsStringArray();
      if (values != null)
      {
        ReplaceValueSetImpl(values);
        if (!creating)
        {
          NotifyPropertyChangedAndAddToEventCollection(nameof(ValueSetCollection),
            LinkChartFilterProperty.ValueSet);
        }
      }
    }
  }

  /// <summary>
  /// Applies one value through the property setters, which do not add to the change list.
  /// Unreadable values fall back per key: Enabled to true, IsExclusion to false, FilterScope to
  /// Both, and the other enums to their default. Keys not listed here, including Any, are ignored.
  /// </summary>
  internal virtual void UpdateProperty(LinkChartFilterProperty prop, object value)
  {
    switch (prop)
    {
      case LinkChartFilterProperty.Id:
        ID = value.ValueAsString();
        break;
      case LinkChartFilterProperty.Name:
        Name = value.ValueAsString();
        break;
      case LinkChartFilterProperty.Description:
        Description = value.ValueAsString();
        break;
      case LinkChartFilterProperty.Enabled:
        Enabled = value.ValueAsBool(true);
        break;
      case LinkChartFilterProperty.IsExclusion:
        IsExclusion = value.ValueAsBool(false);
        break;
      case LinkChartFilterProperty.FilterStage:
        FilterStage = value.ValueAsEnum<LinkChartFilterStage>(default);
        break;
      case LinkChartFilterProperty.FilterType:
        FilterType = value.ValueAsEnum<LinkChartFilterType>(default);
        break;
      case LinkChartFilterProperty.FilterScope:
        FilterScope = value.ValueAsEnum<LinkChartFilterScope>(LinkChartFilterScope.Both);
        break;
      case LinkChartFilterProperty.TargetIds:
        TargetIds = value.ValueAsStringArray();
        break;
      case LinkChartFilterProperty.ValueSetURI:
        ValueSetURI = value.ValueAsString();
        break;
      case LinkChartFilterProperty.ValueSet:
        var valueSet = value.ValueAsStringArray();
        // If the converted array is null, the current set stays. Otherwise the array replaces the
        // set entirely, so an empty result clears it.
        if (valueSet != null)
        {
          ReplaceValueSetImpl(valueSet);
        }
        break;
    }
  }

  /// <summary>
  /// ValueSet returns a new array copied under the lock, so a caller can keep it while the set
  /// changes. Unlisted keys give null, and subclasses check their own keys before calling here.
  /// </summary>
  internal virtual object GetProperty(LinkChartFilterProperty prop)
  {
    switch (prop)
    {
      case LinkChartFilterProperty.Id:
        return ID;
      case LinkChartFilterProperty.Name:
        return Name;
      case LinkChartFilterProperty.Description:
        return Description;
      case LinkChartFilterProperty.Enabled:
        return Enabled;
      case LinkChartFilterProperty.IsExclusion:
        return IsExclusion;
      case LinkChartFilterProperty.FilterStage:
        return FilterStage;
      case LinkChartFilterProperty.FilterType:
        return FilterType;
      case LinkChartFilterProperty.FilterScope:
        return FilterScope;
      case LinkChartFilterProperty.TargetIds:
        return TargetIds;
      case LinkChartFilterProperty.ValueSetURI:
        return ValueSetURI;
      case LinkChartFilterProperty.ValueSet:
        return GetValueSetSnapshotAsArray();
      default:
        return null;
    }
  }

  /// <summary>
  /// Any, Id and FilterType are read-only. The field and property filter keys are accepted on every
  /// filter, and any enum value not listed throws ArgumentOutOfRangeException.
  /// </summary>
  internal bool CanSetProperty(LinkChartFilterProperty prop)
  {
    return prop switch
    {
      LinkChartFilterProperty.Any => false,
      LinkChartFilterProperty.Id => false,
      LinkChartFilterProperty.Name => true,
      LinkChartFilterProperty.Description => true,
      LinkChartFilterProperty.Enabled => true,
      LinkChartFilterProperty.IsExclusion => true,
      LinkChartFilterProperty.FilterStage => true,
      LinkChartFilterProperty.FilterType => false,
      LinkChartFilterProperty.FilterScope => true,
      LinkChartFilterProperty.TargetIds => true,
      LinkChartFilterProperty.ValueSetURI => true,
      LinkChartFilterProperty.ValueSet => true,
      LinkChartFilterProperty.FieldFilter_Field => true,
      LinkChartFilterProperty.FieldFilter_FieldType => true,
      LinkChartFilterProperty.PropertyFilter_DataType => true,
      _ => throw new ArgumentOutOfRangeException(nameof(prop), prop, null)
    };
  }

  /// <summary>
  /// Must run on a worker thread. A read-only key returns without effect; otherwise this filter,
  /// the key and the value go to UpdateLinkChartFilterOperation, with placeOnOperationStack passed
  /// along unchanged.
  /// </summary>
  internal void SetProperty(LinkChartFilterProperty prop, object value, bool placeOnOperationStack = true)
  {
    Utilities.EnsureWorkerThread();
    if (!CanSetProperty(prop))
    {
      return;
    }

    // ReSharper disable once NotResolvedInText
    UpdateLinkChartFilterOperation.CreateAndApplyOperation(InternalLinkChart, this, prop, value,
      placeOnOperationStack);
  }

  /// <summary>
  /// Async form without the worker-thread check; a read-only key returns an already completed task.
  /// </summary>
  internal Task SetPropertyAsync(LinkChartFilterProperty prop, object value, bool placeOnOperationStack = true)
  {
    if (!CanSetProperty(prop))
    {
      return Task.CompletedTask;
    }

    // ReSharper disable once NotResolvedInText
    return UpdateLinkChartFilterOperation.CreateAndApplyOperationAsync(InternalLinkChart, this, prop, value,
      placeOnOperationStack);
  }

  #region IInternalLinkChartFilter

  public ReadOnlyObservableCollection<string> ValueSetCollection { get; }

  /// <summary>
  /// Copies under _accessLock, so the copy never sees a half-finished replacement.
  /// </summary>
  public IReadOnlyList<string> GetValueSetSnapshot()
  {
    lock (_accessLock)
    {
      return new List<string>(_valueSetCollection);
    }
  }

  public string[] GetValueSetSnapshotAsArray()
  {
    lock (_accessLock)
    {
      return _valueSetCollection.ToArray();
    }
  }

  LinkChart IInternalLinkChartFilter.LinkChart => InternalLinkChart;

  LinkChartFilterGroup IInternalLinkChartFilter.FilterGroup => InternalFilterGroup;

  void IInternalLinkChartFilter.SetEnabled(bool enabled)
  {
    // Passes false for placeOnOperationStack, unlike SetProperty's default of true.
    SetProperty(LinkChartFilterProperty.Enabled, enabled, false);
  }

  Task IInternalLinkChartFilter.SetEnabledAsync(bool enabled)
  {
    return SetPropertyAsync(LinkChartFilterProperty.Enabled, enabled, false);
  }

  /// <summary>
  /// Exposes the writable collection behind ValueSetCollection; changes made through it do not go
  /// through _accessLock or UpdateLinkChartFilterOperation.
  /// </summary>
  BulkObservableCollection<string> IInternalLinkChartFilter.InternalValueSetCollection => _valueSetCollection;

  void IInternalLinkChartFilter.AddValue(string value)
  {
    ((IInternalLinkChartFilter)this).AddValues(new[] { value });
  }

  void IInternalLinkChartFilter.AddValues(string[] values)
  {
    Utilities.EnsureWorkerThread();
    // Null or empty input returns before any operation is created.
    if (values is not { Length: > 0 })
    {
      return;
    }

    var oldValueSet = GetValueSetSnapshot();
    // Union keeps the current order, appends new entries and drops duplicates. Example: [a, b]
    // plus [b, c, c] gives [a, b, c].
    var newValueSet = (oldValueSet?.Union(values)?.ToArray()) ?? Array.Empty<string>();
    SetProperty(LinkChartFilterProperty.ValueSet, newValueSet);
  }

  void IInternalLinkChartFilter.RemoveValue(string value)
  {
    ((IInternalLinkChartFilter)this).RemoveValues(new[] { value });
  }

  void IInternalLinkChartFilter.RemoveValues(string[] values)
  {
    Utilities.EnsureWorkerThread();
    if (values is not { Length: > 0 })
    {
      return;
    }

    var newValueSet = new List<string>(GetValueSetSnapshot());
    // Not very efficient but the list currently is very unlikely to be large
    foreach (var v in values)
    {
      // List.Remove drops only the first match, which is enough because ReplaceValueSetImpl keeps
      // entries distinct; values not present are skipped. Example: [a, b, c] minus [b, x] gives
      // [a, c].
      newValueSet.Remove(v);
    }

    // An operation is sent even when nothing was removed.
    SetProperty(LinkChartFilterProperty.ValueSet, newValueSet.ToArray());
  }

  void IInternalLinkChartFilter.ClearValues()
  {
    Utilities.EnsureWorkerThread();
    // Clearing is a ValueSet update with an empty array, so it takes the same operation path as
    // the other edits.
    SetProperty(LinkChartFilterProperty.ValueSet, Array.Empty<string>());
  }

  void IInternalLinkChartFilter.ReplaceValues(string[] values)
  {
    Utilities.EnsureWorkerThread();
    // Values pass through as given; ReplaceValueSetImpl drops duplicates later.
    SetProperty(LinkChartFilterProperty.ValueSet, values);
  }

  #endregion

  /// <summary>
  /// The clear and the add run inside one AutoSuspendNotification scope and one lock, so snapshot
  /// readers see either the old set or the new one. Distinct keeps the first of each repeated
  /// entry: [x, y, x] becomes [x, y].
  /// </summary>
  private void ReplaceValueSetImpl(IReadOnlyCollection<string> values)
  {
    // ReSharper disable once UseAwaitUsing
    using (new AutoSuspendNotification(_valueSetCollection))
    {
      lock (_accessLock)
      {
        if (_valueSetCollection.Count > 0)
        {
          _valueSetCollection.Clear();
        }

        if (values.Count > 0)
        {
          _valueSetCollection.Add(values.Distinct());
        }
      }
    }
  }
}
