using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.LocationReferencing;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// The attribute set dialog: for point or line events (the document type), the attribute sets that
  /// the active map's event layers carry, and for the chosen set its event layers (the tree) with the
  /// fields and values of each (the grid). Edits in the grid come back through UpdateCurrentValues.
  /// </summary>
  internal class AttributeSetViewModel : ViewModelBase, IDisposable
  {
    private string _selectedDocumentType;
    private string _attributeSetName;
    private IList _selectedChosenGridAttributes = new ObservableCollection<object>();
    private List<DetailedAttributeViewModel> _selectedGridItems = new List<DetailedAttributeViewModel>();
    private bool _isParentGridSelection;
    private bool _isChildGridSelection;

    /// <summary>An entry of the document type list: point or line events.</summary>
    internal class AttributeSetDocumentType
    {
      public AttributeSetDocumentType(string documentType, bool isPoint)
      {
        DocumentType = documentType;
        IsPoint = isPoint;
      }

      public string DocumentType { get; }

      public bool IsPoint { get; }
    }

    public ObservableCollection<AttributeSetDocumentType> DocumentTypeCollection { get; } = new ObservableCollection<AttributeSetDocumentType>();

    /// <summary>Choosing a document type lists its attribute sets and opens the map's default set of that type.</summary>
    public string SelectedDocumentType
    {
      get => _selectedDocumentType;
      set
      {
        if (SetProperty(ref _selectedDocumentType, value, () => SelectedDocumentType))
          _ = LoadAttributeSetNamesAsync();
      }
    }

    public ObservableCollection<string> DefaultAttributeSetNames { get; } = new ObservableCollection<string>();

    /// <summary>Choosing an attribute set loads its event layers and their fields.</summary>
    public string AttributeSetName
    {
      get => _attributeSetName;
      set
      {
        if (!SetProperty(ref _attributeSetName, value, () => AttributeSetName))
          return;
        NotifyPropertyChanged(() => IsSetAsDefaultEnabled);
        _ = LoadAttributesAsync();
      }
    }

    /// <summary>The event layers of the chosen attribute set.</summary>
    public ObservableCollection<LrsLayerInfo> ChosenAttributeCollection { get; } = new ObservableCollection<LrsLayerInfo>();

    public IList SelectedChosenGridAttributes
    {
      get => _selectedChosenGridAttributes;
      set => SetProperty(ref _selectedChosenGridAttributes, value, () => SelectedChosenGridAttributes);
    }

    /// <summary>The fields of the chosen event layers with the values the set gives them.</summary>
    public ObservableCollection<DetailedAttributeViewModel> AttributeCollection { get; } = new ObservableCollection<DetailedAttributeViewModel>();

    /// <summary>True while the selection is in the event layer tree (the grid's selection is then cleared).</summary>
    public bool IsParentGridSelection
    {
      get => _isParentGridSelection;
      set => SetProperty(ref _isParentGridSelection, value, () => IsParentGridSelection);
    }

    /// <summary>True while the selection is in the grid of fields.</summary>
    public bool IsChildGridSelection
    {
      get => _isChildGridSelection;
      set => SetProperty(ref _isChildGridSelection, value, () => IsChildGridSelection);
    }

    public bool ShowRequiredFieldMessage => AttributeCollection.Any(attribute => attribute.IsMissingRequiredValue);

    public bool IsSetAsDefaultEnabled => !string.IsNullOrEmpty(AttributeSetName);

    public bool IsImportEnabled => DocumentTypeCollection.Count > 0;

    private bool IsPointDocumentType => DocumentTypeCollection.FirstOrDefault(type => type.DocumentType == SelectedDocumentType)?.IsPoint ?? true;

    private static LocationReferencingExtension LRExtension => LocationReferencingModule.LocationReferencing?.LRExtension;

    /// <summary>Fills the document types (point events first) and opens the first.</summary>
    public void LoadView()
    {
      DocumentTypeCollection.Clear();
      DocumentTypeCollection.Add(new AttributeSetDocumentType(AttributeSetViewRes.PointEvent, true));
      DocumentTypeCollection.Add(new AttributeSetDocumentType(AttributeSetViewRes.LineEvent, false));
      NotifyPropertyChanged(() => IsImportEnabled);
      SelectedDocumentType = DocumentTypeCollection[0].DocumentType;
    }

    /// <summary>The active map's event layers of the chosen type (point events or line events).</summary>
    private List<LrsLayerInfo> GetEventLayers()
    {
      bool isPoint = IsPointDocumentType;
      return LRExtension?.ActiveMapLrsLayerInfos.Safe()
        .Where(info => info.LrsEntityType == LrsEntityType.eventTable && info.EventInfo != null && info.EventInfo.IsPointEvent == isPoint)
        .ToList() ?? new List<LrsLayerInfo>();
    }

    /// <summary>The distinct attribute set names on the event layers of the type; the map's default of the type is chosen.</summary>
    private async Task LoadAttributeSetNamesAsync()
    {
      DefaultAttributeSetNames.Clear();
      foreach (var layer in GetEventLayers())
      {
        string name = await ServiceMethods.GetAttributeSetAsync(layer.LayerId);
        if (!string.IsNullOrEmpty(name) && !DefaultAttributeSetNames.Contains(name))
          DefaultAttributeSetNames.Add(name);
      }

      string defaultName = await ServiceMethods.GetAttributeSetDefaultAsync(IsPointDocumentType);
      AttributeSetName = DefaultAttributeSetNames.Contains(defaultName) ? defaultName : DefaultAttributeSetNames.FirstOrDefault();
    }

    /// <summary>The event layers that carry the chosen set, and a row for each of their editable fields.</summary>
    private async Task LoadAttributesAsync()
    {
      ChosenAttributeCollection.Clear();
      AttributeCollection.Clear();
      _selectedGridItems.Clear();
      if (!string.IsNullOrEmpty(AttributeSetName))
      {
        foreach (var layer in GetEventLayers())
        {
          if (await ServiceMethods.GetAttributeSetAsync(layer.LayerId) != AttributeSetName)
            continue;
          ChosenAttributeCollection.Add(layer);
          foreach (var attribute in await GetAttributesAsync(layer))
            AttributeCollection.Add(attribute);
        }
      }
      NotifyPropertyChanged(() => ShowRequiredFieldMessage);
    }

    private static Task<List<DetailedAttributeViewModel>> GetAttributesAsync(LrsLayerInfo layer)
    {
      return QueuedTask.Run(() =>
      {
        var attributes = new List<DetailedAttributeViewModel>();
        if (MapUtilities.ActiveMap?.GetLayer(layer.LayerId) is not FeatureLayer featureLayer)
          return attributes;
        using (var table = featureLayer.GetTable())
        {
          foreach (var field in table.GetDefinition().GetFields().Where(field => field.IsEditable && field.FieldType != FieldType.Geometry))
          {
            attributes.Add(new DetailedAttributeViewModel(layer.LayerId, featureLayer.Name, field.Name, field.FieldType, field.Length,
              !field.IsNullable, field.GetDomain(), field.GetDefaultValue()));
          }
        }
        return attributes;
      });
    }

    /// <summary>The grid rows selected last (the view adds to or replaces them as the grid's selection changes).</summary>
    public List<DetailedAttributeViewModel> GetSelectedGridItems() => _selectedGridItems;

    public void UpdatedSelectedItems(List<DetailedAttributeViewModel> selectedItems, bool isParentGridSelection)
    {
      _selectedGridItems = selectedItems ?? new List<DetailedAttributeViewModel>();
      IsParentGridSelection = isParentGridSelection;
    }

    /// <summary>Takes the values edited in the grid into the set's rows, matched on layer and field.</summary>
    public void UpdateCurrentValues(List<DetailedAttributeViewModel> editedCells)
    {
      foreach (var edited in editedCells)
      {
        var attribute = AttributeCollection.FirstOrDefault(row => row.LayerName == edited.LayerName && row.FieldName == edited.FieldName);
        if (attribute == null || ReferenceEquals(attribute, edited))
          continue;
        attribute.HasOffset = edited.HasOffset;
        attribute.CurrentOffset = edited.CurrentOffset;
        attribute.CurrentValue = edited.CurrentValue;
      }
      NotifyPropertyChanged(() => ShowRequiredFieldMessage);
    }

    /// <summary>Drops the attribute set from the list of the document type; the chosen set that goes is emptied.</summary>
    public void RemoveAttributeSet(string name, string eventType)
    {
      if (eventType != null && eventType != SelectedDocumentType)
        return;
      DefaultAttributeSetNames.Remove(name);
      if (AttributeSetName == name)
        AttributeSetName = DefaultAttributeSetNames.FirstOrDefault();
    }

    public void Dispose()
    {
      ChosenAttributeCollection.Clear();
      AttributeCollection.Clear();
      _selectedGridItems.Clear();
    }
  }
}
