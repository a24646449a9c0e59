/*
 * An attribute allowed once per class and not inherited, holding endpoint and execution settings
 * as two JSON strings.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace ArcGIS.Desktop.Internal.Core.Assistant
{
  [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
  public sealed class EndPointAzureOpenAIAttribute : Attribute
  {
    public string EndPointSettings { get; init; }
    public string ExecutionSettings { get; init; }

    /// <summary>
    /// StringSyntax only marks both arguments as JSON for tooling; nothing here parses or checks
    /// them.
    /// </summary>
    public EndPointAzureOpenAIAttribute([StringSyntax(StringSyntaxAttribute.Json)] string endPointSettings,
      [StringSyntax(StringSyntaxAttribute.Json)] string executionSettings)
    {
      EndPointSettings = endPointSettings;
      ExecutionSettings = executionSettings;
    }
  }
}
