using System.Collections.Generic;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Contracts;

// Written for this repo from its callers (the first commit lacks it): a field, or an expression
// standing as one, offered in a chart's field lists.
namespace ArcGIS.Desktop.Charts
{
  internal class FieldInfo : PropertyChangedBase
  {
    /// <summary>The last argument is the field's number format, or the expression that stands as the field.</summary>
    public FieldInfo(string fieldName, string fieldAlias, FieldType fieldType, CIMObject numberFormatOrExpression = null)
    {
      FieldName = fieldName;
      FieldAlias = fieldAlias;
      FieldType_ = fieldType;
      NumberFormat = numberFormatOrExpression as CIMNumberFormat;
      Expression = numberFormatOrExpression as CIMExpressionInfo;
    }

    /// <summary>A field of the length given (the blank entry of a category list).</summary>
    public FieldInfo(string fieldName, string fieldAlias, FieldType fieldType, int length)
      : this(fieldName, fieldAlias, fieldType)
    {
      Length = length;
    }

    /// <summary>The field's length, where the list gives one.</summary>
    public int Length { get; }

    private string _fieldName;
    private string _fieldAlias;
    private FieldType _fieldType;
    private CIMExpressionInfo _expression;

    public virtual string FieldName
    {
      get => _fieldName;
      set => SetProperty(ref _fieldName, value, () => FieldName);
    }

    public string FieldAlias
    {
      get => _fieldAlias;
      set => SetProperty(ref _fieldAlias, value, () => FieldAlias);
    }

    public FieldType FieldType_
    {
      get => _fieldType;
      set => SetProperty(ref _fieldType, value, () => FieldType_);
    }

    public CIMNumberFormat NumberFormat { get; set; }

    public CIMExpressionInfo Expression
    {
      get => _expression;
      set => SetProperty(ref _expression, value, () => Expression);
    }
  }

  /// <summary>
  /// A series of a combination chart, as a row of its field list: the field (or expression), how it is aggregated
  /// and drawn (bar or line), or, where the list transforms its fields instead, the transformation and its two
  /// parameters.
  /// </summary>
  internal class FieldInfoCombo : FieldInfo
  {
    private string _chartAggregationType;
    private List<string> _chartAggregationList;
    private SeriesType _seriesType;
    private ChartDataTransformationType _dataTransformationType;
    private bool _isSelected;

    public FieldInfoCombo(string fieldName, string fieldAlias, FieldType fieldType, SeriesType seriesType, string chartAggregationType,
      List<string> chartAggregationList = null, CIMExpressionInfo expression = null)
      : base(fieldName, fieldAlias, fieldType, expression)
    {
      FieldNamePrev = fieldName;
      _seriesType = seriesType;
      _chartAggregationType = chartAggregationType;
      _chartAggregationList = chartAggregationList;
    }

    public FieldInfoCombo(string fieldName, string fieldAlias, FieldType fieldType, ChartDataTransformationType dataTransformationType,
      double transformationParameter1, double transformationParameter2, CIMExpressionInfo expression)
      : base(fieldName, fieldAlias, fieldType, expression)
    {
      FieldNamePrev = fieldName;
      _dataTransformationType = dataTransformationType;
      DataTransformationParameters = new[] { transformationParameter1, transformationParameter2 };
    }

    /// <summary>The field the row held before the last change of its field.</summary>
    public string FieldNamePrev { get; private set; }

    public override string FieldName
    {
      get => base.FieldName;
      set
      {
        FieldNamePrev = base.FieldName;
        base.FieldName = value;
      }
    }

    public string ChartAggregationType
    {
      get => _chartAggregationType;
      set => SetProperty(ref _chartAggregationType, value, () => ChartAggregationType);
    }

    public List<string> ChartAggregationList
    {
      get => _chartAggregationList;
      set => SetProperty(ref _chartAggregationList, value, () => ChartAggregationList);
    }

    public SeriesType SeriesType
    {
      get => _seriesType;
      set => SetProperty(ref _seriesType, value, () => SeriesType);
    }

    public ChartDataTransformationType DataTransformationType
    {
      get => _dataTransformationType;
      set => SetProperty(ref _dataTransformationType, value, () => DataTransformationType);
    }

    public double[] DataTransformationParameters { get; set; }

    public bool IsSelected
    {
      get => _isSelected;
      set => SetProperty(ref _isSelected, value, () => IsSelected);
    }
  }

  /// <summary>A field of a list where each one is checked on or off.</summary>
  internal class FieldInfoWithCheck : FieldInfo
  {
    private bool _checked;

    public FieldInfoWithCheck(string fieldName, string fieldAlias, FieldType fieldType, CIMNumberFormat numberFormat)
      : base(fieldName, fieldAlias, fieldType, numberFormat) { }

    public FieldInfoWithCheck(string fieldName, string fieldAlias, FieldType fieldType, bool isChecked, CIMExpressionInfo expression = null)
      : base(fieldName, fieldAlias, fieldType, expression)
    {
      _checked = isChecked;
    }

    public bool Checked
    {
      get => _checked;
      set => SetProperty(ref _checked, value, () => Checked);
    }
  }
}
