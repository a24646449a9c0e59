/*
 * Holds the settings for a vertical scale: four symbol references, the bar height, two mark
 * lengths, unit text, division and subdivision counts, and a visibility flag. These settings are
 * carried through three formats: XML, JSON and a binary stream. Each format pairs a write method
 * with a read method that must handle the same fields, and every override calls the base class
 * first. Public setters raise a change notification, but all three readers assign the backing
 * fields directly, so loading an object raises no notifications.
 */
using System;
using System.IO;
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	public class CIMAviationVerticalScaleProperties : CIMObject
	{
		/// <summary>
		/// These XML element names are also the names passed to RaisePropertyChanged, so renaming
		/// one changes both the XML element and the property name that listeners see.
		/// </summary>
		private const string _xml_element_UnitTextSymbol = "UnitTextSymbol";
		private const string _xml_element_DivisionMarkSymbol = "DivisionMarkSymbol";
		private const string _xml_element_SubdivisionMarkSymbol = "SubdivisionMarkSymbol";
		private const string _xml_element_ScaleTextSymbol = "ScaleTextSymbol";
		private const string _xml_element_ScaleBarHeight = "ScaleBarHeight";
		private const string _xml_element_DivisionLineLength = "DivisionLineLength";
		private const string _xml_element_SubdivisionLineLength = "SubdivisionLineLength";
		private const string _xml_element_ScaleUnitText = "ScaleUnitText";
		private const string _xml_element_Divisions = "Divisions";
		private const string _xml_element_Subdivisions = "Subdivisions";
		private const string _xml_element_Visible = "Visible";

		/// <summary>
		/// The camel-case JSON names are used only by the JSON Serialize and Deserialize overrides.
		/// </summary>
		private const string _json_property_unitTextSymbol = "unitTextSymbol";
		private const string _json_property_divisionMarkSymbol = "divisionMarkSymbol";
		private const string _json_property_subdivisionMarkSymbol = "subdivisionMarkSymbol";
		private const string _json_property_scaleTextSymbol = "scaleTextSymbol";
		private const string _json_property_scaleBarHeight = "scaleBarHeight";
		private const string _json_property_divisionLineLength = "divisionLineLength";
		private const string _json_property_subdivisionLineLength = "subdivisionLineLength";
		private const string _json_property_scaleUnitText = "scaleUnitText";
		private const string _json_property_divisions = "divisions";
		private const string _json_property_subdivisions = "subdivisions";
		private const string _json_property_visible = "visible";

		/// <summary>
		/// The symbol references start as null and are handed to every writer as they are.
		/// </summary>
		private CIMSymbolReference _unitTextSymbol;
		private CIMSymbolReference _divisionMarkSymbol;
		private CIMSymbolReference _subdivisionMarkSymbol;
		private CIMSymbolReference _scaleTextSymbol;
		/// <summary>
		/// The starting values 30, 8, 4, 5, 2 and true reappear as literal defaults in the JSON
		/// Serialize override, so changing one here means changing it there too.
		/// </summary>
		private double _scaleBarHeight = 30d;
		private double _divisionLineLength = 8d;
		private double _subdivisionLineLength = 4d;
		private string _scaleUnitText;
		private int _divisions = 5;
		private int _subdivisions = 2;
		private bool _visible = true;

		public CIMAviationVerticalScaleProperties()
		{
		}

		public CIMSymbolReference UnitTextSymbol
		{
			get
			{
				return _unitTextSymbol;
			}
			set
			{
				_unitTextSymbol = value;
				// There is no equality check, so assigning the current value again still raises
				// the notification; the other setters follow the same pattern.
				RaisePropertyChanged(_xml_element_UnitTextSymbol);
			}
		}

		public CIMSymbolReference DivisionMarkSymbol
		{
			get
			{
				return _divisionMarkSymbol;
			}
			set
			{
				_divisionMarkSymbol = value;
				RaisePropertyChanged(_xml_element_DivisionMarkSymbol);
			}
		}

		public CIMSymbolReference SubdivisionMarkSymbol
		{
			get
			{
				return _subdivisionMarkSymbol;
			}
			set
			{
				_subdivisionMarkSymbol = value;
				RaisePropertyChanged(_xml_element_SubdivisionMarkSymbol);
			}
		}

		public CIMSymbolReference ScaleTextSymbol
		{
			get
			{
				return _scaleTextSymbol;
			}
			set
			{
				_scaleTextSymbol = value;
				RaisePropertyChanged(_xml_element_ScaleTextSymbol);
			}
		}

		public double ScaleBarHeight
		{
			get
			{
				return _scaleBarHeight;
			}
			set
			{
				_scaleBarHeight = value;
				RaisePropertyChanged(_xml_element_ScaleBarHeight);
			}
		}

		public double DivisionLineLength
		{
			get
			{
				return _divisionLineLength;
			}
			set
			{
				_divisionLineLength = value;
				RaisePropertyChanged(_xml_element_DivisionLineLength);
			}
		}

		public double SubdivisionLineLength
		{
			get
			{
				return _subdivisionLineLength;
			}
			set
			{
				_subdivisionLineLength = value;
				RaisePropertyChanged(_xml_element_SubdivisionLineLength);
			}
		}

		public string ScaleUnitText
		{
			get
			{
				return _scaleUnitText;
			}
			set
			{
				_scaleUnitText = value;
				RaisePropertyChanged(_xml_element_ScaleUnitText);
			}
		}

		public int Divisions
		{
			get
			{
				return _divisions;
			}
			set
			{
				_divisions = value;
				RaisePropertyChanged(_xml_element_Divisions);
			}
		}

		public int Subdivisions
		{
			get
			{
				return _subdivisions;
			}
			set
			{
				_subdivisions = value;
				RaisePropertyChanged(_xml_element_Subdivisions);
			}
		}

		public bool Visible
		{
			get
			{
				return _visible;
			}
			set
			{
				_visible = value;
				RaisePropertyChanged(_xml_element_Visible);
			}
		}

		/// <summary>
		/// The base class gets the first chance at each element. Then the current element name is
		/// compared against this type's names, and the matching field is filled. A true result
		/// means the element was consumed.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_UnitTextSymbol)
			{
				// Symbol elements are read as whole CIM objects, while the remaining elements are
				// read with ReadBasicElement as plain values of the field's type.
				_unitTextSymbol = reader.ReadCIMElement<CIMSymbolReference>();
				return true;
			}
			if (reader.Name == _xml_element_DivisionMarkSymbol)
			{
				_divisionMarkSymbol = reader.ReadCIMElement<CIMSymbolReference>();
				return true;
			}
			if (reader.Name == _xml_element_SubdivisionMarkSymbol)
			{
				_subdivisionMarkSymbol = reader.ReadCIMElement<CIMSymbolReference>();
				return true;
			}
			if (reader.Name == _xml_element_ScaleTextSymbol)
			{
				_scaleTextSymbol = reader.ReadCIMElement<CIMSymbolReference>();
				return true;
			}
			if (reader.Name == _xml_element_ScaleBarHeight)
			{
				_scaleBarHeight = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_DivisionLineLength)
			{
				_divisionLineLength = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_SubdivisionLineLength)
			{
				_subdivisionLineLength = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_ScaleUnitText)
			{
				_scaleUnitText = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_Divisions)
			{
				_divisions = reader.ReadBasicElement<int>();
				return true;
			}
			if (reader.Name == _xml_element_Subdivisions)
			{
				_subdivisions = reader.ReadBasicElement<int>();
				return true;
			}
			if (reader.Name == _xml_element_Visible)
			{
				_visible = reader.ReadBasicElement<bool>();
				return true;
			}
			// A false result tells the caller that the element does not belong to this type or to
			// its base.
			return false;
		}

		/// <summary>
		/// The base elements come first, followed by this type's elements in declaration order.
		/// ReadXmlElement matches by name, so this order is not needed for reading.
		/// </summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			// Null symbol references are passed straight to WriteElement, with no check here.
			writer.WriteElement(_xml_element_UnitTextSymbol, _unitTextSymbol);
			writer.WriteElement(_xml_element_DivisionMarkSymbol, _divisionMarkSymbol);
			writer.WriteElement(_xml_element_SubdivisionMarkSymbol, _subdivisionMarkSymbol);
			writer.WriteElement(_xml_element_ScaleTextSymbol, _scaleTextSymbol);
			writer.WriteElement(_xml_element_ScaleBarHeight, _scaleBarHeight);
			writer.WriteElement(_xml_element_DivisionLineLength, _divisionLineLength);
			writer.WriteElement(_xml_element_SubdivisionLineLength, _subdivisionLineLength);
			writer.WriteElement(_xml_element_ScaleUnitText, _scaleUnitText);
			writer.WriteElement(_xml_element_Divisions, _divisions);
			writer.WriteElement(_xml_element_Subdivisions, _subdivisions);
			writer.WriteElement(_xml_element_Visible, _visible);
		}

		/// <summary>
		/// The base properties are written first. Each value field is passed with the same default
		/// it starts with, for example 30 for scaleBarHeight and 5 for divisions. The unit text
		/// call takes a literal true and no settings object.
		/// </summary>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddCIMObjectProperty(_json_property_unitTextSymbol, _unitTextSymbol, settings);
			jObject.AddCIMObjectProperty(_json_property_divisionMarkSymbol, _divisionMarkSymbol, settings);
			jObject.AddCIMObjectProperty(_json_property_subdivisionMarkSymbol, _subdivisionMarkSymbol, settings);
			jObject.AddCIMObjectProperty(_json_property_scaleTextSymbol, _scaleTextSymbol, settings);
			jObject.AddValueProperty(_json_property_scaleBarHeight, _scaleBarHeight, 30d, settings);
			jObject.AddValueProperty(_json_property_divisionLineLength, _divisionLineLength, 8d, settings);
			jObject.AddValueProperty(_json_property_subdivisionLineLength, _subdivisionLineLength, 4d, settings);
			jObject.AddValueProperty(_json_property_scaleUnitText, _scaleUnitText, true);
			jObject.AddValueProperty(_json_property_divisions, _divisions, 5, settings);
			jObject.AddValueProperty(_json_property_subdivisions, _subdivisions, 2, settings);
			jObject.AddValueProperty(_json_property_visible, _visible, true, settings);
		}

		/// <summary>
		/// Each field is passed by ref so the helper can assign it in place. Because the setters
		/// are bypassed, no change notifications fire during JSON loading.
		/// </summary>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetCIMObjectMember(_json_property_unitTextSymbol, ref _unitTextSymbol, settings);
			jObject.TrySetCIMObjectMember(_json_property_divisionMarkSymbol, ref _divisionMarkSymbol, settings);
			jObject.TrySetCIMObjectMember(_json_property_subdivisionMarkSymbol, ref _subdivisionMarkSymbol, settings);
			jObject.TrySetCIMObjectMember(_json_property_scaleTextSymbol, ref _scaleTextSymbol, settings);
			jObject.TrySetSimpleMember(_json_property_scaleBarHeight, ref _scaleBarHeight);
			jObject.TrySetSimpleMember(_json_property_divisionLineLength, ref _divisionLineLength);
			jObject.TrySetSimpleMember(_json_property_subdivisionLineLength, ref _subdivisionLineLength);
			jObject.TrySetSimpleMember(_json_property_scaleUnitText, ref _scaleUnitText);
			jObject.TrySetSimpleMember(_json_property_divisions, ref _divisions);
			jObject.TrySetSimpleMember(_json_property_subdivisions, ref _subdivisions);
			jObject.TrySetSimpleMember(_json_property_visible, ref _visible);
		}

		/// <summary>
		/// The new modifier hides the base FromJson, so a call through this type returns this type.
		/// Settings are optional and are passed on as given, including null.
		/// </summary>
		public new static CIMAviationVerticalScaleProperties FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMAviationVerticalScaleProperties>(json, settings);
		}

		/// <summary>
		/// ToJson uses JsonUtils, which reaches the Serialize(JObject, ...) override above.
		/// </summary>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Cloning is handed to ProJsonUtils with this type as the generic argument, so the result
		/// needs no cast.
		/// </summary>
		public CIMAviationVerticalScaleProperties Clone()
		{
			return ProJsonUtils.Clone<CIMAviationVerticalScaleProperties>(this);
		}

		/// <summary>
		/// This GUID identifies the type in the binary format. Serialize writes it ahead of the
		/// data only when writeCLSID is true.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(0xBC0251B5, 0xD94F, 0x4092, 0x9C, 0x3F, 0xC2, 0x2B, 0xBD,
		                                               0xE1, 0xE7, 0x6D);

		/// <summary>
		/// Fields must be read in exactly the order that Serialize writes them: base data, four
		/// symbol objects, three doubles, the unit string, two Int32 values, then the flag.
		/// Swapping any two steps would misread every value after them.
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			// The as cast yields null instead of throwing when the stored object is not a
			// CIMSymbolReference.
			_unitTextSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
			_divisionMarkSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
			_subdivisionMarkSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
			_scaleTextSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
			// Each double takes 8 bytes, so the three lengths occupy 24 bytes in total.
			_scaleBarHeight = reader.ReadDouble();
			_divisionLineLength = reader.ReadDouble();
			_subdivisionLineLength = reader.ReadDouble();
			// The string is read using the character-count size type, which matches the size type
			// used when it was written.
			_scaleUnitText = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			// Each Int32 takes 4 bytes. With the defaults of 5 divisions and 2 subdivisions, these
			// two values take 8 bytes.
			_divisions = reader.ReadInt32();
			_subdivisions = reader.ReadInt32();
			// The flag is read as a variant bool, the form WriteVariantBool produces. The true
			// argument is passed along to the helper.
			_visible = BinaryUtil.ReadVariantBool(reader, true);
		}

		/// <summary>
		/// The outermost call writes the CLSID, then passes false to the base class so that no
		/// second identifier appears before the base data.
		/// </summary>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			// Base data is written before this type's fields, which matches the order in the
			// binary Deserialize override.
			base.Serialize(writer, false);
			BinaryUtil.WriteCIMObject(_unitTextSymbol, writer);
			BinaryUtil.WriteCIMObject(_divisionMarkSymbol, writer);
			BinaryUtil.WriteCIMObject(_subdivisionMarkSymbol, writer);
			BinaryUtil.WriteCIMObject(_scaleTextSymbol, writer);
			writer.Write(_scaleBarHeight);
			writer.Write(_divisionLineLength);
			writer.Write(_subdivisionLineLength);
			// The character-count size type here must match the one used in the binary Deserialize
			// override, or the read would take the wrong length.
			BinaryUtil.WriteString(_scaleUnitText, writer, BinaryUtil.StringSizeType.CharacterCount);
			writer.Write(_divisions);
			writer.Write(_subdivisions);
			// The flag is written last, just as the reader reads it last.
			BinaryUtil.WriteVariantBool(_visible, writer);
		}
	}
}
