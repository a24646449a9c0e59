/*
 * A managed interface that combines IKLVPlayerPane and IPlayerPane; ActivateTimelineRange returns
 * its result as a Task of a pair of TimeSpan values.
 */
using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.MotionImagery
{
    public interface IVideoPlayerPane : IKLVPlayerPane, IPlayerPane
    {
        void SetTimelineViewport(TimeSpan vMin, TimeSpan vMax);

        Task<Tuple<TimeSpan, TimeSpan>> ActivateTimelineRange(bool activate);

        IInputEventHandler GetInputEventHandler();

        IInputEventHandler SetInputEventHandler(IInputEventHandler handler, bool init, bool uninit);
    }
}
