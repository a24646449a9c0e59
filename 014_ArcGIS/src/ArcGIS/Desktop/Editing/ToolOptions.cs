namespace ArcGIS.Desktop.Editing
{
  /// <summary>
  /// The options that a create tool is handed for an active template: its options XML (the tool's id, the templates it
  /// applies to, the layer, map and view, and the selections that it is to edit).
  /// </summary>
  public sealed class ToolOptions
  {
    public ToolOptions(string optionsXML)
    {
      OptionsXML = optionsXML;
    }

    public string OptionsXML { get; }
  }
}
