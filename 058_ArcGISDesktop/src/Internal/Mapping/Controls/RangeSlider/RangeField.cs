using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping.Controls.RangeSlider
{
  /// <summary>
  /// One range of a range layer: its name, the field (or alias expression) it filters on and an
  /// optional end field, whether it excludes the range, its steps, and its current range and custom
  /// full extent (NaN where unset). The layer marks the field of its active range.
  /// </summary>
  internal class RangeField : PropertyChangedBase
  {
    private string _rangeName;
    private string _fieldName;
    private RangeField _endField;
    private bool _isExclusion;
    private bool _irregularStep;
    private double[] _stepUniqueValues;
    private double _rangeMin = double.NaN;
    private double _rangeMax = double.NaN;
    private double _extentMin = double.NaN;
    private double _extentMax = double.NaN;
    private CIMExpressionInfo _aliasExpression;
    private bool _isActiveRange;

    public string RangeName { get { return _rangeName; } set { SetProperty(ref _rangeName, value, () => RangeName); } }

    public string FieldName { get { return _fieldName; } set { SetProperty(ref _fieldName, value, () => FieldName); } }

    public RangeField EndField { get { return _endField; } set { SetProperty(ref _endField, value, () => EndField); } }

    public bool IsExclusion { get { return _isExclusion; } set { SetProperty(ref _isExclusion, value, () => IsExclusion); } }

    public bool IrregularStep { get { return _irregularStep; } set { SetProperty(ref _irregularStep, value, () => IrregularStep); } }

    public double[] StepUniqueValues { get { return _stepUniqueValues; } set { SetProperty(ref _stepUniqueValues, value, () => StepUniqueValues); } }

    public double RangeMin { get { return _rangeMin; } set { SetProperty(ref _rangeMin, value, () => RangeMin); } }

    public double RangeMax { get { return _rangeMax; } set { SetProperty(ref _rangeMax, value, () => RangeMax); } }

    public double ExtentMin { get { return _extentMin; } set { SetProperty(ref _extentMin, value, () => ExtentMin); } }

    public double ExtentMax { get { return _extentMax; } set { SetProperty(ref _extentMax, value, () => ExtentMax); } }

    public CIMExpressionInfo AliasExpression { get { return _aliasExpression; } set { SetProperty(ref _aliasExpression, value, () => AliasExpression); } }

    public bool IsActiveRange { get { return _isActiveRange; } set { SetProperty(ref _isActiveRange, value, () => IsActiveRange); } }
  }
}
