namespace ArcGIS.Core.CIM {
    /// <summary>
    /// The category of a visual review rule, whose error descriptions a database keeps. The numbers are
    /// those of the catalog's visual review rule categories (browse features 11, flag missing 12): the
    /// reviewer hands them to the same design view as that page.
    /// </summary>
    public enum CIMRuleCategory {
        Topology = 11,
        FGDBMissingFeature = 12,
    }
}
