/*
 * Holds the illumination flag and scale range shared by terrain (TIN) renderers and moves them
 * through three serialization paths: XML matched by element name, JSON matched by property name,
 * and a binary stream read by position. Each path calls the CIMObject base first and then handles
 * its own three fields, so derived renderers such as CIMTinSimpleRenderer extend the same chain.
 * Setters store the value and raise a change notification named after the XML element, while every
 * deserializer writes the backing fields directly and so raises none.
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
  /// Base terrain renderer.
  /// </summary>
  public abstract class CIMTinRenderer : CIMObject
  {
    /// <summary>
    /// The constructor is empty, so the fields start at false and 0 until a setter or a
    /// deserializer fills them.
    /// </summary>
    protected CIMTinRenderer()
    {
    }

    #region Member Variables
    private const string _xml_element_Illuminate = "Illuminate";
    private const string _xml_element_MaxScale = "MaxScale";
    private const string _xml_element_MinScale = "MinScale";

	private const string _json_property_illuminate = "illuminate";
	private const string _json_property_maxScale = "maxScale";
	private const string _json_property_minScale = "minScale";
	private bool _illuminate;
	private double _maxScale;
	private double _minScale;
    #endregion

    #region Public Properties
    /// <summary>
    /// Each setter here raises its notification even when the new value equals the old one.
    /// </summary>
    public bool Illuminate
	{
		get
		{
		  return this._illuminate;
		}
		set
		{
		  this._illuminate = value;
		  this.RaisePropertyChanged(_xml_element_Illuminate);
		}
	}

	/// <summary>
	/// MaxScale and MinScale accept any double; nothing checks their range or their order relative
	/// to each other.
	/// </summary>
	public double MaxScale
	{
		get
		{
		  return this._maxScale;
		}
		set
		{
		  this._maxScale = value;
		  this.RaisePropertyChanged(_xml_element_MaxScale);
		}
	}

	public double MinScale
	{
		get
		{
		  return this._minScale;
		}
		set
		{
		  this._minScale = value;
		  this.RaisePropertyChanged(_xml_element_MinScale);
		}
	}
    #endregion
    #region XML Serialization
    /// <summary>
    /// Returns true once some level of the hierarchy has consumed the current element, so a name
    /// the base handles never reaches these checks; any other name returns false.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
	{
	  if (base.ReadXmlElement(reader))
	    return true;

      if (reader.Name == _xml_element_Illuminate)
	  {
		_illuminate = reader.ReadBasicElement<bool>();
		return true;
	  }

      if (reader.Name == _xml_element_MaxScale)
	  {
		_maxScale = reader.ReadBasicElement<double>();
		return true;
	  }

      if (reader.Name == _xml_element_MinScale)
	  {
		_minScale = reader.ReadBasicElement<double>();
		return true;
	  }

      return false;
    }

	protected override void WriteXmlElements(XmlWriter writer)
	{
	  base.WriteXmlElements(writer);

      writer.WriteElement<bool>(_xml_element_Illuminate, this._illuminate);
	  writer.WriteElement<double>(_xml_element_MaxScale, this._maxScale);
	  writer.WriteElement<double>(_xml_element_MinScale, this._minScale);
	}
    #endregion

    #region JSON Serialization

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
	{
      base.Serialize(jObject, settings);

	  jObject.AddValueProperty(_json_property_illuminate, _illuminate, false, settings);
	  jObject.AddValueProperty(_json_property_maxScale, _maxScale, 0d, settings);
	  jObject.AddValueProperty(_json_property_minScale, _minScale, 0d, settings);

    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
	{
      base.Deserialize(jObject, settings);

	  jObject.TrySetSimpleMember<bool>(_json_property_illuminate, ref _illuminate);
	  jObject.TrySetSimpleMember<double>(_json_property_maxScale, ref _maxScale);
	  jObject.TrySetSimpleMember<double>(_json_property_minScale, ref _minScale);
    }
    #endregion
    #region Binary Serialization
    /// <summary>
    /// Fields are read by position with no names, so the order must stay identical to Serialize
    /// below: base data, then the flag, then MaxScale, then MinScale.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      _illuminate = BinaryUtil.ReadVariantBool(reader, true);
      _maxScale = reader.ReadDouble();
      _minScale = reader.ReadDouble();
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // Passing false keeps the base from writing a class identifier, and this method does not use
      // its own writeCLSID argument; concrete renderers such as CIMTinNodeRenderer write their
      // CLSID before calling down.
      base.Serialize(writer, false);

      BinaryUtil.WriteVariantBool(this._illuminate, writer);
      writer.Write(this._maxScale);
      writer.Write(this._minScale);
    }
    #endregion
  }
}
