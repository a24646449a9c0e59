/*
 * Defines a renderer that carries an array of visual variables and an array of symbolization
 * rules. It also defines the rule type, which pairs a minimum and maximum scale, a QueryFilter and
 * a symbol reference with a label and a description. Both types store fields through setters that
 * raise change notifications named after their XML elements. Both provide matching XML, JSON and
 * binary read and write methods. XML and JSON handle visual variables before rules, while the
 * binary form writes and reads rules first.
 */
using ArcGIS.Shared.Internal.CIM;
using JsonUtils = ArcGIS.Core.CIM.JsonUtils;
using ArcGIS.Core.CIM;
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Xml;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.Internal.CIM
{
	public class CIMRuleRenderer : CIMRenderer
	{
		private const string _xml_element_VisualVariables = @"VisualVariables";
		private const string _xml_element_Rules = @"Rules";

		private const string _json_property_visualVariables = @"visualVariables";
		private const string _json_property_rules = @"rules";

		/// <summary>
		/// Type identifier written ahead of the binary fields only when writeCLSID is true.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(0xf3c622e4, 0x2c9e, 0x43b7, 0xac, 0x39, 0x6f, 0xe5, 0x27, 0x40, 0x1, 0x94);

		/// <summary>
		/// The setters keep the caller's array reference as given. Later changes to the array's
		/// elements raise no notification.
		/// </summary>
		private CIMVisualVariable[] _visualVariables;
		private CIMSymbolizationRule[] _rules;

		public CIMVisualVariable[] VisualVariables
		{
			get => _visualVariables;
			set { _visualVariables = value; RaisePropertyChanged(_xml_element_VisualVariables); }
		}

		public CIMSymbolizationRule[] Rules
		{
			get => _rules;
			set { _rules = value; RaisePropertyChanged(_xml_element_Rules); }
		}

		#region XML

		/// <summary>
		/// A matching element replaces the whole array. If the same element name appears twice, the
		/// later array overwrites the earlier one.
		/// </summary>
		[SuppressMessage("ReSharper", "EmptyGeneralCatchClause")]
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
			{
				return true;
			}

			if (reader.Name == _xml_element_VisualVariables)
			{
				_visualVariables = reader.ReadCIMArrayElement<CIMVisualVariable>();
				return true;
			}
			if (reader.Name == _xml_element_Rules)
			{
				_rules = reader.ReadCIMArrayElement<CIMSymbolizationRule>();
				return true;
			}

			return false;
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			// Visual variables are written before rules. ReadXmlElement matches by name, so it
			// does not depend on this order.
			writer.WriteArrayElement(_xml_element_VisualVariables, _visualVariables, false);
			writer.WriteArrayElement(_xml_element_Rules, _rules, false);
		}
		#endregion

		#region JSON

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// Same order as XML. The arrays go through the CIM object array helpers with the
			// caller's settings.
			jObject.AddCIMObjectArrayProperty(_json_property_visualVariables, _visualVariables, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_rules, _rules, settings);
		}


		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetCIMObjectArrayMember(_json_property_visualVariables, ref _visualVariables, settings);
			jObject.TrySetCIMObjectArrayMember(_json_property_rules, ref _rules, settings);
		}

		public static CIMRuleRenderer FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMRuleRenderer>(json, settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		public CIMRuleRenderer Clone()
		{
			return ProJsonUtils.Clone<CIMRuleRenderer>(this);
		}

		#endregion
		#region Binary

		/// <summary>
		/// The binary order is rules then visual variables, the reverse of the XML and JSON order.
		/// Entries are positional, so this must mirror Serialize(BinaryWriter) exactly.
		/// </summary>
		[SuppressMessage("ReSharper", "LocalizableElement")]
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			// The helper assigns the field through the ref instead of returning the array.
			BinaryUtil.ReadCIMObjectArray(ref _rules, reader);
			BinaryUtil.ReadCIMObjectArray(ref _visualVariables, reader);
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// The base receives false so only this type's identifier precedes the stream.
			if (writeCLSID) { BinaryUtil.WriteGuid(CLSID, writer); }
			base.Serialize(writer, false);
			BinaryUtil.WriteCIMObjectArray(_rules, writer);
			BinaryUtil.WriteCIMObjectArray(_visualVariables, writer);
		}
		#endregion


	}

	/// <summary>
	/// One rule made of a scale pair, a QueryFilter, a symbol reference and two strings. It uses
	/// the same three-format read/write pattern as the renderer that holds it.
	/// </summary>
	public class CIMSymbolizationRule : CIMObject
	{
		private const string _xml_element_MinScale = @"MinScale";
		private const string _xml_element_MaxScale = @"MaxScale";
		private const string _xml_element_Filter = @"Filter";
		private const string _xml_element_Symbol = @"Symbol";
		private const string _xml_element_Label = @"Label";
		private const string _xml_element_Description = @"Description";

		private const string _json_property_minScale = @"minScale";
		private const string _json_property_maxScale = @"maxScale";
		private const string _json_property_filter = @"filter";
		private const string _json_property_symbol = @"symbol";
		private const string _json_property_label = @"label";
		private const string _json_property_description = @"description";

		internal static Guid CLSID { get; } = new Guid(0x4f3469df, 0x5c16, 0x48ee, 0x87, 0x33, 0xfa, 0x45, 0xf9, 0x77, 0xe1, 0x17);

		private double _minScale;
		private double _maxScale;
		/// <summary>
		/// This is a Data-namespace QueryFilter rather than a CIM object. XML and JSON therefore
		/// move it through the External helpers instead of the CIM ones.
		/// </summary>
		private ArcGIS.Core.Data.QueryFilter _filter;
		private CIMSymbolReference _symbol;
		private string _label;
		private string _description;

		public double MinScale
		{
			get => _minScale;
			set { _minScale = value; RaisePropertyChanged(_xml_element_MinScale); }
		}

		public double MaxScale
		{
			get => _maxScale;
			set { _maxScale = value; RaisePropertyChanged(_xml_element_MaxScale); }
		}

		public ArcGIS.Core.Data.QueryFilter Filter
		{
			get => _filter;
			set { _filter = value; RaisePropertyChanged(_xml_element_Filter); }
		}

		public CIMSymbolReference Symbol
		{
			get => _symbol;
			set { _symbol = value; RaisePropertyChanged(_xml_element_Symbol); }
		}

		public string Label
		{
			get => _label;
			set { _label = value; RaisePropertyChanged(_xml_element_Label); }
		}

		public string Description
		{
			get => _description;
			set { _description = value; RaisePropertyChanged(_xml_element_Description); }
		}

		#region XML

		/// <summary>
		/// Claims the six rule elements by name after the base class has had its chance. The filter
		/// is read with ReadExternalElement because it is not a CIM type.
		/// </summary>
		[SuppressMessage("ReSharper", "EmptyGeneralCatchClause")]
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
			{
				return true;
			}

			if (reader.Name == _xml_element_MinScale)
			{
				_minScale = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_MaxScale)
			{
				_maxScale = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_Filter)
			{
				_filter = reader.ReadExternalElement<ArcGIS.Core.Data.QueryFilter>();
				return true;
			}
			if (reader.Name == _xml_element_Symbol)
			{
				_symbol = reader.ReadCIMElement<CIMSymbolReference>();
				return true;
			}
			if (reader.Name == _xml_element_Label)
			{
				_label = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_Description)
			{
				_description = reader.ReadBasicElement<string>();
				return true;
			}

			return false;
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			// Written in declaration order after the base elements. The filter uses the same
			// WriteElement call as the plain values.
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_MinScale, _minScale, false);
			writer.WriteElement(_xml_element_MaxScale, _maxScale, false);
			writer.WriteElement(_xml_element_Filter, _filter, false);
			writer.WriteElement(_xml_element_Symbol, _symbol, false);
			writer.WriteElement(_xml_element_Label, _label, false);
			writer.WriteElement(_xml_element_Description, _description, false);
		}
		#endregion

		#region JSON

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// Both scales are given 0d as their default, matching the doubles' initial value.
			jObject.AddValueProperty(_json_property_minScale, _minScale, 0d, settings);
			jObject.AddValueProperty(_json_property_maxScale, _maxScale, 0d, settings);
			jObject.AddExternalObjectProperty(_json_property_filter, _filter, settings);
			jObject.AddCIMObjectProperty(_json_property_symbol, _symbol, settings);
			// The two strings use a different AddValueProperty overload from the scales: it is
			// passed true instead of a default value and no settings.
			jObject.AddValueProperty(_json_property_label, _label, true);
			jObject.AddValueProperty(_json_property_description, _description, true);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			// The ref members update the fields in place. The filter goes through the
			// external-object helper, and the symbol goes through the CIM helper with the caller's
			// settings.
			jObject.TrySetSimpleMember(_json_property_minScale, ref _minScale);
			jObject.TrySetSimpleMember(_json_property_maxScale, ref _maxScale);
			jObject.TrySetExternalObjectMember(_json_property_filter, ref _filter);
			jObject.TrySetCIMObjectMember(_json_property_symbol, ref _symbol, settings);
			jObject.TrySetSimpleMember(_json_property_label, ref _label);
			jObject.TrySetSimpleMember(_json_property_description, ref _description);
		}

		public static CIMSymbolizationRule FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMSymbolizationRule>(json, settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Copying is delegated to ProJsonUtils.Clone, so its depth is decided there.
		/// </summary>
		public CIMSymbolizationRule Clone()
		{
			return ProJsonUtils.Clone<CIMSymbolizationRule>(this);
		}

		#endregion
		#region Binary

		[SuppressMessage("ReSharper", "LocalizableElement")]
		internal override void Deserialize(BinaryReader reader)
		{
			// Reads the two scales, then the symbol, then label and description. This is the same
			// sequence Serialize(BinaryWriter) uses.
			base.Deserialize(reader);
			_minScale = reader.ReadDouble();
			_maxScale = reader.ReadDouble();
			_symbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
			// Strings are read with a character-count length prefix, matching WriteString below.
			// If one side alone switches size type, every later value is misread.
			_label = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_description = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// The identifier is written only when writeCLSID is true. The base is told not to add
			// its own.
			if (writeCLSID) { BinaryUtil.WriteGuid(CLSID, writer); }
			base.Serialize(writer, false);
			writer.Write(_minScale);
			writer.Write(_maxScale);
			BinaryUtil.WriteCIMObject(_symbol, writer);
			BinaryUtil.WriteString(_label, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_description, writer, BinaryUtil.StringSizeType.CharacterCount);
		}
		#endregion


	}
}
