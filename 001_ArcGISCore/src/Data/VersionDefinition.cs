using System;
using System.ComponentModel;

namespace ArcGIS.Core.Data;

/// <summary>
/// Gets the definition of a <see cref="Version">version</see>.
/// </summary>
public class VersionDefinition
{
    /// <summary>
    /// This is a read-only snapshot; the values are copied in once and nothing here updates them
    /// later.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal VersionDefinition(string name, string description, VersionAccessType accessType, DateTime createdDate, DateTime modifiedDate)
    {
        Name = name;
        Description = description;
        AccessType = accessType;
        CreatedDate = createdDate;
        ModifiedDate = modifiedDate;
    }

    /// <summary>
    /// Gets the name of the version.
    /// </summary>
    public string Name { get; }

    /// <summary>
    /// Gets the access mode of the version.
    /// </summary>
    /// <remarks>
    /// Returns <see cref="VersionAccessType"/>.<c>VersionAccessType.Private</c> for traditional-versioned datasets.
    /// </remarks>
    public VersionAccessType AccessType { get; }

    /// <summary>
    /// Gets the user-defined description of the version.
    /// </summary>
    public string Description { get; }

    /// <summary>
    /// Gets the created date and time of the version.
    /// </summary>
    public DateTime CreatedDate { get; }

    /// <summary>
    /// Gets the last modified date and time of the version.
    /// </summary>
    public DateTime ModifiedDate { get; }
}
