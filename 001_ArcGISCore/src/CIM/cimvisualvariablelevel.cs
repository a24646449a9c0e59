using System;
using System.Xml;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Contains a set of symbols for a level of the visual variable. These symbols can be 
  /// assigned based off section of a sequential color scheme, a bin 
  /// within a model, or by a classification method. 
  /// </summary>  
  public class CIMVisualVariableLevel : CIMObject
  {
    #region XML

		private const string _xml_element_ID = "ID";
		private const string _xml_element_MinValue = "MinValue";
		private const string _xml_element_MaxValue = "MaxValue";
		private const string _xml_element_Mean = "Mean";
		private const string _xml_element_StandardDeviation = "StandardDeviation";

		/// <summary>
		/// ID starts at -1, and -1 is also the JSON default, so an unassigned level writes no iD
		/// key.
		/// </summary>
		private int _iD = -1;
		/// <summary>
		/// The internal ID of this level. 
		/// </summary>
		public int ID
		{
			get { return _iD; }
			set
			{
				_iD = value;
				RaisePropertyChanged(_xml_element_ID);
			}
		}

		private double _minValue;
		/// <summary>
		/// The minimum value in the data that is represented by this symbol level. 
		///</summary>
		public double MinValue
		{
			get { return _minValue; }
			set
			{
				_minValue = value;
				RaisePropertyChanged(_xml_element_MinValue);
			}
		}

		private double _maxValue = 1d;
		/// <summary>
		///  The maximum value in the data that is represented by this symbol level.
		/// </summary>
		public double MaxValue
		{
			get { return _maxValue; }
			set
			{
				_maxValue = value;
				RaisePropertyChanged(_xml_element_MaxValue);
			}
		}

		private double _mean;
		/// <summary>
		/// The mean of all data represented by this symbol level. 
		/// </summary>
		public double Mean
		{
			get { return _mean; }
			set
			{
				_mean = value;
				RaisePropertyChanged(_xml_element_Mean);
			}
		}

		private double _standardDeviation;
		/// <summary>
		/// The standard deviation of all data represented by this symbol level. 
		/// </summary>
		public double StandardDeviation
		{
			get { return _standardDeviation; }
			set
			{
				_standardDeviation = value;
				RaisePropertyChanged(_xml_element_StandardDeviation);
			}
		}

		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_ID)
			{
				_iD = reader.ReadBasicElement<int>();
				return true;
			}
			if (reader.Name == _xml_element_MinValue)
			{
				_minValue = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_MaxValue)
			{
				_maxValue = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_Mean)
			{
				_mean = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_StandardDeviation)
			{
				_standardDeviation = reader.ReadBasicElement<double>();
				return true;
			}
			return false;
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_ID, _iD);
			writer.WriteElement(_xml_element_MinValue, _minValue);
			writer.WriteElement(_xml_element_MaxValue, _maxValue);
			writer.WriteElement(_xml_element_Mean, _mean);
			writer.WriteElement(_xml_element_StandardDeviation, _standardDeviation);
		}
    #endregion
    #region JSON

		/// <summary>
		/// The key is "iD", not "id"; it must keep this exact spelling to match existing JSON.
		/// </summary>
		private const string _json_property_iD = "iD";
		private const string _json_property_minValue = "minValue";
		private const string _json_property_maxValue = "maxValue";
		private const string _json_property_mean = "mean";
		private const string _json_property_standardDeviation = "standardDeviation";

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			// Defaults must equal the field initializers (-1, 0, 1, 0, 0), or values left out of
			// the JSON come back different.
			jObject.AddValueProperty(_json_property_iD, _iD, -1,settings);
			jObject.AddValueProperty(_json_property_minValue, _minValue, 0d,settings);
			jObject.AddValueProperty(_json_property_maxValue, _maxValue, 1d,settings);
			jObject.AddValueProperty(_json_property_mean, _mean, 0d,settings);
			jObject.AddValueProperty(_json_property_standardDeviation, _standardDeviation, 0d,settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

		jObject.TrySetSimpleMember(_json_property_iD, ref _iD);
		jObject.TrySetSimpleMember(_json_property_minValue, ref _minValue);
		jObject.TrySetSimpleMember(_json_property_maxValue, ref _maxValue);
		jObject.TrySetSimpleMember(_json_property_mean, ref _mean);
		jObject.TrySetSimpleMember(_json_property_standardDeviation, ref _standardDeviation);
}
		/// <summary>
		/// Deserialize from JSON.
		/// </summary>
		/// <param name="json">The json to be deserialized.</param>
		/// <param name="settings">Settings for the deserialization.</param>
		public static CIMVisualVariableLevel FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMVisualVariableLevel>(json, settings);
		}

		/// <summary>
		/// Serialize to JSON.
		/// </summary>
		/// <param name="settings">Settings for the serialization.</param>
		/// <returns>A json representation of this class.</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Creates a deep-clone of this CIMVisualVariableLevel object.
		/// </summary>
		/// <returns>A deep-clone of this object.</returns>
		public CIMVisualVariableLevel Clone()
		{
			return ProJsonUtils.Clone(this);
		}
		#endregion
		#region Binary

		/// <summary>
		/// Reads one Int32 then four doubles in the order Serialize writes them, 36 bytes after the
		/// base fields.
		/// </summary>
		internal override void Deserialize(BinaryReader reader){
			base.Deserialize(reader);

			_iD = reader.ReadInt32(); 
			_minValue = reader.ReadDouble(); 
			_maxValue = reader.ReadDouble(); 
			_mean = reader.ReadDouble(); 
			_standardDeviation = reader.ReadDouble(); 
		}

		internal static Guid CLSID { get; } = new Guid("CD74236C-17E0-4A67-9692-419625A7C4FD");
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
			{
				BinaryUtil.WriteGuid(CLSID, writer);
			}
			base.Serialize(writer, false);

			writer.Write(_iD); 
			writer.Write(_minValue); 
			writer.Write(_maxValue); 
			writer.Write(_mean); 
			writer.Write(_standardDeviation); 
		}
    #endregion
  }
}
