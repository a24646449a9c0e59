/*
 * Holds a single interceptor order list string, passed to the constructor and settable afterwards.
 */
namespace ArcGIS.Desktop.Sharing
{
    internal class FrameworkProperties
    {
        public FrameworkProperties(string list)
        {
            this.interceptorOrderList = list;
        }
        public string interceptorOrderList { get; set; }
    }
}
