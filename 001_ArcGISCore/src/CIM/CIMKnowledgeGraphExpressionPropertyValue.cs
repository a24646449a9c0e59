/*
 * Holds a knowledge graph property value defined by one CIMExpressionInfo and moves it through
 * XML, JSON and a binary stream. Every read and write method lets the base class handle its own
 * members first and then handles the expression, so base data always comes before it. The binary
 * writer adds this type's GUID only when asked, and Deserialize expects that GUID to be consumed
 * before it runs.
 */
using System;
using System.Xml;

using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using System.IO;

namespace ArcGIS.Core.CIM
{
	public class CIMKnowledgeGraphExpressionPropertyValue : CIMKnowledgeGraphPropertyValue
	{
		#region Constants

		const string _xml_element_Expression = "Expression";
		const string _json_property_expression = "expression";

		#endregion

		#region Fields
		/// <summary>
		/// Written ahead of the binary payload when Serialize is asked to identify the type; the
		/// binary Deserialize never reads it back.
		/// </summary>
		internal static readonly Guid CLSID = new("676792B4-ACDF-4F22-BC65-06BC38615851");

		CIMExpressionInfo _expression;

		#endregion

		#region Properties
		public CIMExpressionInfo Expression
		{
			get { return _expression; }
			set { _expression = value; RaisePropertyChanged(_xml_element_Expression); }
		}

		#endregion
		#region Xml serialization

		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;

			// Reached only when the base class did not claim the element; returning false at the
			// end leaves unknown elements to the caller.
			if (reader.Name == _xml_element_Expression)
			{
				_expression = reader.ReadCIMElement<CIMExpressionInfo>();
				return true;
			}
			return false;
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_Expression, _expression, false);
		}

		#endregion
		#region Json serialization

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddCIMObjectProperty(_json_property_expression, _expression, settings);
		}

		#endregion
		#region Json deserialization

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetCIMObjectMember(_json_property_expression, ref _expression, settings);
		}

		public static CIMKnowledgeGraphExpressionPropertyValue FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMKnowledgeGraphExpressionPropertyValue>(json, settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		public CIMKnowledgeGraphExpressionPropertyValue Clone()
		{
			return ProJsonUtils.Clone<CIMKnowledgeGraphExpressionPropertyValue>(this);
		}

		#endregion
		#region Binary serialization

		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			// The as cast yields null instead of throwing if the stored object is not a
			// CIMExpressionInfo.
			_expression = reader.ReadCIMObject() as CIMExpressionInfo;
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			// Passing false means the base is not asked to write a GUID of its own, so the only
			// marker requested is this class's.
			base.Serialize(writer, false);
			BinaryUtil.WriteCIMObject(_expression, writer);
		}

		#endregion
	}
}
