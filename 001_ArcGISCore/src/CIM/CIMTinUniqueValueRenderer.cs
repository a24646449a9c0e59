/*
 * Holds the settings of a terrain unique-value renderer: color scheme and ramp, value groups,
 * heading, label, description, styleset name and a no-match symbol with its use flag. The nine
 * fields pass through three serializers, and each one calls the CIMTerrainAttributeRenderer base
 * first and then handles these fields in one fixed order. XML reads dispatch by element name, so
 * elements can arrive in any order. The binary format is positional, so Serialize and Deserialize
 * must list the fields identically. Setters raise change notifications named after the XML
 * element, while deserializers write the backing fields directly and raise none.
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
  /// Base terrain unique value renderer.
  /// </summary>
  public abstract class CIMTinUniqueValueRenderer : CIMTerrainAttributeRenderer
  {
    /// <summary>
    /// Fields start as null references and false until set, so Groups, Symbol and ColorRamp may all
    /// be null when a serializer runs.
    /// </summary>
    protected CIMTinUniqueValueRenderer()
    {
    }

    #region Member Variables
    /// <summary>
    /// The XML element names also serve as the property names passed to change notifications, and
    /// each JSON name is the camel-case form of its element name.
    /// </summary>
    private const string _xml_element_ColorScheme = "ColorScheme";
    private const string _xml_element_Description = "Description";
    private const string _xml_element_Groups = "Groups";
    private const string _xml_element_Heading = "Heading";
    private const string _xml_element_Label = "Label";
    private const string _xml_element_LookupStyleset = "LookupStyleset";
    private const string _xml_element_Symbol = "Symbol";
    private const string _xml_element_UseDefaultSymbol = "UseDefaultSymbol";
    private const string _xml_element_ColorRamp = "ColorRamp";

	private const string _json_property_colorScheme = "colorScheme";
	private const string _json_property_description = "description";
	private const string _json_property_groups = "groups";
	private const string _json_property_heading = "heading";
	private const string _json_property_label = "label";
	private const string _json_property_lookupStyleset = "lookupStyleset";
	private const string _json_property_symbol = "symbol";
	private const string _json_property_useDefaultSymbol = "useDefaultSymbol";
	private const string _json_property_colorRamp = "colorRamp";
	private string _colorScheme;
	private string _description;
	private CIMUniqueValueGroup[] _groups;
	private string _heading;
	private string _label;
	private string _lookupStyleset;
	private CIMSymbolReference _symbol;
	private bool _useDefaultSymbol;
	private CIMColorRamp _colorRamp;
    #endregion

    #region Public Properties
    /// <summary>
    /// The name of the color scheme embodied by the renderer.
    /// </summary>
    public string ColorScheme
	{
		get
		{
		  return this._colorScheme;
		}
		set
		{
		  this._colorScheme = value;
		  this.RaisePropertyChanged(_xml_element_ColorScheme);
		}
	}

	/// <summary>
	/// Description of renderer for chart and report headings.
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
	/// A collection of groups.
	/// </summary>
	public CIMUniqueValueGroup[] Groups
	{
		get
		{
		  return this._groups;
		}
		// The array itself is kept, not a copy, so replacing an element of it later bypasses this
		// setter and raises no notification.
		set
		{
		  this._groups = value;
		  this.RaisePropertyChanged(_xml_element_Groups);
		}
	}

	/// <summary>
	/// Fieldname containing heading information.
	/// </summary>
	public string Heading
	{
		get
		{
		  return this._heading;
		}
		set
		{
		  this._heading = value;
		  this.RaisePropertyChanged(_xml_element_Heading);
		}
	}

	/// <summary>
	/// Label for a value or group of values.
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
	/// The name of the styleset associated with the renderer.
	/// </summary>
	public string LookupStyleset
	{
		get
		{
		  return this._lookupStyleset;
		}
		set
		{
		  this._lookupStyleset = value;
		  this.RaisePropertyChanged(_xml_element_LookupStyleset);
		}
	}

	/// <summary>
	/// Symbol to draw when there is no match.
	/// </summary>
	public CIMSymbolReference Symbol
	{
		get
		{
		  return this._symbol;
		}
		set
		{
		  this._symbol = value;
		  this.RaisePropertyChanged(_xml_element_Symbol);
		}
	}

	/// <summary>
	/// Flag indicating whether to use the default symbol.
	/// </summary>
	public bool UseDefaultSymbol
	{
		get
		{
		  return this._useDefaultSymbol;
		}
		// This flag is stored independently of Symbol; nothing here ties it to whether a symbol is
		// set.
		set
		{
		  this._useDefaultSymbol = value;
		  this.RaisePropertyChanged(_xml_element_UseDefaultSymbol);
		}
	}

	/// <summary>
	/// Must implement CIMColorRamp.
	/// </summary>
	public CIMColorRamp ColorRamp
	{
		get
		{
		  return this._colorRamp;
		}
		set
		{
		  this._colorRamp = value;
		  this.RaisePropertyChanged(_xml_element_ColorRamp);
		}
	}
    #endregion
    #region XML Serialization
    /// <summary>
    /// After the base declines, nine exact name checks run in turn and the first match reads the
    /// element and returns. Groups is read as an array of CIMUniqueValueGroup, Symbol and ColorRamp
    /// are read as nested CIM objects, and the rest are read as plain values. An unknown name
    /// returns false.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
	{
	  if (base.ReadXmlElement(reader))
	    return true;

      if (reader.Name == _xml_element_ColorScheme)
	  {
		_colorScheme = reader.ReadBasicElement<string>();
		return true;
	  }

      if (reader.Name == _xml_element_Description)
	  {
		_description = reader.ReadBasicElement<string>();
		return true;
	  }

      if (reader.Name == _xml_element_Groups)
	  {
		_groups = reader.ReadCIMArrayElement<CIMUniqueValueGroup>();
		return true;
	  }

      if (reader.Name == _xml_element_Heading)
	  {
		_heading = reader.ReadBasicElement<string>();
		return true;
	  }

      if (reader.Name == _xml_element_Label)
	  {
		_label = reader.ReadBasicElement<string>();
		return true;
	  }

      if (reader.Name == _xml_element_LookupStyleset)
	  {
		_lookupStyleset = reader.ReadBasicElement<string>();
		return true;
	  }

      if (reader.Name == _xml_element_Symbol)
	  {
		_symbol = reader.ReadCIMElement<CIMSymbolReference>();
		return true;
	  }

      if (reader.Name == _xml_element_UseDefaultSymbol)
	  {
		_useDefaultSymbol = reader.ReadBasicElement<bool>();
		return true;
	  }

      if (reader.Name == _xml_element_ColorRamp)
	  {
		_colorRamp = reader.ReadCIMElement<CIMColorRamp>();
		return true;
	  }

      return false;
    }

	/// <summary>
	/// The nine elements are written in a fixed order, but reading does not depend on that order
	/// because ReadXmlElement matches by name.
	/// </summary>
	protected override void WriteXmlElements(XmlWriter writer)
	{
	  base.WriteXmlElements(writer);

      writer.WriteElement<string>(_xml_element_ColorScheme, this._colorScheme);
	  writer.WriteElement<string>(_xml_element_Description, this._description);
	  writer.WriteArrayElement<CIMUniqueValueGroup>(_xml_element_Groups, this._groups);
	  writer.WriteElement<string>(_xml_element_Heading, this._heading);
	  writer.WriteElement<string>(_xml_element_Label, this._label);
	  writer.WriteElement<string>(_xml_element_LookupStyleset, this._lookupStyleset);
	  writer.WriteElement<CIMSymbolReference>(_xml_element_Symbol, this._symbol);
	  writer.WriteElement<bool>(_xml_element_UseDefaultSymbol, this._useDefaultSymbol);
	  writer.WriteElement<CIMColorRamp>(_xml_element_ColorRamp, this._colorRamp);
	}
    #endregion

    #region JSON Serialization

    /// <summary>
    /// Property order follows the XML order. The group array goes through
    /// AddCIMObjectArrayProperty, so each CIMUniqueValueGroup is written as a nested CIM object.
    /// </summary>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
	{
      base.Serialize(jObject, settings);

	  jObject.AddValueProperty(_json_property_colorScheme, _colorScheme, true);
	  jObject.AddValueProperty(_json_property_description, _description, true);
	  jObject.AddCIMObjectArrayProperty(_json_property_groups, _groups, settings);
	  jObject.AddValueProperty(_json_property_heading, _heading, true);
	  jObject.AddValueProperty(_json_property_label, _label, true);
	  jObject.AddValueProperty(_json_property_lookupStyleset, _lookupStyleset, true);
	  jObject.AddCIMObjectProperty(_json_property_symbol, _symbol, settings);
	  jObject.AddValueProperty(_json_property_useDefaultSymbol, _useDefaultSymbol, false, settings);
	  jObject.AddCIMObjectProperty(_json_property_colorRamp, _colorRamp, settings);

    }

    /// <summary>
    /// Each TrySet call writes through a ref straight into the backing field, so the setters and
    /// their notifications are bypassed during load.
    /// </summary>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
	{
      base.Deserialize(jObject, settings);

	  jObject.TrySetSimpleMember<string>(_json_property_colorScheme, ref _colorScheme);
	  jObject.TrySetSimpleMember<string>(_json_property_description, ref _description);
	  jObject.TrySetCIMObjectArrayMember<CIMUniqueValueGroup>(_json_property_groups, ref _groups, settings);
	  jObject.TrySetSimpleMember<string>(_json_property_heading, ref _heading);
	  jObject.TrySetSimpleMember<string>(_json_property_label, ref _label);
	  jObject.TrySetSimpleMember<string>(_json_property_lookupStyleset, ref _lookupStyleset);
	  jObject.TrySetCIMObjectMember<CIMSymbolReference>(_json_property_symbol, ref _symbol, settings);
	  jObject.TrySetSimpleMember<bool>(_json_property_useDefaultSymbol, ref _useDefaultSymbol);
	  jObject.TrySetCIMObjectMember<CIMColorRamp>(_json_property_colorRamp, ref _colorRamp, settings);
    }
    #endregion
    #region Binary Serialization
    /// <summary>
    /// This positional read must match Serialize field for field. All five strings use the
    /// character-count size prefix, the groups fill _groups through a ref, and the two as casts
    /// leave Symbol or ColorRamp null if the stored object has another type.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      _colorScheme = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _description = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.ReadCIMObjectArray<CIMUniqueValueGroup>(ref _groups, reader);
      // For example, if _heading and _label were swapped in only one of the two methods, each
      // value would load into the other's field without error, because both are strings with the
      // same prefix. Swapping a string with _groups would instead misread the rest of the stream.
      _heading = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _label = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _lookupStyleset = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _symbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
      // The boolean sits between two object entries, so WriteVariantBool and ReadVariantBool must
      // stay matched for ColorRamp to be read from the right position.
      _useDefaultSymbol = BinaryUtil.ReadVariantBool(reader, true);
      _colorRamp = BinaryUtil.ReadCIMObject(reader) as CIMColorRamp;
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // As in the other terrain renderers, false keeps the base from writing a class identifier;
      // that is left to the concrete subclass, such as CIMTinNodeValueRenderer.
      base.Serialize(writer, false);

      BinaryUtil.WriteString(this._colorScheme, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(this._description, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteCIMObjectArray<CIMUniqueValueGroup>(this._groups, writer);
      BinaryUtil.WriteString(this._heading, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(this._label, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(this._lookupStyleset, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteCIMObject(this._symbol, writer);
      BinaryUtil.WriteVariantBool(this._useDefaultSymbol, writer);
      BinaryUtil.WriteCIMObject(this._colorRamp, writer);
    }
    #endregion
  }
}
