namespace ArcGIS.Desktop.Defense.Common.Enums
{
    /// <summary>
    /// The linear units a distance can be given in.
    /// </summary>
    public enum DistanceTypes
    {
        Feet,
        Kilometers,
        Meters,
        Miles,
        NauticalMiles,
        Yards
    }

    /// <summary>
    /// The units an angle can be given in.
    /// </summary>
    public enum AngularTypes
    {
        Degrees,
        Mils,
        Gradians
    }
}
