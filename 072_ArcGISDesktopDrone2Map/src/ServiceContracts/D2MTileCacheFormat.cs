namespace ServiceContracts
{
    // NOTE: Systems uses external assemblies that depend on this
    // enum not being modified. For example enumValues are persisted.
    // If you don't know where we use a file, ask PO or BA under whos purview
    // the code falls under
    /// <summary>
    /// Image format to use for image tiles during export. NOTE: If MRF, then this is always MIXED.
    /// </summary>
    internal enum D2MTileCacheFormat
    {
        /// <summary>
        /// Numbers are persisted and must stay fixed.
        /// </summary>
        PNG = 0,
        LERC = 1
    }
}
