using System;
using Newtonsoft.Json.Linq;
using System.Xml;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using System.IO;

namespace ArcGIS.Core.CIM
{
	// A placement grid for repeating symbols within a polygon.

	public class CIMMarkerPlacementInsidePolygon : CIMMarkerFillPlacement
	{
		private const string _xml_element_GridAngle = @"GridAngle";
		private const string _xml_element_GridType = @"GridType";
		private const string _xml_element_OffsetX = @"OffsetX";
		private const string _xml_element_Randomness = @"Randomness";
		private const string _xml_element_Seed = @"Seed";
		private const string _xml_element_ShiftOddRows = @"ShiftOddRows";
		private const string _xml_element_StepX = @"StepX";
		private const string _xml_element_StepY = @"StepY";
		private const string _xml_element_OffsetY = @"OffsetY";
		private const string _xml_element_Clipping = @"Clipping";

		private const string _json_property_gridAngle = @"gridAngle";
		private const string _json_property_gridType = @"gridType";
		private const string _json_property_offsetX = @"offsetX";
		private const string _json_property_randomness = @"randomness";
		private const string _json_property_seed = @"seed";
		private const string _json_property_shiftOddRows = @"shiftOddRows";
		private const string _json_property_stepX = @"stepX";
		private const string _json_property_stepY = @"stepY";
		private const string _json_property_offsetY = @"offsetY";
		private const string _json_property_clipping = @"clipping";

		private double _gridAngle;
		private PlacementGridType _gridType;
		private double _offsetX;
		/// <summary>
		/// These field initializers are the defaults that the JSON writer compares against below;
		/// changing one means changing the matching default in Serialize as well.
		/// </summary>
		private double _randomness = 100;
		private int _seed;
		private bool _shiftOddRows;
		private double _stepX = 16;
		private double _stepY = 16;
		private double _offsetY;
		private PlacementClip _clipping;

		/// <summary>
		/// Initializes a new instance of the <see cref="CIMMarkerPlacementInsidePolygon"/> class.
		/// </summary>
		public CIMMarkerPlacementInsidePolygon() { }

		static internal Guid CLSID { get; } = new Guid(@"ab953d39-2b9e-4fa0-aec9-1ea9a7f3e00a");

		/// <summary>
		/// pass through to base ReadXmlElement and then for this class contents
		/// </summary>
		/// <param name="reader"></param>
		/// <returns></returns>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base class handles shared elements first; only names it does not recognise are
			// matched against this class's fields.
			if (base.ReadXmlElement(reader))
			{
				return true;
			}
			if (reader.Name == _xml_element_GridAngle)
			{
				_gridAngle = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_GridType)
			{
				_gridType = reader.ReadBasicElement<PlacementGridType>();
				return true;
			}
			if (reader.Name == _xml_element_OffsetX)
			{
				_offsetX = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_Randomness)
			{
				_randomness = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_Seed)
			{
				_seed = reader.ReadBasicElement<int>();
				return true;
			}
			if (reader.Name == _xml_element_ShiftOddRows)
			{
				_shiftOddRows = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_StepX)
			{
				_stepX = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_StepY)
			{
				_stepY = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_OffsetY)
			{
				_offsetY = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_Clipping)
			{
				_clipping = reader.ReadBasicElement<PlacementClip>();
				return true;
			}
			// False means the element is unknown here, which leaves the caller to decide what to
			// do with it.
			return false;
		}

		/// <summary>
		/// pass through to base WriteXmlElements and then this class contents
		/// </summary>
		/// <param name="writer"></param>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_GridAngle, _gridAngle, false);
			writer.WriteElement(_xml_element_GridType, _gridType, false);
			writer.WriteElement(_xml_element_OffsetX, _offsetX, false);
			writer.WriteElement(_xml_element_Randomness, _randomness, false);
			writer.WriteElement(_xml_element_Seed, _seed, false);
			writer.WriteElement(_xml_element_ShiftOddRows, _shiftOddRows, false);
			writer.WriteElement(_xml_element_StepX, _stepX, false);
			writer.WriteElement(_xml_element_StepY, _stepY, false);
			writer.WriteElement(_xml_element_OffsetY, _offsetY, false);
			writer.WriteElement(_xml_element_Clipping, _clipping, false);
		}

		/// <summary>
		/// Angle of the placement grid. Default is 0.
		/// </summary>
		public double GridAngle
		{
			get
			{ return _gridAngle; }
			set
			{ _gridAngle = value; RaisePropertyChanged(_xml_element_GridAngle); }
		}

		/// <summary>
		/// Type of the placement grid - square or hexagon.
		/// </summary>
		public PlacementGridType GridType
		{
			get
			{ return _gridType; }
			set
			{ _gridType = value; RaisePropertyChanged(_xml_element_GridType); }
		}

		/// <summary>
		/// X offset of the placement grid. Default is 0.
		/// </summary>
		public double OffsetX
		{
			get
			{ return _offsetX; }
			set
			{ _offsetX = value; RaisePropertyChanged(_xml_element_OffsetX); }
		}

		/// <summary>
		/// Percent of random offset of the placement grid. Default is 100.
		/// </summary>
		public double Randomness
		{
			get
			{ return _randomness; }
			set
			{ _randomness = value; RaisePropertyChanged(_xml_element_Randomness); }
		}

		/// <summary>
		/// Random seed used if there is randomness. If 0 the seed will be based on time. The same random seed will result in the same random placement.
		/// </summary>
		public int Seed
		{
			get
			{ return _seed; }
			set
			{ _seed = value; RaisePropertyChanged(_xml_element_Seed); }
		}

		/// <summary>
		/// Whether or not odd rows of the placement grid should be shifted over by 1/2 of the StepX value. Default is false.
		/// </summary>
		public bool ShiftOddRows
		{
			get
			{ return _shiftOddRows; }
			set
			{ _shiftOddRows = value; RaisePropertyChanged(_xml_element_ShiftOddRows); }
		}

		/// <summary>
		/// Spacing along the X axis for the grid. Default is 16.
		/// </summary>
		public double StepX
		{
			get
			{ return _stepX; }
			set
			{ _stepX = value; RaisePropertyChanged(_xml_element_StepX); }
		}

		/// <summary>
		/// Spacing along the Y axis for the grid. Default is 16.
		/// </summary>
		public double StepY
		{
			get
			{ return _stepY; }
			set
			{ _stepY = value; RaisePropertyChanged(_xml_element_StepY); }
		}

		/// <summary>
		/// Y offset of the placement grid. Default is 0.
		/// </summary>
		public double OffsetY
		{
			get
			{ return _offsetY; }
			set
			{ _offsetY = value; RaisePropertyChanged(_xml_element_OffsetY); }
		}

		/// <summary>
		/// Placement clip type. Default is clip type disabled.
		/// </summary>
		public PlacementClip Clipping
		{
			get
			{ return _clipping; }
			set
			{ _clipping = value; RaisePropertyChanged(_xml_element_Clipping); }
		}

		/// <summary>
		/// pass through to base Serialize and then this class contents
		/// </summary>
		/// <param name="jObject"></param>
		/// <param name="settings"></param>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddValueProperty(_json_property_gridAngle, _gridAngle, (double)0, settings);
			// Enums are written as their names on every save, not skipped at a default, so the
			// grid type always appears in the JSON.
			jObject[_json_property_gridType] = _gridType.ToString();
			jObject.AddValueProperty(_json_property_offsetX, _offsetX, (double)0, settings);
			// The default compared against is 100, not 0, matching the field initializer for
			// randomness.
			jObject.AddValueProperty(_json_property_randomness, _randomness, (double)100, settings);
			jObject.AddValueProperty(_json_property_seed, _seed, (int)0, settings);
			jObject.AddValueProperty(_json_property_shiftOddRows, _shiftOddRows, (bool)false, settings);
			// Both step defaults are 16, mirroring the initializers, so a grid left at 16 by 16
			// spacing may be left out of the output.
			jObject.AddValueProperty(_json_property_stepX, _stepX, (double)16, settings);
			jObject.AddValueProperty(_json_property_stepY, _stepY, (double)16, settings);
			jObject.AddValueProperty(_json_property_offsetY, _offsetY, (double)0, settings);
			// Like the grid type, clipping is always written as its enum name.
			jObject[_json_property_clipping] = _clipping.ToString();
		}

		/// <summary>
		/// pass through to base Deserialize and then this class contents
		/// </summary>
		/// <param name="jObject"></param>
		/// <param name="settings"></param>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetSimpleMember(_json_property_gridAngle, ref _gridAngle);
			// Enum members are read back from the names written above, so renaming an enum value
			// breaks reading of existing JSON.
			jObject.TrySetEnumMember(_json_property_gridType, ref _gridType);
			jObject.TrySetSimpleMember(_json_property_offsetX, ref _offsetX);
			jObject.TrySetSimpleMember(_json_property_randomness, ref _randomness);
			jObject.TrySetSimpleMember(_json_property_seed, ref _seed);
			jObject.TrySetSimpleMember(_json_property_shiftOddRows, ref _shiftOddRows);
			jObject.TrySetSimpleMember(_json_property_stepX, ref _stepX);
			jObject.TrySetSimpleMember(_json_property_stepY, ref _stepY);
			jObject.TrySetSimpleMember(_json_property_offsetY, ref _offsetY);
			jObject.TrySetEnumMember(_json_property_clipping, ref _clipping);
		}

		/// <summary>
		/// FromJson method to build a CIMMarkerPlacementInsidePolygon
		/// </summary>
		public static CIMMarkerPlacementInsidePolygon FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMMarkerPlacementInsidePolygon>(json, settings);
		}

		/// <summary>
		/// ToJson method for this class instance
		/// </summary>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Clone this CIMMarkerPlacementInsidePolygon
		/// </summary>
		/// <returns>Cloned CIMMarkerPlacementInsidePolygon</returns>
		public CIMMarkerPlacementInsidePolygon Clone()
		{
			return ProJsonUtils.Clone<CIMMarkerPlacementInsidePolygon>(this);
		}

		#region ICIMPersist interface
		/// <summary>
		/// Pass through to base Deserialize then this class contents
		/// </summary>
		/// <param name="reader"></param>
		internal override void Deserialize(BinaryReader reader)
		{
			// The binary layout has no names or lengths per field: ten values in this fixed order,
			// with the enums stored as 32-bit integers. Reordering here without matching Serialize
			// corrupts every later field.
			base.Deserialize(reader);
			// _gridAngle
			_gridAngle = reader.ReadDouble();
			// _gridType
			_gridType = (PlacementGridType)reader.ReadInt32();
			// _offsetX
			_offsetX = reader.ReadDouble();
			// _randomness
			_randomness = reader.ReadDouble();
			// _seed
			_seed = reader.ReadInt32();
			// _shiftOddRows
			_shiftOddRows = reader.ReadVariantBool(true);
			// _stepX
			_stepX = reader.ReadDouble();
			// _stepY
			_stepY = reader.ReadDouble();
			// _offsetY
			_offsetY = reader.ReadDouble();
			// _clipping
			_clipping = (PlacementClip)reader.ReadInt32();
		}

		/// <summary>
		/// Pass through to base Serialize then this class contents
		/// </summary>
		/// <param name="writer"></param>
		/// <param name="writeCLSID"></param>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// The CLSID goes before the base data and only when requested, so nested base calls
			// add no second marker.
			if (writeCLSID)
				writer.WriteGuid(CLSID);
			// pass through to the base
			base.Serialize(writer, false);
			// _gridAngle
			writer.Write(_gridAngle);
			// _gridType
			writer.Write(Convert.ToInt32(_gridType));
			// _offsetX
			writer.Write(_offsetX);
			// _randomness
			writer.Write(_randomness);
			// _seed
			writer.Write(_seed);
			// _shiftOddRows
			writer.WriteVariantBool(_shiftOddRows);
			// _stepX
			writer.Write(_stepX);
			// _stepY
			writer.Write(_stepY);
			// _offsetY
			writer.Write(_offsetY);
			// _clipping
			writer.Write(Convert.ToInt32(_clipping));
		}

		#endregion
	}
}
