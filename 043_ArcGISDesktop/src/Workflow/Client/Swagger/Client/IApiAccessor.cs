/*
 * Defines what an API client exposes: a settable configuration, its base path, and a replaceable
 * factory that builds exceptions.
 */
using System;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Workflow.Client.Swagger.Client
{
    internal interface IApiAccessor
    {
        Configuration Configuration { get; set; }
        String GetBasePath();
        ExceptionFactory ExceptionFactory { get; set; }
    }

    /// <summary>
    /// Takes the calling method's name, the HTTP response and any caught exception, and returns an
    /// exception.
    /// </summary>
    internal delegate Exception ExceptionFactory(String methodName, EsriHttpResponseMessage response, Exception exception);
}
