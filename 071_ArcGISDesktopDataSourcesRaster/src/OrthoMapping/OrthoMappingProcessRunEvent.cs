using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using Task = System.Threading.Tasks.Task;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
    /// <summary>A session's processing run starting (Starting true) or ended.</summary>
    internal class OrthoMappingProcessRunEventArgs : EventArgs
    {
        public OrthoMappingProcessRunEventArgs(IOrthoMapperSession session, bool starting)
        {
            Session = session;
            Starting = starting;
        }

        public IOrthoMapperSession Session { get; }

        public bool Starting { get; }
    }

    /// <summary>
    /// Raised before and after a session's run that needs the workspace's layers let go: subscribers
    /// disconnect their layers when it starts and connect them again when it ends; the run waits for them.
    /// </summary>
    internal sealed class OrthoMappingProcessRunEvent : AsyncPresentationEvent<OrthoMappingProcessRunEventArgs>
    {
        public static SubscriptionToken Subscribe(Func<OrthoMappingProcessRunEventArgs, Task> action, bool keepSubscriberAlive = false)
        {
            return FrameworkApplication.EventAggregator.GetEvent<OrthoMappingProcessRunEvent>().Register(action, keepSubscriberAlive);
        }

        public static void Unsubscribe(SubscriptionToken token)
        {
            FrameworkApplication.EventAggregator.GetEvent<OrthoMappingProcessRunEvent>().Unregister(token);
        }

        internal static Task PublishAsync(OrthoMappingProcessRunEventArgs args)
        {
            return FrameworkApplication.EventAggregator.GetEvent<OrthoMappingProcessRunEvent>().BroadcastAsync(args);
        }
    }
}
