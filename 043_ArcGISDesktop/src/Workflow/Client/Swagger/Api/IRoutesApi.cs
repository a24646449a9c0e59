using ArcGIS.Desktop.Workflow.Client.Swagger.Client;
using ArcGIS.Desktop.Workflow.Client.Swagger.Model;

namespace ArcGIS.Desktop.Workflow.Client.Swagger.Api
{
    /// <summary>The server routes that the program calls.</summary>
    internal interface IRoutesApi : IApiAccessor
    {
    }
}
