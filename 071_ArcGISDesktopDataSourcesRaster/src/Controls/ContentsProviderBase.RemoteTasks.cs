using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.DataSourcesRaster.RemoteTask;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.DataSourcesRaster.Controls
{
    internal abstract partial class ContentsProviderBase
    {
        /// <summary>A remote (portal) task the page runs; an empty portal URL means the active portal.</summary>
        internal static IRemoteTaskProxy ConstructRemoteTaskProxy(string portalURL, string taskName, esriRemoteTaskType taskType,
            IDictionary<string, string> taskParams, Func<string, IDictionary<string, string>, Task> preExecTask)
        {
            return new RemoteTaskProxy(portalURL, taskType, taskName, taskParams, preExecTask);
        }

        /// <summary>The page's run button: runs the given work while it can.</summary>
        protected void CreateProcessingCommand(Func<Task> execute, Func<bool> canExecute)
        {
            RunProcessingCommand = new CommandInfo(new RelayCommand(execute, canExecute), RasterResources.Run);
        }
    }
}
