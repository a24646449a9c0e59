/*
 * A string-keyed dictionary of argument values passed to YAML-defined function invocations.
 */
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.Core.Assistant
{
  public sealed class AIArguments : Dictionary<string, object>
  {
  }
}
