namespace ArcGIS.Desktop.Drone2Map.ControlPoints.Utils
{
    /// <summary>
    /// A control point service that knows the control id of a control feature's object id.
    /// </summary>
    internal interface IControlObjectIdToGcpIdEnabled
    {
        string LookupControlObjectId(long controlObjectId);

        void CacheControlObjectId(long controlObjectId, string controlId);
    }
}
