namespace com.esri.tool
{
    /// <summary>
    /// A write-only integer resolution that a caller sets on a tool.
    /// </summary>
    internal interface IForceResolution
    {
        int Resolution { set; }
    }
}
