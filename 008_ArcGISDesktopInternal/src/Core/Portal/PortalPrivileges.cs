/*
 * Enumerations describing portal privileges: a realm, a role and a privilege type. Every member is
 * numbered implicitly, so inserting a member before the end shifts the values of all later ones.
 */
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.Core.Portal
{
  public enum PortalPrivilegeRealm
  {
    Portal,
    Features,
    OpenData,
    Premium,
    Marketplace,
    /// <summary>
    /// EditorBrowsable Never only hides Unknown from editor completion and does not stop code from
    /// using it. Because Unknown comes last here and in PortalPrivilegeRole, the default values of
    /// those enums are Portal and Administrator.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    Unknown
  }

  public enum PortalPrivilegeRole
  {
    Administrator,
    Publisher,
    User,
    [EditorBrowsable(EditorBrowsableState.Never)]
    Unknown
  }

  public enum PortalPrivilegeType
  {
    /// <summary>
    /// Unknown is first in this enum, so it is 0 and is the default of PortalPrivilegeType.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    Unknown,
    Edit,
    FullEdit,
    Manage,
    Purchase,
    StartTrial,
    DesignateGroup,
    OpenDataAdmin,
    AssignToGroups,
    ChangeUserRoles,
    DeleteGroups,
    DeleteItems,
    DeleteUsers,
    DisableUsers,
    InviteUsers,
    ManageLicenses,
    ReassignGroups,
    ReassignItems,
    ReassignUsers,
    UpdateGroups,
    UpdateItems,
    UpdateUsers,
    ViewGroups,
    ViewItems,
    ViewUsers,
    PublishFeatures,
    PublishTiles,
    CreateGroup,     
    CreateItem,      
    JoinGroup,       
    JoinNonOrgGroup, 
    ShareGroupToOrg, 
    ShareGroupToPublic, 
    ShareToGroup,    
    ShareToOrg,      
    ShareToPublic,   
    Demographics,    
    Elevation,       
    Geocode,          
    Geoenrichment,    
    Networkanalysis,   
    Spatialanalysis,  
    ManageEnterpriseGroups,  
    PublishScenes, 
    ViewOrgUsers, 
    ViewOrgItems, 
    ViewOrgGroups, 
    GeoAnalytics, 
    RasterAnalysis,
    CreateUpdateCapableGroup
  }
}
