using ArcGIS.Desktop.Workflow.Client.Swagger.Model;

namespace ArcGIS.Desktop.Workflow.Client.Models
{
  /// <summary>The job translators read a table's feature service properties as an extension of the server's body.</summary>
  internal static class FeatureServicePropertiesExtensions
  {
    internal static FeatureServiceProperties ToFeatureServiceProperties(this EsriWorkflowModelsRestFeatureServiceProperties fsProps) =>
      ExtendedPropertyTableTranslator.ToFeatureServiceProperties(fsProps);
  }
}

namespace ArcGIS.Desktop.Workflow.Client.Models.Framework.Contracts
{
  /// <summary>
  /// The log level that the portal manager names as the framework's (Framework.Contracts.LogMessageType, which the
  /// framework does not declare): a debug message, logged at the client logger's debug level.
  /// </summary>
  internal static class LogMessageType
  {
    internal const int VERBOSE_DEBUG_MESSAGE = 6;
  }
}
