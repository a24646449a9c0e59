/*
 * Holds one field name for a suitability analysis criterion and moves it, after the base
 * criterion's state, through three formats: XML elements, JSON properties and a binary stream.
 * Each format has a paired write and read method, and each pair calls the base class first, so
 * inherited members come before FieldName in the output and are consumed first on input. Clone and
 * the static FromJson build on the JSON helpers, while CLSID tags the type in binary form.
 */
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.IO;
using ArcGIS.Core.Internal.CIM;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.CIM
{
	#region CIM Class
	public class CIMBAFieldBasedCriterion : CIMBASuitabilityAnalysisCriterion
	{
		#region Constants

		private const string _xml_element_FieldName = "FieldName";

		private const string _json_property_fieldName = "fieldName";

		#endregion

		#region Private Members

		private string _fieldName;

		#endregion

		#region Public APIs

		/// <template g="proxy" g_prop="FieldName" />
		public string FieldName
		{
			get { return _fieldName; }
			set
			{
				_fieldName = value;
				// The notice is keyed by the XML element name, which equals the property name, so
				// listeners receive "FieldName".
				RaisePropertyChanged(_xml_element_FieldName);
			}
		}

		#endregion

		#region Xml Read/Write

		protected override bool ReadXmlElement(XmlReader reader)
		{
			// Inherited elements are offered to the base first; returning false at the end tells
			// the caller this element was not consumed here.
			if (base.ReadXmlElement(reader))
				return true;

			/// <template g="member" n="String" g_prop="FieldName" />
			if (reader.Name == _xml_element_FieldName)
			{
				_fieldName = reader.ReadBasicElement<string>();
				return true;
			}

			return false;
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			/// <template g="writeMember" type="String" g_prop="FieldName" />
			writer.WriteElement(_xml_element_FieldName, _fieldName);
		}

		#endregion

		#region JSON Serialization

		/// <summary>
		/// Serializes this to JSON.
		/// </summary>
		/// <param name="jObject">The JObject to be serialized to Json</param>
		/// <param name="settings">The serialization settings.</param>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			// Base properties are added to the same JObject first; FieldName goes under the
			// camelCase key fieldName, while XML uses FieldName.
			base.Serialize(jObject, settings);

			/// <template type="member" g="" g_prop="FieldName"/>
			jObject.AddValueProperty(_json_property_fieldName, _fieldName, true);
		}

		/// <summary>
		/// Deserializes from JSON.
		/// </summary>
		/// <param name="jObject">The JObject to be deserialized from Json</param>
		/// <param name="settings">The deserialization settings.</param>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			// The helper writes through the ref straight into the field once the base members have
			// been read.
			base.Deserialize(jObject, settings);

			/// <template g="member" n="String" ge="" g_prop="FieldName" />
			JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_fieldName, ref _fieldName);
		}

		//List support for FromJson/EncodeToJson
		public static CIMBAFieldBasedCriterion FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMBAFieldBasedCriterion>(json, settings);
		}
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		#endregion

		#region Clone

		public CIMBAFieldBasedCriterion Clone()
		{
			return ProJsonUtils.Clone(this);
		}

		#endregion

		#region Binary Encoding

		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			// Uses the same CharacterCount size type as Serialize; if the two differ, the length
			// prefix and every later byte are misread.
			_fieldName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// Only the outermost call writes the type GUID; the base is called with false so the
			// GUID appears once, before the base data and then FieldName.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);
			BinaryUtil.WriteString(_fieldName, writer, BinaryUtil.StringSizeType.CharacterCount);
		}

		#endregion

		public CIMBAFieldBasedCriterion()
		{
		}

		/// <summary>
		/// Fixed per-type identifier written at the start of the binary form.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid("a982704f-0bf8-428b-91fd-860a8cc49d05");

		#region 2D Extent 
		#endregion
	}

	#endregion

}
