namespace ArcGIS.Desktop.Internal.Core.Assistant
{
  /// <summary>
  /// The assistant's logging helpers, which the extensions import statically; none of the
  /// extensions here calls one yet.
  /// </summary>
  public static class AIAssistantLogUtil
  {
  }
}
