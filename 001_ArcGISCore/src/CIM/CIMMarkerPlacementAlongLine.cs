/*
 * Holds the settings shared by placements that space markers along a stroke line: a custom ending
 * offset, an endings mode, a master offset along the line and an array of doubles used as a
 * placement template. It reads and writes them as XML, JSON and a binary stream. Every reader and
 * writer calls the base class first and then handles these four fields in a fixed order, so any
 * fields a subclass adds follow them. Each property setter raises a change notification named by
 * its XML element constant.
 */
using System;
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using System.IO;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Abstract base class for marker placement along line.
	/// </summary>
	public abstract class CIMMarkerPlacementAlongLine : CIMMarkerStrokePlacement
	{
		/// <summary>
		/// These element names also serve as the property names passed to RaisePropertyChanged by
		/// the setters.
		/// </summary>
		private const string _xml_element_CustomEndingOffset = "CustomEndingOffset";
		private const string _xml_element_Endings = "Endings";
		private const string _xml_element_OffsetAlongLine = "OffsetAlongLine";
		private const string _xml_element_PlacementTemplate = "PlacementTemplate";
		private const string _json_property_customEndingOffset = "customEndingOffset";
		private const string _json_property_endings = "endings";
		private const string _json_property_offsetAlongLine = "offsetAlongLine";
		private const string _json_property_placementTemplate = "placementTemplate";
		#region Member variables
		private double _customEndingOffset;
		/// <summary>
		/// New instances start with WithHalfGap; the other fields start at the type defaults of
		/// zero or null.
		/// </summary>
		private PlacementEndings _endings = PlacementEndings.WithHalfGap;
		private double _offsetAlongLine;
		/// <summary>
		/// Can stay null; no code here checks for null before handing it to the array readers and
		/// writers.
		/// </summary>
		private double[] _placementTemplate;
		#endregion
		#region CTORs
		/// <summary>
		/// Initializes a new instance of the <see cref="CIMMarkerPlacementAlongLine"/> class.
		/// </summary>
		protected CIMMarkerPlacementAlongLine()
		{
		}
		#endregion

		#region Public properties
		/// <summary>
		/// Gets or sets a custom ending offset along line.
		/// </summary>
		public double CustomEndingOffset
		{
			get { return _customEndingOffset; }
			set
			{
				_customEndingOffset = value;
				// The notification is raised on every set, with no comparison against the old
				// value.
				RaisePropertyChanged(_xml_element_CustomEndingOffset);
			}
		}
		/// <summary>
		/// Gets or sets how should the ending markers be placed along a stroke line.
		/// </summary>
		public PlacementEndings Endings
		{
			get { return _endings; }
			set
			{
				_endings = value;
				RaisePropertyChanged(_xml_element_Endings);
			}
		}
		/// <summary>
		/// Gets or sets a master offset along line.
		/// </summary>
		public double OffsetAlongLine
		{
			get { return _offsetAlongLine; }
			set
			{
				_offsetAlongLine = value;
				RaisePropertyChanged(_xml_element_OffsetAlongLine);
			}
		}
		/// <summary>
		/// Gets or sets a placement template.
		/// </summary>
		public double[] PlacementTemplate
		{
			get { return _placementTemplate; }
			set
			{
				_placementTemplate = value;
				RaisePropertyChanged(_xml_element_PlacementTemplate);
			}
		}
		#endregion

		#region XML
		/// <summary>
		/// Processes the element.
		/// </summary>
		/// <param name="reader"></param>
		/// <returns>True if the element was processed; otherwise false.</returns>
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			// The base class gets the first chance at each element; returning false for a name
			// matched nowhere lets the caller deal with that element.
			if (base.ReadXmlElement(reader))
				return true;
			if (reader.Name == _xml_element_CustomEndingOffset)
			{
				_customEndingOffset = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_Endings)
			{
				_endings = reader.ReadBasicElement<PlacementEndings>();
				return true;
			}
			if (reader.Name == _xml_element_OffsetAlongLine)
			{
				_offsetAlongLine = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_PlacementTemplate)
			{
				// The template is read as a simple array element rather than a single value.
				_placementTemplate = reader.ReadCIMSimpleArrayElement<double>();
				return true;
			}
			return false;
		}
		/// <summary>
		/// Writes the elements.
		/// </summary>
		/// <param name="writer"></param>
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			// Base elements are written before this class's own, which come in the same order as
			// the read checks.
			base.WriteXmlElements(writer);
			writer.WriteElement<double>(_xml_element_CustomEndingOffset, _customEndingOffset, false);
			writer.WriteElement<PlacementEndings>(_xml_element_Endings, _endings, false);
			writer.WriteElement<double>(_xml_element_OffsetAlongLine, _offsetAlongLine, false);
			writer.WriteArrayElement<double>(_xml_element_PlacementTemplate, _placementTemplate, false);
		}
		#endregion

		#region JSON
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// Numeric values go through AddValueProperty with 0.0 as the default value, along with
			// the settings.
			jObject.AddValueProperty(_json_property_customEndingOffset, _customEndingOffset, 0.0, settings);
			// Endings is always set, as the enum member's name string rather than a number.
			jObject[_json_property_endings] = _endings.ToString();
			jObject.AddValueProperty(_json_property_offsetAlongLine, _offsetAlongLine, 0.0, settings);
			jObject.AddSimpleArrayProperty(_json_property_placementTemplate, _placementTemplate);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_customEndingOffset, ref _customEndingOffset);
			JsonUtils.TrySetEnumMember(jObject, _json_property_endings, ref _endings);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_offsetAlongLine, ref _offsetAlongLine);
			JsonUtils.TrySetSimpleArrayMember(jObject, _json_property_placementTemplate, ref _placementTemplate);
		}
		#endregion

		#region Binary IO
		/// <summary>
		/// The binary layout has no field names, so this read order (double, Int32, double, double
		/// array) must match Serialize exactly, or every later field is misread.
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			_customEndingOffset = reader.ReadDouble();
			// The Int32 is cast straight to the enum.
			_endings = (PlacementEndings)reader.ReadInt32();
			_offsetAlongLine = reader.ReadDouble();
			_placementTemplate = BinaryUtil.ReadDoubleArray(reader);

		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{

			// This class writes no class id of its own and passes false to the base, so any
			// identifier is written by the caller before these fields, whatever writeCLSID holds.
			base.Serialize(writer, writeCLSID: false);
			writer.Write(_customEndingOffset);
			writer.Write((Int32)_endings);
			writer.Write(_offsetAlongLine);
			BinaryUtil.WriteSimpleArray(_placementTemplate, writer);

		}
		#endregion
	}
}
