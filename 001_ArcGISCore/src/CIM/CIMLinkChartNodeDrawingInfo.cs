/*
 * Holds the drawing options for link chart nodes and carries them through three formats: XML, JSON
 * and a binary stream. Each public setter stores its value and raises a change notice, while every
 * reader assigns the fields directly. Each format handles the base class's data first and then the
 * same six fields in one fixed order. The binary reader and writer depend on that order matching
 * exactly, so a field added to one must be added to the other at the same position.
 */
using System;
using System.IO;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
	public class CIMLinkChartNodeDrawingInfo : CIMObject
	{
		private const string _xml_element_CollapseDuplicates = "CollapseDuplicates";
		private const string _xml_element_NodeSymbology = "NodeSymbology";
		private const string _xml_element_OverrideSymbol = "OverrideSymbol";
		private const string _xml_element_OverrideOverviewSymbolColor = "OverrideOverviewSymbolColor";
		private const string _xml_element_OverviewSymbolColor = "OverviewSymbolColor";
		private const string _xml_element_ShowNodeFrames = "ShowNodeFrames";
		
		/// <summary>
		/// The binary writer puts this identifier ahead of the payload when asked to, so a reader
		/// can tell which type follows.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(2034053084, 53533, 20356, 183, 168, 74, 43, 195, 147, 208, 181);
		
		/// <summary>
		/// This starts as true, while the other two flags start as false. The JSON writer's third
		/// argument reflects these starting values: true for this field, false for the others.
		/// </summary>
		private bool _collapseDuplicates = true;
		public bool CollapseDuplicates
		{
			get => _collapseDuplicates;
			set
			{
				_collapseDuplicates = value;
				// The notice uses the XML element name, which here matches the public property
				// name, so listeners receive "CollapseDuplicates".
				RaisePropertyChanged(_xml_element_CollapseDuplicates);
			}
		}

		private LinkChartSymbolizationSource _nodeSymbology;
		public LinkChartSymbolizationSource NodeSymbology
		{
			get => _nodeSymbology;
			set
			{
				_nodeSymbology = value;
				RaisePropertyChanged(_xml_element_NodeSymbology);
			}
		}

		private CIMSymbolReference _overrideSymbol;
		public CIMSymbolReference OverrideSymbol
		{
			get => _overrideSymbol;
			set
			{
				_overrideSymbol = value;
				RaisePropertyChanged(_xml_element_OverrideSymbol);
			}
		}

		private bool _overrideOverviewSymbolColor;
		public bool OverrideOverviewSymbolColor
		{
			get => _overrideOverviewSymbolColor;
			set
			{
				_overrideOverviewSymbolColor = value;
				RaisePropertyChanged(_xml_element_OverrideOverviewSymbolColor);
			}
		}

		private CIMColor _overviewSymbolColor;
		public CIMColor OverviewSymbolColor
		{
			get => _overviewSymbolColor;
			set
			{
				_overviewSymbolColor = value;
				RaisePropertyChanged(_xml_element_OverviewSymbolColor);
			}
		}

		private bool _showNodeFrames;
		public bool ShowNodeFrames
		{
			get => _showNodeFrames;
			set
			{
				_showNodeFrames = value;
				RaisePropertyChanged(_xml_element_ShowNodeFrames);
			}
		}
		
		/// <summary>
		/// The base class gets the first chance at each element. True means the element was
		/// consumed; false hands it back to the caller. Fields are set directly, so reading raises
		/// no change notices.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
			{
				return true;
			}

			if (reader.Name == _xml_element_CollapseDuplicates)
			{
				_collapseDuplicates = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == _xml_element_NodeSymbology)
			{
				_nodeSymbology = reader.ReadBasicElement<LinkChartSymbolizationSource>();
				return true;
			}

			if (reader.Name == _xml_element_OverrideSymbol)
			{
				_overrideSymbol = reader.ReadCIMElement<CIMSymbolReference>();
				return true;
			}

			if (reader.Name == _xml_element_OverrideOverviewSymbolColor)
			{
				_overrideOverviewSymbolColor = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == _xml_element_OverviewSymbolColor)
			{
				_overviewSymbolColor = reader.ReadCIMElement<CIMColor>();
				return true;
			}

			if (reader.Name == _xml_element_ShowNodeFrames)
			{
				_showNodeFrames = reader.ReadBasicElement<bool>();
				return true;
			}


			// An element name this class does not recognise returns false, leaving it to the
			// caller.
			return false;
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			// The base elements are written before this class's six, so they come first in the
			// output.
			base.WriteXmlElements(writer);

			writer.WriteElement(_xml_element_CollapseDuplicates, _collapseDuplicates, false);
			writer.WriteElement(_xml_element_NodeSymbology, _nodeSymbology, false);
			writer.WriteElement(_xml_element_OverrideSymbol, _overrideSymbol, false);
			writer.WriteElement(_xml_element_OverrideOverviewSymbolColor, _overrideOverviewSymbolColor, false);
			writer.WriteElement(_xml_element_OverviewSymbolColor, _overviewSymbolColor, false);
			writer.WriteElement(_xml_element_ShowNodeFrames, _showNodeFrames, false);
		}

		private const string _json_property_collapseDuplicates = "collapseDuplicates";
		private const string _json_property_nodeSymbology = "nodeSymbology";
		private const string _json_property_overrideSymbol = "overrideSymbol";
		private const string _json_property_overrideOverviewSymbolColor = "overrideOverviewSymbolColor";
		private const string _json_property_overviewSymbolColor = "overviewSymbolColor";
		private const string _json_property_showNodeFrames = "showNodeFrames";

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject.AddValueProperty(_json_property_collapseDuplicates, _collapseDuplicates, true, settings);
			// The enum is stored as its name text. For a value that has no defined name, ToString
			// gives the number instead.
			jObject[_json_property_nodeSymbology] = _nodeSymbology.ToString();
			jObject.AddCIMObjectProperty(_json_property_overrideSymbol, _overrideSymbol, settings);
			jObject.AddValueProperty(_json_property_overrideOverviewSymbolColor, _overrideOverviewSymbolColor, false, settings);
			jObject.AddCIMObjectProperty(_json_property_overviewSymbolColor,_overviewSymbolColor, settings);
			jObject.AddValueProperty(_json_property_showNodeFrames, _showNodeFrames, false, settings);
		}
		
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			
			jObject.TrySetSimpleMember(_json_property_collapseDuplicates, ref _collapseDuplicates);
			jObject.TrySetEnumMember(_json_property_nodeSymbology, ref _nodeSymbology);
			jObject.TrySetCIMObjectMember(_json_property_overrideSymbol, ref _overrideSymbol, settings);
			jObject.TrySetSimpleMember(_json_property_overrideOverviewSymbolColor, ref _overrideOverviewSymbolColor);
			// This field takes the call's return value directly, unlike the other members here,
			// which are set through ref. It is therefore overwritten on every call, whatever the
			// JSON holds.
			_overviewSymbolColor = jObject.TryGetCIMColorMember(_json_property_overviewSymbolColor, settings);
			jObject.TrySetSimpleMember(_json_property_showNodeFrames, ref _showNodeFrames);
		}
		
		public static CIMLinkChartNodeDrawingInfo FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMLinkChartNodeDrawingInfo>(json, settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		public CIMLinkChartNodeDrawingInfo Clone()
		{
			return ProJsonUtils.Clone(this);
		}

		/// <summary>
		/// Fields are read in exactly the order Serialize writes them. The enum is cast from a raw
		/// Int32 with no range check. An object of the wrong type becomes null through the as-cast
		/// rather than throwing.
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);

			_collapseDuplicates = reader.ReadVariantBool(true);
			_nodeSymbology = (LinkChartSymbolizationSource)reader.ReadInt32();
			_overrideSymbol = reader.ReadCIMObject() as CIMSymbolReference;
			_overrideOverviewSymbolColor = reader.ReadVariantBool(true);
			_overviewSymbolColor = reader.ReadCIMObject() as CIMColor;
			_showNodeFrames = reader.ReadVariantBool(true);
		}

		/// <summary>
		/// Only the outermost call writes a type identifier. The base is passed false, so the
		/// payload has a single identifier followed by the base data and then this class's fields.
		/// </summary>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);

			base.Serialize(writer, false);

			BinaryUtil.WriteVariantBool(_collapseDuplicates, writer);
			// This writes the enum's underlying integer, which Deserialize reads back with
			// ReadInt32 and a cast.
			writer.Write(Convert.ToInt32(_nodeSymbology));
			BinaryUtil.WriteCIMObject(_overrideSymbol, writer);
			BinaryUtil.WriteVariantBool(_overrideOverviewSymbolColor, writer);
			BinaryUtil.WriteCIMObject(_overviewSymbolColor, writer);
			BinaryUtil.WriteVariantBool(_showNodeFrames, writer);
		}
	}
}
