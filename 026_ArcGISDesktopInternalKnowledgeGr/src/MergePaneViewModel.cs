using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using quaraRel;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;
using esriFieldType = quaraRel.esriFieldType;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// The merge pane (esri_knowledgeGraph_mergePane, opened by the module's OpenMergeEntityRelationship):
  /// the entities to merge, the one kept (<see cref="MergeEntityInfoModel.IsPreserved"/>) with its property
  /// rows offering the values of the others, and the merge as one edit: the kept entity's changed values,
  /// the properties it takes from the others added to its type, the others deleted.
  /// </summary>
  internal class MergePaneViewModel : DockPane
  {
    private CIMWorkspaceConnection _dataConnection;
    private MergePropertyInfoModel _currentProperty;
    private ICommand _mergeCommand;

    public CIMWorkspaceConnection DataConnection
    {
      get => _dataConnection;
      set => SetProperty(ref _dataConnection, value, () => DataConnection);
    }

    public ObservableCollection<MergeEntityInfoModel> Entities { get; } = new ObservableCollection<MergeEntityInfoModel>();

    /// <summary>The entity kept; choosing one keeps it (see <see cref="Preserve"/>).</summary>
    public MergeEntityInfoModel PreservedEntity
    {
      get => Entities.FirstOrDefault(e => e.IsPreserved);
      set => Preserve(value);
    }

    /// <summary>The property row being edited in the grid.</summary>
    public MergePropertyInfoModel CurrentProperty
    {
      get => _currentProperty;
      set
      {
        SetProperty(ref _currentProperty, value, () => CurrentProperty);
        NotifyPropertyChanged(() => CurrentPropertyDataType);
        NotifyPropertyChanged(() => NewPropertyValue);
      }
    }

    public esriFieldType CurrentPropertyDataType => _currentProperty?.DataType ?? esriFieldType.esriFieldTypeString;

    /// <summary>
    /// The text of the current row's value; text typed in becomes a new, manually entered value of the row
    /// (read as the row's type) and its current value. Read-only rows take none.
    /// </summary>
    public string NewPropertyValue
    {
      get => _currentProperty?.CurrentValue?.ToString();
      set
      {
        var property = _currentProperty;
        if (property == null || property.IsReadOnly || value == NewPropertyValue)
          return;
        var newValue = new MergePropertyValueInfoModel(true, property.DataType,
          string.IsNullOrEmpty(value) ? null : Utilities.ParseTextOnFieldType(value, property.DataType))
        {
          IsManuallyEntered = true
        };
        property.AvailablePropertyValues.Add(newValue);
        property.CurrentValue = newValue;
        NotifyPropertyChanged(() => NewPropertyValue);
      }
    }

    /// <summary>The display format of a value of the type (dates and times); empty for the others.</summary>
    public string GetFormatString(esriFieldType dataType)
    {
      switch (dataType)
      {
        case esriFieldType.esriFieldTypeDateOnly:
          return Utilities.GetFormatStringForDateOnly();
        case esriFieldType.esriFieldTypeDate:
          return Utilities.GetFormatStringForDateTime();
        case esriFieldType.esriFieldTypeTimeOnly:
          return Utilities.GetFormatStringForTimeOnly();
        case esriFieldType.esriFieldTypeTimestampOffset:
          return Utilities.GetFormatStringForDateTimeOffset();
        default:
          return string.Empty;
      }
    }

    /// <summary>
    /// Keeps the entity: the others are no longer kept, every entity drops its added rows and values, and
    /// each editable value of the others is offered on the kept entity's row of that name; a property the
    /// kept entity lacks comes as a new row (added to its type only when chosen, AddProperty).
    /// </summary>
    public void Preserve(MergeEntityInfoModel entity)
    {
      foreach (var item in Entities)
      {
        item.ResetProperties();
        item.IsPreserved = ReferenceEquals(item, entity);
      }
      if (entity == null)
        return;

      foreach (var other in Entities.Where(e => !ReferenceEquals(e, entity)))
      {
        foreach (var property in other.Properties.Where(p => !p.IsReadOnly))
        {
          var row = entity.Properties.FirstOrDefault(p => p.Name == property.Name);
          if (row == null)
          {
            row = new MergePropertyInfoModel(new MergePropertyValueInfoModel(true, property.DataType, null))
            {
              IsNew = true,
              IsNullable = true,
              AddProperty = false,
              DataType = property.DataType,
              Name = property.Name
            };
            entity.Properties.Add(row);
          }
          if (row.IsReadOnly || property.CurrentValue == null || property.CurrentValue.IsNullValue)
            continue;
          row.AvailablePropertyValues.Add(new MergePropertyValueInfoModel(true, property.DataType, property.Name, other, property.CurrentValue.Value)
          {
            ParentName = other.DisplayName
          });
        }
      }
      NotifyPropertyChanged(() => PreservedEntity);
    }

    public ICommand MergeCommand => _mergeCommand ??= new RelayCommand(async () => await MergeAsync(),
      () => _dataConnection != null && Entities.Count > 1 && PreservedEntity != null);

    /// <summary>
    /// Runs the merge as one edit; after it the pane is emptied and the graph's listeners hear of the
    /// updated and deleted entities. False (with the failure shown) when the edit fails.
    /// </summary>
    internal async Task<bool> MergeAsync()
    {
      var kept = PreservedEntity;
      if (_dataConnection == null || kept == null || Entities.Count < 2)
        return false;

      var request = BuildMergeRequest(kept, Entities.Where(e => !ReferenceEquals(e, kept)).ToList());
      try
      {
        var newRelationships = Array.Empty<NewRelationship>();
        var dataConnection = _dataConnection;
        await QueuedTask.Run(() => KnowledgeGraphModule.KGEditService_PerformMergeOperation(Project.Current.ID,
          dataConnection.ToXml(), Resources.Merge_MergeEntitiesRelationshipsOperationId, request.AddProps, request.NewProps,
          ref newRelationships, request.Updates, request.PropValues, request.Deletes));

        var updated = new Dictionary<string, List<object>> { { kept.Type, new List<object> { kept.GlobalId } } };
        var deleted = Entities.Where(e => !ReferenceEquals(e, kept)).GroupBy(e => e.Type)
          .ToDictionary(g => g.Key, g => g.Select(e => (object)e.GlobalId).ToList());
        Entities.Clear();
        NotifyPropertyChanged(() => PreservedEntity);
        await KnowledgeGraphModule.DataUpdated(dataConnection, null, new ERMTypedIDs(updated, null, null), new ERMTypedIDs(deleted, null, null), null);
        return true;
      }
      catch (Exception e)
      {
        if (!FrameworkApplication.TestMode)
          MessageBox.Show(Resources.Merge_MergeFailed + (string.IsNullOrWhiteSpace(e.Message) ? "" : "\n" + e.Message),
            Resources.Failed, MessageBoxButton.OK, MessageBoxImage.Error);
        return false;
      }
    }

    /// <summary>
    /// The edit's arrays: the rows chosen to be added to the kept entity's type, the kept entity's rows
    /// whose current value is not its own (one value each), and the other entities by type.
    /// </summary>
    internal static (AddProperties[] AddProps, NewProp[] NewProps, UpdateProperties[] Updates, PropValue[] PropValues, TypedOIDs[] Deletes)
      BuildMergeRequest(MergeEntityInfoModel kept, List<MergeEntityInfoModel> others)
    {
      var newProps = kept.Properties.Where(p => p.IsNew && p.AddProperty)
        .Select(p => new NewProp { propName = p.Name, aliasName = p.Name, propType = p.DataType, notNullable = !p.IsNullable })
        .ToArray();
      var addProps = newProps.Length == 0 ? Array.Empty<AddProperties>()
        : new[] { new AddProperties { typeName = kept.Type, newPropsStartIndex = 0, newPropsCount = newProps.Length } };

      var propValues = kept.Properties
        .Where(p => !p.IsReadOnly && (!p.IsNew || p.AddProperty) && p.CurrentValue != null && p.CurrentValue.IsNew)
        .Select(p => new PropValue { propName = p.Name, propValues = new[] { p.CurrentValue.IsNullValue ? DBNull.Value : p.CurrentValue.Value } })
        .ToArray();
      var updates = propValues.Length == 0 ? Array.Empty<UpdateProperties>()
        : new[] { new UpdateProperties { typeName = kept.Type, OID = kept.OId, ID = kept.GlobalId, propValuesStartIndex = 0, propValuesCount = propValues.Length } };

      var deletes = others.GroupBy(e => e.Type)
        .Select(g => new TypedOIDs { typeName = g.Key, OIDs = g.Select(e => e.OId).ToArray() })
        .ToArray();
      return (addProps, newProps, updates, propValues, deletes);
    }
  }
}
