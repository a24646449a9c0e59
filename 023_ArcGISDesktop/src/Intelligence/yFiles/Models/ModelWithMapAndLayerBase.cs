using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Intelligence.yFiles.Interfaces;
using ArcGIS.Desktop.Mapping;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Intelligence.yFiles.Models
{
  /// <summary>
  /// Adds a layer reference to a model that already knows its map.
  /// </summary>
  internal class ModelWithMapAndLayerBase : ModelWithMapBase, IModelWithMapAndLayerBase
  {
    #region Private Fields

    private string _layerUri;

    #endregion Private Fields

    #region Public Properties

    [JsonProperty]
    public string LayerUri
    {
      get => _layerUri;
      protected set => SetProperty(ref _layerUri, value);
    }

    #endregion Public Properties

    #region Public Methods
    // I have to add this not in the interface because yFiles Json serializer can't handle both Property and member function with the same name.
    public MapMember GetMapMember()
    {
      // ReSharper disable once ExceptionNotDocumentedOptional
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      // A blank layer URI or a missing map yields null rather than an exception.
      if (string.IsNullOrWhiteSpace(LayerUri))
        return null;
      Map map = GetMap();
      if (map == null)
        return null;
      return map.GetLayerOrStandaloneTable(LayerUri);
    }

    /// <summary>
    /// Schedules GetMapMember on the queued worker thread, where its thread check passes.
    /// </summary>
    public virtual Task<MapMember> GetMapMemberAsync()
    {
      return QueuedTask.Run(GetMapMember);
    }

    #endregion Public Methods
  }
}
