using System.ComponentModel;

namespace ArcGIS.Core.Data;

/// <summary>
/// Contains information about a <see cref="Version">version</see>.
/// </summary>
/// <remarks>
/// An instance of this class is used as a paramater to the <see cref="Version.Alter">Alter</see> and 
/// <see cref="VersionManager.CreateVersion(VersionDescription)">CreateVersion</see> methods.
/// </remarks>
public sealed class VersionDescription
{
    /// <summary>
    /// Initializes a new instance of the <see cref="VersionDescription"/> class.
    /// </summary>
    public VersionDescription() { }

    /// <summary>
    /// Initializes a new instance of the <see cref="VersionDescription"/> class.
    /// </summary>
    /// <param name="name">The user-defined name for a version. The case is maintained but the 
    /// maximum name length is limited to 58 bytes for traditional versioned databases.</param>
    /// <param name="description">The user-defined version description.</param>
    /// <param name="accessType">The access mode of the version.</param>
    public VersionDescription(string name,
                          string description,
                          VersionAccessType accessType)
    {
        Name = name;
        Description = description;
        AccessType = accessType;
    }

    /// <summary>
    /// Gets or sets the user-defined name for a version. The case is maintained but the 
    /// maximum name length is limited to 58 bytes for traditional versioned databases.
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// Gets or sets the user-defined version description.
    /// </summary>
    public string Description { get; set; }

    /// <summary>
    /// Gets or sets the access mode of the version.
    /// </summary>
    public VersionAccessType AccessType { get; set; }
}
