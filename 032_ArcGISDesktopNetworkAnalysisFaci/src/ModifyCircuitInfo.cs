namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
  /// <summary>
  /// A stored circuit as the create circuit pane reloads it for modifying: its type, ends,
  /// sections, section order (JSON), subcircuits and the user fields of each level.
  /// </summary>
  internal class ModifyCircuitInfo
  {
    public int circuitType;
    public bool isSectioned;
    public ServiceContracts.TracingMapFeature circuitStartLocation;
    public ServiceContracts.TracingMapFeature circuitStopLocation;
    public CircuitAttribute[] circuitAttributes;
    public CircuitAttribute[] circuitSectionAttributes;
    public CircuitAttribute[] subcircuitAttributes;
    public object[,] circuitSectionProperties;
    public string sectionOrderJSONString;
    public object[,] subcircuitProperties;
  }
}
