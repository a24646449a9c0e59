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

    public string FieldName { get; set; }

    public string FieldAlias { get; set; }

    public FieldType FieldType_ { get; set; }

    public CIMNumberFormat NumberFormat { get; set; }

    public CIMExpressionInfo Expression { get; set; }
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
