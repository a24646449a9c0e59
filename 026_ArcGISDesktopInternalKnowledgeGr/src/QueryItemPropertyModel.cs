/*
 * One property of a query entity. Its IsUsed setter stores the new value, then calls the parent's
 * RefreshUsage, which can clear the other properties and update the entity. The field is set first
 * because RefreshUsage reads it. ShowSelected is cleared whenever IsUsed becomes false.
 */
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  public class QueryItemPropertyModel : PropertyChangedBase
  {
    #region Private Fields

    private string _parentEntityTypeName = string.Empty;

    private string _name = string.Empty;

    private bool _showSelected;

    private bool _isVisible = true;

    private bool _isUsed;

    private QueryItemModel _parentModel;

    #endregion Private Fields

    #region Public Properties

    public bool ShowSelected
    {
      get
      {
        return _showSelected;
      }

      set
      {
        _showSelected = value;

        NotifyPropertyChanged(() => ShowSelected);
      }
    }

    public bool IsUsed
    {
      get
      {
        return _isUsed;
      }

      set
      {
        _isUsed = value;

        // Without a parent the flag changes alone, and nothing limits the entity to one used
        // property.
        if (_parentModel != null)
        {
          _parentModel.RefreshUsage(this);
        }

        NotifyPropertyChanged(() => IsUsed);

        if (!_isUsed)
        {
          ShowSelected = false;
        }
      }
    }

    public string ParentEntityTypeName
    {
      get
      {
        return _parentEntityTypeName;
      }

      set
      {
        _parentEntityTypeName = value;

        NotifyPropertyChanged(() => ParentEntityTypeName);
      }
    }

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

    /// <summary>
    /// Entity type Person and property Age give "Person: Age"; no change notice is raised here when
    /// either part changes.
    /// </summary>
    public string DisplayText
    {
      get
      {
        return _parentEntityTypeName + ": " + _name;
      }
    }

    public QueryItemModel ParentModel
    {
      get
      {
        return _parentModel;
      }

      set
      {
        _parentModel = value;

        NotifyPropertyChanged(() => ParentModel);
      }
    }

    #endregion Public Properties
  }
}
