namespace ServiceContracts
{
    // NOTE: Systems uses external assemblies that depend on this
    // enum not being modified. For example enumValues are persisted.
    // If you don't know where we use a file, ask PO or BA under whos purview
    // the code falls under
    /// <summary>
    /// Enumeration sent to the server for the type of service that is being uploaded.
    /// </summary>
    internal enum D2MServiceType
    {
        /// <summary>
        /// Explicit values are persisted and sent to the server, so never renumber them.
        /// </summary>
        SceneServer = 0,
        MapServer = 1,
        FeatureServer = 2,
        ImageServer = 3,
        Map = 4,
        Tiles3DServer = 5
    }
}
