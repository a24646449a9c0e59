/*
 * View model for one relationship taking part in a merge, linked to its source and target entity
 * models. The constructor starts InitializeAsync without awaiting it. InitializeAsync fetches the
 * relationship display property, the reserved names and, unless skipped, the relationship property
 * schema on a QueuedTask. It then sets DisplayName from the parallel name and value lists, builds
 * property rows with the same ProcessProperties used for entities, and finally sets IsInitialized.
 * Unlike the entity model, IsPreserved defaults to true and has no linked warning flag.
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
  public class MergeRelationshipInfoModel : PropertyChangedBase
  {
    public MergeRelationshipInfoModel(CIMWorkspaceConnection workspaceConnection, string type, IGraphRelationshipValue relationship, List<string> propertyNames, List<object> propertyValues, bool skipProperties)
    {
      _workspaceConnection = workspaceConnection;
      _type = type;
      // Fire-and-forget, as for entities. Properties and DisplayName arrive later, and exceptions
      // are observed and traced by the continuation below.
      var task = InitializeAsync(relationship, propertyNames, propertyValues, skipProperties);
      // Flatten unwraps nested AggregateExceptions so that every inner error is traced; the
      // continuation runs only on fault.
      task.ContinueWith(t => System.Diagnostics.Trace.TraceError("MergeRelationshipInfoModel initialization failed: {0}", t.Exception.Flatten()), TaskContinuationOptions.OnlyOnFaulted);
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

    /// <summary>
    /// Assigned by callers. Initialization reads only the relationship's own names and values and
    /// never touches the endpoints.
    /// </summary>
    public MergeEntityInfoModel SourceEntity
    {
      get { return _sourceEntity; }
      set
      {
        _sourceEntity = value;
        NotifyPropertyChanged(() => SourceEntity);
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

    public MergeEntityInfoModel TargetEntity
    {
      get { return _targetEntity; }
      set
      {
        _targetEntity = value;
        NotifyPropertyChanged(() => TargetEntity);
      }
    }

    public bool IsPreserved
    {
      get { return _isPreserved; }
      set
      {
        _isPreserved = value;
        // Nothing else is updated when this changes, and the default comes from _isPreserved being
        // initialized to true.
        NotifyPropertyChanged(() => IsPreserved);
      }
    }

    public ObservableCollection<MergePropertyInfoModel> Properties
    {
      get { return _properties; }
    }

    public bool HasProperties
    {
      // Computed from the collection with no change notification. It stays false until
      // initialization adds rows, or permanently when properties were skipped.
      get { return _properties.Count > 0; }
    }

    public bool IsInitialized
    {
      get { return _isInitialized; }
      // Has no change notification, so callers poll it. It is set only at the end of
      // InitializeAsync.
      set { _isInitialized = value; }
    }

    /// <summary>
    /// Resets any values back to its original state, removes any added properties and property values
    /// </summary>
    public void ResetProperties()
    {
      // remove all new properties
      foreach (var property in this.Properties
          .Where(prop => prop.IsNew).ToList())
      {
        // Iterates a ToList snapshot, because removing from the ObservableCollection during
        // enumeration would throw.
        Properties.Remove(property);
      }

      // remove all new property values
      foreach (var property in this.Properties
          .Where(prop => prop.AvailablePropertyValues.Count > 1).ToList())
      {
        // Only properties with more than one candidate are scanned, and each drops the values
        // flagged as new.
        foreach (var propertyValue in property.AvailablePropertyValues
            .Where(pv => pv.IsNew).ToList())
        {
          property.AvailablePropertyValues.Remove(propertyValue);
        }
      }
      foreach (var property in this.Properties)
      {
        // Runs after both removal passes, so each remaining row selects its first non-new value
        // again.
        property.ResetProperty();
      }
    }

    /// <summary>
    /// Initialize relationship info and property info
    /// </summary>
    private async Task InitializeAsync(IGraphRelationshipValue relationship, List<string> propertyNames, List<object> propertyValues, bool skipProperties)
    {
      var displayPropertyName = string.Empty;
      var relationshipProperties = new List<IGraphProperty>();
      var reservedSystemProperties = new List<string>();

      // The three DataModelHelper calls run on the QueuedTask worker, and their results reach the
      // outer locals through the closure.
      await QueuedTask.Run(() =>
      {
        displayPropertyName = DataModelHelper.GetRelationshipDisplayProperty(_workspaceConnection, _type);
        reservedSystemProperties = DataModelHelper.GetReservedPropertyNames(_workspaceConnection);

        if (skipProperties == false)
          relationshipProperties.AddRange(DataModelHelper.GetRelationshipPropertiesNameAndType(_type, _workspaceConnection));
      });


      // When the display property is not in propertyNames, or its value is not a string,
      // DisplayName stays null.
      var displayPropertyIndex = propertyNames.IndexOf(displayPropertyName);
      if (displayPropertyIndex >= 0)
        this.DisplayName = propertyValues[displayPropertyIndex] as string;

      if (skipProperties == false)
      {
        // DisplayName is passed after it has been resolved, so geometry rows can label themselves
        // with the relationship's name.
        this._properties.AddRange(MergePropertyInfoModel.ProcessProperties(relationship, DisplayName,
            relationshipProperties, propertyNames, propertyValues, reservedSystemProperties));
      }
      // Set last so that a true value means DisplayName and Properties are both ready.
      this.IsInitialized = true;
    }

    public override string ToString()
    {
      // This can return null while initialization is pending, or when no string display value
      // exists.
      return DisplayName;
    }

    private Guid _globalId;
    private long _oid;
    private string _displayName;
    private MergeEntityInfoModel _sourceEntity;
    private string _type;
    private MergeEntityInfoModel _targetEntity;
    /// <summary>
    /// Relationships start preserved, unlike entities, whose _isPreserved defaults to false.
    /// </summary>
    private bool _isPreserved = true;
    private ObservableCollection<MergePropertyInfoModel> _properties = new ObservableCollection<MergePropertyInfoModel>();
    private bool _isInitialized;
  }
}
