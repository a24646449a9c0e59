namespace ArcGIS.Desktop.Internal.Core
{
  /// <summary>
  /// Internal edits applied to a container at setup.
  /// </summary>
  internal interface IProjectItemContainerEdit
  {
    void SetName(string name);

    void Initialize();

    // Xml node ID attribute used to match up documents mapped from OpenProject()
    // when the Portal Project documents are restored from the Portal.
    string DamlID { get; set; }
  }
}
