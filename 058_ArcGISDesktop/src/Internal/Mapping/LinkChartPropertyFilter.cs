using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.LinkCharting;

namespace ArcGIS.Desktop.Internal.Mapping;

/// <summary>
/// Filters on a typed property. FilterType is always Property for this class.
/// </summary>
public sealed class LinkChartPropertyFilter : LinkChartFilter
{
  #region Private Fields

  private LinkChartFilterPropertyDataType _propertyDataType;

  #endregion

  #region Constructors

  internal LinkChartPropertyFilter(LinkChartFilterGroup filterGroup) : base(filterGroup)
  {
    // The property filter is a special case because it accepts any of the normal filter keys as well as the property
    // filter specific ones.
    FilterType = LinkChartFilterType.PropertyData;
  }

  internal LinkChartPropertyFilter(LinkChartFilterGroup filterGroup, CIMLinkChartPropertyFilter cimLinkChartPropertyFilter)
    : base(filterGroup, cimLinkChartPropertyFilter)
  {
    // Goes through the setter, so PropertyChanged fires during construction.
    PropertyDataType = cimLinkChartPropertyFilter.DataType;
    // The property filter is a special case because it accepts any of the normal filter keys as well as the property
    // filter specific ones.
    FilterType = LinkChartFilterType.PropertyData;
  }
  #endregion

  #region Public Properties

  public LinkChartFilterPropertyDataType PropertyDataType
  {
    get => _propertyDataType;
    private set => SetProperty(ref _propertyDataType, value, nameof(PropertyDataType));
  }

  #endregion

  internal override void Initialize(ILinkChartFilterPropertySet properties, bool creating = true)
  {
    base.Initialize(properties, creating);
    TrySetProperty(properties, LinkChartFilterProperty.PropertyFilter_DataType, ref _propertyDataType, !creating,
      nameof(PropertyDataType));
  }

  /// <summary>
  /// The data type is written through the property setter, so PropertyChanged is raised. An unreadable
  /// value falls back to the enum default.
  /// </summary>
  internal override void UpdateProperty(LinkChartFilterProperty prop, object value)
  {
    if (prop == LinkChartFilterProperty.PropertyFilter_DataType)
    {
      PropertyDataType = value.ValueAsEnum<LinkChartFilterPropertyDataType>(default);
    }
    else
    {
      base.UpdateProperty(prop, value);
    }
  }

  internal override object GetProperty(LinkChartFilterProperty prop)
  {
    return prop == LinkChartFilterProperty.PropertyFilter_DataType ? PropertyDataType : base.GetProperty(prop);
  }
}
