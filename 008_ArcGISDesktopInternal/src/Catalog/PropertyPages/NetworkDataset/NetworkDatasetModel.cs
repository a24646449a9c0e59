/*
 * Supports the network dataset property pages with schema descriptions, change tracking and
 * view-model helpers. Directions field mapping schema items are built from
 * NDSourceDirectionsFieldMappingSchema records and used to find which field of a
 * NetworkSourceDirections model holds a given mapping. Read-only property bags record a
 * geodataset's or network dataset's schema context. A publisher passes added or removed network
 * source sets into shared Added and Removed sets in NetworkDatasetSchemaPropertiesUpdateManager
 * and then raises an event. WPF selectors pick group headers and styles by group level, and an
 * abstract source view model builds its field list with a leading unset-state placeholder and
 * sorts by element type, then name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using QuaneniaSoftware.Windows.Extensions;

using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Core.Internal.CIM;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Framework.Controls;
using NetworkTravelMode = ArcGIS.Core.CIM.NetworkTravelMode;
using esriFieldType = ArcGIS.Core.CIM.esriFieldType;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
  #region source directions field mapping schema item

  /// <summary>
  /// Describes one kind of directions field mapping: an undirected kind uses BasicDisplayName, and
  /// a paired kind uses FromDisplayName for the first mapping and ToDisplayName for the second.
  /// </summary>
  public class SourceDirectionsFieldMappingSchemaItem : DirectionsMappingSchemaItemBase
  {
    #region constructors

    /// <summary>
    /// Sets every property to empty values so the type arrays and display names are not null before
    /// the schema constructor or callers fill them.
    /// </summary>
    public SourceDirectionsFieldMappingSchemaItem()
    {
      NamePartType = SourceDirectionsFieldMappingNamePartType.None;
      IsPairedMappingType = false;
      BasicDisplayName = string.Empty;
      FromDisplayName = string.Empty;
      ToDisplayName = string.Empty;
      this.SupportedFieldTypes = new esriFieldType[0] { };
      SupportedNetworkSourceTypes = new Type[0] { };
    }

    /// <summary>
    /// IsBuiltIn is true only when KeyName starts with the "Builtin_" prefix, ignoring case
    /// (IndexOf equal to 0). Any mapping type other than Undirected counts as paired. Field types
    /// are cast from int one by one, and source types go through QueryDirectionsMappingSourceTypes,
    /// so an empty or fully unrecognized list becomes edge and junction feature sources.
    /// </summary>
    public SourceDirectionsFieldMappingSchemaItem(NDSourceDirectionsFieldMappingSchema ndSourceDirectionsFieldMappingSchema)
      : this()
    {
      this.KeyName = ndSourceDirectionsFieldMappingSchema.KeyName;
      this.IsBuiltIn = KeyName.IndexOf(BuiltInKeyNamePrefix, StringComparison.OrdinalIgnoreCase) == 0;
      IsPairedMappingType = (DirectionsMappingType)ndSourceDirectionsFieldMappingSchema.MappingType != DirectionsMappingType.Undirected;
      BasicDisplayName = ndSourceDirectionsFieldMappingSchema.BasicDisplayName;
      FromDisplayName = ndSourceDirectionsFieldMappingSchema.FromDisplayName;
      ToDisplayName = ndSourceDirectionsFieldMappingSchema.ToDisplayName;
      SupportedFieldTypes = Array.ConvertAll<int, esriFieldType>(ndSourceDirectionsFieldMappingSchema.FieldTypes, (i) => { return (esriFieldType)i; });
      SupportedNetworkSourceTypes = QueryDirectionsMappingSourceTypes(ndSourceDirectionsFieldMappingSchema.SourceTypes);
    }

    #endregion constructors

    #region properties

    /// <summary>
    /// The key lookup in GetAuxiliaryMappedFieldName(model, keyName, ...) only considers items
    /// whose NamePartType is None, which is the default set by the parameterless constructor.
    /// </summary>
    public SourceDirectionsFieldMappingNamePartType NamePartType { get; set; }
    public bool IsPairedMappingType { get; set; }
    public string BasicDisplayName { get; set; }
    public string FromDisplayName { get; set; }
    public string ToDisplayName { get; set; }
    public esriFieldType[] SupportedFieldTypes { get; set; }
    public Type[] SupportedNetworkSourceTypes { get; set; }
    /// <summary>
    /// Carries the built-in prefix, so items with this key are classified as built-in and resolved
    /// to AdminAreaFieldName instead of through FieldMappings.
    /// </summary>
    public static string AdministrativeAreaKeyName { get { return "Builtin_AdministrativeArea"; } }

    #endregion properties

    #region internal methods
    /// <summary>
    /// Converts each integer with ConvertNetworkSourceTypeEnumToType, dropping values that map to
    /// null and collapsing duplicates through the HashSet. If nothing is recognized and
    /// emptySetImpliesAll is true, it falls back to edge plus junction feature sources. For
    /// example, [3, 3, 9] gives {EdgeFeatureSource} and [9] gives {EdgeFeatureSource,
    /// JunctionFeatureSource}. The array order comes from the HashSet enumeration.
    /// </summary>
    internal static Type[] QueryDirectionsMappingSourceTypes(int[] networkSourceTypeEnums, bool emptySetImpliesAll = true)
    {
      var result = new HashSet<Type>();
      foreach (var element in networkSourceTypeEnums)
      {
        var networkSourceType = ConvertNetworkSourceTypeEnumToType(element);
        if (networkSourceType != null)
        {
          result.Add(networkSourceType);
        }
      }
      if (emptySetImpliesAll && result.Count == 0)
      {
        result.UnionWith(QueryDirectionsMappingSourceTypes(true, true));
      }
      return result.ToArray();
    }

    /// <summary>
    /// Edge sources are added before junction sources. With both defaults true, the result is
    /// [EdgeFeatureSource, JunctionFeatureSource].
    /// </summary>
    internal static Type[] QueryDirectionsMappingSourceTypes(bool includeJunctionFeatureSources = true, bool includeEdgeFeatureSources = true)
    {
      var list = new List<Type>();

      if(includeEdgeFeatureSources)
        list.Add(typeof(EdgeFeatureSource));

      if (includeJunctionFeatureSources)
        list.Add(typeof(JunctionFeatureSource));

      return list.ToArray();
    }

    /// <summary>
    /// For an undirected item the flag is ignored. For a paired item, true selects the From name
    /// and false the To name.
    /// </summary>
    internal string QueryItemDisplayName(bool isFirstMappingOfPair)
    {
      if (IsPairedMappingType == false) return BasicDisplayName;
      else
        return ((isFirstMappingOfPair) ? FromDisplayName : ToDisplayName);
    }

    /// <summary>
    /// Returns an empty string for a null model, a null item, a built-in item other than the
    /// administrative area, or a custom key with no FieldMappings entry. Custom keys match the
    /// first mapping whose KeyName is equal ignoring case. A paired item returns AlongFieldName for
    /// the first of the pair and AgainstFieldName for the second, and an undirected item returns
    /// UndirectedFieldName.
    /// </summary>
    internal static string GetAuxiliaryMappedFieldName(NetworkSourceDirections networkSourceDirectionsModel, SourceDirectionsFieldMappingSchemaItem auxSourceDirectionsFieldMappingSchemaItem, bool isFirstInPair = true)
    {
      if (networkSourceDirectionsModel == null)
        return string.Empty;

      if (auxSourceDirectionsFieldMappingSchemaItem == null)
        return string.Empty;

      if (auxSourceDirectionsFieldMappingSchemaItem.IsBuiltIn)
      {
        if (string.Equals(auxSourceDirectionsFieldMappingSchemaItem.KeyName, AdministrativeAreaKeyName, StringComparison.OrdinalIgnoreCase))
          return networkSourceDirectionsModel.AdminAreaFieldName;
      }
      else
      {
        var fieldMapping = networkSourceDirectionsModel.FieldMappings.FirstOrDefault(fm => string.Equals(auxSourceDirectionsFieldMappingSchemaItem.KeyName, 
                                                                                                          fm.KeyName, StringComparison.OrdinalIgnoreCase));
        if (fieldMapping != null)
        {
          if (auxSourceDirectionsFieldMappingSchemaItem.IsPairedMappingType)
            return ((isFirstInPair) ? fieldMapping.AlongFieldName : fieldMapping.AgainstFieldName);
          else
            return fieldMapping.UndirectedFieldName;
        }
      }

      return string.Empty;
    }

    /// <summary>
    /// A blank key returns an empty string before any lookup. Otherwise the item is found in the
    /// shared DirectionsMappingSchemaItemsManager array by case-insensitive key among NamePartType
    /// None items. When none matches, null is passed on, so the overload below also returns an
    /// empty string.
    /// </summary>
    internal static string GetAuxiliaryMappedFieldName(NetworkSourceDirections networkSourceDirectionsModel, string keyName, bool isFirstInPair = true)
    {
      if (string.IsNullOrWhiteSpace(keyName))
        return string.Empty;

      var auxSourceDirectionsFieldMappingSchemaItem = DirectionsMappingSchemaItemsManager.SourceDirectionsFieldMappingSchemaItemArray.FirstOrDefault(fm =>
       fm.NamePartType == SourceDirectionsFieldMappingNamePartType.None && string.Equals(keyName, fm.KeyName, StringComparison.OrdinalIgnoreCase));
      return GetAuxiliaryMappedFieldName(networkSourceDirectionsModel, auxSourceDirectionsFieldMappingSchemaItem, isFirstInPair);
    }
    #endregion internal methods

    #region private methods

    /// <summary>
    /// Maps 0 through 4 to NetworkSource, SystemJunctionSource, JunctionFeatureSource,
    /// EdgeFeatureSource and TurnFeatureSource. Any other value gives null, which
    /// QueryDirectionsMappingSourceTypes skips.
    /// </summary>
    private static Type ConvertNetworkSourceTypeEnumToType(int nst)
    {
      Type networkSourceType = null;
      switch (nst)
      {
        case 0:
          networkSourceType = typeof(NetworkSource);
          break;

        case 1:
          networkSourceType = typeof(SystemJunctionSource);
          break;

        case 2:
          networkSourceType = typeof(JunctionFeatureSource);
          break;

        case 3:
          networkSourceType = typeof(EdgeFeatureSource);
          break;

        case 4:
          networkSourceType = typeof(TurnFeatureSource);
          break;

        default:
          networkSourceType = null;
          break;
      }

      return networkSourceType;
    }
    #endregion private methods
  }
  #endregion source directions field mapping schema item

  #region base classes for DEGeoDatasetModel and DENetworkDatasetModel

  /// <summary>
  /// Holds the key and built-in flag shared by mapping schema items. Derived constructors decide
  /// IsBuiltIn by comparing KeyName with BuiltInKeyNamePrefix.
  /// </summary>
  public abstract class DirectionsMappingSchemaItemBase
  {
    #region constructors

    protected DirectionsMappingSchemaItemBase()
    {
      this.KeyName = string.Empty;
      this.IsBuiltIn = false;
    }

    #endregion constructors

    #region properties

    public string KeyName { get; set; }

    internal static readonly string BuiltInKeyNamePrefix = "Builtin_";

    public bool IsBuiltIn { get; set; }
    #endregion properties
  }

  /// <summary>
  /// Records a dataset's schema context at construction (item info, dataset, editability, use by
  /// open layers, and the message shown when the dataset is not editable). None of these can be
  /// changed afterwards.
  /// </summary>
  internal class DEGeoDatasetSchemaPropsBase // aka GdbItem
  {
    #region constructors
    public DEGeoDatasetSchemaPropsBase(
      ItemInfoValue? iivSchemaDataset = null,
      DEGeoDataset degds = null,
      bool isDatasetEditable = false,
      bool isUsedByOpenedLayers = false,
      string messageDatasetNotEditable = "",
      MessageType messageType = MessageType.None)
    {
      Project prj = Project.Current;
      // With no current project, ProjectID is -1.
      ProjectID = (prj != null) ? prj.GetID() : -1;
      this.SchemaItemInfoValue = iivSchemaDataset;
      this.DEGDS = degds;
      this.IsDatasetEditable = isDatasetEditable;
      this.IsUsedByOpenedLayers = isUsedByOpenedLayers;
      this.MessageDatasetNotEditable = messageDatasetNotEditable;
      this.MessageType = messageType;
    }

    /// <summary>
    /// Goes through the main constructor, so ProjectID is read again from Project.Current rather
    /// than copied from the other instance.
    /// </summary>
    public DEGeoDatasetSchemaPropsBase(DEGeoDatasetSchemaPropsBase other)
      : this(other.SchemaItemInfoValue,
      other.DEGDS,
      other.IsDatasetEditable,
      other.IsUsedByOpenedLayers,
      other.MessageDatasetNotEditable,
      other.MessageType)
    { }
    #endregion constructors

    #region properties

    public int ProjectID
    {
      get;
    }

    /// <summary>
    /// Might be null, if the dataset is member of the project. Anyway - for example 
    /// if creating a new feature data set, so the network dataset is not a member of the project.
    /// This member is:
    /// type ItemInfoValue? - or null.
    /// </summary>
    public ItemInfoValue? SchemaItemInfoValue
    {
      get;
    }

    public DEGeoDataset DEGDS
    {
      get;
    }

    public bool IsDatasetEditable
    {
      get;
    }

    public bool IsUsedByOpenedLayers
    {
      get;
    }
    
    public string MessageDatasetNotEditable
    {
      get;
    }

    public MessageType MessageType
    {
      get;
    }
    #endregion properties
  }

  /// <summary>
  /// Adds network capabilities, source schemas, evaluator names and travel modes. Null sequences
  /// become empty arrays, but EvaluatorTypeGuidsToDisplayNames is kept as passed and may be null.
  /// </summary>
  internal class DENetworkDatasetSchemaPropsBase : DEGeoDatasetSchemaPropsBase  // aka NdItem
  {
    #region constructors
    public DENetworkDatasetSchemaPropsBase(
      ItemInfoValue? iivSchemaDataset = null,
      DEGeoDataset degds = null,
      bool isDatasetEditable = false,
      bool isUsedByOpenedLayers = false,
      string messageDatasetNotEditable = "",
      MessageType messageType = MessageType.None,
      IEnumerable<esriNetworkElementType> supportedElementTypes = null,
      short datasetVersionType = 0,
      bool supportsTimeZone = false,
      bool supportsTraffic = false,
      bool supportsSpeedUnitsDomain = false,
      bool supportsTransit = false,
      bool isShapefileBasedNetwork = false,
      IEnumerable<NDSourceSchema> ndSourceSchemas = null,
      Dictionary<Guid, string> evaluatorTypeGuidsToDisplayNames = null,
      IEnumerable<NetworkTravelMode> travelModeModels = null,
      string nameOfDefaultTravelMode = ""
      )
      : base(iivSchemaDataset, degds, isDatasetEditable, isUsedByOpenedLayers,
        messageDatasetNotEditable, messageType)
    {
      // ToArray makes a new array, so later changes to the caller's sequence do not alter
      // SupportedElementTypes. The same holds for source schemas and travel modes below.
      esriNetworkElementType[] _supportedElementTypes = supportedElementTypes?.ToArray();
      this.SupportedElementTypes =  _supportedElementTypes ?? new esriNetworkElementType[0];

      DatasetVersionType = datasetVersionType;
      SupportsTimeZone = supportsTimeZone;
      SupportsTraffic = supportsTraffic;
      SupportsSpeedUnitsDomain = supportsSpeedUnitsDomain;
      SupportsTransit = supportsTransit;
      IsShapefileBasedNetwork = isShapefileBasedNetwork;

      NDSourceSchema[] _ndSourceSchemas = ndSourceSchemas?.ToArray();
      NDSourceSchemas = _ndSourceSchemas ?? new NDSourceSchema[0];
      EvaluatorTypeGuidsToDisplayNames = evaluatorTypeGuidsToDisplayNames;

      NetworkTravelMode[] _travelModeModels = travelModeModels?.ToArray();
      TravelModeModels = _travelModeModels ?? new NetworkTravelMode[0];
      // A null default travel mode name is stored as an empty string, so readers never see null
      // here.
      NameOfDefaultTravelMode = nameOfDefaultTravelMode ?? string.Empty;
    }

    /// <summary>
    /// Passes other.DENDS, which is DEGDS cast to DENetworkDataset, so a copy of an instance whose
    /// dataset is not a DENetworkDataset ends up with a null dataset. The evaluator dictionary is
    /// shared by reference, while the arrays are copied again by ToArray.
    /// </summary>
    public DENetworkDatasetSchemaPropsBase(DENetworkDatasetSchemaPropsBase other)
      : this(
          other.SchemaItemInfoValue,
          other.DENDS,
          other.IsDatasetEditable,
          other.IsUsedByOpenedLayers,
          other.MessageDatasetNotEditable,
          other.MessageType,
          other.SupportedElementTypes,
          other.DatasetVersionType,
          other.SupportsTimeZone,
          other.SupportsTraffic,
          other.SupportsSpeedUnitsDomain,
          other.SupportsTransit,
          other.IsShapefileBasedNetwork,
          other.NDSourceSchemas,
          other.EvaluatorTypeGuidsToDisplayNames,
          other.TravelModeModels,
          other.NameOfDefaultTravelMode
        )
    { }
    #endregion constructors

    #region properties
    /// <summary>
    /// Null when DEGDS is null or is not a DENetworkDataset.
    /// </summary>
    public DENetworkDataset DENDS
    {
      get { return DEGDS as DENetworkDataset; }
    }

    public esriNetworkElementType[] SupportedElementTypes
    {
      get;
    }

    public short DatasetVersionType
    {
      get;
    }

    public bool SupportsTimeZone
    {
      get;
    }
    public bool SupportsTraffic
    {
      get;
    }
    public bool SupportsSpeedUnitsDomain
    {
      get;
    }
    public bool SupportsTransit
    {
      get;
    }
    public bool IsShapefileBasedNetwork
    {
      get;
    }
    public NDSourceSchema[] NDSourceSchemas
    {
      get;
    }
    public Dictionary<Guid, string> EvaluatorTypeGuidsToDisplayNames
    {
      get;
    }
    /// <summary>
    /// Unlike the other properties, the travel modes and default travel mode name can be replaced
    /// after construction, and a setter may assign null.
    /// </summary>
    public NetworkTravelMode[] TravelModeModels
    {
      get;
      set;
    }
    public string NameOfDefaultTravelMode
    {
      get;
      set;
    }
    #endregion
  }

  #endregion base classes for DEGeoDatasetModel and DENetworkDatasetModel

  #region eventing management

  /// <summary>
  /// Carries the kind of change and the set of network sources it applies to. Both can be
  /// reassigned by handlers.
  /// </summary>
  public sealed class ChangedNetworkSourceSetEventArgs : EventArgs
  {
    #region types, enums, class members, nested classes
    public enum CollectionChangeEnum
    {
      None,
      Add,
      Remove
    }
    #endregion types, enumums, class members, nested classes

    #region constructors
    public ChangedNetworkSourceSetEventArgs(CollectionChangeEnum collectionChangeType, HashSet<NetworkSource> networkSourceSet)
    {
      this.CollectionChangeType = collectionChangeType;
      this.NetworkSources = networkSourceSet;
    }
    #endregion constructors

    #region properties
    public CollectionChangeEnum CollectionChangeType
    {
      get;
      set;
    }
    public HashSet<NetworkSource> NetworkSources
    {
      get; 
      set;
    }
    #endregion properties
  }

  /// <summary>
  /// Updates the shared Added/Removed source sets in the update manager, then notifies subscribers
  /// of the change.
  /// </summary>
  public sealed class ChangedNetworkSourceSetEventPublisher
  {
    #region events
    public event EventHandler<ChangedNetworkSourceSetEventArgs> RaiseChangedNetworkSourceSetEvent;
    #endregion events

    #region public methods
    public void NotifyAddedNetworkSourceSet(HashSet<NetworkSource> networkSourceSet)
    {
      this.NotifyChangedNetworkSourceSet(ChangedNetworkSourceSetEventArgs.CollectionChangeEnum.Add, networkSourceSet);
    }

    public void NotifyRemovedNetworkSourceSet(HashSet<NetworkSource> networkSourceSet)
    {
      this.NotifyChangedNetworkSourceSet(ChangedNetworkSourceSetEventArgs.CollectionChangeEnum.Remove, networkSourceSet);
    }

    /// <summary>
    /// A null or empty set returns without touching the shared sets or raising the event, and so
    /// does None. For Add the set goes into the Added subset with Removed as the opposing subset,
    /// and Remove reverses them. An unrecognized enum value leaves the sets alone but still raises
    /// the event.
    /// </summary>
    public void NotifyChangedNetworkSourceSet(ChangedNetworkSourceSetEventArgs.CollectionChangeEnum collectionChangeType, HashSet<NetworkSource> networkSourceSet)
    {
      // Check for vacuous add/remove sets.
      if (networkSourceSet == null || networkSourceSet.Any() == false)
        return;

      // Both sets are read from the update manager type, so notifications from any publisher
      // instance update the same two sets.
      var sourceSetAddedTrueExclusive = NetworkDatasetSchemaPropertiesUpdateManager.AddedSourceSet;
      var sourceSetRemovedTrueExclusive = NetworkDatasetSchemaPropertiesUpdateManager.RemovedSourceSet;

      // Maintain true exclusivity of Added and Removed sets. E.g., if a source has been added and then removed, N times, only the last add-remove should count. Etc.
      switch (collectionChangeType)
      {
        case ChangedNetworkSourceSetEventArgs.CollectionChangeEnum.None:
          {
            return;
          }
        case ChangedNetworkSourceSetEventArgs.CollectionChangeEnum.Add:
          {
            EnumerableUtility.AddValuesToExclusiveSubset(networkSourceSet, sourceSetAddedTrueExclusive, sourceSetRemovedTrueExclusive);
            break;
          }
        case ChangedNetworkSourceSetEventArgs.CollectionChangeEnum.Remove:
          {
            EnumerableUtility.AddValuesToExclusiveSubset(networkSourceSet, sourceSetRemovedTrueExclusive, sourceSetAddedTrueExclusive);
            break;
          }
        default:
          break;
      }

      RaiseChangedNetworkSourceSetEvent?.Invoke(this, new ChangedNetworkSourceSetEventArgs(collectionChangeType, networkSourceSet));
    }
    #endregion public methods
  }

  // A class used to provide "ad hoc" ordinals, when requested (e.g., by group tab headers, or group "totals" in heading labels/item headers).
  public sealed class NamedCodePoints
  {
    #region private properties
    /// <summary>
    /// Each ordinal table holds nine glyphs for ordinals 1 through 9. Each property builds a new
    /// array, so a caller cannot alter the table seen by later lookups.
    /// </summary>
    private static char[] StandardDigits
    {
      get { return new char[] { '1', '2', '3', '4', '5', '6', '7', '8', '9', }; }
    }

    private static char[] FullStopDigits
    {
      get { return new char[] { '⒈', '⒉', '⒊', '⒋', '⒌', '⒍', '⒎', '⒏', '⒐' }; }
    }

    private static char[] CircledDigits
    {
      get { return new char[] { '①', '②', '③', '④', '⑤', '⑥', '⑦', '⑧', '⑨', }; }
    }

    private static char[] NegativeCircledDigits
    {
      get { return new char[] { '❶', '❷', '❸', '❹', '❺', '❻', '❼', '❽', '❾' }; }
    }
    #endregion private properties

    #region public methods
    /// <summary>
    /// Uses 1-based indexing: ordinal 3 with CircledDigit gives '③'. Zero or any value above the
    /// table length (9) gives '\0', and an unlisted display type falls back to the standard digits.
    /// </summary>
    public static char QueryOrdinalCodePoint(uint ordinalValue, OrdinalDisplayType type)
    {
      char[] digits = null;

      switch (type)
      {
        case OrdinalDisplayType.FullStop:
          digits = FullStopDigits;
          break;
        case OrdinalDisplayType.CircledDigit:
          digits = CircledDigits;
          break;
        case OrdinalDisplayType.NegativeCircledDigit:
          digits = NegativeCircledDigits;
          break;
        case OrdinalDisplayType.Standard:
        default:
          digits = StandardDigits;
          break;
      }

      uint numDigits = (System.UInt32)digits.Length;
      return ((ordinalValue < 1) || (ordinalValue > numDigits)) ? '\0' : digits[ordinalValue - 1];
    }
    #endregion public methods
  }
  #endregion eventing management

  #region cottage-level item header template and container style implementation

  /// <summary>
  /// In a two-level grouped view, returns the top-level template for groups with subgroups and the
  /// bottom-level template for groups of items. Non-group items and containers other than
  /// ContentPresenter get null.
  /// </summary>
  public sealed class DoubleGroupedItemsHeaderTemplateSelector : DataTemplateSelector
  {
    public DataTemplate TopLevelGroupItemHeaderTemplate { get; set; }

    public DataTemplate BottomLevelGroupItemHeaderTemplate { get; set; }

    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
      CollectionViewGroup group = item as CollectionViewGroup;
      if (group == null)
        return null;

      // Don't create templates for anything but ContentPresenters
      if (container is ContentPresenter == false)
        return null;

      return group.IsBottomLevel == false ? TopLevelGroupItemHeaderTemplate : BottomLevelGroupItemHeaderTemplate;
    }
  }

  /// <summary>
  /// Chooses the group container style by group level, matching the header template selector above.
  /// Anything that is not a CollectionViewGroup inside a GroupItem gets null.
  /// </summary>
  public sealed class DoubleGroupedItemsContainerStyleSelector : StyleSelector
  {
    public Style TopLevelStyle { get; set; }

    public Style BottomLevelStyle { get; set; }

    public override Style SelectStyle(object item, DependencyObject container)
    {
      CollectionViewGroup group = item as CollectionViewGroup;
      if (group == null)
        return null;

      // Don't create styles for anything but GroupItems
      if (container is GroupItem == false)
        return null;

      return group.IsBottomLevel == false ? TopLevelStyle : BottomLevelStyle;
    }
  }
  #endregion cottage-level item header template and container style implementation

  #region Source ViewModel "base"

  /// <summary>
  /// Base view model for one network source. It wraps a NetworkSourceSchemaPackage held in Model
  /// and exposes the source's fields for binding, with an unset-state placeholder first.
  /// </summary>
  public abstract class NetworkSourceViewModelBase : ViewModelBase, IDataErrorInfo
  {
    #region private fields
    private bool _isActive;
    private readonly CultureInfo _cultureInfo;

    /// <summary>
    /// A placeholder field entry placed first in SourceFields, standing for the state where no real
    /// field is chosen.
    /// </summary>
    private SourceFieldViewModel _indicatorOfUnsetStateSourceField;
    /// <summary>
    /// Used both for WPF cross-thread collection synchronization and to guard the SourceFields
    /// accessors.
    /// </summary>
    private readonly object _sourceFieldsLock;

    private ObservableCollection<SourceFieldViewModel> _sourceFields;
    #endregion private fields

    #region ctors
    /// <summary>
    /// With a null package the constructor returns early and IsInitialized stays false. Otherwise
    /// the lock and collection must exist before EnableCollectionSynchronization and
    /// InitializeFields use them. _isActive is written to the field directly rather than through
    /// IsActive, and IsInitialized becomes true only after the fields are built.
    /// </summary>
    protected NetworkSourceViewModelBase(NetworkSourceSchemaPackage sourceSchemaPackage, bool isActive, CultureInfo cultureInfo)
    {
      IsInitialized = false;

      if (sourceSchemaPackage == null)
        return;

      this.Model = sourceSchemaPackage;
      _cultureInfo = cultureInfo;
      this.SourceName = this.SourceSchema.TableName;
      this.NetworkElementType = (esriNetworkElementType)this.SourceSchema.NetworkElementType;

      _sourceFieldsLock = new object();
      _sourceFields = new ObservableCollection<SourceFieldViewModel>();

      // Enable synchronization for the collection
      BindingOperations.EnableCollectionSynchronization(_sourceFields, _sourceFieldsLock);
      InitializeFields();

      this._isActive = isActive;
      IsInitialized = true;
    }
    #endregion ctors

    #region properties
    /// <summary>
    /// Null means the IDataErrorInfo contract reports no object-level error.
    /// </summary>
    public string Error
    {
      get { return null; }
    }

    /// <summary>
    /// Returns an empty string for every property name, which IDataErrorInfo treats as no
    /// validation error.
    /// </summary>
    public string this[string propertyName]
    {
      get
      {
        string result = string.Empty;

        if (propertyName == "SourceName")
        {
          var sourceName = SourceName; var modelName = SourceModel.Name;

          result = string.Empty;
        }

        return result;
      }
    }

    internal NetworkSourceSchemaPackage ModelSourceSchemaPackage
    {
      get { return this.Model as NetworkSourceSchemaPackage; }
    }

    public NetworkSource SourceModel
    {
      get { return ModelSourceSchemaPackage.SourceModel; }
    }

    public NDSourceSchema SourceSchema
    {
      get { return ModelSourceSchemaPackage.SourceSchema; }
    }

    internal NetworkSourceSettingsSchemaProps SchemaProps
    {
      get { return ModelSourceSchemaPackage.SchemaProps; }
    }

    internal bool IsInitialized
    {
      get; set;
    }
    /// <summary>
    /// The supplied culture is used only in framework test mode and only when one was given;
    /// otherwise the current thread's culture applies.
    /// </summary>
    public CultureInfo FormatProvider
    {
      get
      {
        return FrameworkApplication.TestMode && _cultureInfo != null ? _cultureInfo : System.Threading.Thread.CurrentThread.CurrentCulture;
      }
    }

    public string SourceName
    {
      get; 
    }

    public esriNetworkElementType NetworkElementType
    {
      get;
    }

    public bool IsActive
    {
      get { return _isActive; }
      set
      {
        SetProperty(ref _isActive, value, () => IsActive);
      }
    }

    /// <summary>
    /// The position in DefaultNetworkElementTypeSortOrders gives Edge 0, Junction 1 and Turn 2. Any
    /// other element type gives -1, so it sorts before edges.
    /// </summary>
    public int NetworkElementTypeSortOrder
    {
      get
      {
        int idx = Array.FindIndex(DefaultNetworkElementTypeSortOrders, (value) => { return value == this.NetworkElementType; });
        return (idx < 0) ? -1 : idx;
      }
    }

    /// <summary>
    /// A new array is built on every access, so callers cannot reorder the shared ordering.
    /// </summary>
    internal static esriNetworkElementType[] DefaultNetworkElementTypeSortOrders
    {
      // [ esriNetworkEdgeElement, esriNetworkJunctionElement, esriNetworkTurnElement ]
      get { return new esriNetworkElementType[] {esriNetworkElementType.Edge, esriNetworkElementType.Junction, esriNetworkElementType.Turn}; }
    }

    public SourceFieldViewModel IndicatorOfUnsetStateSourceField
    {
      get { return this._indicatorOfUnsetStateSourceField; }
      set { this.SetProperty(ref _indicatorOfUnsetStateSourceField, value, () => IndicatorOfUnsetStateSourceField); }
    }

    /// <summary>
    /// The lock guards only reading and replacing the collection reference. A replacement goes
    /// through SetProperty, so binding sees the change.
    /// </summary>
    public ObservableCollection<SourceFieldViewModel> SourceFields
    {
      get
      {
        lock (_sourceFieldsLock)
        {
        return _sourceFields;
        }
      }

      set
      {
        lock (_sourceFieldsLock)
        {
        SetProperty(ref _sourceFields, value, () => SourceFields);
        }
      }
    }

    #endregion properties

    #region private methods
    /// <summary>
    /// If the name and type arrays differ in length, including when one is null, no real fields are
    /// added and only the placeholder remains. For example, names [A, B], types [t0, t1] and
    /// SubtypeFieldIndex 1 give [placeholder, A(0), B(1, subtype)]. The placeholder is stored in
    /// its backing field before the list is added under the lock.
    /// </summary>
    private void InitializeFields()
    {
      var result = new List<SourceFieldViewModel>();

      var fieldNames = this.SourceSchema.FieldNames;
      var fieldTypes = this.SourceSchema.FieldTypes;
      int numFieldNames = fieldNames?.Length ?? 0;
      int numFieldTypes = fieldTypes?.Length ?? 0;
      var fieldsTypeIndex = this.SourceSchema.SubtypeFieldIndex;
      var sourceFieldsTemp = new List<SourceFieldViewModel>();

      if (numFieldNames != numFieldTypes)
        numFieldNames = 0;

      for (int ifield = 0; ifield < numFieldNames; ifield++)
      {
        var sourceField = new SourceFieldViewModel(ifield, fieldNames[ifield], (esriFieldType)fieldTypes[ifield], ifield == fieldsTypeIndex, null);
        sourceFieldsTemp.Add(sourceField);
      }

      _indicatorOfUnsetStateSourceField = SourceFieldViewModel.IndicatorOfUnsetStateSourceFieldFactory();
      result.Add(_indicatorOfUnsetStateSourceField);
      result.AddRange(sourceFieldsTemp);

      lock (_sourceFieldsLock)
      {
      _sourceFields.AddRange(result);
    }
    }

    /// <summary>
    /// Null sorts before non-null, then lower NetworkElementTypeSortOrder comes first, then
    /// SourceName is compared ordinally ignoring case. Each access creates a new comparer.
    /// </summary>
    public static Comparer<NetworkSourceViewModelBase> DefaultSortComparerBaseT
    {
      get
      {
        return Comparer<NetworkSourceViewModelBase>.Create((x, y) =>
        {
          if (x == null || y == null)
            return x == null && y == null ? 0 : x != null ? 1 : -1;
          int res = 0;
          if (x.NetworkElementTypeSortOrder != y.NetworkElementTypeSortOrder)
            return x.NetworkElementTypeSortOrder < y.NetworkElementTypeSortOrder ? -1 : 1;

          res = String.Compare(x.SourceName, y.SourceName, StringComparison.OrdinalIgnoreCase);
          if (res != 0)
            return res;
          else return 0;
        });
      }
    }
    /// <summary>
    /// Gives the same ordering as a non-generic IComparer, for callers that cannot take the generic
    /// comparer.
    /// </summary>
    public static System.Collections.IComparer DefaultSortComparerBase
    {
      get { return DefaultSortComparerBaseT; }
    }

    /// <summary>
    /// A Comparison-shaped wrapper around the same ordering, usable with methods such as List.Sort.
    /// </summary>
    public static int CompareBase(NetworkSourceViewModelBase x, NetworkSourceViewModelBase y)
    {
      return NetworkSourceViewModelBase.DefaultSortComparerBaseT.Compare(x, y);
    }
    #endregion private methods
  }

  #endregion Source ViewModel "base"
}
