/*
 * Edits a CIMRangeVariable. Init copies the variable's field expression, optional flag, min and
 * max defaults, table name and value-if-missing flag into editor state. The property setters track
 * edits through _isDirty, and PrepareResult writes that state back onto the same variable. The min
 * and max defaults each live in a SingleValueEditorViewModel built in expression mode, whose
 * ValueChanged event also marks the editor dirty. Changing the data type, or turning the default
 * value off, replaces both editors, and the value-if-missing choice is enabled only while no
 * default value is used.
 */
using System;
using System.Collections.ObjectModel;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder.SqlEditor
{
  internal class RangeVariableEditorViewModel : BindVariableEditorViewModel<CIMRangeVariable>
  {
    private string _fieldOrExpression;
    private bool _useDefaultValue;
    private SingleValueEditorViewModel _defaultMin;
    private SingleValueEditorViewModel _defaultMax;
    private string _tableName;

    /// <summary>
    /// These are the two entries offered for the value-if-missing choice; PrepareResult maps only
    /// TrueString to true.
    /// </summary>
    private const string TrueString = "1 = 1";
    private const string FalseString = "1 = 0";
    private string _selectedValueIfMissingString;
    private bool _valueIfMissingEnabled;

    private readonly Collection<string> _valueIfMissingStrings = new Collection<string>();

    internal RangeVariableEditorViewModel(CIMRangeVariable bindVariable = null)
      : base(bindVariable)
    {
      _valueIfMissingStrings.Add(TrueString);
      _valueIfMissingStrings.Add(FalseString);
    }

    public string FieldOrExpression
    {
      get { return _fieldOrExpression; }
      set
      {
        if (SetProperty(ref _fieldOrExpression, value, () => FieldOrExpression))
          _isDirty = true;
      }
    }

    public bool UseDefaultValue
    {
      get { return _useDefaultValue; }
      set
      {
        if (SetProperty(ref _useDefaultValue, value, () => UseDefaultValue))
        {
          _isDirty = true;

          // Turning defaults off discards both values by putting fresh empty editors in place,
          // built for the currently selected type; turning them back on keeps whatever the editors
          // then hold.
          if (!_useDefaultValue)
          {
            var bindVariableType = StringToDataType(SelectedDataType);
            DefaultMin = new SingleValueEditorViewModel(null, bindVariableType, true);
            DefaultMax = new SingleValueEditorViewModel(null, bindVariableType, true);
          }

          // This stays the inverse of UseDefaultValue, the same relation Init sets up and
          // PrepareResult saves as Optional.
          ValueIfMissingEnabled = !_useDefaultValue;
        }
      }
    }

    public SingleValueEditorViewModel DefaultMin
    {
      get
      {
        return _defaultMin;
      }
      set
      {
        var oldValue = _defaultMin;
        // SetProperty reports no change when the same editor is assigned again, so the handler is
        // never attached twice. The old editor is detached so that its later edits stop marking
        // this view model dirty.
        if (SetProperty(ref _defaultMin, value, () => DefaultMin))
        {
          if (oldValue != null)
          {
            oldValue.ValueChanged -= Editor_ValueChanged;
          }

          if (_defaultMin != null)
          {
            _defaultMin.ValueChanged += Editor_ValueChanged;
          }
        }
      }
    }

    public SingleValueEditorViewModel DefaultMax
    {
      get
      {
        return _defaultMax;
      }
      set
      {
        var oldValue = _defaultMax;
        if (SetProperty(ref _defaultMax, value, () => DefaultMax))
        {
          if (oldValue != null)
          {
            oldValue.ValueChanged -= Editor_ValueChanged;
          }

          if (_defaultMax != null)
          {
            _defaultMax.ValueChanged += Editor_ValueChanged;
          }
        }
      }
    }

    private void Editor_ValueChanged(object sender, EventArgs e)
    {
      _isDirty = true;
    }

    public string TableName
    {
      get { return _tableName; }
      set
      {
        if (SetProperty(ref _tableName, value, () => TableName))
          _isDirty = true;
      }
    }

    public Collection<string> ValueIfMissingStrings
    {
      get { return _valueIfMissingStrings; }
    }

    public string SelectedValueIfMissingString
    {
      get
      {
        return _selectedValueIfMissingString;
      }
      set
      {
        if (SetProperty(ref _selectedValueIfMissingString, value, () => SelectedValueIfMissingString))
          _isDirty = true;
      }
    }

    public bool ValueIfMissingEnabled
    {
      get
      {
        return _valueIfMissingEnabled;
      }
      set
      {
        // This flag is not part of the saved result, so changing it leaves _isDirty alone.
        SetProperty(ref _valueIfMissingEnabled, value, () => ValueIfMissingEnabled);
      }
    }

    protected override void Init()
    {
      // Fields are assigned directly so loading skips the setters: nothing is marked dirty and
      // UseDefaultValue does not replace the editors.
      _fieldOrExpression = _variable.FieldExpression;
      _useDefaultValue = !_variable.Optional;

      // Text is removed from the offered types. A variable already typed Text is switched to Int,
      // both on the variable itself and in the selected type string, so the editors below are
      // built for Int.
      DataTypes.Remove(DataTypeToString(BindVariableType.Text));
      if (_variable.DataType == BindVariableType.Text)
      {
        _variable.DataType = BindVariableType.Int;
        _selectedDataType = DataTypeToString(_variable.DataType);
      }
      // These go through the properties so their ValueChanged handlers get attached.
      DefaultMin = new SingleValueEditorViewModel(_variable.DefaultMin, _variable.DataType, true);
      DefaultMax = new SingleValueEditorViewModel(_variable.DefaultMax, _variable.DataType, true);
      _tableName = _variable.TableName;

      // A false ValueIfMissing maps to FalseString, so one of the two list entries is selected
      // after loading.
      _selectedValueIfMissingString = _variable.ValueIfMissing ? TrueString : FalseString;
      _valueIfMissingEnabled = !_useDefaultValue;
    }

    protected override void PrepareResult()
    {
      _variable.FieldExpression = FieldOrExpression;
      _variable.Optional = !UseDefaultValue;
      // Value is read in the editor's expression mode: empty text gives null, otherwise it gives
      // the parsed typed value or the raw string.
      _variable.DefaultMin = DefaultMin.Value;
      _variable.DefaultMax = DefaultMax.Value;
      _variable.TableName = TableName;
      // A null selection, or any selection other than TrueString, saves false; for example,
      // selecting "1 = 0" gives ValueIfMissing false.
      _variable.ValueIfMissing = _selectedValueIfMissingString == TrueString;
    }

    protected override void DataTypeChanged()
    {
      // Both editors are replaced rather than retyped, because a SingleValueEditorViewModel has no
      // setter for its type; TryConvert decides what value carries over.
      var dataType = StringToDataType(SelectedDataType);
      var newMin = TryConvert(DefaultMin, dataType);
      DefaultMin = new SingleValueEditorViewModel(newMin, dataType, true);
      var newMax = TryConvert(DefaultMax, dataType);
      DefaultMax = new SingleValueEditorViewModel(newMax, dataType, true);
    }

    /// <summary>
    /// Only Int to Double and Double to Int are carried over, read from the typed value. Every
    /// other pair returns null, which gives an empty editor. Convert.ToInt32 rounds halves to even
    /// (2.5 becomes 2, 3.5 becomes 4); a value outside the int range also gives an empty editor.
    /// </summary>
    private object TryConvert(SingleValueEditorViewModel valueEditor, BindVariableType newDataType)
    {
      if (valueEditor.DataType == BindVariableType.Int &&
        newDataType == BindVariableType.Double)
      {
        if (valueEditor.IntegerValue.HasValue)
          return Convert.ToDouble(valueEditor.IntegerValue.Value);
      }
      else if (valueEditor.DataType == BindVariableType.Double &&
        newDataType == BindVariableType.Int)
      {
        if (valueEditor.DoubleValue.HasValue)
        {
          try
          {
            return Convert.ToInt32(valueEditor.DoubleValue.Value);
          }
          catch (OverflowException)
          {
          }
        }
      }

      return null;
    }
  }
}
