/*
 * Holds the state of one link chart node and keeps track of which of its properties have changed.
 * An entity starts either empty or as a copy of a CIMLinkChartEntity, then takes values from a
 * property set through Initialize or one at a time through UpdateProperty. It owns a drawing-info
 * object and a labeling-info object and hands them every update and every read of their
 * properties. Changes made outside creation are recorded in a list kept by the base class.
 * ChangedLinkChartProperties merges that list with the two child lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// Class to represent a Link Chart entity
  /// </summary>

  public sealed class LinkChartEntity : LinkChartEntityBase, IInternalLinkChartEntity
  {
    /// <summary>
    /// Owning chart; ReferencingFilters asks it for the filters that use this entity's ID.
    /// </summary>
    private LinkChart _linkChart;

    private string _id;
    private bool _isExpanded;
    private string _name;
    private string _layerURI;
    private string[] _keyFieldNames;
    private string _labelFieldName;
    private bool _nonSpatial;


    private LinkChartNodeDrawingInfo _drawingInfo;
    private LinkChartNodeLabelingInfo _labelingInfo;

    internal LinkChartEntity(LinkChart linkChart)
    {
      _linkChart = linkChart;
      _drawingInfo = new LinkChartNodeDrawingInfo();
      _labelingInfo = new LinkChartNodeLabelingInfo();
    }

    /// <summary>
    /// Copies the CIM values straight into the fields, so no change notifications fire.
    /// KeyFieldNames keeps the same array reference as the CIM object. The drawing and labeling
    /// objects are built from the CIM sub-objects.
    /// </summary>
    internal LinkChartEntity(LinkChart linkChart, CIMLinkChartEntity cimEntity)
    {
      _linkChart = linkChart;

      _id = cimEntity.ID;
      _isExpanded = cimEntity.Expanded;
      _name = cimEntity.Name;
      _layerURI = cimEntity.LayerURI;
      _keyFieldNames = cimEntity.KeyFieldNames;
      _labelFieldName = cimEntity.LabelFieldName;
      _nonSpatial = cimEntity.NonSpatial;

      _drawingInfo = new LinkChartNodeDrawingInfo(cimEntity.DrawingInfo);
      _labelingInfo = new LinkChartNodeLabelingInfo(cimEntity.LabelingInfo);
    }

    /// <summary>
    /// ID of the associated entity (corresponds to row ID in the mapped dataset)
    /// </summary>
    public string ID
    {
      get => _id;
      private set => SetProperty(ref _id, value);
    }

    /// <summary>
    /// Is this entity expanded (ie children are loaded)
    /// </summary>
    public bool IsExpanded
    {
      get => _isExpanded;
      private set => SetProperty(ref _isExpanded, value);
    }

    /// <summary>
    /// The Name/Display Expression of the associated entity (can be null)
    /// </summary>
    public string Name
    {
      get => _name;
      private set => SetProperty(ref _name, value);
    }

    /// <summary>
    /// The URI of the layer which the entity belongs to
    /// </summary>
    public string LayerURI
    {
      get => _layerURI;
      private set => SetProperty(ref _layerURI, value);
    }

    /// <summary>
    /// The attribute names in the key (Primary Key of row which the entity belongs to)
    /// </summary>
    public string[] KeyFieldNames
    {
      get => _keyFieldNames;
      private set => SetProperty(ref _keyFieldNames, value);
    }

    /// <summary>
    /// Which attribute of the entity to use as the label
    /// </summary>
    public string LabelFieldName
    {
      get => _labelFieldName;
      private set => SetProperty(ref _labelFieldName, value);
    }

    /// <summary>
    /// Is this a non-spatial (standalone table) entity
    /// </summary>
    public bool NonSpatial
    {
      get => _nonSpatial;
      private set => SetProperty(ref _nonSpatial, value);
    }

    /// <summary>
    /// Symbology and drawing properties for the entity
    /// </summary>
    public LinkChartNodeDrawingInfo DrawingInfo
    {
      get => _drawingInfo;
      private set => SetProperty(ref _drawingInfo, value);
    }

    /// <summary>
    /// Labeling information for the entity (ie which attribute to use as a label)
    /// </summary>
    public LinkChartNodeLabelingInfo LabelingInfo
    {
      get => _labelingInfo;
      private set => SetProperty(ref _labelingInfo, value);
    }

    //just used internally
    internal LinkChart LinkChart => _linkChart;

    /// <summary>
    /// Returns a new list that joins this entity's changes with those of DrawingInfo and
    /// LabelingInfo without duplicates. For example, [Name] plus [DrawingInfo_ShowNodeFrames] plus
    /// [] gives [Name, DrawingInfo_ShowNodeFrames].
    /// </summary>
    internal override List<LinkChartEntityProperty> ChangedLinkChartProperties
    {
      get
      {
        return _changedLinkChartProperties
          .Union(DrawingInfo.ChangedLinkChartProperties
          .Union(LabelingInfo.ChangedLinkChartProperties))
          .Distinct().ToList();
      }
    }

    /// <summary>
    /// Only keys present in the set are applied. When creating is true, fields are written
    /// silently. Otherwise each real change raises PropertyChanged under the given property name
    /// and is recorded in the changed list. The same set is then passed to both child objects so
    /// they can pick out their own keys.
    /// </summary>
    internal void Initialize(ILinkChartEntityPropertySet properties, bool creating = true)
    {
      this.TrySetProperty(properties, LinkChartEntityProperty.Id, ref _id, !creating, "ID");
      this.TrySetProperty(properties, LinkChartEntityProperty.Name, ref _name, !creating, "Name");
      this.TrySetProperty(properties, LinkChartEntityProperty.LayerURI, ref _layerURI, !creating, "LayerURI");
      this.TrySetProperty(properties, LinkChartEntityProperty.KeyFields, ref _keyFieldNames, !creating, "KeyFieldNames");
      this.TrySetProperty(properties, LinkChartEntityProperty.LabelFieldName, ref _labelFieldName, !creating, "LabelFieldName");
      this.TrySetProperty(properties, LinkChartEntityProperty.Expanded, ref _isExpanded, !creating, "IsExpanded");
      this.TrySetProperty(properties, LinkChartEntityProperty.NonSpatial, ref _nonSpatial, !creating, "NonSpatial");

      DrawingInfo.Initialize(properties, creating);
      LabelingInfo.Initialize(properties, creating);
    }

    /// <summary>
    /// Uses the private setters, so SetProperty raises change notifications, but nothing is added
    /// to the changed-properties list. Keys this switch does not handle, including KeyFields, leave
    /// the entity's own fields untouched.
    /// </summary>
    internal void UpdateProperty(LinkChartEntityProperty prop, object value)
    {
      switch (prop)
      {
        case LinkChartEntityProperty.Id:
          ID = LinkCharting.Util.ValueAsString(value);
          break;
        case LinkChartEntityProperty.LayerURI:
          LayerURI = LinkCharting.Util.ValueAsString(value);
          break;
        case LinkChartEntityProperty.Expanded:
          IsExpanded = LinkCharting.Util.ValueAsBool(value, false);
          break;
        case LinkChartEntityProperty.Name:
          Name = LinkCharting.Util.ValueAsString(value);
          break;
        case LinkChartEntityProperty.LabelFieldName:
          LabelFieldName = LinkCharting.Util.ValueAsString(value);
          break;
        case LinkChartEntityProperty.NonSpatial:
          NonSpatial = LinkCharting.Util.ValueAsBool(value, false);
          break;
        default:
          break;
      }

      // forward to children
      DrawingInfo.UpdateProperty(prop, value);
      LabelingInfo.UpdateProperty(prop, value);
    }

    /// <summary>
    /// Drawing and labeling keys are answered by the child objects, and any other key returns null.
    /// </summary>
    internal object GetProperty(LinkChartEntityProperty prop)
    {
      switch (prop)
      {
        case LinkChartEntityProperty.Id:
          return ID;
        case LinkChartEntityProperty.Expanded:
          return IsExpanded;
        case LinkChartEntityProperty.Name:
          return Name;
        case LinkChartEntityProperty.LayerURI:
          return LayerURI;
        case LinkChartEntityProperty.KeyFields:
          return KeyFieldNames;
        case LinkChartEntityProperty.LabelFieldName:
          return LabelFieldName;
        case LinkChartEntityProperty.NonSpatial:
          return NonSpatial;

        case LinkChartEntityProperty.DrawingInfo_OverrideOverviewSymbolColor:
        case LinkChartEntityProperty.DrawingInfo_OverviewSymbolColor:
        case LinkChartEntityProperty.DrawingInfo_CollapseDuplicates:
        case LinkChartEntityProperty.DrawingInfo_ShowNodeFrames:
        case LinkChartEntityProperty.DrawingInfo_NodeSymbology:
        case LinkChartEntityProperty.DrawingInfo_OverrideSymbol:
          return DrawingInfo.GetProperty(prop);

        case LinkChartEntityProperty.LabelingInfo_ShowLabels:
        case LinkChartEntityProperty.LabelingInfo_FontStyleName:
        case LinkChartEntityProperty.LabelingInfo_FontType:
        case LinkChartEntityProperty.LabelingInfo_FontSize:
        case LinkChartEntityProperty.LabelingInfo_FontColor:
        case LinkChartEntityProperty.LabelingInfo_BackgroundColor:
        case LinkChartEntityProperty.LabelingInfo_FontFamilyName:
          return LabelingInfo.GetProperty(prop);

        default:
          return null;
      }
    }

    #region IInternalLinkChartEntity

    LinkChart IInternalLinkChartEntity.LinkChart => LinkChart;

    /// <summary>
    /// The cast throws InvalidCastException if the owning chart does not implement the filtering
    /// interface.
    /// </summary>
    IReadOnlyList<LinkChartFilter> IInternalLinkChartEntity.ReferencingFilters() => ((IInternalLinkChartFilteringExtensions)LinkChart).FiltersForEntity(ID);

    #endregion IInternalLinkChartEntity
  }


  /// <summary>
  /// Shared base that stores the list of changed properties and holds the compare-and-assign logic
  /// used by Initialize.
  /// </summary>
  public abstract class LinkChartEntityBase : PropertyChangedBase
  {
    /// <summary>
    /// Records each changed property once. Any is added when a property that is already in the list
    /// changes again.
    /// </summary>
    protected List<LinkChartEntityProperty> _changedLinkChartProperties = new List<LinkChartEntityProperty>();
    protected LinkChartEntityBase() { }

    internal virtual List<LinkChartEntityProperty> ChangedLinkChartProperties => _changedLinkChartProperties;

    /// <summary>
    /// Writes through the ref parameter, so the caller's field changes directly and SetProperty is
    /// never called. Notification depends on fireEvent and a non-blank propSetter, while recording
    /// in the list depends only on fireEvent.
    /// </summary>
    internal void TrySetProperty<T>(ILinkChartEntityPropertySet propertySet, LinkChartEntityProperty property, ref T value, bool fireEvent, string propSetter = null)
    {
      if (!propertySet.ContainsKey(property))
        return;

      // A null converted value becomes default(T). Enum targets are rebuilt with Enum.ToObject, so
      // a raw integer can be assigned. Any other value is cast directly, which throws if the types
      // don't match.
      var rawValue = LinkCharting.Util.ConvertPropertyValueToCorrectType(property, propertySet.GetValue(property));
      T newValue = rawValue is not null
        ? value is Enum
          ? (T)Enum.ToObject(typeof(T), rawValue)
          : (T)rawValue
        : default;

      // The value counts as changed when a non-null value becomes null. For types other than
      // CIMColor, it also counts as changed when Equals reports a difference; on arrays this
      // compares references, so a new array with the same contents still counts as a change. The
      // last clause compares colors with CIMColor.AreEqual. A null replacing a null is never a
      // change.
      if ((newValue is null && value is not null) || (newValue is not null && typeof(T) != typeof(CIMColor) && !newValue.Equals(value)) || (newValue is not null && !CIMColor.AreEqual(newValue as CIMColor, value as CIMColor)))
      {
        value = newValue;
        if (fireEvent)
        {
          if (!string.IsNullOrWhiteSpace(propSetter))
            NotifyPropertyChanged(propSetter);
          AddedPropertyToEventCollection(property);
        }
      }
    }

    /// <summary>
    /// The first change to a property adds it to the list, and a second change adds Any. For
    /// example, changing Name twice leaves [Name, Any], and a third change leaves the list as it
    /// is.
    /// </summary>
    protected void AddedPropertyToEventCollection(LinkChartEntityProperty property)
    {
      if (!_changedLinkChartProperties.Contains(property))
      {
        _changedLinkChartProperties.Add(property);
      }
      else if (!_changedLinkChartProperties.Contains(LinkChartEntityProperty.Any))
      {
        _changedLinkChartProperties.Add(LinkChartEntityProperty.Any);
      }
    }

    /// <summary>
    /// Empties only this object's own list.
    /// </summary>
    internal virtual void ClearChangedPropertiesCollection()
    {
      _changedLinkChartProperties.Clear();
    }
  }

}
