namespace ServiceContracts
{
    // NOTE: Systems uses external assemblies that depend on this
    // enum not being modified. For example enumValues are persisted.
    // If you don't know where we use a file, ask PO or BA under whos purview
    // the code falls under
    /// <summary>
    /// Catch-all enumeration for catalogable items which may get uploaded to portal. Also used for the "output type" that we identify with when working
    /// with a project. We duplicate the product type that the workload uses to identify work into a more abstract type
    /// on the server (in addition to arg-based standalone branches).
    /// </summary>
    internal enum D2MOutputItemType
    {
        // don't change the order of these enumerations
        Unknown,
        /// <summary>
        /// Values are persisted and read by external assemblies: only add at the end, never reorder
        /// or insert. Unknown is 0, FlightData is 1.
        /// </summary>
        FlightData,
        Gcp,
        Orthomosaic,
        Dsm,
        Dtm,
        DsmContours,
        DtmContours,
        SlpkMesh3D,
        SlpkMeshDSM,
        LasPointCloud,
        SlpkPointCloud,
        MergedLasPointCloud,
        Measurements,
        MapNotes,
        InspectionFeatures,
        DsmShadedRelief,
        DtmShadedRelief,
        ClippedOrthomosaic,
        ClippedDsm,
        ClippedDtm,
        ClippedDsmContours,
        ClippedDtmContours,
        ClippedDsmShadedRelief,
        ClippedDtmShadedRelief,
        ClippedSlpkPointCloud,
        ClippedSlpkMesh3D,
        ClippedSlpkMeshDSM,

        #region V4 Products
        /// <summary>
        /// Newer values follow ClippedSlpkMeshDSM, so PortalItem is 28; earlier values are
        /// unchanged.
        /// </summary>
        PortalItem,
        SlpkDSMPointCloud,
        ClippedSlpkDSMPointCloud,
        ClippedDSMPointCloud,
        DSMPointCloud,
        MergedDSMLasPointCloud,
        ClippedLasPointCloud
        #endregion
    }
}
