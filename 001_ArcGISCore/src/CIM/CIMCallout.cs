using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// CIMCallout.
	/// </summary>
	public abstract class CIMCallout : CIMObject
	{
		/// <summary>
		/// Element names also serve as the property-change names raised by the setters.
		/// </summary>
		private const string _xml_element_LeaderTolerance = "LeaderTolerance";
		private const string _xml_element_LeaderOffset = "LeaderOffset";

		private const string _json_property_leaderTolerance = "leaderTolerance";
		private const string _json_property_leaderOffset = "leaderOffset";

		/// <summary>
		/// Both fields default to 0.0, matching the JSON defaults used when writing them.
		/// </summary>
		private double _leaderTolerance;
		private double _leaderOffset;
		
		/// <summary>
		/// (Get or Set) LeaderTolerance
		/// </summary>
		public double LeaderTolerance 
		{ 
			get { return _leaderTolerance; } 
			set { _leaderTolerance = value; RaisePropertyChanged(_xml_element_LeaderTolerance); } 
		}

		/// <summary>
		/// (Get or Set) LeaderOffset
		/// </summary>
		public double LeaderOffset 
		{ 
			get { return _leaderOffset; } 
			set { _leaderOffset = value; RaisePropertyChanged(_xml_element_LeaderOffset); } 
		}

		#region Xml Methods

		/// <summary>
		/// Reads a single xml element
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// Subclasses call this after their own base call, so callout elements are matched
			// before those of concrete callouts.
			if ( base.ReadXmlElement(reader) )
				return true;

			if (reader.Name == _xml_element_LeaderTolerance)
			{
				_leaderTolerance = ((XmlReader)reader).ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == _xml_element_LeaderOffset)
			{
				_leaderOffset = ((XmlReader)reader).ReadBasicElement<double>();
				return true;
			}

			return false;
		}

		/// <summary>
		/// Write xml elements
		/// </summary>
		/// <param name="writer"></param>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			((XmlWriter)writer).WriteElement(_xml_element_LeaderTolerance, _leaderTolerance, false);
			((XmlWriter)writer).WriteElement(_xml_element_LeaderOffset, _leaderOffset, false);
		}

		#endregion

		#region Json Methods

		/// <summary>
		/// Write json serialization to the json container
		/// </summary>
		/// <param name="jObject"></param>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// A value of 0.0 may be dropped from the JSON and, on reading, leaves the field at
			// 0.0.
			jObject.AddValueProperty(_json_property_leaderTolerance, _leaderTolerance, 0.0d, settings);
			jObject.AddValueProperty(_json_property_leaderOffset, _leaderOffset, 0.0d, settings);
		}

		/// <summary>
		/// Read json serialization from the json container
		/// </summary>
		/// <param name="jObject"></param>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetSimpleMember(_json_property_leaderTolerance, ref _leaderTolerance);
			jObject.TrySetSimpleMember(_json_property_leaderOffset, ref _leaderOffset);
		}

		#endregion Json Methods

		#region Binary Methods

		/// <summary>
		/// Reads the class properties from a binary stream
		/// </summary>
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			// The two doubles follow base data and precede any subclass data, so subclasses read
			// after this returns.
			base.Deserialize(reader);
			_leaderTolerance = reader.ReadDouble();
			_leaderOffset = reader.ReadDouble();
		}

		/// <summary>
		/// Writes the class properties to a binary stream
		/// </summary>
		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			// No CLSID is written here; the class is abstract and a concrete subclass writes its
			// own before calling down with false.
			base.Serialize(writer, false);
			writer.Write(_leaderTolerance);
			writer.Write(_leaderOffset);
		}

		#endregion

	}
}
