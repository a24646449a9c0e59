using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using ESRI.ArcGIS.ItemIndex;
using LocalResources = ArcGIS.Desktop.Internal.Mapping.LocalResources;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// What the map's adding of items goes through besides the engine's add: the mapping module the
  /// services are found on, the path of the layer that gets the data and the placement arguments.
  /// </summary>
  public sealed partial class Map
  {
    private static MappingModule _mappingModule => MappingModule.Current;

    /// <summary>The item types of building models in a cloud connection, which are downloaded before they are added.</summary>
    private static readonly HashSet<string> _bimCloudItemTypeIDs = new HashSet<string> { "bimCloud_dwg", "bimCloud_dxf", "bimCloud_dgn", "bimCloud_rvt", "bimCloud_ifc" };

    /// <summary>Whether the item is of a kind this map (its type and viewing mode) takes.</summary>
    private bool CanAddItemInfo(ItemInfoValue itemInfoValue) => CanAdd(itemInfoValue.typeID, MapType, DefaultViewingMode, itemInfoValue.type);

    /// <summary>The item with the name the catalog gives its path when it has none.</summary>
    private static ItemInfoValue EnsureItemInfoNameFromCatalog(ItemInfoValue itemInfoValue)
    {
      if (string.IsNullOrEmpty(itemInfoValue.name) && !string.IsNullOrEmpty(itemInfoValue.catalogPath))
        itemInfoValue.name = ItemInfoHelper.GetItemInfoValue(itemInfoValue.catalogPath)?.name ?? System.IO.Path.GetFileName(itemInfoValue.catalogPath);
      return itemInfoValue;
    }

    /// <summary>Adds the 3D tiles data of the items (files or services) at the top of the map.</summary>
    private void AddTiles3DItemInfos(List<ItemInfoValue> tiles3DItemInfos)
    {
      var args = new CreateLayerArgs { repositoryID = Project.Current.GetID(), mapURI = URI, insertIndex = -1, autoZoomOnLayerAdded = 1 };
      foreach (ItemInfoValue itemInfoValue in tiles3DItemInfos)
        _mappingModule.MapAuthoringService.AddTiles3DData(args, itemInfoValue.catalogPath, ArcGIS.Core.CIM.Tiles3DLayerType.Tiles3D);
    }

    /// <summary>The progress shown while the items are added, and what closes it.</summary>
    private static (Progressor progressor, IDisposable progressorSource) CreateAddDataProgressor(int itemCount)
    {
      var progressorSource = new ProgressorSource(LocalResources.AddDataRes.AddDataProgressorCaption, itemCount < 2);
      return (progressorSource.Progressor, progressorSource);
    }

    /// <summary>Tells the user what went wrong in an add: the failure, else the messages of the items not added.</summary>
    private static void CreateAddDataMessage(Exception exception, string[] errorMessages)
    {
      string message = exception?.Message;
      if (exception == null && errorMessages != null && errorMessages.Any(m => !string.IsNullOrEmpty(m)))
        message = string.Join(Environment.NewLine, errorMessages.Where(m => !string.IsNullOrEmpty(m)));
      if (string.IsNullOrEmpty(message))
        return;
      Utilities.StartOnUIThread(() => DialogManager.ShowMessageBox(message, LocalResources.AddDataRes.AddDataWarningCaption, MessageBoxButton.OK, MessageBoxImage.Warning));
    }

    /// <summary>The URI of the group layer of the ID that takes the data; empty for the map itself (-1) or an ID it has no layer of.</summary>
    internal string FindLayerPath(int layerContainerID) =>
      layerContainerID == -1 ? string.Empty : ((ILayerContainerInternal)this).FindLayer(layerContainerID, true)?.URI ?? string.Empty;

    /// <summary>The placement of data added to the map: the container, index and name, the kind the data must be, its drawing and hint.</summary>
    private CreateLayerArgs MakeCreateLayerArgs(string parentLayerPath, int insertIndex, string layerName, AddDataTypeEnforcement typeEnforcement,
      LayerDrawingDefinition layerDrawingDefinition, string layerCreateHint, bool autoGroup) =>
      new CreateLayerArgs
      {
        repositoryID = Project.Current.GetID(),
        mapURI = URI,
        parentLayerURI = parentLayerPath,
        insertIndex = insertIndex,
        layerName = layerName,
        typeEnforcement = typeEnforcement,
        LayerCreationParameters = layerDrawingDefinition?.GetProperties(),
        layerCreateHint = layerCreateHint,
        autoGroup = autoGroup,
        autoZoomOnLayerAdded = 1
      };
  }
}
