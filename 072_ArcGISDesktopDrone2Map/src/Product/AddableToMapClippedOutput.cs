namespace ArcGIS.Desktop.Drone2Map.Product
{
    /// <summary>
    /// A clipped product a map can show (a clipped scene layer package): clipped before it is
    /// copied when the output asks for it.
    /// </summary>
    internal abstract class AddableToMapClippedOutput : ProjectOutput, IClippedOutput, IAddableToMap
    {
        protected AddableToMapClippedOutput()
        {
            Flags |= ProjectOutputFlags.ClippedOutput | ProjectOutputFlags.DoNotClip;
        }
    }
}
