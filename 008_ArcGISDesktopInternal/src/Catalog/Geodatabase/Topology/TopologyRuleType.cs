namespace ArcGIS.Desktop.Internal.Catalog.Geodatabase.Topology
{
    /// <summary>
    /// Topology rule enumeration from ItemiInfo TopologyEditor 
    /// To obtain the exactly list of supported Rule type for a particular Workspace, you can call the 'SupportedRuleTypes' property.  
    /// To obtain the atually list of Rules for the topology you should use the GetTopologyRules property
    /// </summary>
    internal enum TopologyRuleType
    {
        /// <summary>
        /// Any rule
        /// </summary>
        Any = -1,

        /// <summary>
        /// Must Not Have Sliver Polygons (Point), Must Not Have Dangles (LineL),Must Not Have Gaps (Poly) and Cluster Points Near Edges (Multipoint) topology rule type .
        /// </summary>
        FeatureLargerThanClusterTolerance = 0,

        /// <summary>
        /// Must Not Have Gaps rule for Polygon.
        /// </summary>
        Area_MustNotHaveGaps = 1,

        /// <summary>
        /// Must Not Overlap (Poly) rule
        /// </summary>
        Area_MustNotOverlap = 3,

        /// <summary>
        /// Must Be Covered By Feature Class Of (Poly) rule
        /// </summary>
        AreaArea_MustBeCoveredByFeatureClassOf = 4,

        /// <summary>
        /// Must Cover Each Other (Poly) rule
        /// </summary>
        AreaArea_MustCoverEachOther = 5,

        /// <summary>
        /// Must Be Covered By (Poly) rule
        /// </summary>
        AreaArea_MustBeCoveredBy = 7,

        /// <summary>
        /// Must Not Overlap With (Poly)
        /// </summary>
        AreaArea_MustNotOverlapWith = 8,

        /// <summary>
        /// Boundary Must Be Covered By Boundary Of (Poly)
        /// </summary>
        AreaArea_BoundaryMustBeCoveredByBoundaryOf = 38,

        /// <summary>
        /// Boundary Must Be Covered By (Line - Poly)
        /// </summary>
        AreaLine_BoundaryMustBeCoveredBy = 37,

        /// <summary>
        /// Contains Point (Poly - Point)
        /// </summary>
        AreaPoint_ContainsPoint = 43,

        /// <summary>
        ///Contains One Point (Poly - Point)
        /// </summary>
        AreaPoint_ContainsOnePoint = 16,

        /// <summary>
        /// Must Not Overlap (Line)
        /// </summary>
        Line_MustNotOverlap = 19,

        /// <summary>
        /// Must Not Intersect (Line) 
        /// </summary>
        Line_MustNotIntersect = 20,

        /// <summary>
        /// Must Not Have Dangles (Line) 
        /// </summary>
        Line_MustNotHaveDangles = 21,

        /// <summary>
        /// Must Not Have Pseudo-Nodes (Line)
        /// </summary>
        Line_MustNotHavePseudoNodes = 22,

        /// <summary>
        /// Must Not Self-Overlap (Line)
        /// </summary>
        Line_MustNotSelfOverlap = 39,

        /// <summary>
        /// Must Not Self-Intersect (Line)
        /// </summary>
        Line_MustNotSelfIntersect = 40,

        /// <summary>
        /// Must Not Intersect Or Touch Interior (Line)
        /// </summary>
        Line_MustNotIntersectOrTouchInterior = 41,

        /// <summary>
        /// Must Be Single Part (Line)
        /// </summary>
        Line_MustBeSinglePart = 44,

        /// <summary>
        /// Must Be Covered By Boundary Of (Line - Poly)
        /// </summary>
        LineArea_MustBeCoveredByBoundaryOf = 10,

        /// <summary>
        /// Must Be Inside (Line - Poly)
        /// </summary>
        LineArea_MustBeInside = 11,

        /// <summary>
        /// Must Be Covered By Feature Class Of (Line) rule
        /// </summary>
        LineLine_MustBeCoveredByFeatureClassOf = 26,

        /// <summary>
        /// Must Not Overlap With (Line)
        /// </summary>
        LineLine_MustNotOverlapWith = 28,

        /// <summary>
        /// Must Not Intersect With (Line)
        /// </summary>
        LineLine_MustNotIntersectWith = 45,

        /// <summary>
        /// Must Not Intersect Or Touch Interior With (Line)
        /// </summary>
        LineLine_MustNotIntersectOrTouchInteriorWith = 46,

        /// <summary>
        /// Endpoint Must Be Covered By (Line - Point)
        /// </summary>
        LinePoint_EndpointMustBeCoveredBy = 42,

        /// <summary>
        /// Must Be Disjoint
        /// </summary>
        Point_MustBeDisjoint = 34,

        /// <summary>
        /// Must Be Covered By Boundary Of (Point - Poly)
        /// </summary>
        PointArea_MustBeCoveredByBoundaryOf = 13,

        /// <summary>
        /// Must Be Properly Inside (Point - Poly)
        /// </summary>
        PointArea_MustBeProperlyInside = 15,

        /// <summary>
        /// Must Be Covered By (Point - Line)
        /// </summary>
        PointLine_MustBeCoveredBy = 29,

        /// <summary>
        /// Must Be Covered By Endpoint Of (Point - Line)
        /// </summary>
        PointLine_MustBeCoveredByEndpointOf = 31,

        /// <summary>
        /// Must Coincide With (Point)
        /// </summary>
        PointPoint_MustCoincideWith = 35,

        /// <summary>
        /// Used for parcel rules; it sits well above the standard rule codes so it cannot clash
        /// with them.
        /// </summary>
        Parcel = 900
    }
}
