namespace ArcGIS.Desktop.BusinessAnalyst.DataBrowser
{
  /// <summary>
  /// How many variables a data browser session lets the user pick, and the message (with its caption)
  /// shown when a pick goes past that.
  /// </summary>
  internal class VariablesLimitSettings
  {
    public VariablesLimitSettings(uint maxVariables, string outOfLimitMessage, string outOfLimitCaption)
    {
      MaxVariables = maxVariables;
      OutOfLimitMessage = outOfLimitMessage;
      OutOfLimitCaption = outOfLimitCaption;
    }

    public uint MaxVariables { get; }

    public string OutOfLimitMessage { get; }

    public string OutOfLimitCaption { get; }
  }
}
