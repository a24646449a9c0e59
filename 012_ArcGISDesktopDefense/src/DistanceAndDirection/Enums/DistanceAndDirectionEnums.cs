namespace ArcGIS.Desktop.Defense.DistanceAndDirection.Enums
{
    /// <summary>
    /// How a line is given: by its two end points, or by a start point with a bearing and a distance.
    /// </summary>
    public enum LineFromTypes
    {
        Points,
        BearingAndDistance
    }

    /// <summary>
    /// Whether a circle's distance is its radius or its diameter.
    /// </summary>
    public enum CircleFromTypes
    {
        Radius,
        Diameter
    }

    /// <summary>
    /// Whether an ellipse's axis distances are the semi axes (half lengths) or the full axes.
    /// </summary>
    public enum EllipseTypes
    {
        Semi,
        Full
    }

    /// <summary>
    /// How range rings are spaced: one fixed spacing, each ring's distance from the origin, or each
    /// ring's distance from the ring before it.
    /// </summary>
    public enum RingTypes
    {
        Fixed,
        Origin,
        Cumulative
    }

    /// <summary>
    /// A fan (between a minimum and a maximum distance), a wedge (from the start point) or an arc
    /// (the outer curve only).
    /// </summary>
    public enum SectorTypes
    {
        Fan,
        Wedge,
        Arc
    }
}
