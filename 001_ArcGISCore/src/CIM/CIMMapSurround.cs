/*
 * Stores the map frame reference and the minimum and maximum scale for a surround element, on top
 * of what CIMFrameElement already holds. It converts these three values to and from XML, JSON and
 * binary form. Each conversion delegates to the base first and then handles the fields in the same
 * order: frame, min scale, max scale. Setters notify listeners of changes, while all readers fill
 * the fields directly without notification.
 */
using System.IO;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	public abstract class CIMMapSurround : CIMFrameElement
	{
		#region Private Constants
		//
		// Ordered list of xml element names generated in WriteXmlElements(...)
		//
		private const string _xml_element_MapFrame = "MapFrame";
		private const string _xml_element_MinScale = "MinScale";
		private const string _xml_element_MaxScale = "MaxScale";

		// JSON enumeration of properties for this class
        private const string _json_property_mapFrame = "mapFrame";
        private const string _json_property_minScale = "minScale";
        private const string _json_property_maxScale = "maxScale";
		#endregion

		#region Private Members
		private string _mapFrame;
		/// <summary>
		/// Both scales start at 0, matching the 0.0 passed to the JSON writer below.
		/// </summary>
		private double _minScale;
		private double _maxScale;
		#endregion
		
		protected CIMMapSurround() {}
		
		#region Public Properties
        public string MapFrame
        {
            get { return _mapFrame; }
			set
			{
				_mapFrame = value;
				// The notification name is the XML element constant, whose text is identical to
				// the property name.
				RaisePropertyChanged(_xml_element_MapFrame);
			}
        }

        public double MinScale
        {
            get { return _minScale; }
			set
			{
				_minScale = value;
				RaisePropertyChanged(_xml_element_MinScale);
			}
        }

        public double MaxScale
        {
            get { return _maxScale; }
			set
			{
				_maxScale = value;
				RaisePropertyChanged(_xml_element_MaxScale);
			}
        }
		#endregion

		#region Xml
		//
		// Enumerate known xml elements for this class.
		//
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// Base elements are matched before this class's own names, so a base element with the
			// same name would win.
			if (base.ReadXmlElement(reader))
				return true;

			switch (reader.Name)
			{
				case _xml_element_MapFrame:
					_mapFrame = XmlReaderExtensions.ReadBasicElement<string>(reader);
					return true;

				case _xml_element_MinScale:
					_minScale = XmlReaderExtensions.ReadBasicElement<double>(reader);
					return true;

				case _xml_element_MaxScale:
					_maxScale = XmlReaderExtensions.ReadBasicElement<double>(reader);
					return true;

				default:
					return false;
			}
		}

		//
		// Persist to Xml
		//
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			writer.WriteElement<string>(_xml_element_MapFrame, _mapFrame, false);
			writer.WriteElement<double>(_xml_element_MinScale, _minScale, false);
			writer.WriteElement<double>(_xml_element_MaxScale, _maxScale, false);
		}
		#endregion

		#region Json
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
            // The string uses a different AddValueProperty overload from the scales: it passes
            // true and no settings instead of a value and settings.
            jObject.AddValueProperty(_json_property_mapFrame, _mapFrame, true);
            jObject.AddValueProperty(_json_property_minScale, _minScale, 0.0, settings);
            jObject.AddValueProperty(_json_property_maxScale, _maxScale, 0.0, settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			// Writing through ref sets the backing fields without raising property-changed events.
			jObject.TrySetSimpleMember(_json_property_mapFrame, ref _mapFrame);
			jObject.TrySetSimpleMember(_json_property_minScale, ref _minScale);
			jObject.TrySetSimpleMember(_json_property_maxScale, ref _maxScale);
		}
		#endregion
		
		#region Binary
        internal override void Deserialize(BinaryReader reader)
        {
            base.Deserialize(reader);

            //MapFrame\MinScale\MaxScale
            _mapFrame = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            _minScale = reader.ReadDouble();
            _maxScale = reader.ReadDouble();
        }

        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            // Passing false keeps the base from emitting a class id, so the stream holds base data
            // followed directly by the three values.
            base.Serialize(writer, false);
			
			//MapFrame\MinScale\MaxScale
            BinaryUtil.WriteString(_mapFrame, writer, BinaryUtil.StringSizeType.CharacterCount);
            writer.Write(_minScale);
            writer.Write(_maxScale);
        }
		#endregion
	}
}
