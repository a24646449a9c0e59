using ArcGIS.Desktop.Core.Sharing;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// Publishing module inteface that defines extended capabilities
  /// </summary>
  public interface ISharingModule
  {
    /// <summary>
    /// Get a list of portal folders with a progressor.
    /// </summary>
    /// <param name="repositoryID">ID of the portal connection. 0 is the default portal connection.</param>
    /// <param name="progressor">Progressor</param>
    /// <param name="connectionID">The connection id which the folders are found. If not found it will connection id will be -1.</param>
    /// <returns>array of folder names. if none it will return a null array. If any expcetion it will throw it.</returns>
    Task<string[]> GetPortalFoldersAsync(int repositoryID, Progressor progressor, int connectionID = -1);

    /// <summary>
    /// Get specific values from the server
    /// </summary>
    /// <param name="repositoryID">ID of the server connection. 0 is the default server connection.</param>
    /// <param name="connectionID">The connection id which the folders are found. If not found it will connection id will be -1.</param>
    /// <param name="valueName">Name of the value</param>
    /// <param name="categoryName">Sharing custom category</param>
    /// <param name="useCache">should we use the active session cache. If set to false it will not create or use the active session</param>
    /// <param name="progressor">Progressor</param>
    /// <returns>Some object might be a string value, number or an array</returns>
    Task<object> GetServerValueAsync(int repositoryID, string connectionID, string valueName, string categoryName, bool useCache, Progressor progressor = null);

    /// <summary>
    /// An active session is a cached active session to the portal. Publishing to a portal will create a cached active session
    /// This marks the cachedActiveSession to be active.
    /// </summary>
    /// <returns>returns true if there was an active session. returns false if there is no active session.</returns>
    bool SetCachedSharingSessionToActive();

    /// <summary>
    /// This creates an active session to the server. Because of security reasons we are only going to use the cachedActiveSession
    /// through publishing or creating.
    /// </summary>
    /// <param name="cacheActiveSharingSession">if it is true it will store this session as an active session. If set to false it will always create a new session unless setting to use the active session.</param>
    /// <returns>True if creating an active session was succesfful.</returns>
    Task<bool> CreateSharingSessionAsync(bool cacheActiveSharingSession);

    /// <summary>
    /// Get an instance to the Sharing content provider utilities
    /// </summary>
    /// <returns></returns>
    ISharingUtilities GetSharingUtilities();

    /// <summary>
    /// Checking if the service or web map name and title exist
    /// </summary>
    /// <param name="name">Name of the service or the web map</param>
    /// <param name="title">Title of the service or web map</param>
    /// <param name="folder">Folder for the service</param>
    /// <param name="itemType">Type of website/service</param>
    /// <param name="serviceSubType">The webmap subtype. if index than it will be "Indexing Tools".</param>
    /// <param name="itemID">Item Id of the websmap/service</param>
    /// <param name="createDate">Create date if we are looking for a specific item</param>
    /// <param name="accessAndSecurity">If we are checking for name, title or ID than leave this null</param>
    /// <returns></returns>
    Task<bool> DoesServerItemExistAsync(string name = "", string title = "", string folder = "", int itemType = 0,
      string serviceSubType = "", string itemID = "", string createDate = "", string accessAndSecurity = "");

    /// <summary>
    /// Updating the portal connections and items if needed. Call this within the Project.Open and you should only do this once!
    /// </summary>
    Task UpdatePortalConnectionsAsync();

    /// <summary>
    /// True if the name of the web map doesn't exist in the server.
    /// </summary>
    /// <param name="rootName">The root of the web map.</param>
    /// <param name="folder">The name of the folder of the webmap</param>
    /// <param name="itemType">type of web map</param>
    /// <returns>A unique name or empty if there is an error</returns>
    Task<string> GetUniqueNameAsync(string rootName = "", string folder = "", int itemType = 0);
  }
}
