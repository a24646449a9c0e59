/*
 * Holds a line symbol's marker placement settings: the spacing between markers, a rate for
 * skipping markers and a flag for placing markers at the line's ends. Each setting is kept in a
 * private field with a default, and changes made through the properties raise a change
 * notification. The same three fields are read and written in three formats: XML elements, JSON
 * properties and a binary stream. Each reader and writer calls the base class first and then
 * handles this class's fields, so the base class data always comes before them.
 */
using System;
using System.IO;
using System.Xml;

using Newtonsoft.Json.Linq;

using ArcGIS.Core.Internal.CIM;

using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Marker placement along a line at measure units.          
	/// </summary>
	/// <remarks>
	/// This marker placement type places all markers at measured distance from the starting point.
	/// This type can be used with other type of placement (for example CIMMarkerPlacementAtExtremities).
	/// </remarks>
	public class CIMMarkerPlacementAtMeasuredUnits : CIMMarkerStrokePlacement
	{
      // element names
      private const string _xml_element_Interval = @"Interval";
      private const string _xml_element_SkipMarkerRate = @"SkipMarkerRate";
      private const string _xml_element_PlaceAtExtremities = @"PlaceAtExtremities";

      // json property names
      private const string _json_property_interval = @"interval";
      private const string _json_property_skipMarkerRate = @"skipMarkerRate";
      private const string _json_property_placeAtExtremities = @"placeAtExtremities";
     
      #region Common class properties

      /// <summary>
      /// Parsing with the invariant culture makes the literal read as 100 whatever the machine's
      /// decimal separator is.
      /// </summary>
      private double _interval = double.Parse(@"100.0", System.Globalization.CultureInfo.InvariantCulture);

      private int _skipMarkerRate = int.Parse(@"0");

      private bool _placeAtExtremities = bool.Parse(@"false");

      /// <summary>
      /// Interval between markers.       
      /// </summary>
      /// <remarks>
      /// All units are relative to this marker placement's <see cref="CIMLineSymbol.ScaleY">line's vertical scaling factor</see> and the
      /// &gt;<see cref="CIMSymbol.ScaleX">marker's horizontal scaling factor</see>.
      /// </remarks>
      public double Interval
      {
         get { return _interval; }
      
         // The notification carries the XML element name, which matches the property name. The
         // read methods below assign the fields directly, so loading raises no notifications.
         set 
         { 
            _interval = value; 
            RaisePropertyChanged(_xml_element_Interval);
         }
      }

      /// <summary>
      /// Rate for skipping markers.  If set, markers at every skipMarkerRate will not be drawn.      
      /// </summary>
      public int SkipMarkerRate
      {
         get { return _skipMarkerRate; }
      
         set 
         { 
            _skipMarkerRate = value; 
            RaisePropertyChanged(_xml_element_SkipMarkerRate);
         }
      }

      /// <summary>
      /// Flag that indicates special case of skipping markers, marking the start and end points.       
      /// </summary>
      public bool PlaceAtExtremities
      {
         get { return _placeAtExtremities; }
      
         set 
         { 
            _placeAtExtremities = value; 
            RaisePropertyChanged(_xml_element_PlaceAtExtremities);
         }
      }
      #endregion
		#region Common Xml Reader/Writer methods
		protected override bool ReadXmlElement(XmlReader reader) 
		{			
			// The base class gets the first claim on each element. Names that no check recognizes
			// return false, so the caller can deal with them. For example, an element named
			// SkipMarkerRate is refused by the base, fails the Interval check and is stored by the
			// second check.
			if (base.ReadXmlElement(reader))
            {
            return true;
            }
         if (reader.Name == _xml_element_Interval)
         {
			_interval = reader.ReadBasicElement<double>();
			return true;
		  }         
         if (reader.Name == _xml_element_SkipMarkerRate)
         {
			_skipMarkerRate = reader.ReadBasicElement<int>();
			return true;
		  }         
         if (reader.Name == _xml_element_PlaceAtExtremities)
         {
			_placeAtExtremities = reader.ReadBasicElement<bool>();
			return true;
		  }         
		  return false;
		}

		protected override void WriteXmlElements(XmlWriter writer) 
		{
         // Base elements are written first, then Interval, SkipMarkerRate and PlaceAtExtremities
         // in that order.
         base.WriteXmlElements(writer);
			writer.WriteElement<double>(_xml_element_Interval,_interval, false);
			writer.WriteElement<int>(_xml_element_SkipMarkerRate,_skipMarkerRate, false);
			writer.WriteElement<bool>(_xml_element_PlaceAtExtremities,_placeAtExtremities, false);
		}

		#endregion

		#region Common Json Serialization methods

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
            base.Serialize(jObject, settings);
			// Each property is passed the same default as its field initializer (100.0, 0, false),
			// so the writer compares against the same values a new object starts with.
			jObject.AddValueProperty(_json_property_interval, _interval, double.Parse(@"100.0", System.Globalization.CultureInfo.InvariantCulture), settings);
			jObject.AddValueProperty(_json_property_skipMarkerRate, _skipMarkerRate, int.Parse(@"0", System.Globalization.CultureInfo.InvariantCulture), settings);
			jObject.AddValueProperty(_json_property_placeAtExtremities, _placeAtExtremities, bool.Parse(@"false"), settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			// The locals start from the current field values, so a property the helper does not
			// set leaves its field as it was.
			var interval = _interval;
			var skipMarkerRate = _skipMarkerRate;
			var placeAtExtremities = _placeAtExtremities;
			jObject.TrySetSimpleMember(_json_property_interval, ref interval);
			jObject.TrySetSimpleMember(_json_property_skipMarkerRate, ref skipMarkerRate);
			jObject.TrySetSimpleMember(_json_property_placeAtExtremities, ref placeAtExtremities);
			_interval = interval;
			_skipMarkerRate = skipMarkerRate;
			_placeAtExtremities = placeAtExtremities;
		}

		public static CIMMarkerPlacementAtMeasuredUnits FromJson(string json, JsonDeserializationSettings settings = null)
		{
			// This builds a new instance from the JSON text through the shared extension, using
			// the optional settings.
			return json.FromJson<CIMMarkerPlacementAtMeasuredUnits>(settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		public CIMMarkerPlacementAtMeasuredUnits Clone()
		{
			// The copy is made by a round trip through the helper's serialization, so it carries
			// every field handled above.
			return ProJsonUtils.Clone(this);
		}
		#endregion

		#region Object Model
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			// The read order must mirror Serialize: base data, then the interval as a double, the
			// skip rate as a 32-bit int and the flag as a variant bool. Any change to one side
			// must be made to the other.
			_interval = reader.ReadDouble();
			_skipMarkerRate = reader.ReadInt32();
			_placeAtExtremities = BinaryUtil.ReadVariantBool(reader, true);
		}


		internal static Guid CLSID { get; } = new Guid("fcf6242b-f91f-4dcb-9600-fd99ec6ef4fa");

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// Only the outermost call writes the identifier. The base is told false, so the stream
			// holds one identifier per object, ahead of all its data.
			if (writeCLSID) BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);
			writer.Write(_interval);
			writer.Write(_skipMarkerRate);

			BinaryUtil.WriteVariantBool(_placeAtExtremities, writer);
		}

		#endregion
	}
}
