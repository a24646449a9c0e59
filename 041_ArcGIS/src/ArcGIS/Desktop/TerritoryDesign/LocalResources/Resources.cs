namespace ArcGIS.Desktop.TerritoryDesign.LocalResources
{
    /// <summary>The part's strings under the name the chart button reads them by (Properties.Resources holds them).</summary>
    internal class Resources : Properties.Resources
    {
    }
}
