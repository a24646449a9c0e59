/*
 * Holds the settings of a wave effect, an amplitude, a period, an integer seed and a waveform
 * choice, and carries them through XML, JSON and a binary stream after the members of
 * CIMGeometricEffect. Each reader and writer lets the base class go first, then handles Amplitude,
 * Period, Seed and Waveform in that order. The waveform enum is the one value with its own
 * handling: a name string in JSON and a 32-bit integer in binary. Setters raise change
 * notifications, while the readers assign fields directly and raise none.
 */
using System;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.Geometry; 
using System.Runtime.InteropServices;
using ArcGIS.Core.Internal;
using ArcGIS.Shared.Internal; 

namespace ArcGIS.Core.CIM
{
   /// <summary> 
   /// CIMGeometricEffectWave
   /// 
   /// A wave geometric effect is used with various symbols to displace vertices in a feature by alternating values, following the chosen waveform.
   /// </summary>
   public  class CIMGeometricEffectWave : CIMGeometricEffect
   {
      #region Constants
      private const string _xml_element_Amplitude = "Amplitude";
      private const string _xml_element_Period = "Period";
      private const string _xml_element_Seed = "Seed";
      private const string _xml_element_Waveform = "Waveform";
      #endregion

      #region Properties
      /// <summary>
      /// The starting values 2, 3 and 1 for amplitude, period and seed are repeated as default
      /// arguments in the JSON writer and must stay in step with them.
      /// </summary>
      private double _amplitude = 2d; 
      public double Amplitude
      {
         get { return _amplitude; }
         set { _amplitude = value; RaisePropertyChanged(_xml_element_Amplitude); }
      }
      private double _period = 3d; 
      public double Period
      {
         get { return _period; }
         set { _period = value; RaisePropertyChanged(_xml_element_Period); }
      }
      private int _seed = 1; 
      public int Seed
      {
         get { return _seed; }
         set { _seed = value; RaisePropertyChanged(_xml_element_Seed); }
      }
      /// <summary>
      /// This field has no initializer, so it starts at the enum's zero value.
      /// </summary>
      private GeometricEffectWaveform _waveform;
      public GeometricEffectWaveform Waveform
      {
         get { return _waveform; }
         set { _waveform = value; RaisePropertyChanged(_xml_element_Waveform); }
      }
      #endregion

      #region XML Serialization
      protected override bool ReadXmlElement(XmlReader reader)
      {
         // Base elements are tried first. Each match returns true after consuming its element, and
         // false hands an unknown element back to the caller.
         if (base.ReadXmlElement(reader))
         {
            return true;
         }
         if (reader.Name == _xml_element_Amplitude)
         {
            _amplitude = reader.ReadBasicElement<double>(); 
            return true;
         }
         if (reader.Name == _xml_element_Period)
         {
            _period = reader.ReadBasicElement<double>(); 
            return true;
         }
         if (reader.Name == _xml_element_Seed)
         {
            _seed = reader.ReadBasicElement<int>(); 
            return true;
         }
         if (reader.Name == _xml_element_Waveform)
         {
            _waveform = reader.ReadBasicElement<GeometricEffectWaveform>(); 
            return true;
         }
         return false;
      }

      protected override void WriteXmlElements(XmlWriter writer)
      {
         base.WriteXmlElements(writer);
         writer.WriteElement(_xml_element_Amplitude, _amplitude, false); 
         writer.WriteElement(_xml_element_Period, _period, false); 
         writer.WriteElement(_xml_element_Seed, _seed, false); 
         writer.WriteElement(_xml_element_Waveform, _waveform, false); 
      }

      #endregion XML Serialization

      #region Json

      private const string _json_property_amplitude = "amplitude";
      private const string _json_property_period = "period";
      private const string _json_property_seed = "seed";
      private const string _json_property_waveform = "waveform";
      internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
      {
         base.Serialize(jObject, settings);
         jObject.AddValueProperty(_json_property_amplitude, _amplitude, 2d, settings); 
         jObject.AddValueProperty(_json_property_period, _period, 3d, settings); 
         jObject.AddValueProperty(_json_property_seed, _seed, 1, settings); 
         // Unlike the three numbers, the waveform is always written, with no default argument. It
         // is stored as the enum's ToString text, and the indexer replaces any waveform property
         // already on the object.
         jObject[_json_property_waveform] = _waveform.ToString();
      }

      internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
      {
         base.Deserialize(jObject, settings);
         jObject.TrySetSimpleMember(_json_property_amplitude, ref _amplitude); 
         jObject.TrySetSimpleMember(_json_property_period, ref _period); 
         jObject.TrySetSimpleMember(_json_property_seed, ref _seed); 
         // The enum is read back through its own helper. Like the numbers, it is written into the
         // field by ref without a change notification.
         jObject.TrySetEnumMember(_json_property_waveform, ref _waveform); 
      }

      /// <summary>
      /// Deserialize Json text into a CIMGeometricEffectWave object.
      /// </summary> 
      /// <param name="json">The Json text to transform into a CIMGeometricEffectWave object.</param>
      /// <param name="settings">The deserialization settings.</param> 
      /// <returns>CIMGeometricEffectWave</returns>
      public static CIMGeometricEffectWave FromJson(string json, JsonDeserializationSettings settings = null)
      {
         return JsonUtils.FromJson<CIMGeometricEffectWave>(json, settings);
      }

      /// <summary>
      /// Serialize the CIMGeometricEffectWave object to Json.
      /// </summary> 
      /// <param name="settings">The serialization settings.</param>
      /// <returns>A Json string text.</returns>
      public override string ToJson(JsonSerializationSettings settings = null)
      {
         return JsonUtils.ToJson(this, settings);
      }
      /// <summary>
      /// Return a deep copy of this CIMGeometricEffectWave object.
      /// </summary> 
      /// <remarks>The cloned object can be cast back to its original type.</remarks>
      /// <returns>A deep copy of this CIMGeometricEffectWave object.</returns>
      public CIMGeometricEffectWave Clone()
      {
         return ProJsonUtils.Clone<CIMGeometricEffectWave>(this);
      }

      #endregion Json

      #region Binary Serialization

      internal override void Deserialize(System.IO.BinaryReader reader)
      {
         base.Deserialize(reader);
         // The read order must match Serialize exactly. After the base data come an 8-byte
         // amplitude, an 8-byte period, a 4-byte seed and a 4-byte waveform, 24 bytes in all. The
         // GUID is expected to have been read already by the caller.
         _amplitude = reader.ReadDouble();
         _period = reader.ReadDouble();
         _seed = reader.ReadInt32();
         // The stored Int32 is cast straight back to the enum, mirroring the int cast in
         // Serialize.
         _waveform = (GeometricEffectWaveform)reader.ReadInt32();
      }

      internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
      {
         if (writeCLSID)
         {
            // The GUID is written only when writeCLSID is true. The base call gets false, so a
            // single GUID precedes the base data and these four values.
            BinaryUtil.WriteGuid(CLSID, writer);
         }
         base.Serialize(writer, false);
         writer.Write(_amplitude);
         writer.Write(_period);
         writer.Write(_seed);
         writer.Write((int)_waveform);
      }
      #endregion Binary

      #region Private
      /// <summary>
      /// A fixed GUID, built on each access, that tags this type in the binary stream. Streams
      /// written with it rely on it staying the same.
      /// </summary>
      internal static Guid CLSID => new Guid("BDAA773F-62E6-4E9E-9483-A24D96CC12FE");
      #endregion
   }
}
