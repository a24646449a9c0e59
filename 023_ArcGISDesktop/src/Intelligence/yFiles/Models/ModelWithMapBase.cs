/*
 * Base for link chart models tied to a map: keeps the map's URI as a change-notifying,
 * JSON-serialized property and resolves it to a live Map from the current project's map items,
 * directly or queued through QueuedTask.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Intelligence.yFiles.Interfaces;
using Newtonsoft.Json;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Intelligence.yFiles.Models
{
  internal class ModelWithMapBase : PropertyChangedBase, IModelWithMapBase
  {
    #region Private Fields

    private string _mapUri;

    #endregion Private Fields

    #region Public Properties

    [JsonProperty]
    public string MapUri
    {
      get => _mapUri;
      protected set => SetProperty(ref _mapUri, value);
    }

    #endregion Public Properties

    #region Public Interface Methods
    /// <summary>
    /// Returns null for a blank URI or when no project item has that path; runs the interop thread
    /// check first.
    /// </summary>
    public virtual ArcGIS.Desktop.Mapping.Map GetMap()
    {
      // ReSharper disable once ExceptionNotDocumentedOptional
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      // The project's map item whose path is the map URI opens the map.
      return string.IsNullOrWhiteSpace(MapUri) ? null : System.Linq.Enumerable.FirstOrDefault(ArcGIS.Desktop.Core.Project.Current.GetItems<ArcGIS.Desktop.Mapping.MapProjectItem>(), item => item.Path == _mapUri)?.GetMap();
    }

    /// <summary>
    /// QueuedTask.Run moves the lookup onto the thread GetMap's check expects, so UI-thread callers
    /// can await it.
    /// </summary>
    public virtual Task<ArcGIS.Desktop.Mapping.Map> GetMapAsync()
    {
      return QueuedTask.Run(GetMap);
    }
    #endregion Public Interface Methods
  }
}
