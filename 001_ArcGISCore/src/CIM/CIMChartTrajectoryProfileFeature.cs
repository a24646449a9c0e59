namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// CIM Definition of an individual trajectory feature in a Trajectory Profile Chart.
  /// </summary>
  public partial class CIMChartTrajectoryProfileFeature : CIMObject
  {
    private const string _xml_element_ID = "ID";
    /// <summary>
    /// -1 is the initial value and also the JSON default, so an unset ID is left out of JSON.
    /// </summary>
    private long _iD = -1;
    /// <summary>
    /// ID of the trajectory to display
    /// </summary>
    public long ID
    {
      get { return this._iD; }
      set { this._iD = value; RaisePropertyChanged(_xml_element_ID); }
    }

    private const string _xml_element_Symbol = "Symbol";
    private CIMSymbolReference _symbol;
    /// <summary>
    /// CIM symbol used to display points along a trajectory
    /// </summary>
    public CIMSymbolReference Symbol
    {
      get { return this._symbol; }
      set { this._symbol = value; RaisePropertyChanged(_xml_element_Symbol); }
    }

    private const string _xml_element_Label = "Label";
    private string _label;
    /// <summary>
    /// Label of the trajectory
    /// </summary>
    public string Label
    {
      get { return this._label; }
      set { this._label = value; RaisePropertyChanged(_xml_element_Label); }
    }

    private const string _xml_element_Enabled = "Enabled";
    private bool _enabled;
    /// <summary>
    /// Flag indicating whether the graph feature is enabled
    /// </summary>
    public bool Enabled
    {
      get { return this._enabled; }
      set { this._enabled = value; RaisePropertyChanged(_xml_element_Enabled); }
    }

    private const string _xml_element_TrajectoryID = "TrajectoryID";
    /// <summary>
    /// Also starts at -1, matching its JSON default.
    /// </summary>
    private long _trajectoryID = -1;
    /// <summary>
    /// Trajectory ID for the displayed trajectory
    /// </summary>
    public long TrajectoryID
    {
      get { return this._trajectoryID; }
      set { this._trajectoryID = value; RaisePropertyChanged(_xml_element_TrajectoryID); }
    }

    #region Overrides
    /// <summary>
    /// ReadXmlElement override.
    /// </summary>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      // Unrecognized elements fall through to false, leaving them for the caller to handle.
      if (base.ReadXmlElement(reader))
        return true;

      else if (reader.Name == _xml_element_ID)
      {
        this._iD = reader.ReadBasicElement<long>();
        return true;
      }
      else if (reader.Name == _xml_element_Symbol)
      {
        // The symbol is read as a nested CIM element, unlike the scalar fields.
        this._symbol = reader.ReadCIMElement<CIMSymbolReference>(); 
        return true;
      }
      else if (reader.Name == _xml_element_Label)
      {
        this._label = reader.ReadBasicElement<string>();
        return true;
      }
      else if (reader.Name == _xml_element_Enabled)
      {
        this._enabled = reader.ReadBasicElement<bool>();
        return true;
      }
      else if (reader.Name == _xml_element_TrajectoryID)
      {
        this._trajectoryID = reader.ReadBasicElement<long>();
        return true;
      }

      return false;
    }

    /// <summary>
    /// WriteXmlElements override.
    /// </summary>
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      // The write order here is also the element order in the XML output.
      base.WriteXmlElements(writer);

      writer.WriteElement<long>(_xml_element_ID, _iD);

      writer.WriteElement<CIMSymbolReference>(_xml_element_Symbol, _symbol);

      writer.WriteElement<string>(_xml_element_Label, _label);

      writer.WriteElement<bool>(_xml_element_Enabled, _enabled);

      writer.WriteElement<long>(_xml_element_TrajectoryID, _trajectoryID);
    }
    #endregion
  }
}
