using System;
using System.Linq;
using System.Xml;

using Newtonsoft.Json.Linq;

using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	/// <remarks>
	/// This CIM class inherits from <see cref="CIMBaseLayer"/> .
	/// </remarks>
	public class CIMTrajectoryLayer : CIMBaseLayer
	{
		#region Constructors
		public CIMTrajectoryLayer() : base() { }
		#endregion

		internal new static Guid CLSID
		{ get; } = new Guid(0xAA3FF204, 0x7B40, 0x4A38, 0x85, 0xF, 0x27, 0x32, 0x6D, 0x4D, 0x13, 0xA);

		#region XML Constants

		private const string _xml_element_FootprintLayer = "FootprintLayer";
		private const string _xml_element_PointLayer = "PointLayer";
		private const string _xml_element_TrajectoryDatasetConnection = "TrajectoryDatasetConnection";

		#endregion

		#region JSON Constants

		private const string _json_property_footprintLayer = "footprintLayer";
		private const string _json_property_pointLayer = "pointLayer";
		private const string _json_property_trajectoryDatasetConnection = "trajectoryDatasetConnection";

		#endregion

		#region Properties & Fields

		#region FootprintLayer

		private string _footprintLayer;
		public string FootprintLayer
		{
			get
			{
				return _footprintLayer;
			}
			set
			{
				_footprintLayer = value;
				RaisePropertyChanged(_xml_element_FootprintLayer);
			}
		}

		#endregion

		#region PointLayer

		private string _pointLayer;
		public string PointLayer
		{
			get
			{
				return _pointLayer;
			}
			set
			{
				_pointLayer = value;
				RaisePropertyChanged(_xml_element_PointLayer);
			}
		}

		#endregion

		#region TrajectoryDatasetConnection

		private CIMDataConnection _trajectoryDatasetConnection;
		public CIMDataConnection TrajectoryDatasetConnection
		{
			get
			{
				return _trajectoryDatasetConnection;
			}
			set
			{
				_trajectoryDatasetConnection = value;
				RaisePropertyChanged(_xml_element_TrajectoryDatasetConnection);
			}
		}

		#endregion

		#endregion

		#region Methods

		#region XML

		#region Reading

		/// <summary>
		/// Method that should be overriden to allow a concrete class reads its schema
		/// </summary>
		/// <returns>true if the reader completely consumed its element; false if the element was not recognized by the concrete class</returns>
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			// The base class is asked first; only elements it does not recognize are matched
			// against this layer's names.
			Boolean result = base.ReadXmlElement(reader);

			if (result)
				return true;

			if (reader.Name == _xml_element_FootprintLayer)
			{
				_footprintLayer = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_PointLayer)
			{
				_pointLayer = reader.ReadBasicElement<string>();
				return true;
			}
			// The connection is read as a nested CIM element, so any subclass of CIMDataConnection
			// can be stored here.
			if (reader.Name == _xml_element_TrajectoryDatasetConnection)
			{
				_trajectoryDatasetConnection = reader.ReadCIMElement<CIMDataConnection>();
				return true;
			}

			// If the object itself didn;t recognize this current XML element, return false for the caller  to handle it
			return false;
		}

		#endregion

		#region Writing

		/// <summary>
		/// Method that should be overriden by concrete classes to allow them write their schema
		/// </summary>
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			// The nested connection is written through its own serializer, so its subtype's fields
			// go into the output along with it.
			base.WriteXmlElements(writer);

			writer.WriteElement<string>(_xml_element_FootprintLayer, _footprintLayer);
			writer.WriteElement<string>(_xml_element_PointLayer, _pointLayer);
			writer.WriteElement<CIMDataConnection>(_xml_element_TrajectoryDatasetConnection, _trajectoryDatasetConnection);
		}

		#endregion

		#endregion
		#region JSON

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject.AddValueProperty(_json_property_footprintLayer, _footprintLayer);
			jObject.AddValueProperty(_json_property_pointLayer, _pointLayer);
			// The connection is written as a nested object carrying the same settings, so the same
			// settings apply to its fields too.
			jObject.AddCIMObjectProperty(_json_property_trajectoryDatasetConnection, _trajectoryDatasetConnection, settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			jObject.TrySetSimpleMember<string>(_json_property_footprintLayer, ref _footprintLayer);
			jObject.TrySetSimpleMember<string>(_json_property_pointLayer, ref _pointLayer);
			jObject.TrySetCIMObjectMember<CIMDataConnection>(_json_property_trajectoryDatasetConnection, ref _trajectoryDatasetConnection, settings);
		}

		/// <summary>
		/// Constructs a new instance of <see cref="CIMTrajectoryLayer"/> from a JSON string.
		/// </summary>
		/// <param name="json">The JSON string.</param>
		/// <returns>
		/// A new instance of <see cref="CIMTrajectoryLayer"/>
		/// </returns>
		public new static CIMTrajectoryLayer FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMTrajectoryLayer>(json, settings);
		}

		/// <summary>
		/// Converts the instance to a JSON string representation.
		/// </summary>
		/// <param name="settings">The <see cref="JsonSerializationSettings"/> to use.</param>
		/// <returns>The JSON string.</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Performs a deep copy of this instance.
		/// </summary>
		/// <returns>The clone.</returns>
		public new CIMTrajectoryLayer Clone()
		{
			return ProJsonUtils.Clone<CIMTrajectoryLayer>(this);
		}

		#endregion
		#region Binary

		#region Reading

		/// <summary>
		/// Virtual method to permit a concrete class to read its schema
		/// </summary>
		/// <param name="reader">The binary reader</param>
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			// Field order must match Serialize exactly, because the binary stream holds no field
			// names.
			base.Deserialize(reader);

			_footprintLayer = BinaryUtil.ReadString(reader);
			_pointLayer = BinaryUtil.ReadString(reader);
			// The nested object is read with its own type identifier; if the stored object is not
			// a CIMDataConnection, the as cast leaves the field null instead of throwing.
			_trajectoryDatasetConnection = BinaryUtil.ReadCIMObject(reader) as CIMDataConnection;
		}

		#endregion

		#region Writing

		/// <summary>
		/// Writes the schema for this type to the binary file
		/// </summary>
		/// <param name="writer">An open binary stream positioned at the correct byte position</param>
		/// <param name="writeCLSID">if set to <c>true</c> this should be the first method call writing this instance</param>
		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);

			base.Serialize(writer, writeCLSID: false);

			BinaryUtil.WriteString(_footprintLayer, writer);
			BinaryUtil.WriteString(_pointLayer, writer);
			// The nested connection is written with its own type identifier so that ReadCIMObject
			// can rebuild the right subtype.
			BinaryUtil.WriteCIMObject(_trajectoryDatasetConnection, writer);
		}

		#endregion

		#endregion
		#endregion
	}
}
