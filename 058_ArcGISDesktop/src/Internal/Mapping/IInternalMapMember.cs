using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// common characteristics for map members
  /// </summary>
  public interface IInternalMapMember
  {

    /// <summary>
    /// get the table flags for this map member
    /// </summary>
    TableFlags TableFlags { get; }

    /// <summary>
    /// get set the workspace name
    /// </summary>
    string WorkspaceName { get; set; }

    /// <summary>
    /// get/set the instance's database platform.
    /// </summary>
    /// <remarks>
    /// ArcGIS User Guide: Geodatabase Maintenance. Using ArcGIS Desktop Help. Identifying your database platform. Oracle, SQL Server, IBM DB2, Progress DataBlade, POSTGRESQL</remarks>
    /// <seealso cref="IDatabaseProperties"/>
    int DatabasePlatform { get; set; }

    /// <summary>
    /// Gets the number of rows in the layer's (or table's) selection set.
    /// </summary>
    /// <seealso cref="ZeroSelected"/>
    int SelectedCount { get; }

    /// <summary>
    /// Indicates whether or not the layer (or table) has a selection set of zero rows.
    /// </summary>
    /// <seealso cref="SelectedCount"/>
    bool ZeroSelected { get; }

    /// <summary>
    /// Gets the user name associated with the workspace (of the data source) of the layer (or table).
    /// </summary>
    string DBUserName { get; }

    /// <summary>
    /// The data connection describing where this map member's data comes from. It is settable, so
    /// replacing it points the member at a different source; other workspace details such as
    /// WorkspaceName are separate properties and are not changed by this setter.
    /// </summary>
    CIMDataConnection DataConnection { get; set; }

    /// <summary>
    /// The numeric ID of this map member. It is settable, so code that caches members by ID must be
    /// refreshed if the ID is reassigned. It is distinct from MemberIDHonoringServiceSubMember,
    /// which may differ for members nested under services.
    /// </summary>
    int ID { get; set; }

    /// <summary>
    /// The category string used for this member's ortho workspace item. It is a free string with
    /// get and set and has no validation in this contract, so callers must supply a value that
    /// matches the categories they expect to compare against.
    /// </summary>
    string OrthoWorkspaceItemCategory { get; set; }

    /// <summary>
    /// Renames the map member
    /// </summary>
    /// <param name="newName">The new name</param>
    /// <param name="progressor">The progressor</param>
    /// <exception cref="NameConflictException">If the rename would create a name conflict</exception>
    /// <exception cref="InvalidNameException">If the specified layer name is invalid</exception>
    /// <exception cref="UserCredentialsRequiredException">If the rename requires a valid workspace db connection then the user will be prompted to enter the
    /// correct username and password. This exception will be thrown if the user omits the entry or cancels the UI prompt.</exception>
    Task RenameAsync(string newName, Progressor progressor);

    /// <summary>
    /// gets the field descriptions for the mapmember - with friendly names etc
    /// </summary>
    /// <returns>Awaitable task. Corresponding .Result will be the field descriptions</returns>
    Task<FieldDescription[]> GetFieldDescriptions();
    /// <summary>
    /// get set the can export data flag
    /// </summary>
    bool CanExportData { get; set; }

    /// <summary>
    /// Is versioning enabled
    /// </summary>
    bool Versioned { get; }

    /// <summary>
    /// Does this map member have any charts?
    /// </summary>
    /// <remarks>For raster layers, this is always false.</remarks>
    bool HasCharts { get; }

    /// <summary>
    /// Should sibilings  nested under services follow the menu level id?
    /// </summary>
    int MemberIDHonoringServiceSubMember { get; }

    /// <summary>
    /// Should IsObjects URI follow serviceIDHonoringServiceSubMember?
    /// </summary>
    string MemberURIHonoringServiceSubMember { get; }
  }
}
