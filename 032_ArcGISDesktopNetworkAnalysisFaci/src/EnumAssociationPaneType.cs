namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
  /// <summary>The kind of association a pane shows, in the order of the engine's association types (connectivity, containment, attachment).</summary>
  internal enum EnumAssociationPaneType
  {
    eAssociationConnectivity,
    eAssociationContainment,
    eAssociationAttachment,
  }
}
