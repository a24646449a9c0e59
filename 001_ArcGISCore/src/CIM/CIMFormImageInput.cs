/*
 * Extends the attachment input with an input method and a maximum image size. Both go through XML,
 * JSON and binary in the same pattern as the other form elements, with the base class first and
 * then the two fields. The size starts as NaN; the method has no initializer, so it starts as the
 * enum's zero value.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
  public class CIMFormImageInput : CIMFormAttachmentInput
  {
    #region Constants

    internal static readonly System.Guid CLSID = new System.Guid((uint)2890099662, (ushort)56927, (ushort)17095, (byte)130, (byte)142, (byte)82, (byte)127, (byte)243, (byte)48, (byte)185, (byte)62);
    internal const string _xml_element_InputMethod = "InputMethod";
    internal const string _xml_element_MaxImageSize = "MaxImageSize";
    internal const string _json_property_inputMethod = "inputMethod";
    internal const string _json_property_maxImageSize = "maxImageSize";

    #endregion

    #region Fields

    private FormElementInputMethod _inputMethod;
    /// <summary>
    /// NaN stands until a size is assigned; ordinary comparisons with NaN are false, so testing for
    /// it needs double.IsNaN.
    /// </summary>
    private double _maxImageSize = double.NaN;

    #endregion
    #region Properties

    public FormElementInputMethod InputMethod
    {
		get {return _inputMethod;}
		set {_inputMethod = value;RaisePropertyChanged(_xml_element_InputMethod);}
    }

    public double MaxImageSize
    {
		get {return _maxImageSize;}
		set {_maxImageSize = value;RaisePropertyChanged(_xml_element_MaxImageSize);}
    }
    #endregion

    
    #region ReadWriteXml


    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      // if we've already handled this element, just return
      if (base.ReadXmlElement(reader))
        return true;
      
      if (reader.Name == _xml_element_InputMethod)
      {
        _inputMethod = reader.ReadBasicElement<ArcGIS.Core.CIM.FormElementInputMethod>();
        return true;
      }
      if (reader.Name == _xml_element_MaxImageSize)
      {
        _maxImageSize = reader.ReadBasicElement<double>();
        return true;
      }
      return false;
    }

   protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_InputMethod, _inputMethod, false);
      writer.WriteElement(_xml_element_MaxImageSize, _maxImageSize, false);
    }
    #endregion


    
   #region JSON serialization
   internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      // Enum written by name through ToString, as in the group element.
      jObject[_json_property_inputMethod] = _inputMethod.ToString();
      // NaN, the field's initial value, is passed to AddValueProperty along with the value and the
      // settings.
      jObject.AddValueProperty(_json_property_maxImageSize, _maxImageSize, double.NaN, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      JsonUtils.TrySetEnumMember(jObject, _json_property_inputMethod, ref _inputMethod);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_maxImageSize, ref _maxImageSize);
    }

    public static CIMFormImageInput FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<ArcGIS.Core.CIM.CIMFormImageInput>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
    #endregion

    #region Proj Methods          

    /// <summary>
    /// Clones this instance of <see cref="CIMFormImageInput"/>
    /// </summary>
    public CIMFormImageInput Clone()
    {
      return ProJsonUtils.Clone<ArcGIS.Core.CIM.CIMFormImageInput>(this);
    }

    #endregion

    #region BinarySerialization deserialization

    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
      // Reads a four-byte Int32 and then an eight-byte double, matching the order and sizes
      // Serialize writes; any Int32 read becomes an enum value, whether or not a member is defined
      // for it.
      _inputMethod = (FormElementInputMethod)reader.ReadInt32();
      _maxImageSize = reader.ReadDouble();
    }
    #endregion

    #region BinarySerialization serialization

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
      {
        BinaryUtil.WriteGuid(CIMFormImageInput.CLSID, writer);
      }

      base.Serialize(writer, false);
      writer.Write(System.Convert.ToInt32(_inputMethod));
      // The full double is written, so a NaN size is stored and read back as NaN.
      writer.Write(_maxImageSize);
    }
    #endregion
  }
}
