/*
 * Declares an internal COM interface whose slot order must stay fixed; UpdateFrameDisplay and
 * EnhancementUpdated have the same parameters as IVideoPlayer.UpdateFrameDisplay and
 * SetEnhancement.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.MotionImagery
{
    [ComImport]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [Guid("63B0084E-8603-405F-AB97-2FE8109D5B60")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    interface IVideoReceiver
    {
        void UpdateFrameDisplay(int width, int height);

        void UpdateTime(
            TimeInfo time,
            [In][MarshalAs(UnmanagedType.I1)] bool isKeyFrame);

        /// <summary>
        /// buffer is a bare native address, so the region it covers is known only from width,
        /// height and stride.
        /// </summary>
        void UpdateGraphics(
            int x,
            int y,
            int width,
            int height,
            nint buffer,
            int stride);

        void UpdateNorthArrowTransform(
            double[] elements);

        void EnhancementUpdated(
            float brightness,
            float contrast,
            float saturation,
            float gamma);
    }
}
