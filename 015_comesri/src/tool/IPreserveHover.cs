namespace com.esri.tool
{
    /// <summary>
    /// Marks a tool that keeps the current hover highlight when the extrude tool hands over to it.
    /// </summary>
    internal interface IPreserveHover
    {
    }
}
