/*
 * Adds a field name and a field type to a link chart filter and fixes its filter type to field
 * data. Both constructors set FilterType after the base constructor has run, and the CIM
 * constructor first copies the two values straight into their backing fields. Initialize,
 * UpdateProperty and GetProperty each handle the two field keys and pass every other key to
 * LinkChartFilter.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.LinkCharting;

namespace ArcGIS.Desktop.Internal.Mapping;

public sealed class LinkChartFieldFilter : LinkChartFilter
{
  #region Private Fields

  private string _field;
  private esriFieldType _fieldType;

  #endregion

  #region Constructors

  internal LinkChartFieldFilter(LinkChartFilterGroup filterGroup) : base(filterGroup)
  {
    // Set through the protected property setter because the backing field is private to
    // LinkChartFilter.
    FilterType = LinkChartFilterType.FieldData;
  }

  internal LinkChartFieldFilter(LinkChartFilterGroup filterGroup, CIMLinkChartFieldFilter cimLinkChartFieldFilter)
    : base(filterGroup, cimLinkChartFieldFilter)
  {
    _field = cimLinkChartFieldFilter.Field;
    _fieldType = cimLinkChartFieldFilter.FieldType;
    FilterType = LinkChartFilterType.FieldData;
  }
  #endregion

  #region Public Properties

  public string Field
  {
    get => _field;
    private set => SetProperty(ref _field, value, nameof(Field));
  }

  public esriFieldType FieldType
  {
    get => _fieldType;
    private set => SetProperty(ref _fieldType, value, nameof(FieldType));
  }

  #endregion

  internal override void Initialize(ILinkChartFilterPropertySet properties, bool creating = true)
  {
    base.Initialize(properties, creating);

    // The base keys are read first. While creating, fireEvent is false, so these two fields fill
    // silently; a later re-initialization raises PropertyChanged and logs each key whose value
    // changed.
    TrySetProperty(properties, LinkChartFilterProperty.FieldFilter_Field, ref _field, !creating, nameof(Field));
    TrySetProperty(properties, LinkChartFilterProperty.FieldFilter_FieldType, ref _fieldType, !creating,
      nameof(FieldType));
  }

  /// <summary>
  /// Field and FieldType are written through the property setters, so PropertyChanged is raised
  /// for them. An unreadable field type falls back to string.
  /// </summary>
  internal override void UpdateProperty(LinkChartFilterProperty prop, object value)
  {
    switch (prop)
    {
      case LinkChartFilterProperty.FieldFilter_Field:
        Field = value.ValueAsString();
        break;
      case LinkChartFilterProperty.FieldFilter_FieldType:
        FieldType = value.ValueAsEnum<esriFieldType>(esriFieldType.esriFieldTypeString);
        break;
      default:
        base.UpdateProperty(prop, value);
        break;
    }
  }

  internal override object GetProperty(LinkChartFilterProperty prop)
  {
    return prop switch
    {
      LinkChartFilterProperty.FieldFilter_Field => Field,
      LinkChartFilterProperty.FieldFilter_FieldType => FieldType,
      _ => base.GetProperty(prop)
    };
  }
}
