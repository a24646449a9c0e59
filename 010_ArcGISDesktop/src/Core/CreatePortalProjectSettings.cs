using ArcGIS.Desktop.Internal.Core.Properties;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Core
{
  public class CreatePortalProjectSettings
  {
    internal CreatePortalProjectSettings()
    {
      // Portal projects default to the Catalog template instead of the enum's default value.
      TemplateType = TemplateType.Catalog;
      ShareToOrganization = false;
      // The lists start empty rather than null, so callers can add group IDs and tags without a
      // null check.
      GroupIDs = new List<string>();
      Tags = new List<string>();
    }

    /// <summary>The new project template type</summary>
    public TemplateType TemplateType { get; set; }

    /// <summary>The new project name</summary>
    public string Name { get; set; }

    /// <summary>The folder id where project materials will be stored</summary>
    public string FolderID { get; set; }

    /// <summary>The new project summary</summary>
    public string Summary { get; set; }

    /// <summary>
    /// False keeps the new project unshared with the organization.
    /// </summary>
    public bool ShareToOrganization { get; set; }

    public List<string> GroupIDs { get; set; }

    public List<string> Tags { get; set; }

    public string DefaultFolderPath { get; set; }
    public string DefaultGeodatabasePath { get; set; }
    public string DefaultToolboxPath { get; set; }
  }
}
