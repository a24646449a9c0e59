/*
 * View model for one entity taking part in a merge. The constructor stores the connection and
 * type, then starts InitializeAsync without awaiting it. InitializeAsync reads the display
 * property name, the reserved property names and, unless skipped, the property schema on a
 * QueuedTask. It then resolves DisplayName from the parallel propertyNames and propertyValues
 * lists, builds MergePropertyInfoModel rows through ProcessProperties, and sets IsInitialized
 * last. ResetProperties undoes added properties and values, and setting IsPreserved keeps
 * ShowReplaceWarning at its opposite.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using QuaneniaSoftware.Windows.Extensions;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using esriDataSourcesGDB;
using quaraRel;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  public class MergeEntityInfoModel : PropertyChangedBase
  {
    public MergeEntityInfoModel(CIMWorkspaceConnection workspaceConnection, string type, IGraphEntityValue entity, List<string> propertyNames, List<object> propertyValues, bool skipProperties)
    {
      _workspaceConnection = workspaceConnection;
      _type = type;

      // The task is not awaited, so the constructor returns before DisplayName and Properties are
      // filled. Exceptions from InitializeAsync are observed and traced by the continuation below.
      var task = InitializeAsync(entity, propertyNames, propertyValues, skipProperties);
      // The continuation runs only when initialization faults. Flatten unwraps nested
      // AggregateExceptions so that every inner error appears in the trace.
      task.ContinueWith(t => System.Diagnostics.Trace.TraceError("MergeEntityInfoModel initialization failed: {0}", t.Exception.Flatten()), TaskContinuationOptions.OnlyOnFaulted);
    }

    private CIMWorkspaceConnection _workspaceConnection;
    public Guid GlobalId
    {
      get { return _globalId; }
      set
      {
        _globalId = value;
        NotifyPropertyChanged(() => GlobalId);
      }
    }

    public long OId
    {
      get { return _oid; }
      set
      {
        _oid = value;
        NotifyPropertyChanged(() => OId);
      }
    }

    public string DisplayName
    {
      get { return _displayName; }
      set
      {
        _displayName = value;
        NotifyPropertyChanged(() => DisplayName);
      }
    }

    public string Type
    {
      get { return _type; }
      set
      {
        _type = value;
        NotifyPropertyChanged(() => Type);
      }
    }

    public bool IsPreserved
    {
      get { return _isPreserved; }
      set
      {
        _isPreserved = value;
        NotifyPropertyChanged(() => IsPreserved);

        // Keeps the warning as the inverse of IsPreserved. The initial true value of
        // _showReplaceWarning matches the default false of _isPreserved.
        ShowReplaceWarning = !_isPreserved;
      }
    }

    public bool ShowReplaceWarning
    {
      get { return _showReplaceWarning; }
      set
      {
        _showReplaceWarning = value;
        NotifyPropertyChanged(() => ShowReplaceWarning);
      }
    }

    private bool _showReplaceWarning = true;

    public bool IsSelected
    {
      get { return _isSelected; }
      set
      {
        _isSelected = value;
        NotifyPropertyChanged(() => IsSelected);
      }
    }

    public ObservableCollection<MergePropertyInfoModel> Properties
    {
      get { return _properties; }
    }

    /// <summary>
    /// This is computed from the collection and raises no change notification. It stays false
    /// before initialization finishes and whenever skipProperties was true.
    /// </summary>
    public bool HasProperties
    {
      get { return _properties.Count > 0; }
    }

    /// <summary>
    /// No change notification is raised. InitializeAsync sets it only after DisplayName and
    /// Properties are filled, so callers can check it before reading them.
    /// </summary>
    public bool IsInitialized
    {
      get { return _isInitialized; }
      set { _isInitialized = value; }
    }

    /// <summary>
    /// Resets any values back to its original state, removes any added properties and property values
    /// </summary>
    public void ResetProperties()
    {
      // remove all new properties
      foreach (var property in _properties
          .Where(prop => prop.IsNew).ToList())
      {
        // The ToList snapshot is needed because removing items from an ObservableCollection while
        // enumerating it throws InvalidOperationException.
        _properties.Remove(property);
      }

      // remove all new property values
      foreach (var property in _properties
          .Where(prop => prop.AvailablePropertyValues.Count > 1).ToList())
      {
        // Only properties holding more than one value are scanned, and their new values are
        // dropped, leaving the ones created by ProcessProperties with isNew false.
        foreach (var propertyValue in property.AvailablePropertyValues
            .Where(pv => pv.IsNew).ToList())
        {
          property.AvailablePropertyValues.Remove(propertyValue);
        }
      }
      foreach (var property in _properties)
      {
        // This runs after the removals, so ResetProperty finds the surviving non-new value and
        // makes it current again.
        property.ResetProperty();
      }
    }

    /// <summary>
    /// Initialize entity and property info
    /// </summary>
    private async Task InitializeAsync(IGraphEntityValue entity, List<string> propertyNames, List<object> propertyValues, bool skipProperties)
    {
      // These locals are captured by the lambda, filled on the QueuedTask worker, and read after
      // the await.
      var displayPropertyName = string.Empty;
      var entityProperties = new List<IGraphProperty>();
      var reservedSystemProperties = new List<string>();

      await QueuedTask.Run(() =>
      {
        displayPropertyName = DataModelHelper.GetEntityDisplayProperty(_workspaceConnection, _type);
        reservedSystemProperties = DataModelHelper.GetReservedPropertyNames(_workspaceConnection);

        // When properties are skipped, the schema is not fetched and Properties stays empty.
        if (skipProperties == false)
          entityProperties.AddRange(DataModelHelper.GetEntityPropertiesNameAndType(_type, _workspaceConnection, true));
      });


      // IndexOf gives -1 when the display property is not among the supplied names, so DisplayName
      // stays null. The as cast also yields null for non-string values such as numbers or DBNull.
      var displayPropertyIndex = propertyNames.IndexOf(displayPropertyName);
      if (displayPropertyIndex >= 0)
        this.DisplayName = propertyValues[displayPropertyIndex] as string;

      if (skipProperties == false)
      {
        // DisplayName is resolved first because ProcessProperties embeds it in geometry value text
        // and ParentName.
        this._properties.AddRange(MergePropertyInfoModel.ProcessProperties(entity, this.DisplayName,
            entityProperties, propertyNames, propertyValues, reservedSystemProperties));
      }
      // Set last so that a true value implies both DisplayName and Properties have been populated.
      this.IsInitialized = true;
    }

    public override string ToString()
    {
      // This can return null before initialization, or when no string display value was found.
      return DisplayName;
    }

    private Guid _globalId;
    private long _oid;
    private string _displayName;
    private string _type;
    private bool _isPreserved;
    private bool _isSelected;
    private ObservableCollection<MergePropertyInfoModel> _properties = new ObservableCollection<MergePropertyInfoModel>();
    private bool _isInitialized;
  }
}
