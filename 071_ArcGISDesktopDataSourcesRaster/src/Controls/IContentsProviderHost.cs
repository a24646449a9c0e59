using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster.Controls
{
    /// <summary>
    /// Hosts contents providers, runs geoprocessing tools for them and keeps a busy state.
    /// </summary>
    internal interface IContentsProviderHost
    {
        /// <summary>
        /// Shows a nested provider; CloseCurrentSubProvider and its async form close it again.
        /// </summary>
        Task ShowSubProvider(IContentsProvider provider);

        void CloseCurrentSubProvider();
        Task CloseCurrentSubProviderAsync();

        // maybe just for the layout controller, but rather have it in the interface
        bool IsBusy { get; }

        // This should be used in place of a busy adorner for out of proc stuff.
        void RunWithBusyState(Action action);
        /// <summary>
        /// Async forms of the busy wrapper, so awaited work is covered by the busy state until it
        /// finishes.
        /// </summary>
        Task RunWithBusyStateAsync(Func<Task> func);
        Task<T> RunWithBusyStateAsync<T>(Func<Task<T>> func);

        Task<bool> ExecuteGPToolsAsync(GPToolExecuteHandler handler);

        /// <summary>
        /// Properties are looked up by name, so a wrong name shows up only at run time.
        /// </summary>
        object GetProperty(string name);

        void SetHelpContextID(string helpId);

        void OnKeyCommand(string commandID);

        bool ShowOutputTypeOptions { get; }
        bool IsRemoteProcessingMode { get; }
        bool OutputAsTiledImageryLayer { get; }
        bool ActiveProviderIsSubProvider { get; }
    }
}
