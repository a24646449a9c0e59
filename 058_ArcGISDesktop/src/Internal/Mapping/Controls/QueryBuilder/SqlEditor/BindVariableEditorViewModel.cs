using System;
using System.Collections.ObjectModel;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder.SqlEditor
{
  /// <summary>
  /// The common model of the bind variable editors: the variable being edited (a new one when none
  /// is given), its data type chosen by name, and the result built when the editor is closed.
  /// User edits set _isDirty; loading (Init) does not.
  /// </summary>
  internal abstract class BindVariableEditorViewModel<T> : PropertyChangedBase, IBindVariableEditorViewModel where T : CIMBindVariable, new()
  {
    protected T _variable;
    protected bool _isDirty;
    protected string _selectedDataType;

    private readonly ObservableCollection<string> _dataTypes = new ObservableCollection<string>()
    {
      DataTypeToString(BindVariableType.Text),
      DataTypeToString(BindVariableType.Int),
      DataTypeToString(BindVariableType.Double),
      DataTypeToString(BindVariableType.Date)
    };

    protected BindVariableEditorViewModel(T bindVariable = null)
    {
      _variable = bindVariable ?? new T();
      _selectedDataType = DataTypeToString(_variable.DataType);
      Init();
    }

    public event EventHandler<EventArgs> EditorDismissed;

    public CIMBindVariable Result { get; private set; }

    public bool IsDirty => _isDirty;

    /// <summary>The names of the data types the variable can take.</summary>
    public ObservableCollection<string> DataTypes => _dataTypes;

    public string SelectedDataType
    {
      get { return _selectedDataType; }
      set
      {
        if (SetProperty(ref _selectedDataType, value, () => SelectedDataType))
        {
          _isDirty = true;
          DataTypeChanged();
        }
      }
    }

    /// <summary>Reads the variable into the editor's fields.</summary>
    protected abstract void Init();

    /// <summary>Writes the editor's fields back to the variable.</summary>
    protected abstract void PrepareResult();

    /// <summary>Called when the user picks another data type.</summary>
    protected virtual void DataTypeChanged()
    {
    }

    /// <summary>
    /// Closes the editor: when accepted, the variable takes the editor's values and becomes the
    /// result (null otherwise).
    /// </summary>
    internal void Dismiss(bool accepted)
    {
      if (accepted)
      {
        _variable.DataType = StringToDataType(SelectedDataType);
        PrepareResult();
        Result = _variable;
      }
      else
        Result = null;
      EditorDismissed?.Invoke(this, EventArgs.Empty);
    }

    protected static string DataTypeToString(BindVariableType dataType) => dataType.ToString();

    /// <summary>A name that is no data type gives Text.</summary>
    protected static BindVariableType StringToDataType(string dataType)
    {
      return Enum.TryParse(dataType, out BindVariableType result) ? result : BindVariableType.Text;
    }
  }
}
