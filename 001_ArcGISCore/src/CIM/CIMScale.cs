using System;
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.IO;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.CIM;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Scale value paired with an optional alias, readable and writable as XML, JSON and binary.
	/// </summary>
	public class CIMScale : CIMObject
	{
		#region protected

		#region overriden from XmlSerializableObject
		/// <summary>
		/// Check the reader for data that matches known members for this class type.
		/// </summary>
		/// <param name="reader"></param>
		/// <returns><b>true</b> if a known member is found, <b>false</b> if not.
		/// If the node is not handled then the base class XmlReadElement should be called.</returns>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// Base-class elements are handled first; any element that is neither base nor Value
			// nor Alias is left for the caller.
			if (base.ReadXmlElement(reader))
				return true;
			if (reader.Name == _xml_element_Value)
			{
				// An absent Value element leaves the field at its current value, zero for a new
				// instance.
				_value = reader.ReadBasicElement<System.Double>();
				return true;
			}
			if (reader.Name == _xml_element_Alias)
			{
				// An absent Alias element leaves the alias null for a new instance.
				_alias = reader.ReadBasicElement<System.String>();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Write the class members to xml.
		/// </summary>
		/// <param name="writer">The <see cref="System.Xml.XmlWriter"/> to which you want to write.</param>
		/// <remarks>The base class method should always be called.</remarks>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			// Base members are written before Value and Alias, the same order ReadXmlElement
			// checks them in.
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_Value, _value, false);
			writer.WriteElement(_xml_element_Alias, _alias, false);
		}
		#endregion overriden from XmlSerializableObject

		#region overriden from JsonSerializationBase
		/// <summary>
		/// Serialize the object to a json JObject.
		/// </summary>
		/// <param name="jObject">The root json JObject object to which this object will be serialized.</param>
		/// <param name="settings">The JsonSerializationSettings used for serialization.</param>
		/// <remarks>This method is not meant to be called directly. The base class implementation should
		/// always be called.</remarks>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{ 
			base.Serialize(jObject, settings);
			// The 0.0 given here is the default handed to the helper, which together with the
			// settings decides whether a zero scale is written.
			jObject.AddValueProperty(_json_property_value, _value, 0.0, settings);
			// The alias is added with a flag and without settings, unlike the double value above.
			jObject.AddValueProperty(_json_property_alias, _alias, true);
		}

		/// <summary>
		/// Populate the object from a json JObject.
		/// </summary>
		/// <param name="jObject">The json JObject object to populate this object.</param>
		/// <param name="settings">The JsonDeserializationSettings used for the deserialization.</param>
		/// <remarks>This method is not meant to be called directly. The base class implementation should
		/// always be called.</remarks>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{ 
			base.Deserialize(jObject, settings);
			// Missing properties keep their current values; no rollback happens if a later member
			// fails.
			jObject.TrySetSimpleMember<double>(_json_property_value, ref _value);
			jObject.TrySetSimpleMember<string>(_json_property_alias, ref _alias);
		}
		#endregion overriden from JsonSerializationBase
		#endregion protected

		#region public

		#region static
		/// <summary>
		/// Deserialize a json string to a CIMScale object.
		/// </summary>
		/// <param name="json">The string to be deserialized.</param>
		/// <param name="settings">Optional JsonDeserializationSettings.</param>
		/// <returns>The deserialized CIMScale.</returns>
		/// <remarks>If json is corrupt, any populated members will be left as they currently are, in other words no rollback.</remarks>
		public static CIMScale FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMScale>(json, settings);
		}

		/// <summary>
		/// CLSID for CIMScale
		/// </summary>
		internal static new readonly Guid CLSID = new Guid("bba9e920-a601-45f4-b72b-825d7df637e2");
		#endregion static

		#region constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="CIMScale"/> class.
		/// </summary>
		public CIMScale()
		{
		}
		#endregion constructor

		#region overriden from CIMObject
		/// <summary>
		/// Deserialize the data of this object from a BinaryReader.
		/// </summary>
		/// <param name="reader">The BinaryReader to use</param>
		internal override void Deserialize(BinaryReader reader)
		{
			// The order must match Serialize(BinaryWriter): a fixed-width double first, then the
			// alias, since the stream has no field markers.
			base.Deserialize(reader);
			_value = reader.ReadDouble();
			// The string is read with a character-count length prefix, and the writer must use the
			// same StringSizeType or the length is misread.
			_alias = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
		}

		/// <summary>
		/// Serialize data to a BinaryWriter
		/// </summary>
		/// <param name="writer">The BinaryWriter to use</param>
		/// <param name="writeCLSID">True to write out a GUID ID for this object. This is an internal method - setting the value for this parameter to false is likely an error.</param>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// Only the outermost call writes the GUID; the base is called with false so the
			// identifier appears once.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);
			writer.Write(_value);
			// A null alias goes through the same helper, so the reader must expect whatever that
			// helper writes for null.
			BinaryUtil.WriteString(_alias, writer, BinaryUtil.StringSizeType.CharacterCount);
		}
		#endregion overriden from CIMObject

		#region overrides of JsonSerializationBase
		/// <summary>
		/// Serialize the object into a json string.
		/// </summary>
		/// <param name="settings">Optional JsonSerializationSettings.</param>
		/// <returns>The serialized json string.</returns>
		/// <remarks>If any errors occur during serialization, null is returned.</remarks>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}
		#endregion overrides of JsonSerializationBase

		/// <summary>
		/// Performs a deep copy operation on a <see cref="ArcGIS.Core.CIM.CIMScale"/> object.
		/// </summary>
		/// <returns>A deep copy of this object.</returns>
		public CIMScale Clone()
		{
			// The clone is produced through a JSON round trip.
			return ProJsonUtils.Clone<CIMScale>(this);
		}

		#endregion public

		#region members

		#region xml serialization vars
		/// <summary>
		/// These strings are both the XML element names and the names passed to
		/// RaisePropertyChanged.
		/// </summary>
		private const string _xml_element_Value = "Value";
		private const string _xml_element_Alias = "Alias";
		#endregion xml serialization vars
		#region json serialization vars
		/// <summary>
		/// Renaming these JSON names breaks JSON already written with the old names.
		/// </summary>
		private const string _json_property_value = "value";
		private const string _json_property_alias = "alias";
		#endregion json serialization vars
		#region properties

		/// <summary>
		/// The setter takes any double, including zero and negative values, and always raises a
		/// change notification.
		/// </summary>
		public double Value
		{
			get { return _value; }
			set
			{
				_value = value;
				RaisePropertyChanged(_xml_element_Value);
			}
		}
		/// <summary>
		/// Null is accepted here and is the value a new instance starts with.
		/// </summary>
		public string Alias
		{
			get { return _alias; }
			set
			{
				_alias = value;
				RaisePropertyChanged(_xml_element_Alias);
			}
		}
		#endregion properties

		#region fields
		private System.Double _value;
		private System.String _alias;
		#endregion fields
		#endregion members
	}
}
