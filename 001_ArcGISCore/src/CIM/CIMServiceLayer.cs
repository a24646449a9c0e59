using System.Xml;
using System.IO;
using System.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
    ///<summary>   
    ///Abstract base type for layers that represent services.  Keeps a shared connection object (CIMServiceConnection) so that CIMServiceTable objects don't have to be constructed everytime a new CIMServiceLayer object is created.
	///</summary>
    public abstract class CIMServiceLayer : CIMBaseLayer
    {
  	CIMServiceConnection _serviceConnection;
  	CIMSubLayerBase[] _subLayers;
  	CIMColor _transparentColor;
  	CIMColor _backgroundColor;
  	CIMServiceSubTable[] _subTables;

  	private const string _xml_element_ServiceConnection = "ServiceConnection";
  	private const string _xml_element_SubLayers = "SubLayers";
  	private const string _xml_element_TransparentColor = "TransparentColor";
  	private const string _xml_element_BackgroundColor = "BackgroundColor";
  	private const string _xml_element_SubTables = "SubTables";

  	private const string _json_property_serviceConnection = "serviceConnection";
  	private const string _json_property_subLayers = "subLayers";
  	private const string _json_property_transparentColor = "transparentColor";
  	private const string _json_property_backgroundColor = "backgroundColor";
  	private const string _json_property_subTables = "subTables";

		public CIMServiceConnection ServiceConnection
		{
			get
			{
				return _serviceConnection;
			}
			set
			{
				_serviceConnection = value;
				// The change is raised under the XML element name.
				RaisePropertyChanged(_xml_element_ServiceConnection);
			}
		}

		public CIMSubLayerBase[] SubLayers
		{
			get
			{
				return _subLayers;
			}
			set
			{
				_subLayers = value;
				RaisePropertyChanged(_xml_element_SubLayers);
			}
		}

		public CIMColor TransparentColor
		{
			get
			{
				return _transparentColor;
			}
			set
			{
				_transparentColor = value;
				RaisePropertyChanged(_xml_element_TransparentColor);
			}
		}

		public CIMColor BackgroundColor
		{
			get
			{
				return _backgroundColor;
			}
			set
			{
				_backgroundColor = value;
				RaisePropertyChanged(_xml_element_BackgroundColor);
			}
		}

		public CIMServiceSubTable[] SubTables
		{
			get
			{
				return _subTables;
			}
			set
			{
				_subTables = value;
				RaisePropertyChanged(_xml_element_SubTables);
			}
		}

		
		#region Xml Serialization

		/// <summary>
		/// Reads the object's child elements from the xml.
		/// </summary>
		/// <param name="reader">The reader to read from.</param>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_ServiceConnection)
			{
				// The element is read as the abstract connection type, so the concrete subtype
				// comes from the data itself.
				_serviceConnection = reader.ReadCIMElement<CIMServiceConnection>();
				return true;
			}

			if (reader.Name == _xml_element_SubLayers)
			{
				_subLayers = reader.ReadCIMArrayElement<CIMSubLayerBase>();
				return true;
			}

			if (reader.Name == _xml_element_TransparentColor)
			{
				_transparentColor = reader.ReadCIMElement<CIMColor>();
				return true;
			}

			if (reader.Name == _xml_element_BackgroundColor)
			{
				_backgroundColor = reader.ReadCIMElement<CIMColor>();
				return true;
			}

			if (reader.Name == _xml_element_SubTables)
			{
				_subTables = reader.ReadCIMArrayElement<CIMServiceSubTable>();
				return true;
			}

		  return false;
		}

		/// <summary>
		/// Writes the object's child elements to the xml.
		/// </summary>
		/// <param name="writer">The Xml writer to write to.</param>
		protected override void WriteXmlElements(XmlWriter writer)
		{
		  base.WriteXmlElements(writer);

		  // Null fields are passed straight to the writer. Whether they are omitted is decided by
		  // the writer, not here.
		  writer.WriteElement(_xml_element_ServiceConnection, _serviceConnection, false);
		  writer.WriteArrayElement(_xml_element_SubLayers, _subLayers, false);
		  writer.WriteElement(_xml_element_TransparentColor, _transparentColor, false);
		  writer.WriteElement(_xml_element_BackgroundColor, _backgroundColor, false);
		  writer.WriteArrayElement(_xml_element_SubTables, _subTables, false);
		  
		}
		#endregion
				
		#region Json Serialization

		/// <summary>
		/// Serializes the object's properties to a Json object
		/// </summary>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject.AddCIMObjectProperty(_json_property_serviceConnection, _serviceConnection, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_subLayers, _subLayers, settings);
			jObject.AddCIMObjectProperty(_json_property_transparentColor, _transparentColor, settings);
			jObject.AddCIMObjectProperty(_json_property_backgroundColor, _backgroundColor, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_subTables, _subTables, settings);

		}

		/// <summary>
		/// Deserializes an `JObject` into properties on this object
		/// </summary>
		/// <param name="jObject">The `JObject` that represents the Json serialized object that should be deserialized</param>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			jObject.TrySetCIMObjectMember(_json_property_serviceConnection, ref _serviceConnection, settings);
			jObject.TrySetCIMObjectArrayMember(_json_property_subLayers, ref _subLayers, settings);
			// Colors go through a dedicated color reader instead of the generic object setter, and
			// the result is always assigned. This differs from the TrySet calls, which leave the
			// field unchanged when the member is missing.
			_transparentColor = jObject.TryGetCIMColorMember(_json_property_transparentColor, settings);
			_backgroundColor = jObject.TryGetCIMColorMember(_json_property_backgroundColor, settings);
			jObject.TrySetCIMObjectArrayMember(_json_property_subTables, ref _subTables, settings);
			
		}

		#endregion

		#region Binary Serialization

		/// <summary>
		/// Deserializes fields from a binary stream
		/// </summary>
		/// <param name="reader">The binary reader</param>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);

			// The "as" casts yield null if the stored object is of another type, instead of
			// throwing.
			_serviceConnection = BinaryUtil.ReadCIMObject(reader) as CIMServiceConnection;
			// The read order must match the write order in Serialize exactly: connection,
			// sublayers, transparent color, background color, subtables.
			BinaryUtil.ReadCIMObjectArray(ref _subLayers, reader);
			_transparentColor = BinaryUtil.ReadCIMObject(reader) as CIMColor;
			_backgroundColor = BinaryUtil.ReadCIMObject(reader) as CIMColor;
			BinaryUtil.ReadCIMObjectArray(ref _subTables, reader);
		}

		/// <summary>
		/// Serializes fields to a binary stream
		/// </summary>
		/// <param name="writer">The binary writer</param>
		/// <param name="writeCLSID">(Optional) Ignored - used to match the method signature of the base type</param>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// The identifier is left to the concrete subclass, so false is always passed to the
			// base.
			base.Serialize(writer, false);

			// Each nested object is written with its own identifier, so ReadCIMObject can rebuild
			// the right concrete type.
			BinaryUtil.WriteCIMObject(_serviceConnection, writer);
			BinaryUtil.WriteCIMObjectArray(_subLayers, writer);
			BinaryUtil.WriteCIMObject(_transparentColor, writer);
			BinaryUtil.WriteCIMObject(_backgroundColor, writer);
			BinaryUtil.WriteCIMObjectArray(_subTables, writer);
		}
		#endregion
	}
}
