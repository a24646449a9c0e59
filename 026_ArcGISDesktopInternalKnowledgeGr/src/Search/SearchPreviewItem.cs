/*
 * Represents one graph search result for preview: a caption, a type name, whether it is an entity
 * or a relationship, and a list of its property values. The graph-row constructor reads the row's
 * first value, pulls out its property names, values and data types, and passes them to Initialize.
 * Initialize must run on a worker thread because it queries the data model. It lists the data
 * model's properties first, in data model order, and then any extra properties the row carries
 * that the model does not define. Equality compares only the caption.
 */
using System.ComponentModel;
using System.Linq;
using ArcGIS.Core.CIM;
using QuaneniaSoftware.Windows.Extensions;
using esriDataSourcesGDB;
using quaraRel;
using System.Collections.Generic;
using System;
using ArcGIS.Core.Internal.CIM;
using System.Collections.ObjectModel;
using ItemType = ArcGIS.Core.CIM.KGPathFilterItemType;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.Search;

public class SearchPreviewItem : INotifyPropertyChanged, IEquatable<SearchPreviewItem>
{
  #region Member Variables
  private string _caption;
  private string _additionalInformation = string.Empty;
  private string _typeName;
  private ItemType _itemType;

  private ObservableCollection<PropertyValueInfo> _properties = new();

  #endregion // Member Variables

  #region Constructors
  public SearchPreviewItem(string caption)
  {
    _caption = caption;
  }

  /// <summary>
  /// Leaves the item with no type and no properties when the row, its first value or the expected
  /// cast is missing; this constructor never sets Caption.
  /// </summary>
  public SearchPreviewItem(IGraphRow pGraphRow, CIMWorkspaceConnection wsc)
  {
    _additionalInformation = string.Empty;
    _properties = new();
    if (pGraphRow == null)
    {
      return;
    }

    var item = pGraphRow[0] as IGraphValue;

    if (item == null)
    {
      return;
    }


    // Any value type other than entity is treated as a relationship, and a cast that fails ends
    // construction.
    if (item.Type == esriGraphValueType.esriGraphValueTypeEntity)
    {
      var entity = pGraphRow[0] as IGraphEntityValue;

      if (entity == null)
      {
        return;
      }
      TypeName = entity.TypeName;
      // ItemType is set before Initialize because Initialize chooses the data model lookup from
      // _itemType.
      ItemType = ItemType.Entity;
      entity.GetAllWithDataType(out var names, out var values, out var dataTypes);

      // The three lists are parallel, so the same index gives a property's name, value and data
      // type.
      var propertyNames = names.Cast<string>().ToList();
      var propertyValues = values.Cast<object>().ToList();
      var propertyDataTypes = dataTypes.Cast<esriGraphDataValueType>().ToList();

      Initialize(propertyNames, propertyValues, propertyDataTypes, wsc);
    }
    else
    {
      var relationship = pGraphRow[0] as IGraphRelationshipValue;

      if (relationship == null)
      {
        return;
      }

      TypeName = relationship.TypeName;
      ItemType = ItemType.Relationship;

      relationship.GetAllWithDataType(out var names, out var values, out var dataTypes);

      var propertyNames = names.Cast<string>().ToList();
      var propertyValues = values.Cast<object>().ToList();
      var propertyDataTypes = dataTypes.Cast<esriGraphDataValueType>().ToList();

      Initialize(propertyNames, propertyValues, propertyDataTypes, wsc);
    }
  }

  #endregion // Constructors

  #region Public Properties
  public string Caption
  {
    get => _caption;
    set
    {
      _caption = value;
      NotifyPropertyChanged("Caption");
    }
  }

  public string AdditionalInformation
  {
    get => _additionalInformation;
    set
    {
      _additionalInformation = value;
      NotifyPropertyChanged("AdditionalInformation");
    }
  }

  public string TypeName
  {
    get => _typeName;
    set
    {
      _typeName = value;
      NotifyPropertyChanged("TypeName");
    }
  }

  public ItemType ItemType
  {
    get => _itemType;
    set
    {
      _itemType = value;
      NotifyPropertyChanged("ItemType");
    }
  }

  public ObservableCollection<PropertyValueInfo> Properties => _properties;
  #endregion // Public Properties

  #region Utilities
  public bool Equals(SearchPreviewItem other)
  {
    return other != null && _caption == other.Caption;
  }

  private void Initialize(List<string> propertyNames, List<object> propertyValues, List<esriGraphDataValueType> propertyDataTypes, CIMWorkspaceConnection workspaceConnection)
  {
    Utilities.ThreadHelper.EnsureWorkerThread();

    List<IGraphProperty> properties = new();

    if (this._itemType == ItemType.Entity)
    {
      // Provenance entities use the provenance property list; a type counts as the provenance type
      // when the service supports provenance and the names match ignoring case.
      var isProvenance = KnowledgeGraphModule.KGService_GetSupportsProvenance_IgnoreExceptions(workspaceConnection.ToXml());
      var typeProvenance = (isProvenance) ? DataModelHelper.GetProvenanceTypeName(workspaceConnection) : string.Empty;
      if (isProvenance && string.Equals(typeProvenance, _typeName, StringComparison.OrdinalIgnoreCase))
      {
        properties.AddRange(DataModelHelper.GetProvenancePropertiesNameAndType(workspaceConnection));
      }
      else
      {
        properties.AddRange(DataModelHelper.GetEntityPropertiesNameAndType(_typeName, workspaceConnection, false));
      }
    }
    else
    {
      properties.AddRange(DataModelHelper.GetRelationshipPropertiesNameAndType(_typeName, workspaceConnection));
    }

    List<PropertyValueInfo> propInfo = new();

    foreach (var dataModelProperty in properties)
    {
      PropertyValueInfo p;
      // Names are matched with default ordinal, case-sensitive string comparison. For example, a
      // model with name and age and a row with name and color gives name with its value and age
      // empty, both flagged true, followed by color with its value flagged false.
      var itemIndex = propertyNames.IndexOf(dataModelProperty.Name);
      if (itemIndex >= 0)
      {
        string itemPropertyName = propertyNames[itemIndex];
        var itemPropertyValue = propertyValues[itemIndex];
        var itemPropertyDataType = propertyDataTypes[itemIndex];
        string propValue = QueryResultRow.GetValue_NoNamedObjects(itemPropertyValue, itemPropertyDataType).ToString("D");
        p = new PropertyValueInfo(itemPropertyName, propValue, true);
      }
      else
      {
        // A model property that is absent from the row still appears, with an empty value.
        p = new PropertyValueInfo(dataModelProperty.Name, string.Empty, true);

      }
      propInfo.Add(p);
    }

    foreach (var itemPropertyName in propertyNames)
    {
      PropertyValueInfo p = null;
      // Only row properties unknown to the data model are added here, so no property is listed
      // twice.
      if (properties.All(dmp => dmp.Name != itemPropertyName))
      {
        var itemIndex = propertyNames.IndexOf(itemPropertyName);
        var itemPropertyValue = propertyValues[itemIndex];
        var itemPropertyDataType = propertyDataTypes[itemIndex];
        string propValue = QueryResultRow.GetValue_NoNamedObjects(itemPropertyValue, itemPropertyDataType).ToString("D");
        p = new PropertyValueInfo(itemPropertyName, propValue, false);
        propInfo.Add(p);
      }
    }
    // All entries are added to the bound collection in one call after both passes.
    Properties.AddRange(propInfo);
  }
  #endregion  // Utilities

  #region INotifyPropertyChanged Members
  /// <summary>
  /// Event raised when a property on this Item is changed.
  /// </summary>
  public event PropertyChangedEventHandler PropertyChanged;

  /// <summary>
  /// Raises the PropertyChanged event.
  /// </summary>
  /// <param name="propertyName">The name of the property that changed.</param>
  private void NotifyPropertyChanged(string propertyName)
  {
    // With no subscribers, nothing is raised.
    if (PropertyChanged == null)
      return;

    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
  }
  #endregion // INotifyPropertyChanged Members
}
