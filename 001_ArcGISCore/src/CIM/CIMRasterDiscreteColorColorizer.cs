/*
 * Describes a discrete-color raster colorizer as a color count, a raster colormap and a color
 * ramp, persisted through XML, JSON and binary on top of the CIMRasterColorizer base data. Setters
 * store the value and raise a change notification named after the XML element, while every reader
 * fills the fields directly. In every format the base data comes first, then the count, the
 * colormap and the ramp. The binary reader must take them in that same order.
 */
using System;
using System.IO;
using System.Xml;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
	public class CIMRasterDiscreteColorColorizer : CIMRasterColorizer
	{
		#region Fields

		/// <summary>
		/// These element names are also the notification names used by the setters below, so a
		/// rename affects both the XML format and property change listeners.
		/// </summary>
		private const string _xml_element_NumColors = @"NumColors";
		private const string _xml_element_Colormap = @"Colormap";
		private const string _xml_element_ColorRamp = @"ColorRamp";

		private const string _json_property_numColors = @"numColors";
		private const string _json_property_colormap = @"colormap";
		private const string _json_property_colorRamp = @"colorRamp";

		private Int32 _numColors;
		private RasterColormap _colormap;
		private CIMColorRamp _colorRamp;
		#endregion Fields

		#region Properties

		internal static Guid CLSID { get; } = new Guid("61647884-C57D-40D3-8807-D5EE2F2F817F");

		public Int32 NumColors
		{
			get
			{
				return _numColors;
			}
			set
			{
				_numColors = value;
					RaisePropertyChanged(_xml_element_NumColors);
			}
		}

		public RasterColormap Colormap
		{
			get
			{
				return _colormap;
			}
			set
			{
				_colormap = value;
					RaisePropertyChanged(_xml_element_Colormap);
			}
		}

		public CIMColorRamp ColorRamp
		{
			get
			{
				return _colorRamp;
			}
			set
			{
				_colorRamp = value;
					RaisePropertyChanged(_xml_element_ColorRamp);
			}
		}
		#endregion Properties

		#region Read-Write
		/// <summary>
		/// Base-class elements are tried first. The colormap is read with the external-element
		/// reader and the ramp with the CIM-element reader, so each element name has to stay paired
		/// with its own reader.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
			{
				return true;
			}

		   if (reader.Name == _xml_element_NumColors)
			{
				_numColors = reader.ReadBasicElement<Int32>();
				return true;
			}
			if (reader.Name == _xml_element_Colormap)
			{
				_colormap = reader.ReadExternalElement<RasterColormap>();
				return true;
			}
			if (reader.Name == _xml_element_ColorRamp)
			{
				_colorRamp = reader.ReadCIMElement<CIMColorRamp>();
				return true;
			}

			return false;
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_NumColors, _numColors);
			writer.WriteElement(_xml_element_Colormap, _colormap);
			writer.WriteElement(_xml_element_ColorRamp, _colorRamp);
		}

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			 base.Serialize(jObject, settings);
			// The count goes through the value helper with 0 as an extra argument, while both
			// objects go through the CIM-object helper together with the settings.
			jObject.AddValueProperty(_json_property_numColors, _numColors, 0, settings);
			jObject.AddCIMObjectProperty(_json_property_colormap, _colormap, settings);
			jObject.AddCIMObjectProperty(_json_property_colorRamp, _colorRamp, settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetSimpleMember(_json_property_numColors, ref _numColors);
			jObject.TrySetCIMObjectMember(_json_property_colormap, ref _colormap, settings);
			jObject.TrySetCIMObjectMember(_json_property_colorRamp, ref _colorRamp, settings);
		}

		public static CIMRasterDiscreteColorColorizer FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMRasterDiscreteColorColorizer>(json, settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		public CIMRasterDiscreteColorColorizer Clone()
		{
			return ProJsonUtils.Clone<CIMRasterDiscreteColorColorizer>(this);
		}

		/// <summary>
		/// Each object is read generically and then narrowed with as, so a stored object of another
		/// type leaves the field null instead of throwing. The order (count, colormap, ramp)
		/// mirrors Serialize.
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			_numColors = reader.ReadInt32();
			_colormap = reader.ReadCIMObject() as RasterColormap;
			_colorRamp = reader.ReadCIMObject() as CIMColorRamp;
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
			{
				BinaryUtil.WriteGuid(CLSID, writer);
			}

			base.Serialize(writer, false);

			// BinaryWriter.Write(Int32) emits the count as four bytes, which ReadInt32 takes back
			// in Deserialize.
			writer.Write(_numColors);
			BinaryUtil.WriteCIMObject(_colormap, writer);
			BinaryUtil.WriteCIMObject(_colorRamp, writer);
		}
		#endregion Read=Write
	}
}
