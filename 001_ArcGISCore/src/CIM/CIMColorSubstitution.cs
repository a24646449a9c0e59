using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Xml;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// A CIMColorSubstitution describes a color that is replaced by another color.
	/// </summary>
	public class CIMColorSubstitution : CIMObject
  {
    private const string _xml_element_OldColor = @"OldColor";
    private const string _xml_element_NewColor = @"NewColor";


    private const string _json_property_oldColor = @"oldColor";
    private const string _json_property_newColor = @"newColor";
    private CIMColor _oldColor;
    private CIMColor _newColor;
    /// <summary>
    /// Gets or sets the old color.  (A color that needs to be replaced by the 'New Color').
    /// </summary>
    /// <value>
    /// Returns the old color as a CIMColor.
    /// </value>
    public CIMColor OldColor
    {
      get { return _oldColor; }
      // The change notice uses the XML element name, which matches the property name, not the
      // lower-case JSON name.
      set { _oldColor = value; RaisePropertyChanged(_xml_element_OldColor); }
    }

    /// <summary>
    /// Gets or sets the new color. (A color that will be applied instead of the 'Old Color').
    /// </summary>
    /// <value>
    /// Returns the new color as a CIMColor.
    /// </value>
    public CIMColor NewColor
    {
      get { return _newColor; }
      set { _newColor = value; RaisePropertyChanged(_xml_element_NewColor); }
    }


		#region XML

		/// <summary>
		/// Read CIMColorSubstitution properties from XML.
		/// </summary>
		/// <remarks>
		/// XML should be an XmlElement for the current CIMColorSubstitution with a key of "CIMColorSubstitution". Elements that are not recognized are not read here.
		/// </remarks>
		/// <example>
		/// <code lang="XML" title="XML Representation (CIMColorSubstitution)">
		///<![CDATA[
		///<CIMColorSubstitution>
		///  <OldColor>
		///    <CIMRGBColor>
		///      <Values>
		///        <float>255</float>
		///        <float>240</float>
		///        <float>193</float>
		///        <float>100</float>
		///      </Values>
		///    </CIMRGBColor>
		///  </OldColor>
		///  <NewColor>
		///    <CIMRGBColor>
		///      <Values>
		///        <float>255</float>
		///        <float>140</float>
		///        <float>148</float>
		///        <float>100</float>
		///      </Values>
		///    </CIMRGBColor>
		///  </NewColor>
		///</CIMColorSubstitution>
		/// ]]>
		///</code>
		/// </example>

		protected override bool ReadXmlElement(XmlReader reader)
    {
      // Base elements are tried first. Returning true means the element was used; false leaves
      // unknown elements to the caller.
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_OldColor)
      {
        // The field is set directly, so reading from XML raises no change notice.
        _oldColor = reader.ReadCIMElement<CIMColor>();
        return true;
      }

      if (reader.Name == _xml_element_NewColor)
      {
        _newColor = reader.ReadCIMElement<CIMColor>();
        return true;
      }

			return false;
    }

    /// <summary>
    /// Write CIMColorSubstitution properties to XML.
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement<CIMColor>(_xml_element_OldColor, _oldColor, false);
      writer.WriteElement<CIMColor>(_xml_element_NewColor, _newColor, false);
    }

    #endregion

    #region JSON

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddCIMObjectProperty(_json_property_oldColor, _oldColor, settings);
      jObject.AddCIMObjectProperty(_json_property_newColor, _newColor, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      // A missing member leaves the color null, not the value it had before.
      _oldColor = jObject.TryGetCIMColorMember(_json_property_oldColor, settings);
      _newColor = jObject.TryGetCIMColorMember(_json_property_newColor, settings);
    }

    /// <summary>
    /// Returns a CIMColorSubstitution instance from a JSON string.
    /// </summary>
    public new static CIMColorSubstitution FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMColorSubstitution>(json, settings);
    }

    /// <summary>
    /// Serializes this instance to a JSON string.
    /// </summary>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
		#endregion

		/// <summary>
		/// The copy is made by a JSON round trip, so only what Serialize writes carries over into
		/// the clone.
		/// </summary>
		public CIMColorSubstitution Clone() { return ProJsonUtils.Clone<CIMColorSubstitution>(this); }


		#region CLR Binary Serialization

		/// <summary>
		/// This GUID marks the type in binary streams, so changing it stops stored data from being
		/// read back as this type.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(@"{655d348a-c06b-47ff-8ced-bc2c1c06587f}");

    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      // The read order must match Serialize: old color first, then new. A stored object that is
      // not a CIMColor becomes null here instead of throwing.
      _oldColor = BinaryUtil.ReadCIMObject(reader) as CIMColor;
      _newColor = BinaryUtil.ReadCIMObject(reader) as CIMColor;
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // The CLSID is written only when this object starts the record; when a caller writes its own
      // GUID first, it passes false.
      if(writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      // The base writes its fields without its own CLSID, so only one type GUID leads the record.
      // Fields follow in a fixed order that Deserialize must read back in the same order.
      base.Serialize(writer, false);
      BinaryUtil.WriteCIMObject(_oldColor, writer);
      BinaryUtil.WriteCIMObject(_newColor, writer);
    }

    #endregion
  }
}
