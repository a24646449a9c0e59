namespace ArcGIS.Desktop.Core.Portal
{
    /// <summary>
    /// Represents an item's role within a project
    /// </summary>
    internal enum Access
    {
        /// <summary>
        /// No access
        /// </summary>
        None = 0,

        /// <summary>
        /// Private - Only the owner and administrators have access.
        /// </summary>
        Private = 1,

        /// <summary>
        /// Public - Everyone has access.
        /// </summary>
        Public = 2,

        /// <summary>
        /// Shared - Only the owner, the groups, and administrators have access.
        /// </summary>
        Shared = 3,

        /// <summary>
        /// Organization - Everyone in the organization has access.
        /// </summary>
        Organization = 4
    }
}
