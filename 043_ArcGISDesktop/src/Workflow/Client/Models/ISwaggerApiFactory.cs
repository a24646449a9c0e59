using System;
using ArcGIS.Desktop.Workflow.Client.Swagger.Client;

namespace ArcGIS.Desktop.Workflow.Client.Models
{
    /// <summary>
    /// Makes the server's api accessors for the connected server's url.
    /// </summary>
    internal interface ISwaggerApiFactory
    {
        string Url { get; }

        /// <summary>The factory is given the server url and makes the accessor.</summary>
        T GetApi<T>(Func<string, T> apiFactory) where T : class, IApiAccessor;
    }
}
