using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.MotionImagery
{
    /// <summary>
    /// Called by the native player, while KLV publishing is on, with each decoded local set: the
    /// security metadata (MISB ST 0102) and the UAS datalink set (MISB ST 0601).
    /// </summary>
    interface IKLVLocalSetReceiver
    {
        void Publish0102(INativePropertySet klv);

        void Publish0601(INativePropertySet klv);
    }
}
