using System;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// The feature layer as the other parts see it through IInternalBasicFeatureLayer and
  /// IInternalFeatureCacheInfo: selecting by object IDs, the feature class's document, attachments,
  /// undo and redo, bind variables, and the feature cache as the engine reports it.
  /// </summary>
  public abstract partial class BasicFeatureLayer : IInternalBasicFeatureLayer, IInternalFeatureCacheInfo
  {
    /// <summary>Makes exactly these features the layer's selection in its map.</summary>
    Task IInternalBasicFeatureLayer.SelectByFeatureIds(long[] ids) => QueuedTask.Run(() => SetSelectedIDsInEngine(ids));

    /// <summary>The document of the feature class the layer draws, as the engine describes it; null when its source is no feature class.</summary>
    Task<DEFeatureClass> IInternalBasicFeatureLayer.QueryFeatureClass() =>
      QueuedTask.Run(() => XmlUtil.DeserializeXMLEx<DETable>(MappingModule.Current.MapAuthoringService.GetFeatureClass(ProjectID, Map?.URI, URI), false) as DEFeatureClass);

    /// <summary>Whether the layer's features have attachments, as the engine's popup service answers it.</summary>
    Task<bool> IInternalBasicFeatureLayer.HasAttachmentsAsync() =>
      QueuedTask.Run(() => ServiceManager.Find<IPopupService>().HasAttachments(ProjectID, ID));

    /// <summary>The editor's answer for the layer; null when the editing module is not there.</summary>
    bool? IInternalBasicFeatureLayer.SupportsUndoRedo() => Editor.Current?.SupportsUndoRedo(this);

    /// <summary>Whether a bind variable of the layer's definition query binds the geometry column (its variable names the shape field); on the worker thread.</summary>
    bool IInternalBasicFeatureLayer.HasGeometryBindVariable()
    {
      CIMBindVariable[] bindVariables = (GetDefinition() as CIMBasicFeatureLayer)?.FeatureTable?.BindVariables;
      if (bindVariables == null || bindVariables.Length == 0)
        return false;
      using Table table = GetTable();
      using FeatureClassDefinition tableDefinition = (table as FeatureClass)?.GetDefinition();
      string shapeField = tableDefinition?.GetShapeField();
      return !string.IsNullOrEmpty(shapeField) && bindVariables.Any(variable => string.Equals(variable?.VariableName, shapeField, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>Whether the layer's feature class supports the feature cache manager, as the engine reports it; false when unreported.</summary>
    bool IInternalFeatureCacheInfo.FeatureClassSupportsFeatureCacheMgr =>
      GetProperty(LayerProperty.FeatureCacheMgrSupported) is { } supported && Convert.ToBoolean(supported);

    /// <summary>The layer's feature cache, as the engine reports it; none when unreported.</summary>
    FeatureCacheType IInternalFeatureCacheInfo.FeatureCacheType =>
      GetProperty(LayerProperty.FeatureCacheType) is { } type ? (FeatureCacheType)Convert.ToInt32(type) : FeatureCacheType.None;
  }
}
