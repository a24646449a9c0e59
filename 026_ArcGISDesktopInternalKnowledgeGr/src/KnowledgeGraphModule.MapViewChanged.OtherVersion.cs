#define TRACE

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.KnowledgeGraph;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using Module = ArcGIS.Desktop.Framework.Contracts.Module;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    public sealed partial class KnowledgeGraphModule : Module, IInternalKnowledgeGraphModule, IKnowledgeGraphSync, IKnowledgeLinkChartServiceSync
    {
        /// <summary>
        /// Only link chart views are acted on. Because this is async void, exceptions cannot be
        /// observed by the event's publisher.
        /// </summary>
        private async void OnMapViewChanged(MapViewEventArgs obj)
        {
            if (obj?.MapView?.Map?.MapType == ArcGIS.Core.CIM.MapType.LinkChart)
            {
                // Passing true keeps a strong reference to the subscriber, so the lambda is not
                // collected while the subscription exists.
                await QueuedTask.Run(() => { ItemsClearedEvent.Subscribe(x => ModifyStandAlonePluginTableDatasetNamesPath(), true); });
            }
        }
    }
}
