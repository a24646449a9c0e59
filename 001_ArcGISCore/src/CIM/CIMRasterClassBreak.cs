using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  public class CIMRasterClassBreak : CIMObject
  {
    #region Private Constants

    private const string _xml_element_CriticalBreak = @"CriticalBreak";
    private const string _xml_element_UpperBound = @"UpperBound";
    private const string _xml_element_Label = @"Label";
    private const string _xml_element_Description = @"Description";
    private const string _xml_element_Color = @"Color";

    #endregion

    #region Private fields + Public Properties

    private bool _criticalBreak = false;

    /// <summary>
    /// The flag used to indicate that the class break is a critical one.
    /// </summary>
    public bool CriticalBreak
    {
      get { return _criticalBreak; }
      set
      {
        _criticalBreak = value;
        // The notification name is the XML element name, so renaming the element constant also
        // changes what property-changed listeners receive.
        RaisePropertyChanged(_xml_element_CriticalBreak);
      }
    }

    /// <summary>
    /// With the remarks' range rule, breaks at 10 and 20 make this break cover values from 10 up to
    /// 20; the range depends on the previous break's bound, not on this object alone.
    /// </summary>
    private double _upperBound = 0;

    /// <summary>
    /// The upper bound of the class break.
    /// </summary>
    /// <remarks>
    /// The class break range is from [the upper bound of the previous class break to the upper bound of this one].
    /// </remarks>
    public double UpperBound
    {
      get { return _upperBound; }
      set
      {
        _upperBound = value;
        RaisePropertyChanged(_xml_element_UpperBound);
      }
    }

    /// <summary>
    /// Label groups values for rendering; Description is the text shown in the legend.
    /// </summary>
    private string _label = default(string);

    /// <summary>
    /// The label for the classified rasters.
    /// </summary>
    /// <remarks>
    /// This 'label' represents a unique rendering group when rendering the raster.
    /// It is not the label seen when displaying the legend.
    /// </remarks>
    public string Label
    {
      get { return _label; }
      set
      {
        _label = value;
        RaisePropertyChanged(_xml_element_Label);
      }
    }

    private string _description = default(string);

    /// <summary>
    /// The displayed label for the classified rasters
    /// </summary>
    /// <remarks>
    /// This is the 'label' seen in a legend.
    /// </remarks>
    public string Description
    {
      get { return _description; }
      set
      {
        _description = value;
        RaisePropertyChanged(_xml_element_Description);
      }
    }

    private CIMColor _color = default(CIMColor);

    /// <summary>
    /// The color used for values that fall within the specified class break range.
    /// </summary>
    public CIMColor Color
    {
      get { return _color; }
      set
      {
        _color = value;
        RaisePropertyChanged(_xml_element_Color);
      }
    }

    #endregion

    #region Xml Serialization

    /// <summary>
    /// Returns true when the current element belongs to this class or a base class, false so the
    /// caller can handle unknown elements. Fields are set directly, so reading XML raises no
    /// PropertyChanged notifications.
    /// </summary>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      // Base elements are tried first so shared CIMObject content is consumed before the names
      // specific to this class are checked.
      if (base.ReadXmlElement(reader)) { return true; }

      if (reader.Name == _xml_element_CriticalBreak)
      {
        _criticalBreak = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_UpperBound)
      {
        _upperBound = reader.ReadBasicElement<double>();
        return true;
      }

      if (reader.Name == _xml_element_Label)
      {
        _label = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_Description)
      {
        _description = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_Color)
      {
        _color = reader.ReadCIMElement<CIMColor>();
        return true;
      }

      return false;
    }

    /// <summary />
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      // Base elements are written first, so a reader sees them in the same order as ReadXmlElement
      // tries them.
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_CriticalBreak, _criticalBreak, false);
      writer.WriteElement(_xml_element_UpperBound, _upperBound, false);
      writer.WriteElement(_xml_element_Label, _label, false);
      writer.WriteElement(_xml_element_Description, _description, false);
      writer.WriteElement(_xml_element_Color, _color, false);
    }

    #endregion

    #region Json Serialization

    private const string _json_property_criticalBreak = @"criticalBreak";
    private const string _json_property_upperBound = @"upperBound";
    private const string _json_property_label = @"label";
    private const string _json_property_description = @"description";
    private const string _json_property_color = @"color";

    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddValueProperty(_json_property_criticalBreak, _criticalBreak, false, settings);
      // A zero upper bound is passed as the default, and false is the default for criticalBreak
      // above; Deserialize leaves the field at its initial value when a member is absent, which
      // matches these defaults.
      jObject.AddValueProperty(_json_property_upperBound, _upperBound, (double)0, settings);
      // Label and Description pass true here, unlike the value properties, which take a default
      // and the settings.
      jObject.AddValueProperty(_json_property_label, _label, true);
      jObject.AddValueProperty(_json_property_description, _description, true);
      jObject.AddCIMObjectProperty(_json_property_color, _color, settings);
    }

    internal override void Deserialize(
      Newtonsoft.Json.Linq.JObject jObject,
      JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetSimpleMember(_json_property_criticalBreak, ref _criticalBreak);
      jObject.TrySetSimpleMember(_json_property_upperBound, ref _upperBound);
      jObject.TrySetSimpleMember(_json_property_label, ref _label);
      jObject.TrySetSimpleMember(_json_property_description, ref _description);
      // Color is assigned directly, so a missing or unreadable color member leaves whatever
      // TryGetCIMColorMember returns rather than keeping the previous value, unlike the other
      // members.
      _color = jObject.TryGetCIMColorMember(_json_property_color, settings);
    }

    /// <summary>
    /// Create an instance of this class from JSON.
    /// </summary>
    public static CIMRasterClassBreak FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return json.FromJson<CIMRasterClassBreak>(settings);
    }

    /// <summary>
    /// Serialize the current instance into JSON.
    /// </summary>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Clone the current instance into a new instance of CIMRasterClassBreak.
    /// </summary>
    public CIMRasterClassBreak Clone()
    {
      // The clone is built through the JSON round trip, so only state written by Serialize and
      // restored by Deserialize reaches the copy.
      return ProJsonUtils.Clone(this);
    }

    #endregion

    #region Internal serialization

    /// <summary>
    /// Fields are read in exactly the order Serialize writes them, after the base fields. Adding,
    /// removing or reordering a field here without the same change in Serialize misaligns every
    /// value that follows.
    /// </summary>
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);

      // 1.  bool CriticalBreak;
      _criticalBreak = BinaryUtil.ReadVariantBool(reader, true);

      // 2.  double UpperBound;
      _upperBound = reader.ReadDouble();

      // 3.  System.String Label;
      _label = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);

      // 4.  System.String Description;
      _description = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);

      // 5.  CIMColor Color;
      _color = BinaryUtil.ReadCIMObject(reader) as CIMColor;

    }

    /// <summary>
    /// Identifies this type in the binary stream; Serialize writes it ahead of the fields when
    /// writeCLSID is true. Changing it stops previously written data from being matched to this
    /// class.
    /// </summary>
    private static System.Guid s_CLSID = new System.Guid(3149380415u, 1172, 20401, 174, 93, 1, 250, 220, 84, 2, 43);

    internal static System.Guid CLSID { get { return s_CLSID; } }


    /// <summary>
    /// The CLSID is written once, by the outermost call; the base call passes false so the base
    /// portion adds no second identifier.
    /// </summary>
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);

      // 1.  bool CriticalBreak;
      BinaryUtil.WriteVariantBool(_criticalBreak, writer);

      // 2.  double UpperBound;
      writer.Write(_upperBound);

      // 3.  System.String Label;
      BinaryUtil.WriteString(_label, writer, BinaryUtil.StringSizeType.CharacterCount);

      // 4.  System.String Description;
      BinaryUtil.WriteString(_description, writer, BinaryUtil.StringSizeType.CharacterCount);

      // 5.  CIMColor Color;
      BinaryUtil.WriteCIMObject(_color, writer);

    }
    #endregion
  }
}
