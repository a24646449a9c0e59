/*
 * Describes one variable of a trajectory profile chart series by a name, a symbol reference, a
 * label and an enabled flag. Each setter stores its value and raises a change notification named
 * after the XML element. The XML, JSON and binary members copy the same four fields in the same
 * order, after the base class's own fields. Readers assign fields directly, so loading raises no
 * notifications.
 */
using System;
using System.IO;
using System.Xml;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Describes a variable in a CIMChartTrajectoryProfileSeries
	/// </summary>
	public class CIMChartTrajectoryProfileVariable : CIMObject
	{
		#region XML Element Names 
		private const string _xml_element_Name = "Name";
		private const string _xml_element_Symbol = "Symbol";
		private const string _xml_element_Label = "Label";
		private const string _xml_element_Enabled = "Enabled";
		#endregion

		#region JSON Property Names 
		private const string _json_property_name = "name";
		private const string _json_property_symbol = "symbol";
		private const string _json_property_label = "label";
		private const string _json_property_enabled = "enabled";
		#endregion

		#region Member Variables
		private string _name;
		private CIMSymbolReference _symbol;
		private string _label;
		/// <summary>
		/// Starts false, and JSON Serialize passes false as its default, so Enabled is false until
		/// it is set or loaded.
		/// </summary>
		private bool _enabled;
		#endregion

		#region Public Properties
		public string Name
		{
			get => _name;
			set
			{
				_name = value;
				RaisePropertyChanged(_xml_element_Name);
			}
		}

		public CIMSymbolReference Symbol
		{
			get => _symbol;
			set
			{
				_symbol = value;
				RaisePropertyChanged(_xml_element_Symbol);
			}
		}

		public string Label
		{
			get => _label;
			set
			{
				_label = value;
				RaisePropertyChanged(_xml_element_Label);
			}
		}

		public bool Enabled
		{
			get => _enabled;
			set
			{
				_enabled = value;
				RaisePropertyChanged(_xml_element_Enabled);
			}
		}
		#endregion

		#region Xml Serialization
		/// <summary>
		/// Returns true when this class or its base consumed the current element. An absent element
		/// leaves its field untouched, so Symbol stays null and Enabled stays false.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_Name)
			{
				_name = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_Symbol)
			{
				// The symbol is read as a nested CIM element rather than a basic value, matching
				// the WriteElement call for it in WriteXmlElements.
				_symbol = reader.ReadCIMElement<CIMSymbolReference>();
				return true;
			}

			if (reader.Name == _xml_element_Label)
			{
				_label = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_Enabled)
			{
				_enabled = reader.ReadBasicElement<bool>();
				return true;
			}

			return false;
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_Name, _name);
			writer.WriteElement(_xml_element_Symbol, _symbol);
			writer.WriteElement(_xml_element_Label, _label);
			writer.WriteElement(_xml_element_Enabled, _enabled);
		}
		#endregion

		#region Json Serialization
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			//Serialize the base class.
			base.Serialize(jObject, settings);
			jObject.AddValueProperty(_json_property_name, _name, true);
			// The symbol goes through the CIM object helper with settings, because it is the only
			// field here that is a nested object rather than a simple value.
			jObject.AddCIMObjectProperty(_json_property_symbol, _symbol, settings);
			jObject.AddValueProperty(_json_property_label, _label, true);
			jObject.AddValueProperty(_json_property_enabled, _enabled, false, settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			//Deserialize the base class.
			base.Deserialize(jObject, settings);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_name, ref _name);
			JsonUtils.TrySetCIMObjectMember<CIMSymbolReference>(jObject, _json_property_symbol, ref _symbol, settings);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_label, ref _label);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_enabled, ref _enabled);
		}

		public static CIMChartTrajectoryProfileVariable FromJson(string json, [System.Diagnostics.CodeAnalysis.AllowNull] JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMChartTrajectoryProfileVariable>(json, settings);
		}

		public override string ToJson([System.Diagnostics.CodeAnalysis.AllowNull] JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		public CIMChartTrajectoryProfileVariable Clone()
		{
			return ProJsonUtils.Clone<CIMChartTrajectoryProfileVariable>(this);
		}
		#endregion

		#region Binary Serialization
		/// <summary>
		/// Reads the four fields in the order Serialize writes them. No GUID is read here, so the
		/// stream must already be past any GUID.
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			_name = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			// The as cast yields null instead of throwing when the stored object is some other CIM
			// type, so Symbol may be null after reading.
			_symbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
			_label = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_enabled = BinaryUtil.ReadVariantBool(reader, true);
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// The GUID is written only when requested, and the base is called with false so it
			// follows the same rule.
			if (writeCLSID)
			{
				BinaryUtil.WriteGuid(CLSID, writer);
			}
			base.Serialize(writer, false);
			BinaryUtil.WriteString(_name, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteCIMObject(_symbol, writer);
			BinaryUtil.WriteString(_label, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteVariantBool(_enabled, writer);
		}
		#endregion

		#region Constructor
		public CIMChartTrajectoryProfileVariable()
		{
		}
		#endregion

		#region Class ID
		/// <summary>
		/// The identifier that Serialize writes before the fields when writeCLSID is true.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(3542567056u, 21197, 18454, 184, 91, 96, 190, 28, 28, 203, 184);
		#endregion
	}
}
