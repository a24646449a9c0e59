/*
 * Editable view model for one column of a query result grid, tracking header, bound field,
 * visibility, selection, edit and delete state, and configured properties. Setting Header
 * validates it and marks the column changed. IsEditing saves the header when editing starts, so
 * deleting a column whose header was emptied puts it back. Assigning ConfiguredProperties
 * regenerates the display lines, and Clone copies the persisted parts into a new instance marked
 * unchanged.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  public class QueryResultDataColumn : PropertyChangedBase
  {
    #region Private Fields

    private const string HeaderSuffix = "[+]";

    private Guid _id;

    private bool _isNew;

    private bool _isDeleted;

    private bool _hasChanges;

    private bool _hasError;

    private string _header;

    private string _dataField;

    private bool _useIndexer;

    private string _configurationId;

    private ObservableCollection<string> _configuredPropertiesFormatted = new ObservableCollection<string>();

    private Dictionary<string, List<string>> _configuredProperties = new Dictionary<string, List<string>>();

    private bool _isSelected;

    private bool _isEditing;

    private bool _isVisible = true;

    private string _errorMessage;

    private string _originalHeader;

    #endregion Private Fields

    #region Public Properties

    public QueryResultDataColumn()
    {

    }

    /// <summary>
    /// Header Name gives "Name [+]"; a null header gives " [+]".
    /// </summary>
    public string HeaderFormatted
    {
      get
      {
        return _header + " " + HeaderSuffix;
      }
    }

    public string Header
    {
      get
      {
        return _header;
      }

      // Any assignment counts as a change, even to the same text. An empty or null header sets
      // HasError and a resource message; a non-empty one clears both.
      set
      {
        _header = value;

        NotifyPropertyChanged(() => Header);

        NotifyPropertyChanged(() => HeaderFormatted);

        HasChanges = true;

        HasError = string.IsNullOrEmpty(_header);

        if (string.IsNullOrEmpty(_header))
        {
          ErrorMessage = Properties.Resources.Dc_EmptyHeaderErrorMessage;
        }
        else
        {
          ErrorMessage = string.Empty;
        }
      }
    }

    public string DataField
    {
      get
      {
        return _dataField;
      }

      set
      {
        _dataField = value;

        NotifyPropertyChanged(() => DataField);
      }
    }

    public bool UseIndexer
    {
      get { return _useIndexer; }
      set
      {
        _useIndexer = value;
        NotifyPropertyChanged(() => UseIndexer);
      }
    }

    public bool IsNew
    {
      get
      {
        return _isNew;
      }

      set
      {
        _isNew = value;

        NotifyPropertyChanged(() => IsNew);
      }
    }

    public bool HasChanges
    {
      get
      {
        return _hasChanges;
      }

      set
      {
        _hasChanges = value;

        NotifyPropertyChanged(() => HasChanges);
      }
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
      }
    }

    public string ConfigurationId
    {
      get
      {
        return _configurationId;
      }

      set
      {
        _configurationId = value;

        NotifyPropertyChanged(() => ConfigurationId);
      }
    }

    public ObservableCollection<string> ConfiguredPropertiesFormatted
    {
      get
      {
        return _configuredPropertiesFormatted;
      }

      set
      {
        _configuredPropertiesFormatted = value;

        NotifyPropertyChanged(() => ConfiguredPropertiesFormatted);
      }
    }

    public Dictionary<string, List<string>> ConfiguredProperties
    {
      get
      {
        return _configuredProperties;
      }

      // Only replacing the dictionary regenerates the formatted lines; adding through the getter
      // does not.
      set
      {
        _configuredProperties = value;

        NotifyPropertyChanged(() => ConfiguredProperties);

        GenerateConfiguredPropertiesFormatted();
      }
    }

    public bool IsVisible
    {
      get
      {
        return _isVisible;
      }

      set
      {
        _isVisible = value;

        NotifyPropertyChanged(() => IsVisible);
      }
    }

    public bool IsSelected
    {
      get
      {
        return _isSelected;
      }

      set
      {
        _isSelected = value;

        // Deselecting ends editing, so a column does not stay in edit mode while unselected.
        if (!value && _isEditing)
        {
          IsEditing = false;
        }

        NotifyPropertyChanged(() => IsSelected);
      }
    }

    public bool IsDeleted
    {
      get
      {
        return _isDeleted;
      }

      set
      {
        _isDeleted = value;

        NotifyPropertyChanged(() => IsDeleted);

        // Restores the header saved when editing started if it was left empty. If none was saved,
        // null is assigned and the empty-header error stays.
        if (_isDeleted && string.IsNullOrEmpty(_header))
        {
          Header = _originalHeader;
        }

        HasChanges = true;
      }
    }

    public bool IsEditing
    {
      get
      {
        return _isEditing;
      }

      set
      {
        // A deleted column keeps its edit state, but the notice is still raised so bindings read
        // the unchanged value.
        if (!_isDeleted)
        {
          _isEditing = value;
        }

        NotifyPropertyChanged(() => IsEditing);

        // The header is saved only while editing with non-empty text; otherwise the earlier saved
        // header is kept.
        if (_isEditing && !string.IsNullOrEmpty(_header))
        {
          _originalHeader = _header;
        }
      }
    }

    public Guid Id
    {
      get
      {
        return _id;
      }

      set
      {
        _id = value;

        NotifyPropertyChanged(() => Id);
      }
    }

    public string ErrorMessage
    {
      get
      {
        return _errorMessage;
      }

      set
      {
        _errorMessage = value;

        NotifyPropertyChanged(() => ErrorMessage);
      }
    }

    #endregion Public Properties

    #region Public Methods

    /// <summary>
    /// Lists are copied element by element, so the clone's collections are independent. Header goes
    /// through its setter, which sets HasChanges and may set an error, so HasChanges is reset last.
    /// IsNew, IsDeleted, IsSelected and IsEditing start false.
    /// </summary>
    public QueryResultDataColumn Clone()
    {
      QueryResultDataColumn clonedDataColumn = new QueryResultDataColumn();

      clonedDataColumn.Id = _id;

      clonedDataColumn.ConfigurationId = _configurationId;

      clonedDataColumn.Header = _header;

      clonedDataColumn.DataField = _dataField;

      clonedDataColumn.IsVisible = _isVisible;

      clonedDataColumn.UseIndexer = _useIndexer;

      foreach (string key in _configuredProperties.Keys)
      {
        clonedDataColumn.ConfiguredProperties.Add(key, new List<string>());

        foreach (string value in _configuredProperties[key])
        {
          clonedDataColumn.ConfiguredProperties[key].Add(value);
        }
      }

      // Copied separately because adding to ConfiguredProperties through its getter does not
      // regenerate these lines.
      foreach (string formattedValue in _configuredPropertiesFormatted)
      {
        clonedDataColumn.ConfiguredPropertiesFormatted.Add(formattedValue);
      }

      clonedDataColumn.HasChanges = false;

      return clonedDataColumn;
    }

    #endregion Public Methods

    #region Private Methods

    /// <summary>
    /// Builds one line per key with its values joined by commas in list order: key Type with values
    /// A and B gives "Type: A,B", and an empty list gives "Type: ".
    /// </summary>
    private void GenerateConfiguredPropertiesFormatted()
    {
      _configuredPropertiesFormatted.Clear();

      foreach (string key in _configuredProperties.Keys)
      {
        string line = key + ": ";

        bool isFirstValue = false;

        string joinedValues = string.Empty;

        foreach (string value in _configuredProperties[key])
        {
          // The flag is set after the first value, so a comma comes before every value except the
          // first.
          if (isFirstValue)
          {
            joinedValues += ",";
          }

          joinedValues += value;

          isFirstValue = true;
        }

        line += joinedValues;

        _configuredPropertiesFormatted.Add(line);
      }
    }

    #endregion Private Methods
  }
}
