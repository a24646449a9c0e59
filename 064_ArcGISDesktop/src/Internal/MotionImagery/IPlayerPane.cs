/*
 * A plain managed interface with no COM attributes, so member order has no binding meaning;
 * TryAddUserInfo can replace the caller's source through its ref parameter.
 */
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Internal.MotionImagery
{
    public interface IPlayerPane
    {
        PlayerInternal Player { get; }

        bool IsReconnecting { get; set; }

        void UpdateDAMLState();

        void CloseWithMessage(string message, string caption);

        bool TryAddUserInfo(StandaloneVideo video, ref string source);
    }
}
