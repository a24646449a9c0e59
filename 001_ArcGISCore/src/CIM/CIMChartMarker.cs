/*
 * Holds the settings shared by chart-style markers: a 3D flag, the list of value-and-symbol parts,
 * and a thickness and tilt used when 3D is on. The class is abstract, so it adds these four fields
 * to the CIMMarker XML, JSON and binary routines without providing its own FromJson, Clone or
 * class id. Each format handles the base fields first, then these four in the same order.
 */
using System.Xml;
using ArcGIS.Core.Geometry;
using Newtonsoft.Json.Linq;
using System.Linq;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using System.IO;
using ArcGIS.Core.Internal.Geometry;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// CIM Chart Marker
	/// </summary>
	public abstract class CIMChartMarker : CIMMarker
	{
		private const string _xml_element_Display3D = "Display3D";
		private const string _xml_element_Parts = "Parts";
		private const string _xml_element_Thickness3D = "Thickness3D";
		private const string _xml_element_Tilt3D = "Tilt3D";

        /// <summary>
        /// The 3.0 and 45.0 initializers must equal the defaultValue arguments in the JSON
        /// Serialize, so that omitted defaults read back unchanged.
        /// </summary>
        private bool _display3D = false;
        /// <summary>
        /// Null means no parts. Each CIMChartPart pairs a numeric value with the polygon symbol
        /// that draws it.
        /// </summary>
        private CIMChartPart[] _parts = null;
        private double _thickness3D = 3.0;
        private double _tilt3D = 45.0;

        /// <summary>
        /// True to make the column chart symbol render with depth, otherwise false.
		/// </summary>
		public bool Display3D
        {
            get { return _display3D; }
            set { _display3D = value; RaisePropertyChanged(nameof(Display3D)); }
        }
		/// <summary>
		/// The parts of the chart to draw. These represent the chart value and the symbol used to draw the value.
		/// </summary>
		public CIMChartPart[] Parts
        {
            get { return _parts; }
            set { _parts = value; RaisePropertyChanged(nameof(Parts)); }
        }
		/// <summary>
		/// The thickness of the chart when the Display3D property is true, given in device-independent units 1/72 of an inch.
		/// </summary>
		public double Thickness3D
        {
            get { return _thickness3D; }
            set { _thickness3D = value; RaisePropertyChanged(nameof(Thickness3D)); }
        }
		/// <summary>
		/// The degrees of tilt of the chart symbol towards the viewer, in degrees, when the Display3D property is true.
		/// </summary>
		public double Tilt3D
        {
            get { return _tilt3D; }
            set { _tilt3D = value; RaisePropertyChanged(nameof(Tilt3D)); }
        }

        #region XML deserialization/serialization routines

        /// <summary>
        /// Deserialize CIMChartMarker instance from XML reader.
        /// </summary>
        /// <param name="reader"></param>
        protected override bool ReadXmlElement(XmlReader reader)
        {
            // The base class is tried first. Unknown names fall through to false so the caller can
            // deal with them.
            if (base.ReadXmlElement(reader))
                return true;

            if (reader.Name == _xml_element_Display3D)
            {
                _display3D = reader.ReadBasicElement<bool>();
                return true;
            }
            if (reader.Name == _xml_element_Parts)
            {
                // Reads the whole parts array in one call, replacing any earlier value.
                _parts = reader.ReadCIMArrayElement<CIMChartPart>();
                return true;
            }
            if (reader.Name == _xml_element_Thickness3D)
            {
                _thickness3D = reader.ReadBasicElement<double>();
                return true;
            }
            if (reader.Name == _xml_element_Tilt3D)
            {
                _tilt3D = reader.ReadBasicElement<double>();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Serialize any values in CIMChartMarker instance to XML writer.
        /// </summary>
        /// <param name="writer"></param>
        protected override void WriteXmlElements(XmlWriter writer)
        {
            base.WriteXmlElements(writer);

            writer.WriteElement(_xml_element_Display3D, _display3D, suppressNull: false);
            // With suppressNull: false, a Parts element is written even when _parts is null.
            writer.WriteArrayElement(_xml_element_Parts, _parts, suppressNull: false);
            writer.WriteElement(_xml_element_Thickness3D, _thickness3D, suppressNull: false);
            writer.WriteElement(_xml_element_Tilt3D, _tilt3D, suppressNull: false);
        }

        #endregion

        #region Json deserialization/serialization routines

        private const string _json_property_display3D = "display3D";
        private const string _json_property_parts = "parts";
        private const string _json_property_thickness3D = "thickness3D";
        private const string _json_property_tilt3D = "tilt3D";

        internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);

            // Values equal to their defaults (false, 3.0, 45.0) may be omitted depending on the
            // settings. Parts are written through the CIM array helper and have no default check.
            jObject.AddValueProperty(_json_property_display3D, _display3D, defaultValue: false, settings: settings);
            jObject.AddCIMObjectArrayProperty(_json_property_parts, _parts, settings);
            jObject.AddValueProperty(_json_property_thickness3D, _thickness3D, defaultValue: 3.0, settings: settings);
            jObject.AddValueProperty(_json_property_tilt3D, _tilt3D, defaultValue: 45.0, settings: settings);
        }

        internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);

            jObject.TrySetSimpleMember(_json_property_display3D, ref _display3D);
            jObject.TrySetCIMObjectArrayMember(_json_property_parts, ref _parts, settings);
            jObject.TrySetSimpleMember(_json_property_thickness3D, ref _thickness3D);
            jObject.TrySetSimpleMember(_json_property_tilt3D, ref _tilt3D);
        }
        #endregion

        #region Binary deserialisation/serialisation routines

        internal override void Deserialize(BinaryReader reader)
        {
            base.Deserialize(reader);

            // Binary order is display flag, parts, thickness, tilt. It must mirror Serialize
            // exactly because nothing in the stream names the fields.
            _display3D = BinaryUtil.ReadVariantBool(reader, true);
            BinaryUtil.ReadCIMObjectArray<CIMChartPart>(ref _parts, reader);
            _thickness3D = reader.ReadDouble();
            _tilt3D = reader.ReadDouble();
        }

        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            // This class writes no class id of its own and ignores writeCLSID. It passes false so
            // the base writes none either, and its fields follow the base fields directly.
            base.Serialize(writer, false);

            BinaryUtil.WriteVariantBool(_display3D, writer);
            BinaryUtil.WriteCIMObjectArray(_parts, writer);
            writer.Write(_thickness3D);
            writer.Write(_tilt3D);
        }
        #endregion
    }
}
