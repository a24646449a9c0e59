/*
 * View model for one provenance property whose value comes from a typed literal, a column name or
 * an expression, chosen by ValueValueSource. Setting the source rebuilds ValueItems from
 * AvailableValues, AvailableColumnNames or the expression title. Changes to IsRequired, Value and
 * HasExpressionError rerun CheckErrorState, which sets HasError and so refreshes ErrorMessage.
 * Clearing Value to null caches the old value and source so PreserveValue can put them back.
 */
using QuaneniaSoftware.Windows.Extensions;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  public class ProvenancePropertyInfoModel : PropertyChangedBase
  {
    #region Private Fields

    private string _name;

    private int _index;

    private quaraRel.esriFieldType _fieldType;

    private bool _isRequired;

    /// <summary>
    /// Starts true, so a new instance reports an error until a setter that runs CheckErrorState is
    /// used.
    /// </summary>
    private bool _hasError = true;

    private PropertyValueSourceType _valueValueSource;

    /// <summary>
    /// Together with _valueCache, holds the last non-empty Value and its source from the moment
    /// Value was set to null; PreserveValue restores from both.
    /// </summary>
    private PropertyValueSourceType _valueValueSourceCache;

    private ExpressionInfoModel _valueExpression;

    private string _value;

    private string _valueCache;

    /// <summary>
    /// Refilled by ToggleValueItems as a copy of the list for the current source, so later changes
    /// to AvailableValues or AvailableColumnNames appear only after the next toggle.
    /// </summary>
    private ObservableCollection<string> _valueItems = new ObservableCollection<string>();

    private string _newValue;

    private bool _isValueEditing;

    private ObservableCollection<string> _availableValues = new ObservableCollection<string>();

    private bool _hasExpressionError;

    private ObservableCollection<string> _availableColumnNames = new ObservableCollection<string>();

    private RelayCommand _toggleValueCommand;

    #endregion Private Fields

    #region Public Properties

    public string Name
    {
      get
      {
        return _name;
      }

      set
      {
        _name = value;

        NotifyPropertyChanged(() => Name);
      }
    }

    public int Index
    {
      get
      {
        return _index;
      }

      set
      {
        _index = value;

        NotifyPropertyChanged(() => Index);
      }
    }

    public quaraRel.esriFieldType FieldType
    {
      get
      {
        return _fieldType;
      }

      set
      {
        _fieldType = value;

        NotifyPropertyChanged(() => FieldType);
      }
    }

    public bool IsRequired
    {
      get
      {
        return _isRequired;
      }

      set
      {
        _isRequired = value;

        NotifyPropertyChanged(() => IsRequired);

        CheckErrorState();
      }
    }

    public bool ValueIsValue
    {
      get
      {
        return _valueValueSource == PropertyValueSourceType.IsValue;
      }
    }

    public bool ValueIsColumn
    {
      get
      {
        return _valueValueSource == PropertyValueSourceType.IsColumn;
      }
    }

    public bool ValueIsExpression
    {
      get
      {
        return _valueValueSource == PropertyValueSourceType.IsExpression;
      }
    }

    public string Value
    {
      get
      {
        return _value;
      }

      set
      {
        // Only a change from a non-empty value to null is cached; setting an empty string, or null
        // again, keeps the earlier cache, so PreserveValue restores the last real value.
        if (!string.IsNullOrEmpty(_value) && value == null)
        {
          _valueCache = _value;

          _valueValueSourceCache = _valueValueSource;
        }

        _value = value;

        NotifyPropertyChanged(() => Value);

        NotifyPropertyChanged(() => ValueFormatted);

        // An expression error applies only to the expression source; clearing the flag here reruns
        // CheckErrorState as well.
        if (_valueValueSource != PropertyValueSourceType.IsExpression && _hasExpressionError)
        {
          HasExpressionError = false;
        }

        CheckErrorState();
      }
    }

    /// <summary>
    /// With a column source, column Name shows as {Name}; an expression shows its title. An empty
    /// Value gives empty text for every source, including an expression.
    /// </summary>
    public string ValueFormatted
    {
      get
      {
        string formattedValue = string.Empty;

        if (!string.IsNullOrEmpty(_value))
        {
          if (_valueValueSource == PropertyValueSourceType.IsValue)
          {
            formattedValue = _value;
          }
          else if (_valueValueSource == PropertyValueSourceType.IsColumn)
          {
            formattedValue = "{" + _value + "}";
          }
          else
          {
            formattedValue = _valueExpression != null ? _valueExpression.Title : string.Empty;
          }
        }

        return formattedValue;
      }
    }

    public ObservableCollection<string> ValueItems
    {
      get
      {
        return _valueItems;
      }
    }

    public ObservableCollection<string> AvailableValues
    {
      get
      {
        return _availableValues;
      }
    }

    public ObservableCollection<string> AvailableColumnNames
    {
      get
      {
        return _availableColumnNames;
      }
    }

    public string NewValue
    {
      get
      {
        return _newValue;
      }

      set
      {
        _newValue = value;

        NotifyPropertyChanged(() => NewValue);
      }
    }

    public bool IsValueEditing
    {
      get
      {
        return _isValueEditing;
      }

      set
      {
        _isValueEditing = value;

        NotifyPropertyChanged(() => IsValueEditing);
      }
    }

    public ExpressionInfoModel ValueExpression
    {
      get
      {
        return _valueExpression;
      }

      set
      {
        _valueExpression = value;

        NotifyPropertyChanged(() => ValueExpression);
      }
    }

    public PropertyValueSourceType ValueValueSource
    {
      get
      {
        return _valueValueSource;
      }

      set
      {
        _valueValueSource = value;

        NotifyPropertyChanged(() => ValueValueSource);

        NotifyPropertyChanged(() => ValueIsValue);

        NotifyPropertyChanged(() => ValueIsColumn);

        NotifyPropertyChanged(() => ValueIsExpression);

        ToggleValueItems(_valueValueSource);
      }
    }

    /// <summary>
    /// Writes the field directly, so the Value setter's caching and error check do not run; the
    /// source goes through its property so ValueItems is rebuilt.
    /// </summary>
    public void PreserveValue()
    {
      _value = _valueCache;

      ValueValueSource = _valueValueSourceCache;

      NotifyPropertyChanged(() => Value);
    }

    public bool HasError
    {
      get
      {
        return _hasError;
      }

      set
      {
        _hasError = value;

        NotifyPropertyChanged(() => HasError);

        NotifyPropertyChanged(() => ErrorMessage);
      }
    }

    public bool HasExpressionError
    {
      get
      {
        return _hasExpressionError;
      }

      set
      {
        _hasExpressionError = value;

        NotifyPropertyChanged(() => HasExpressionError);

        CheckErrorState();
      }
    }

    /// <summary>
    /// Reports only the first matching cause: an empty required literal, then a column name not in
    /// AvailableColumnNames, then an expression error. Other reasons HasError can be true, such as
    /// a literal failing the field-type check, give an empty string.
    /// </summary>
    public string ErrorMessage
    {
      get
      {
        string errorMessage = string.Empty;

        if (_hasError)
        {
          if (_valueValueSource == PropertyValueSourceType.IsValue && _isRequired && string.IsNullOrEmpty(_value))
          {
            errorMessage = string.Format(Properties.Resources.Ltp_ProvenancePropertyNotNullMessage, _name);
          }
          else if (_valueValueSource == PropertyValueSourceType.IsColumn && !_availableColumnNames.Contains(_value))
          {
            errorMessage = string.Format(Properties.Resources.Ltp_ProvenancePropertyInvalidColumnMessage, _name);
          }
          else if (_hasExpressionError)
          {
            errorMessage = string.Format(Properties.Resources.Ltp_ProvenancePropertyInvalidExpressionMessage, _name);
          }
        }

        return errorMessage;
      }
    }

    /// <summary>
    /// Adds only the expression title, and nothing if there is no expression or its title is empty.
    /// Any source other than expression or literal takes the column names. The source field is set
    /// without running CheckErrorState.
    /// </summary>
    public void ToggleValueItems(PropertyValueSourceType sourceType)
    {
      _valueItems.Clear();

      if (sourceType == PropertyValueSourceType.IsExpression)
      {
        if (_valueExpression != null && !string.IsNullOrEmpty(_valueExpression.Title))
        {
          _valueItems.Add(_valueExpression.Title);
        }
      }
      else if (sourceType == PropertyValueSourceType.IsValue)
      {
        _valueItems.AddRange(_availableValues);
      }
      else
      {
        _valueItems.AddRange(_availableColumnNames);
      }

      _valueValueSource = sourceType;

      NotifyPropertyChanged(() => ValueValueSource);

      NotifyPropertyChanged(() => ValueIsValue);

      NotifyPropertyChanged(() => ValueIsColumn);

      NotifyPropertyChanged(() => ValueIsExpression);
    }

    public System.Windows.Input.ICommand ToggleValueCommand
    {
      get
      {
        if (_toggleValueCommand == null)
        {
          // Created once on first read. The parameter must be a boxed PropertyValueSourceType, or
          // the command does nothing.
          _toggleValueCommand = new RelayCommand((o) =>
          {
            if (o is PropertyValueSourceType)
            {
              PropertyValueSourceType sourceType = (PropertyValueSourceType)o;

              ToggleValueItems(sourceType);

              // A typed NewValue survives a switch to column source only if it matches a column
              // name ignoring case: with columns Name and Age, "name" is kept and "city" is
              // cleared.
              if (_valueValueSource == PropertyValueSourceType.IsColumn && !_availableColumnNames.Contains(_newValue, StringComparer.CurrentCultureIgnoreCase))
              {
                NewValue = string.Empty;
              }
            }

            return;
          },
          () =>
          {
            return true;
          }, true, true);
        }

        return _toggleValueCommand;
      }
    }

    #endregion Public Properties

    #region Private Methods

    /// <summary>
    /// HasError holds when any of these is true: the property is required and Value is empty; the
    /// column source has a Value that is not an exact, case-sensitive entry of
    /// AvailableColumnNames; a non-empty literal is rejected by the field-type validator; or there
    /// is an expression error.
    /// </summary>
    private void CheckErrorState()
    {
      // Empty literals skip the type check and are judged only by IsRequired.
      bool hasValueTypeError = !string.IsNullOrEmpty(_value) && _valueValueSource == PropertyValueSourceType.IsValue && !PropertyInfoModel.ValidateFieldValueAndFieldType(_value, (SupportedEsriFieldType)_fieldType);

      HasError = (_isRequired && string.IsNullOrEmpty(_value)) || (_valueValueSource == PropertyValueSourceType.IsColumn && !_availableColumnNames.Contains(_value))
        || hasValueTypeError || _hasExpressionError;
    }

    #endregion Private Methods
  }
}
