/*
 * Adds a description, a label and a symbol reference to the terrain renderer base and serializes
 * them after the inherited illumination and scale fields in XML, JSON and binary form. Each
 * serializer calls its base version first, so the inherited fields always come before these three
 * in the written XML and in the binary stream. Setters raise change notifications keyed by XML
 * element name, while deserializers assign the backing fields directly.
 */
using System.IO;
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Base terrain simple renderer.
  /// </summary>
  public abstract class CIMTinSimpleRenderer : CIMTinRenderer
  {
    protected CIMTinSimpleRenderer()
    {
    }

    #region Member Variables
    private const string _xml_element_Description = "Description";
    private const string _xml_element_Label = "Label";
    private const string _xml_element_Symbol = "Symbol";

	private const string _json_property_description = "description";
	private const string _json_property_label = "label";
	private const string _json_property_symbol = "symbol";
	private string _description;
	private string _label;
	private CIMSymbolReference _symbol;
    #endregion

    #region Public Properties
    /// <summary>
    /// Description of the renderer for chart and report labels.
    /// </summary>
    public string Description
	{
		get
		{
		  return this._description;
		}
		set
		{
		  this._description = value;
		  this.RaisePropertyChanged(_xml_element_Description);
		}
	}

	/// <summary>
	/// Feature label information.
	/// </summary>
	public string Label
	{
		get
		{
		  return this._label;
		}
		set
		{
		  this._label = value;
		  this.RaisePropertyChanged(_xml_element_Label);
		}
	}

	/// <summary>
	/// Symbol to use when rendering features.
	/// </summary>
	public CIMSymbolReference Symbol
	{
		get
		{
		  return this._symbol;
		}
		// The reference is stored as given, so later changes made to that symbol object through
		// other references are not reported by this setter.
		set
		{
		  this._symbol = value;
		  this.RaisePropertyChanged(_xml_element_Symbol);
		}
	}
    #endregion
    #region XML Serialization
    /// <summary>
    /// Names are compared exactly with ==, so case matters; the base checks the inherited names
    /// first, and the symbol element is parsed as a nested CIM object rather than a plain value.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
	{
	  if (base.ReadXmlElement(reader))
	    return true;

      if (reader.Name == _xml_element_Description)
	  {
		_description = reader.ReadBasicElement<string>();
		return true;
	  }

      if (reader.Name == _xml_element_Label)
	  {
		_label = reader.ReadBasicElement<string>();
		return true;
	  }

      if (reader.Name == _xml_element_Symbol)
	  {
		_symbol = reader.ReadCIMElement<CIMSymbolReference>();
		return true;
	  }

      return false;
    }

	protected override void WriteXmlElements(XmlWriter writer)
	{
	  base.WriteXmlElements(writer);

      writer.WriteElement<string>(_xml_element_Description, this._description);
	  writer.WriteElement<string>(_xml_element_Label, this._label);
	  writer.WriteElement<CIMSymbolReference>(_xml_element_Symbol, this._symbol);
	}
    #endregion

    #region JSON Serialization

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
	{
      base.Serialize(jObject, settings);

	  // The two strings go through AddValueProperty, while the symbol goes through
	  // AddCIMObjectProperty with the settings because it is a nested CIM object.
	  jObject.AddValueProperty(_json_property_description, _description, true);
	  jObject.AddValueProperty(_json_property_label, _label, true);
	  jObject.AddCIMObjectProperty(_json_property_symbol, _symbol, settings);

    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
	{
      base.Deserialize(jObject, settings);

	  jObject.TrySetSimpleMember<string>(_json_property_description, ref _description);
	  jObject.TrySetSimpleMember<string>(_json_property_label, ref _label);
	  jObject.TrySetCIMObjectMember<CIMSymbolReference>(_json_property_symbol, ref _symbol, settings);
    }
    #endregion
    #region Binary Serialization
    /// <summary>
    /// This must mirror Serialize: two strings with a character-count size prefix, then the symbol.
    /// The as cast leaves _symbol null if the stored object is not a CIMSymbolReference.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      _description = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _label = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _symbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // The base gets false because the CLSID, when one is written, is written by the concrete
      // subclass ahead of all of this data.
      base.Serialize(writer, false);

      BinaryUtil.WriteString(this._description, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(this._label, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteCIMObject(this._symbol, writer);
    }
    #endregion
  }
}
