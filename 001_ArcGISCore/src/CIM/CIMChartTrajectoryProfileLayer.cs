namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// CIM Definition of a layer used in a Trajectory Profile Chart.
  ///
  /// Trajectory layer  provide a point cloud in the profile chart and can define a elevation range of a feature.
  /// </summary>
  public partial class CIMChartTrajectoryProfileLayer : CIMObject
  {
    private const string _xml_element_URI = "URI";
    private string _uRI;
    /// <summary>
    /// URI of feature layer to determine elevation range for a trajecotry
    /// </summary>
    public string URI
    {
      get { return this._uRI; }
      set { this._uRI = value; RaisePropertyChanged(_xml_element_URI); }
    }

    private const string _xml_element_ID = "ID";
    /// <summary>
    /// Starts at -1, the same value used as the JSON default.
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

    #region Overrides
    /// <summary>
    /// ReadXmlElement override.
    /// </summary>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      // Base elements are checked before this class's own.
      if (base.ReadXmlElement(reader))
        return true;

      else if (reader.Name == _xml_element_URI)
      {
        // The URI is read as plain text with no validation.
        this._uRI = reader.ReadBasicElement<string>();
        return true;
      }
      else if (reader.Name == _xml_element_ID)
      {
        this._iD = reader.ReadBasicElement<long>();
        return true;
      }
      else if (reader.Name == _xml_element_Symbol)
      {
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

      return false;
    }

    /// <summary>
    /// WriteXmlElements override.
    /// </summary>
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      // The URI is written first; the order here matches the binary layout.
      base.WriteXmlElements(writer);

      writer.WriteElement<string>(_xml_element_URI, _uRI);

      writer.WriteElement<long>(_xml_element_ID, _iD);

      writer.WriteElement<CIMSymbolReference>(_xml_element_Symbol, _symbol);

      writer.WriteElement<string>(_xml_element_Label, _label);

      writer.WriteElement<bool>(_xml_element_Enabled, _enabled);
    }
    #endregion
  }
}
