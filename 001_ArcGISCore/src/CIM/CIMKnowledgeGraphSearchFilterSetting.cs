/*
 * Holds a knowledge graph search filter, made of a scope value and an optional list of type names,
 * and converts it to and from XML elements, JSON properties and a binary stream. Each format has a
 * read path and a write path that first hand off to CIMObject and then handle these two fields.
 * The field order must match between each read and write pair. Property setters raise change
 * notifications, but the readers assign the backing fields directly and raise none.
 */
using System;
using System.IO;
using System.Xml;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using System.Linq.Expressions;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Core.Data.UtilityNetwork;
using ArcGIS.Core.Data.UtilityNetwork.Trace;

namespace ArcGIS.Core.CIM
{
	public class CIMKnowledgeGraphSearchFilterSetting : CIMObject
	{
		#region XML element constants

		private const string _xml_element_Scope = "Scope";
		private const string _xml_element_TypeNames = "TypeNames";

		#endregion

		#region XML element members
		/// <summary>
		/// Entities stays as the scope when an XML read of a new instance has no Scope element.
		/// </summary>
		private KnowledgeGraphSearchFilterScope _scope = KnowledgeGraphSearchFilterScope.Entities;
		private string[] _typeNames;

		#endregion

		#region XML properties
		public KnowledgeGraphSearchFilterScope Scope
		{
			get { return _scope; }
			// The element-name constant also serves as the change-notification name, which works
			// because its text equals the property name.
			set { _scope = value; RaisePropertyChanged(_xml_element_Scope); }
		}

		public string[] TypeNames
		{
			get { return _typeNames; }
			set { _typeNames = value; RaisePropertyChanged(_xml_element_TypeNames); }
		}

		#endregion

		#region XML methods

		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base gets the first chance to claim each element. Returning true marks the
			// element as consumed, and the final false leaves any unknown element to the caller.
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_Scope)
			{
				_scope = reader.ReadBasicElement<KnowledgeGraphSearchFilterScope>();
				return true;
			}

			if (reader.Name == _xml_element_TypeNames)
			{
				_typeNames = reader.ReadCIMSimpleArrayElement<string>();
				return true;
			}

			return false;
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			writer.WriteElement(_xml_element_Scope, _scope);
			writer.WriteArrayElement(_xml_element_TypeNames, _typeNames);
		}
		#endregion


		#region JSON property constants

		private const string _json_property_scope = "scope";
		private const string _json_property_typeNames = "typeNames";

		#endregion

		#region JSON methods

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject[_json_property_scope] = ArcGIS.Core.CIM.XmlWriterExtensions.EnumText(this._scope);
			jObject.AddSimpleArrayProperty(_json_property_typeNames, this._typeNames);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetEnumMember(_json_property_scope, ref this._scope);
			jObject.TrySetSimpleArrayMember(_json_property_typeNames, ref this._typeNames);
		}

		public static CIMKnowledgeGraphSearchFilterSetting FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMKnowledgeGraphSearchFilterSetting>(json, settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		public CIMKnowledgeGraphSearchFilterSetting Clone()
		{
			return ProJsonUtils.Clone(this);
		}
		#endregion


		#region Binary constants

		internal static Guid CLSID { get; } = new Guid("42815815-B2EF-4C5A-91EF-CC490E3C73B6");

		#endregion

		#region Binary methods

		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);

			// Must mirror binary Serialize: a 32-bit scope first, then the type-name array. The
			// cast keeps any integer, including one with no named enum member.
			_scope = (KnowledgeGraphSearchFilterScope)reader.ReadInt32();
			_typeNames = reader.ReadStringArray();
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// The identifier is written first, and only when requested. The base call always gets
			// false, whatever the caller passed.
			if (writeCLSID)
				writer.WriteGuid(CLSID);
			base.Serialize(writer, false);

			writer.Write(Convert.ToInt32(_scope));
			writer.WriteSimpleArray(_typeNames);
		}
		#endregion
	}
}
