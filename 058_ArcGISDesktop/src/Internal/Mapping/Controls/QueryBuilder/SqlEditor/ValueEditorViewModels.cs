/*
 * Value editor view models behind bind variable editing. SingleValueEditorViewModel holds one
 * value in a field chosen by its data type, or as text when expressions are allowed, and its Value
 * property turns that back into a typed object. MultiValueEditorViewModel keeps a list of single
 * editors plus a comma-separated ValueText. Edits to that text are parsed during IDataErrorInfo
 * validation and applied to the list's selection, while selection changes rebuild the text. Both
 * raise ValueChanged from the shared base when their edited value changes, and GetValueArray hands
 * the selected values out as an array.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder.SqlEditor
{
  internal abstract class ValueEditorViewModel : ViewModelBase
  {
    protected BindVariableType _dataType;

    public event EventHandler<EventArgs> ValueChanged;

    protected ValueEditorViewModel(BindVariableType dataType)
    {
      _dataType = dataType;
    }

    public BindVariableType DataType
    {
      get { return _dataType; }
    }

    protected void FireValueChanged()
    {
      // Copying the delegate first stops a handler removed on another thread, between the null
      // check and the call, from causing a NullReferenceException.
      var handler = ValueChanged;
      if (handler != null)
        handler(this, new EventArgs());
    }

    public abstract object[] GetValueArray();
  }

  internal class SingleValueEditorViewModel : ValueEditorViewModel
  {
    private string _stringValue;
    private int? _integerValue;
    private double? _doubleValue;
    private DateTime? _dateValue;

    private bool _allowExpressions;
    /// <summary>
    /// In expression mode, _originalValueType is the type of the incoming value and _declaredType
    /// is the type the editor was created with; Value tries to parse the text back as each in turn.
    /// </summary>
    private BindVariableType _originalValueType;
    private BindVariableType _declaredType;

    public SingleValueEditorViewModel(object value, BindVariableType dataType, bool allowExpressions = false)
      : base(dataType)
    {
      _allowExpressions = allowExpressions;
      _originalValueType = _dataType;
      _declaredType = _dataType;

      if (value == null)
      {
        // In expression mode an empty editor still becomes a text editor, with both remembered
        // types left at the declared type.
        if (_allowExpressions)
          _dataType = BindVariableType.Text;
        return;
      }

      var netType = value.GetType();
      if (_allowExpressions)
      {
        // Expression mode keeps the value as text for free editing, and the editor's DataType
        // becomes Text whatever type was declared.
        _originalValueType = BindVariableUtil.GetBindVariableType(netType);
        _stringValue = BindVariableUtil.ToString(value, _originalValueType);
        _dataType = BindVariableType.Text;
        return;
      }

      switch (_dataType)
      {
        case BindVariableType.Text:
          {
            // A value that is not a string leaves the text null.
            _stringValue = value as string;
            break;
          }
        case BindVariableType.Int:
          {
            // Unboxing requires a boxed int: a boxed long or double here throws
            // InvalidCastException, unlike the Double case below, which converts any IConvertible
            // value.
            _integerValue = (int)value;
            break;
          }
        case BindVariableType.Double:
          {
            _doubleValue = (double)Convert.ChangeType(value, typeof(double));
            break;
          }
        case BindVariableType.Date:
          {
            // A date arrives as a string parsed with the current culture, an OLE Automation date
            // double, or a DateTime; any other type, or an unparseable string, leaves the date
            // empty.
            if (netType == typeof(string))
            {
              DateTime date;
              if (DateTime.TryParse(value as string, out date))
                _dateValue = date;
            }
            else if (netType == typeof(double))
              _dateValue = DateTime.FromOADate((double)value);
            else if (netType == typeof(DateTime))
              _dateValue = (DateTime)value;
            break;
          }
      }
    }

    public string StringValue
    {
      get { return _stringValue; }
      set
      {
        if (SetProperty(ref _stringValue, value, () => StringValue))
          FireValueChanged();
      }
    }

    public int? IntegerValue
    {
      get { return _integerValue; }
      set
      {
        if (SetProperty(ref _integerValue, value, () => IntegerValue))
          FireValueChanged();
      }
    }

    public double? DoubleValue
    {
      get { return _doubleValue; }
      set
      {
        if (SetProperty(ref _doubleValue, value, () => DoubleValue))
          FireValueChanged();
      }
    }

    public DateTime? DateValue
    {
      get { return _dateValue; }
      set
      {
        if (SetProperty(ref _dateValue, value, () => DateValue))
          FireValueChanged();
      }
    }
    public object Value
    {
      get
      {
        // In expression mode a non-null FromString result counts as a successful parse. The text
        // is tried as the value's original type, then as the declared type, and if both fail the
        // raw text is returned.
        if (_allowExpressions)
        {
          if (string.IsNullOrEmpty(_stringValue))
            return null;

          var obj = BindVariableUtil.FromString(StringValue, _originalValueType);
          if (obj != null)
            return obj;

          obj = BindVariableUtil.FromString(StringValue, _declaredType);
          if (obj != null)
            return obj;
          return _stringValue;
        }

        switch (_dataType)
        {
          case BindVariableType.Text:
            return StringValue;
          case BindVariableType.Int:
            return IntegerValue.HasValue ? IntegerValue.Value : (object)null;
          case BindVariableType.Double:
            return DoubleValue.HasValue ? DoubleValue.Value : (object)null;
          case BindVariableType.Date:
            // Dates are returned as OLE Automation doubles; for example, 1900-01-01 at midnight
            // becomes 2.0. Without a date, any text is returned as it stands.
            if (DateValue.HasValue)
              return DateValue.Value.ToOADate();
            if (!string.IsNullOrEmpty(StringValue))
              return StringValue;
            return null;
        }
        return null;
      }
    }

    /// <summary>
    /// New editors start selected, so every value added to a multi-value list counts until it is
    /// deselected.
    /// </summary>
    private bool _isSelected = true;
    public bool IsSelected
    {
      get { return _isSelected; }
      set { SetProperty(ref _isSelected, value, () => IsSelected); }
    }

    public override string ToString()
    {
      return BindVariableUtil.ToString(Value, _dataType);
    }

    public override object[] GetValueArray()
    {
      // No value gives null rather than an empty array.
      if (Value == null)
        return null;
      return new[] { Value };
    }
  }

  internal class MultiValueEditorViewModel : ValueEditorViewModel, IDataErrorInfo
  {
    private ObservableCollection<SingleValueEditorViewModel> _values =
      new ObservableCollection<SingleValueEditorViewModel>();
    public ObservableCollection<SingleValueEditorViewModel> Values
    {
      get { return _values; }
    }

    private string _valueText;
    public string ValueText
    {
      get { return _valueText; }
      set
      {
        if (SetProperty(ref _valueText, value, () => ValueText))
          FireValueChanged();
      }
    }

    private bool _isError;
    public bool IsError
    {
      get { return _isError; }
      set { SetProperty(ref _isError, value, () => IsError); }
    }

    public MultiValueEditorViewModel(object[] values, BindVariableType dataType)
      : base(dataType)
    {
      // With null values the constructor returns early, leaving ValueText and both cached
      // validation fields null.
      if (values == null)
        return;

      foreach (var v in values)
        AddSingleValue(v);

      // The starting text is written to the field and recorded as already validated with no error,
      // so it raises no ValueChanged and is not parsed on the first validation query.
      _valueText = GetValueText();
      _lastValidatedValuesText = ValueText;
      _lastValidatedErrorText = string.Empty;
    }

    public override object[] GetValueArray()
    {
      // Unlike the single editor, this returns an empty array when nothing is selected, and a
      // selected editor with no value contributes a null entry.
      var selected = Values.Where(v => v.IsSelected).ToArray();
      var values = new object[selected.Length];

      for (int i = 0; i < values.Length; i++)
        values[i] = selected[i].Value;

      return values;
    }

    private string _lastValidatedValuesText;
    private string _lastValidatedErrorText;
    string IDataErrorInfo.this[string columnName]
    {
      get
      {
        var result = string.Empty;

        // Only ValueText is validated, and not while this class is changing values itself.
        if (!_internalChange && "ValueText" == columnName)
        {
          // only validate the input if it's changed
          if (_lastValidatedValuesText != _valueText)
          {
            // The parse result is cached with the text it came from, so repeated queries for
            // unchanged text return the stored error without parsing again. Item1 is the error
            // text and Item2 the parsed values.
            _lastValidatedValuesText = _valueText;
            var parsedResult = BindVariableUtil.ParseValuesText(_valueText, _dataType);
            _lastValidatedErrorText = parsedResult.Item1;
            IsError = !string.IsNullOrEmpty(_lastValidatedErrorText);

            if (!IsError)
              ApplyNewValues(parsedResult.Item2);
          }

          result = _lastValidatedErrorText;
        }

        return result;
      }
    }

    string IDataErrorInfo.Error
    {
      // No object-level error is reported; errors surface only through the ValueText indexer.
      get { return string.Empty; }
    }


    private string GetValueText()
    {
      var sb = new StringBuilder();
      foreach (var e in Values)
      {
        // Unselected, null and empty entries are skipped. Text values pass through QuoteEncodeText
        // and are wrapped in single quotes, so editors holding a and b give 'a', 'b', while
        // numbers give 1, 2.
        if (e == null || !e.IsSelected)
          continue;

        var value = e.ToString();
        if (string.IsNullOrEmpty(value))
          continue;

        if (_dataType == BindVariableType.Text)
        {
          value = BindVariableUtil.QuoteEncodeText(value);
          sb.Append((sb.Length > 0) ? ", '" + value + "'" : "'" + value + "'");
        }
        else
        {
          sb.Append((sb.Length > 0) ? ", " + value : value);
        }
      }

      return sb.ToString();
    }

    private bool _internalChange;
    private void ApplyNewValues(System.Collections.Generic.List<object> values)
    {
      // The flag stops the IsSelected changes below from rebuilding ValueText through
      // Editor_PropertyChanged, which would overwrite the text being validated.
      _internalChange = true;
      // Selection is updated inside the projection, and ToArray forces it to run for every editor.
      // Matching uses Equals on boxed values, so a boxed int never equals a boxed double. With
      // editors 1, 2, 3 and parsed values 2 and 4, editors 1 and 3 are deselected, 2 stays
      // selected and 4 is appended.
      var existingValues = Values.Select(v =>
        {
          v.IsSelected = values.Contains(v.Value);
          return v.Value;
        }).ToArray();

      foreach (var v in values)
      {
        if (!existingValues.Contains(v))
          AddSingleValue(v);
      }
      _internalChange = false;
    }

    private void AddSingleValue(object value)
    {
      // Editors are created without expression mode, so each keeps the list's data type.
      var editor = new SingleValueEditorViewModel(value, _dataType);
      editor.PropertyChanged += Editor_PropertyChanged;
      Values.Add(editor);
    }

    private void Editor_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (_internalChange)
        return;

      // Only a selection change made outside ApplyNewValues rewrites ValueText, and the flag keeps
      // the validation indexer from parsing while the text is being set.
      if (e.PropertyName != "IsSelected")
        return;

      _internalChange = true;
      ValueText = GetValueText();
      _internalChange = false;
    }
  }
}
