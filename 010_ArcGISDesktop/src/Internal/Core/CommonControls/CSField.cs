using System.Collections.ObjectModel;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Core.CommonControls
{
  /// <summary>
  /// One row of the coordinate system editor's grid: a label and a value; the name rows keep
  /// a validation message in Error.
  /// </summary>
  internal class CSField : PropertyChangedBase
  {
    private string _label;
    private object _fieldValue;
    private bool _isReadOnly;
    private bool _isLabelIndented;
    private string _error;

    public string Label
    {
      get { return _label; }
      set { SetProperty(ref _label, value, () => Label); }
    }

    public object FieldValue
    {
      get { return _fieldValue; }
      set
      {
        if (SetProperty(ref _fieldValue, value, () => FieldValue))
          OnFieldValueChanged();
      }
    }

    /// <summary>
    /// The value as shown: underscores of factory names read as spaces ("D_WGS_1984" is "D WGS 1984").
    /// </summary>
    public virtual string PrettyFieldValue
    {
      get { return CoordinateSystemUtil.ParseString(FieldValue).Replace('_', ' '); }
    }

    public bool IsReadOnly
    {
      get { return _isReadOnly; }
      set
      {
        if (SetProperty(ref _isReadOnly, value, () => IsReadOnly))
          OnIsReadOnlyChanged();
      }
    }

    public bool IsLabelIndented
    {
      get { return _isLabelIndented; }
      set { SetProperty(ref _isLabelIndented, value, () => IsLabelIndented); }
    }

    public string Error
    {
      get { return _error; }
      protected set { SetProperty(ref _error, value, () => Error); }
    }

    public bool IsValid()
    {
      return string.IsNullOrEmpty(Error);
    }

    protected virtual void OnFieldValueChanged()
    {
    }

    protected virtual void OnIsReadOnlyChanged()
    {
    }

    public virtual void AddToDataGrid(ObservableCollection<CSField> dataGrid)
    {
      dataGrid.Add(this);
    }
  }

  /// <summary>
  /// A choice of a selectable row; the custom choice is the one whose value is the custom choice label.
  /// </summary>
  internal class CSPredefinedField : CSField
  {
    public string UnformattedName { get; set; }

    public bool IsCustom
    {
      get { return string.Equals(FieldValue as string, CoordinateSystem.CoordinateSystemRes.CustomChoice); }
    }
  }

  internal class CSPredefinedLinearUnit : CSPredefinedField
  {
    public double MetersPerUnit { get; set; }
  }

  internal class CSPredefinedDirection : CSPredefinedField
  {
    public int Direction { get; set; }
  }

  internal class CSFieldDouble : CSField
  {
    private double _min = double.MinValue;
    private double _max = double.MaxValue;

    public double Min
    {
      get { return _min; }
      set { SetProperty(ref _min, value, () => Min); }
    }

    public double Max
    {
      get { return _max; }
      set { SetProperty(ref _max, value, () => Max); }
    }

    public double ToDouble(double defaultValue)
    {
      return FieldValue == null ? defaultValue : CoordinateSystemUtil.ParseDouble(FieldValue);
    }
  }

  internal class CSFieldAngle : CSFieldDouble
  {
  }
}
