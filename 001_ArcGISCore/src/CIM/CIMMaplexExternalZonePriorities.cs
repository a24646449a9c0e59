using System;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Specifies the priorities of label placement positions on the sides of the reference geometry. This enables the label placement algorithm to find the best label placement for overlapping labels for a given reference geometry. In general, it is generally easier to find a label placement for a feature that has a small number of positions than for one with more placement positions.
  /// </summary>
  public class CIMMaplexExternalZonePriorities : CIMObject
  {
    #region XML schema constants

    private const string _xml_element_AboveLeft = "AboveLeft";
    private const string _xml_element_AboveCenter = "AboveCenter";
    private const string _xml_element_AboveRight = "AboveRight";
    private const string _xml_element_CenterRight = "CenterRight";
    private const string _xml_element_BelowRight = "BelowRight";
    private const string _xml_element_BelowCenter = "BelowCenter";
    private const string _xml_element_BelowLeft = "BelowLeft";
    private const string _xml_element_CenterLeft = "CenterLeft";
    private const string _xml_element_Center = "Center";

    #endregion

    #region JSON object and array name constants
    
    private const string _json_property_aboveLeft = "aboveLeft";
    private const string _json_property_aboveCenter = "aboveCenter";
    private const string _json_property_aboveRight = "aboveRight";
    private const string _json_property_centerRight = "centerRight";
    private const string _json_property_belowRight = "belowRight";
    private const string _json_property_belowCenter = "belowCenter";
    private const string _json_property_belowLeft = "belowLeft";
    private const string _json_property_centerLeft = "centerLeft";
    private const string _json_property_center = "center";

    #endregion

    #region Class Members
   
	/// <summary>
	/// The defaults rank positions from 1 (highest priority) to 8. AboveRight is first, then
	/// AboveCenter, CenterRight and AboveLeft, followed by the below and left positions; BelowLeft
	/// is last. These literals must match the defaults passed in the JSON Serialize method.
	/// </summary>
	private int _aboveLeft = 4;
	private int _aboveCenter = 2;
	private int _aboveRight = 1;
	private int _centerRight = 3;
	private int _belowRight = 5;
	private int _belowCenter = 7;
	private int _belowLeft = 8;
	private int _centerLeft = 6;
    /// <summary>
    /// Center defaults to 0, which is outside the documented range of 1 to 10. The JSON default for
    /// it is also 0.
    /// </summary>
    private int _center;

    #endregion

    #region CIM Properties
  
    /// <summary>
    /// High priority = 1 to 10 = low priority.
    /// </summary>
    public int AboveLeft
    {
      get
      {
	      return _aboveLeft;
      }
      set
      {
	      _aboveLeft = value;
	      RaisePropertyChanged(_xml_element_AboveLeft);
      }
    }
    
    /// <summary>
    /// High priority = 1 to 10 = low priority.
    /// </summary>
    public int AboveCenter
    {
      get
      {
	      return _aboveCenter;
      }
      set
      {
	      _aboveCenter = value;
	      RaisePropertyChanged(_xml_element_AboveCenter);
      }
    }
    
    /// <summary>
    /// High priority = 1 to 10 = low priority.
    /// </summary>
    public int AboveRight
    {
      get
      {
	      return _aboveRight;
      }
      set
      {
	      _aboveRight = value;
	      RaisePropertyChanged(_xml_element_AboveRight);
      }
    }
    
    /// <summary>
    /// High priority = 1 to 10 = low priority.
    /// </summary>
    public int CenterRight
    {
      get
      {
	      return _centerRight;
      }
      set
      {
	      _centerRight = value;
	      RaisePropertyChanged(_xml_element_CenterRight);
      }
    }
    
    /// <summary>
    /// High priority = 1 to 10 = low priority.
    /// </summary>
    public int BelowRight
    {
      get
      {
	      return _belowRight;
      }
      set
      {
	      _belowRight = value;
	      RaisePropertyChanged(_xml_element_BelowRight);
      }
    }
    
    /// <summary>
    /// High priority = 1 to 10 = low priority.
    /// </summary>
    public int BelowCenter
    {
      get
      {
	      return _belowCenter;
      }
      set
      {
	      _belowCenter = value;
	      RaisePropertyChanged(_xml_element_BelowCenter);
      }
    }
    
    /// <summary>
    /// High priority = 1 to 10 = low priority.
    /// </summary>
    public int BelowLeft
    {
      get
      {
	      return _belowLeft;
      }
      set
      {
	      _belowLeft = value;
	      RaisePropertyChanged(_xml_element_BelowLeft);
      }
    }
    
    /// <summary>
    /// High priority = 1 to 10 = low priority.
    /// </summary>
    public int CenterLeft
    {
      get
      {
	      return _centerLeft;
      }
      set
      {
	      _centerLeft = value;
	      RaisePropertyChanged(_xml_element_CenterLeft);
      }
    }
    
    /// <summary>
    /// High priority = 1 to 10 = low priority.
    /// </summary>
    public int Center
    {
      get
      {
	      return _center;
      }
      set
      {
	      _center = value;
	      RaisePropertyChanged(_xml_element_Center);
      }
    }

    #endregion

    /// <summary>
    /// Each of the nine positions maps to one element. An element that is absent keeps its field
    /// initializer value.
    /// </summary>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
	    if (base.ReadXmlElement(reader))
		    return true;

	    if (reader.Name == _xml_element_AboveLeft)
	    {
		    _aboveLeft = reader.ReadBasicElement<int>();
		    return true;
	    }
	    if (reader.Name == _xml_element_AboveCenter)
	    {
		    _aboveCenter = reader.ReadBasicElement<int>();
		    return true;
	    }
	    if (reader.Name == _xml_element_AboveRight)
	    {
		    _aboveRight = reader.ReadBasicElement<int>();
		    return true;
	    }
	    if (reader.Name == _xml_element_CenterRight)
	    {
		    _centerRight = reader.ReadBasicElement<int>();
		    return true;
	    }
	    if (reader.Name == _xml_element_BelowRight)
	    {
		    _belowRight = reader.ReadBasicElement<int>();
		    return true;
	    }
	    if (reader.Name == _xml_element_BelowCenter)
	    {
		    _belowCenter = reader.ReadBasicElement<int>();
		    return true;
	    }
	    if (reader.Name == _xml_element_BelowLeft)
	    {
		    _belowLeft = reader.ReadBasicElement<int>();
		    return true;
	    }
	    if (reader.Name == _xml_element_CenterLeft)
	    {
		    _centerLeft = reader.ReadBasicElement<int>();
		    return true;
	    }
	    if (reader.Name == _xml_element_Center)
	    {
		    _center = reader.ReadBasicElement<int>();
		    return true;
	    }    
      return false;
    }

    /// <summary>
    /// XML always writes all nine values, including defaults, unlike JSON, which receives a default
    /// for each value.
    /// </summary>
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      	base.WriteXmlElements(writer);

		writer.WriteElement<int>(_xml_element_AboveLeft, _aboveLeft);
		writer.WriteElement<int>(_xml_element_AboveCenter, _aboveCenter);
		writer.WriteElement<int>(_xml_element_AboveRight, _aboveRight);
		writer.WriteElement<int>(_xml_element_CenterRight, _centerRight);
		writer.WriteElement<int>(_xml_element_BelowRight, _belowRight);
		writer.WriteElement<int>(_xml_element_BelowCenter, _belowCenter);
		writer.WriteElement<int>(_xml_element_BelowLeft, _belowLeft);
		writer.WriteElement<int>(_xml_element_CenterLeft, _centerLeft);
		writer.WriteElement<int>(_xml_element_Center, _center);
    }

    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
	    base.Serialize(jObject, settings);

		// The third argument is the default for each property and must equal the field
		// initializer. For example, aboveLeft is 4 in both places; if the two drift apart, a
		// default value may be dropped from the output and then read back as a different number.
		jObject.AddValueProperty(_json_property_aboveLeft, _aboveLeft, 4, settings);
		jObject.AddValueProperty(_json_property_aboveCenter, _aboveCenter, 2, settings);
		jObject.AddValueProperty(_json_property_aboveRight, _aboveRight, 1, settings);
		jObject.AddValueProperty(_json_property_centerRight, _centerRight, 3, settings);
		jObject.AddValueProperty(_json_property_belowRight, _belowRight, 5, settings);
		jObject.AddValueProperty(_json_property_belowCenter, _belowCenter, 7, settings);
		jObject.AddValueProperty(_json_property_belowLeft, _belowLeft, 8, settings);
		jObject.AddValueProperty(_json_property_centerLeft, _centerLeft, 6, settings);
		jObject.AddValueProperty(_json_property_center, _center, 0, settings);
    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
	    base.Deserialize(jObject, settings);

		// A missing key keeps the initializer default. This is what lets a trimmed JSON object
		// restore, for example, AboveRight = 1.
		jObject.TrySetSimpleMember<int>(_json_property_aboveLeft, ref _aboveLeft);
		jObject.TrySetSimpleMember<int>(_json_property_aboveCenter, ref _aboveCenter);
		jObject.TrySetSimpleMember<int>(_json_property_aboveRight, ref _aboveRight);
		jObject.TrySetSimpleMember<int>(_json_property_centerRight, ref _centerRight);
		jObject.TrySetSimpleMember<int>(_json_property_belowRight, ref _belowRight);
		jObject.TrySetSimpleMember<int>(_json_property_belowCenter, ref _belowCenter);
		jObject.TrySetSimpleMember<int>(_json_property_belowLeft, ref _belowLeft);
		jObject.TrySetSimpleMember<int>(_json_property_centerLeft, ref _centerLeft);
		jObject.TrySetSimpleMember<int>(_json_property_center, ref _center);

    }

    /// <summary>
    /// Converts a JSON string into a CIMMaplexExternalZonePriorities object.
    /// <para>Is equivalent to <see cref="CIMObject.FromJson{CIMMaplexExternalZonePriorities}"/></para>  
    /// </summary>
    /// <param name="json">The JSON string.</param>
    /// <param name="settings">An optional parameter specifying settings that control the behaviour of the deserialization method.</param>
    /// <example>
    /// Constructing a CIMMaplexExternalZonePriorities from a JSON string.
    /// <code>
    /// internal void JsonDeserializeExample()
    /// {
    ///     //Create a CIMMaplexExternalZonePriorities object using a JSON string
    /// 	string json = "...";
    /// 	CIMMaplexExternalZonePriorities obj = CIMMaplexExternalZonePriorities.FromJson(json);
    /// }
    /// </code>
    /// </example>
    ///<returns>Returns a new CIMMaplexExternalZonePriorities object.</returns>
    public static CIMMaplexExternalZonePriorities FromJson(string json, JsonDeserializationSettings settings = null)
	{
      return JsonUtils.FromJson<CIMMaplexExternalZonePriorities>(json, settings);
	}

    ///<returns>Returns a JSON string representation of this CIMMaplexExternalZonePriorities object.</returns>
    ///<param name="settings">An optional parameter specifying settings that control the behaviour of the serialization method.</param>
    public override string ToJson(JsonSerializationSettings settings = null)
	{
		return JsonUtils.ToJson(this, settings);
	}

    /// <summary>
    /// Returns a deep copy of this CIMMaplexExternalZonePriorities object.
    /// </summary>
    /// <returns>Returns a new CIMMaplexExternalZonePriorities object.</returns>
    public CIMMaplexExternalZonePriorities Clone()
    {
      return ProJsonUtils.Clone<CIMMaplexExternalZonePriorities>(this);
    }

    /// <summary>
    /// The CLSID used internally by the Pro SDK.
    /// </summary>
    internal static System.Guid CLSID { get; } = new System.Guid("C04189FF-F201-4362-85E4-CBECE45BD811");

    /// <summary>
    /// Nine Int32 values are read in the same fixed order as Serialize writes them, 36 bytes after
    /// the base data. Inserting or reordering a field breaks existing binary data.
    /// </summary>
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      	base.Deserialize(reader);
      	_aboveLeft = reader.ReadInt32();
      	_aboveCenter = reader.ReadInt32();
      	_aboveRight = reader.ReadInt32();
      	_centerRight = reader.ReadInt32();
      	_belowRight = reader.ReadInt32();
      	_belowCenter = reader.ReadInt32();
      	_belowLeft = reader.ReadInt32();
      	_centerLeft = reader.ReadInt32();
      	_center = reader.ReadInt32();
    }

    /// <summary>
    /// Each position is written as a raw 4-byte int, with no default skipping, so the binary size
    /// is fixed.
    /// </summary>
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
	    if (writeCLSID)
		    BinaryUtil.WriteGuid(CLSID, writer);

	    base.Serialize(writer, false);
	    writer.Write(_aboveLeft);
	    writer.Write(_aboveCenter);
	    writer.Write(_aboveRight);
	    writer.Write(_centerRight);
	    writer.Write(_belowRight);
	    writer.Write(_belowCenter);
	    writer.Write(_belowLeft);
	    writer.Write(_centerLeft);
	    writer.Write(_center);
    }
  }
}
