/*
 * Pairs an integer rule ID with an array of symbol layer names and moves the pair through XML,
 * JSON and binary forms, always after the base class's own data. For each format, the reader takes
 * the two values in the order its writer emits them. Setters raise change notification under the
 * XML element names.
 */
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Xml;
using System.ComponentModel.DataAnnotations;

using ArcGIS.Core.Internal.CIM;
namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// A rule ID of zero is both the field default and the default passed when writing JSON.
	/// </summary>
	public  class CIMRuleSymbolLayerNames : CIMObject
	{
		private const string _xml_element_RuleID = "RuleID";
		private const string _xml_element_SymbolLayerNames = "SymbolLayerNames";
		private const string _json_property_ruleID = "ruleID";
		private const string _json_property_symbolLayerNames = "symbolLayerNames";
		private int _ruleID = 0;
		/// <summary>
		/// No initializer, so this stays null until a setter or a reader assigns it.
		/// </summary>
		private string[] _symbolLayerNames;
		public int RuleID
		{
			get
			{
				return _ruleID;
			}
			set
			{
				_ruleID = value;
				RaisePropertyChanged(_xml_element_RuleID);
			}
		}

		public string[] SymbolLayerNames
		{
			get
			{
				return _symbolLayerNames;
			}
			set
			{
				// Stores the caller's array reference itself, so later changes to that array's
				// elements show through this property without raising a change notification.
				_symbolLayerNames = value;
				RaisePropertyChanged(_xml_element_SymbolLayerNames);
			}
		}


		protected override bool ReadXmlElement(XmlReader reader)
		{
			// Returns true for an element consumed here or by the base, and false for any other
			// name.
			if (base.ReadXmlElement(reader))
			{
				return true;
			}

			if (reader.Name == _xml_element_RuleID)
			{
				_ruleID = reader.ReadBasicElement<int>();
				return true;
			}

			if (reader.Name == _xml_element_SymbolLayerNames)
			{
				_symbolLayerNames = reader.ReadCIMSimpleArrayElement<string>();
				return true;
			}

			return false;
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_RuleID, _ruleID, false);
			writer.WriteArrayElement(_xml_element_SymbolLayerNames, _symbolLayerNames, false);

		}

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// The 0 passed here matches the field initializer of _ruleID.
			jObject.AddValueProperty(_json_property_ruleID, _ruleID, 0, settings);
			jObject.AddSimpleArrayProperty(_json_property_symbolLayerNames, _symbolLayerNames);

		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetSimpleMember(_json_property_ruleID, ref _ruleID);
			jObject.TrySetSimpleArrayMember(_json_property_symbolLayerNames, ref _symbolLayerNames);

		}

		/// <summary>
		/// Convert a Json string into a CIMRuleSymbolLayerNames
		/// </summary>
		public new static CIMRuleSymbolLayerNames FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMRuleSymbolLayerNames>(json, settings);
		}

		/// <summary>
		/// Serialize this CIMRuleSymbolLayerNames to Json
		/// </summary>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Create a new CIMRuleSymbolLayerNames as a copy of this one
		/// </summary>
		public CIMRuleSymbolLayerNames Clone()
		{
			return ProJsonUtils.Clone<CIMRuleSymbolLayerNames>(this);
		}
		
		
		#region Internal Methods

        internal static readonly Guid CLSID = new Guid( 1163544750, 17939, 16465, 142, 20, 90, 109, 58, 231, 100, 189); // 455A48AE-4613-4051-8E14-5A6D3AE764BD
		
		internal override void Deserialize(BinaryReader reader)
		{
			// Must mirror Serialize: base data, a 32-bit rule ID, then the string array; swapping
			// the two would misread the stream.
			base.Deserialize(reader);
			  _ruleID = reader.ReadInt32();			  
			  _symbolLayerNames = BinaryUtil.ReadStringArray(reader);
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// The class ID is written only when requested, so the base call with false adds no
			// second one.
			if (writeCLSID)
			{
				BinaryUtil.WriteGuid(CLSID, writer);
			}
			base.Serialize(writer, false);
			writer.Write(_ruleID);
			BinaryUtil.WriteSimpleArray(_symbolLayerNames, writer);
		}
		#endregion

	}
}
