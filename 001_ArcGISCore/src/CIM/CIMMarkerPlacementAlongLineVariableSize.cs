using System;
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using System.IO;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Places markers along a line with sizes varying between a minimum and a maximum zoom.
	/// </summary>
	public class CIMMarkerPlacementAlongLineVariableSize : CIMMarkerStrokePlacement
	{
		/// <summary>
		/// Derives from CIMMarkerStrokePlacement, not CIMMarkerPlacementAlongLine, so it declares
		/// its own PlacementTemplate and Endings. Endings here uses SimplePlacementEndings, and
		/// there is no custom ending offset or offset along line.
		/// </summary>
		private const string _xml_element_PlacementTemplate = "PlacementTemplate";
		private const string _xml_element_Endings = "Endings";
		private const string _xml_element_ControlPointPlacement = "ControlPointPlacement";
		private const string _xml_element_MaxRandomOffset = "MaxRandomOffset";
		private const string _xml_element_MaxZoom = "MaxZoom";
		private const string _xml_element_MinZoom = "MinZoom";
		private const string _xml_element_NumberOfSizes = "NumberOfSizes";
		private const string _xml_element_Seed = "Seed";
		private const string _xml_element_VariationMethod = "VariationMethod";
		private const string _json_property_placementTemplate = "placementTemplate";
		private const string _json_property_endings = "endings";
		private const string _json_property_controlPointPlacement = "controlPointPlacement";
		private const string _json_property_maxRandomOffset = "maxRandomOffset";
		private const string _json_property_maxZoom = "maxZoom";
		private const string _json_property_minZoom = "minZoom";
		private const string _json_property_numberOfSizes = "numberOfSizes";
		private const string _json_property_seed = "seed";
		private const string _json_property_variationMethod = "variationMethod";
		#region Member variables
		private double[] _placementTemplate;
		/// <summary>
		/// _endings and _controlPointPlacement have no initializer, so both start at their enum's
		/// zero value.
		/// </summary>
		private SimplePlacementEndings _endings;
		private SimplePlacementEndings _controlPointPlacement;
		private double _maxRandomOffset;
		/// <summary>
		/// The defaults 1.5, 0.5 and 3 are repeated as the default arguments in Serialize(JObject).
		/// Change both places together.
		/// </summary>
		private double _maxZoom = 1.5;
		private double _minZoom = 0.5;
		private int _numberOfSizes = 3;
		private int _seed;
		private SizeVariationMethod _variationMethod;
		#endregion

		#region Public properties
		/// <summary>
		/// Gets or sets a list of factors by which the base sizes of each marker are multiplied.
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
		/// <summary>
		/// Gets or sets whether markers are added to the ending positions of the line.
		/// </summary>
		public SimplePlacementEndings Endings
		{
			get { return _endings; }
			set
			{
				_endings = value;
				RaisePropertyChanged(_xml_element_Endings);
			}
		}
		/// <summary>
		/// Gets or sets how are the control points placed.
		/// </summary>
		public SimplePlacementEndings ControlPointPlacement
		{
			get { return _controlPointPlacement; }
			set
			{
				_controlPointPlacement = value;
				RaisePropertyChanged(_xml_element_ControlPointPlacement);
			}
		}
		/// <summary>
		/// Gets or sets how much can the random placement be offset from the exact spot.
		/// </summary>
		public double MaxRandomOffset
		{
			get { return _maxRandomOffset; }
			set
			{
				_maxRandomOffset = value;
				RaisePropertyChanged(_xml_element_MaxRandomOffset);
			}
		}
		/// <summary>
		/// Gets or sets the maximum size of a marker relative to its marker symbol size.
		/// </summary>
		public double MaxZoom
		{
			get { return _maxZoom; }
			set
			{
				_maxZoom = value;
				RaisePropertyChanged(_xml_element_MaxZoom);
			}
		}
		/// <summary>
		/// Gets or sets the minimum size of a marker relative to its marker symbol size.
		/// </summary>
		public double MinZoom
		{
			get { return _minZoom; }
			set
			{
				_minZoom = value;
				RaisePropertyChanged(_xml_element_MinZoom);
			}
		}
		/// <summary>
		/// Gets or sets the number of sizes to be generated if Size Variation Method is Random.
		/// </summary>
		public int NumberOfSizes
		{
			get { return _numberOfSizes; }
			set
			{
				_numberOfSizes = value;
				RaisePropertyChanged(_xml_element_NumberOfSizes);
			}
		}
		/// <summary>
		/// Gets or sets a number to initialize the random number generator.
		/// </summary>
		public int Seed
		{
			get { return _seed; }
			set
			{
				_seed = value;
				RaisePropertyChanged(_xml_element_Seed);
			}
		}
		/// <summary>
		/// Gets or sets how markers vary in size (random, follows a pattern, etc..).
		/// </summary>
		public SizeVariationMethod VariationMethod
		{
			get { return _variationMethod; }
			set
			{
				_variationMethod = value;
				RaisePropertyChanged(_xml_element_VariationMethod);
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
			if (base.ReadXmlElement(reader))
				return true;
			if (reader.Name == _xml_element_PlacementTemplate)
			{
				// Element names are compared with ordinal string equality, so the case must match
				// exactly.
				_placementTemplate = reader.ReadCIMSimpleArrayElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_Endings)
			{
				_endings = reader.ReadBasicElement<SimplePlacementEndings>();
				return true;
			}
			if (reader.Name == _xml_element_ControlPointPlacement)
			{
				_controlPointPlacement = reader.ReadBasicElement<SimplePlacementEndings>();
				return true;
			}
			if (reader.Name == _xml_element_MaxRandomOffset)
			{
				_maxRandomOffset = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_MaxZoom)
			{
				_maxZoom = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_MinZoom)
			{
				_minZoom = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_NumberOfSizes)
			{
				_numberOfSizes = reader.ReadBasicElement<int>();
				return true;
			}
			if (reader.Name == _xml_element_Seed)
			{
				_seed = reader.ReadBasicElement<int>();
				return true;
			}
			if (reader.Name == _xml_element_VariationMethod)
			{
				_variationMethod = reader.ReadBasicElement<SizeVariationMethod>();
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
			base.WriteXmlElements(writer);
			// Unlike the along-line classes, the template is written first here. XML reading goes
			// by name, so only the written order differs.
			writer.WriteArrayElement<double>(_xml_element_PlacementTemplate, _placementTemplate, false);
			writer.WriteElement<SimplePlacementEndings>(_xml_element_Endings, _endings, false);
			writer.WriteElement<SimplePlacementEndings>(_xml_element_ControlPointPlacement, _controlPointPlacement, false);
			writer.WriteElement<double>(_xml_element_MaxRandomOffset, _maxRandomOffset, false);
			writer.WriteElement<double>(_xml_element_MaxZoom, _maxZoom, false);
			writer.WriteElement<double>(_xml_element_MinZoom, _minZoom, false);
			writer.WriteElement<int>(_xml_element_NumberOfSizes, _numberOfSizes, false);
			writer.WriteElement<int>(_xml_element_Seed, _seed, false);
			writer.WriteElement<SizeVariationMethod>(_xml_element_VariationMethod, _variationMethod, false);
		}
		#endregion

		#region JSON
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// maxZoom, minZoom and numberOfSizes pass their non-zero field defaults (1.5, 0.5, 3)
			// rather than zero.
			jObject.AddSimpleArrayProperty(_json_property_placementTemplate, _placementTemplate);
			// The enum properties are assigned directly by member name, so endings,
			// controlPointPlacement and variationMethod are always present in the output whatever
			// the settings.
			jObject[_json_property_endings] = _endings.ToString();
			jObject[_json_property_controlPointPlacement] = _controlPointPlacement.ToString();
			jObject.AddValueProperty(_json_property_maxRandomOffset, _maxRandomOffset, 0.0, settings);
			jObject.AddValueProperty(_json_property_maxZoom, _maxZoom, 1.5, settings);
			jObject.AddValueProperty(_json_property_minZoom, _minZoom, 0.5, settings);
			jObject.AddValueProperty(_json_property_numberOfSizes, _numberOfSizes, 3, settings);
			jObject.AddValueProperty(_json_property_seed, _seed, 0, settings);
			jObject[_json_property_variationMethod] = _variationMethod.ToString();
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			JsonUtils.TrySetSimpleArrayMember(jObject, _json_property_placementTemplate, ref _placementTemplate);
			JsonUtils.TrySetEnumMember(jObject, _json_property_endings, ref _endings);
			JsonUtils.TrySetEnumMember(jObject, _json_property_controlPointPlacement, ref _controlPointPlacement);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_maxRandomOffset, ref _maxRandomOffset);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_maxZoom, ref _maxZoom);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_minZoom, ref _minZoom);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_numberOfSizes, ref _numberOfSizes);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_seed, ref _seed);
			JsonUtils.TrySetEnumMember(jObject, _json_property_variationMethod, ref _variationMethod);
		}

		///<summary>Converts a well-formed JSON string into an instance of CIMMarkerPlacementAlongLineVariableSize</summary>
		///<param name="json">A well-formed JSON string</param>
		///	<param name="settings">JsonDeserializationSettings settings</param>
		///<returns>CIMMarkerPlacementAlongLineVariableSize</returns>
		public static CIMMarkerPlacementAlongLineVariableSize FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMMarkerPlacementAlongLineVariableSize>(json, settings);
		}

		///<summary>Converts an instance of CIMMarkerPlacementAlongLineVariableSize into its JSON representation</summary>
		///<returns>The JSON representation as a string.</returns>
		///	<param name="settings">JsonSerializationSettings settings</param>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		///<summary>Creates a copy of CIMMarkerPlacementAlongLineVariableSize</summary>
		///<returns>CIMMarkerPlacementAlongLineVariableSize</returns>
		public CIMMarkerPlacementAlongLineVariableSize Clone()
		{

			return ProJsonUtils.Clone(this);
		}
		#endregion

		#region Binary IO
		/// <summary>
		/// The CLSID is written into the binary stream ahead of the fields, so stored data carries
		/// this exact value. Keep it unchanged and distinct from the other placement classes.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid("C5D15CDE-25C0-4850-A2FF-79AB0DAE6132");

		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			// The order here is the array, two Int32 enums, three doubles, then three Int32
			// values. That is 4+4+8+8+8+4+4+4 = 44 bytes after the array. Any reordering must be
			// made in Serialize too.
			_placementTemplate = BinaryUtil.ReadDoubleArray(reader);
			_endings = (SimplePlacementEndings)reader.ReadInt32();
			_controlPointPlacement = (SimplePlacementEndings)reader.ReadInt32();
			_maxRandomOffset = reader.ReadDouble();
			_maxZoom = reader.ReadDouble();
			_minZoom = reader.ReadDouble();
			_numberOfSizes = reader.ReadInt32();
			_seed = reader.ReadInt32();
			_variationMethod = (SizeVariationMethod)reader.ReadInt32();

		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// The CLSID is written once, here, and the base is told not to write another.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);

			base.Serialize(writer, writeCLSID: false);
			// This mirrors Deserialize field for field. The Int32 casts keep each enum at 4 bytes.
			BinaryUtil.WriteSimpleArray(_placementTemplate, writer);
			writer.Write((Int32)_endings);
			writer.Write((Int32)_controlPointPlacement);
			writer.Write(_maxRandomOffset);
			writer.Write(_maxZoom);
			writer.Write(_minZoom);
			writer.Write(_numberOfSizes);
			writer.Write(_seed);
			writer.Write((Int32)_variationMethod);

		}
		#endregion
	}
}
