using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Xml;

namespace ArcGIS.Core.CIM
{
    public  class CIMKnowledgeLinkChartChronologicalLayoutSettings : CIMObject 
    {

      #region Constructors
      public CIMKnowledgeLinkChartChronologicalLayoutSettings() {}
      #endregion
      
      #region Public properties
      #region Serialized
      
      

      
        /// <summary>
      /// Direction for the time axis.
        /// </summary>
        public LinkChartLayoutDirection TimeDirection 
        { 
            get { return _timeDirection; }
            set 
            {
                // The setters do not compare against the old value, so assigning the same value
                // still raises a change notification. No setter validates its range.
                _timeDirection = value;
                RaisePropertyChanged(_xml_element_TimeDirection);
            }
        }

      
        /// <summary>
      /// UTC Offset (in minutes) for the Time Banner used in the chronological layout
        /// </summary>
        public int TimeBannerUTCOffsetInMinutes 
        { 
            // Minutes, as a signed int. For example, -300 would be five hours behind UTC. The
            // default is 0, because the field has no initializer.
            get { return _timeBannerUTCOffsetInMinutes; }
            set 
            {
                _timeBannerUTCOffsetInMinutes = value;
                RaisePropertyChanged(_xml_element_TimeBannerUTCOffsetInMinutes);
            }
        }

      
        /// <summary>
      /// Ticks visualizations
        /// </summary>
        public EventsTicksVisualization EventsTicksVisualization 
        { 
            get { return _eventsTicksVisualization; }
            set 
            {
                _eventsTicksVisualization = value;
                RaisePropertyChanged(_xml_element_EventsTicksVisualization);
            }
        }

      
        /// <summary>
      /// Indicates if a line should be shown to represent the duration of non-zero duration entityEvents
      /// If false, the entity will just be shown with the entityEventStartTime - This does not apply for interval events as they're always non-zero durations
        /// </summary>
        public bool ShowDurationLineForNonZeroDurationEntityEvents 
        { 
            get { return _showDurationLineForNonZeroDurationEntityEvents; }
            set 
            {
                _showDurationLineForNonZeroDurationEntityEvents = value;
                RaisePropertyChanged(_xml_element_ShowDurationLineForNonZeroDurationEntityEvents);
            }
        }

      
        /// <summary>
      /// Width (in pixels) of the duration line used for non-zero duration EntityEvents if ShowDurationLineForNonZeroDurationEntityEvents is true
        /// </summary>
        public int DurationLineWidth 
        { 
            // Stored as a plain int with no lower bound, so zero or negative widths are kept as
            // given.
            get { return _durationLineWidth; }
            set 
            {
                _durationLineWidth = value;
                RaisePropertyChanged(_xml_element_DurationLineWidth);
            }
        }

      
        /// <summary>
      /// Relative position of entity based on its time (0.0 = start of the time, 0.5 = mid point, 1.0 = the end of the time)
      /// Used for 2 cases -
      /// a.) in case of non-zero duration entityEvents, the entity will be positioned within the duration at this this ratio
      /// b.) vertex to entity link shapes usually start at the entity's box edge. Increasing this value allows the link shape to start at the entity's time position (for entityEvents) or within the entity's time range (for intervalEvents)
        /// </summary>
        public double EntityPositionAtDurationRatio 
        { 
            // Not clamped. The doc describes 0.0 to 1.0, for example 0.5 for the midpoint of a
            // duration, but any double is stored and serialized as given.
            get { return _entityPositionAtDurationRatio; }
            set 
            {
                _entityPositionAtDurationRatio = value;
                RaisePropertyChanged(_xml_element_EntityPositionAtDurationRatio);
            }
        }

      
        /// <summary>
      /// Indicates if the lower and upper bound are shown for the intervalEvents connected to an entity
      /// This applies to non-zero duration intervalEvents.
        /// </summary>
        public bool ShowNonZeroDurationIntervalBounds 
        { 
            get { return _showNonZeroDurationIntervalBounds; }
            set 
            {
                _showNonZeroDurationIntervalBounds = value;
                RaisePropertyChanged(_xml_element_ShowNonZeroDurationIntervalBounds);
            }
        }

      
        /// <summary>
      /// Indicates if time overlaps should be separated
      /// Used for controlling the spacing of event links on the timeline
      /// </summary>
        public bool SeparateTimeOverlaps 
        { 
            get { return _separateTimeOverlaps; }
            set 
            {
                _separateTimeOverlaps = value;
                RaisePropertyChanged(_xml_element_SeparateTimeOverlaps);
            }
        }

      
        /// <summary>
      /// Indicates if timeline / link chart overlaps should be separated
      /// If true, event links that overlap with the entity timelines will be separated to show that they are not directly connected to the vertex at that time
        /// </summary>
        public bool SeparateTimelineOverlaps 
        { 
            get { return _separateTimelineOverlaps; }
            set 
            {
                _separateTimelineOverlaps = value;
                RaisePropertyChanged(_xml_element_SeparateTimelineOverlaps);
            }
        }

      
        /// <summary>
      /// Indicates if the first bend of a link shape should be moved to match the position of the other bend
      /// This property is used for the Bezier curve (linkChart and chronological layout), Simple-L shape (linkChart layout) and angled line(chronological layout) styles
        /// </summary>
        public bool MoveFirstBends 
        { 
            get { return _moveFirstBends; }
            set 
            {
                _moveFirstBends = value;
                RaisePropertyChanged(_xml_element_MoveFirstBends);
            }
        }

      
        /// <summary>
      /// Controls the percentage of the distance between an event and an entity that shape bends "occur" at
      /// This is only used when MoveFirstBends = false. The second bend will move along the line between the entity and the event. 0.3 = 30%, 0.5 = 50%, 0.8 = 80%, etc
        /// </summary>
        public double SecondBendRatio 
        { 
            // Not clamped. For example, 0.3 puts the second bend 30% of the way from the entity to
            // the event. The doc says the value is used only when MoveFirstBends is false.
            get { return _secondBendRatio; }
            set 
            {
                _secondBendRatio = value;
                RaisePropertyChanged(_xml_element_SecondBendRatio);
            }
        }

      
        /// <summary>
      /// Indicates the amount by which links should be perpendicularly separated if they overlap
      /// Used with the SeparateTimeOverlaps and SeparateTimelineOverlaps properties
        /// </summary>
        public double LineSeparationMultiplier 
        { 
            get { return _lineSeparationMultiplier; }
            set 
            {
                _lineSeparationMultiplier = value;
                RaisePropertyChanged(_xml_element_LineSeparationMultiplier);
            }
        }

      
        /// <summary>
      /// Indicates if separated overlapping (timeOverlaps or timelineOverlaps) lines should be spaced evenly moving away from the entity
      /// By default, separated lines are spaced out according to their entity/event time positions. Separated points next to entity timelines are bunched towards the timelines to minimize extra space usage
      /// while messy points that are farther from the timeline move to use more of the available separated pixel space.
      /// Setting this to TRUE indicates that separated overlapping points should be spaced evenly instead
        /// </summary>
        public bool SpaceSeparatedLinesEvenly 
        { 
            get { return _spaceSeparatedLinesEvenly; }
            set 
            {
                _spaceSeparatedLinesEvenly = value;
                RaisePropertyChanged(_xml_element_SpaceSeparatedLinesEvenly);
            }
        }

      
        /// <summary>
      /// Indicates if bezier curves should be used instead of simple-l shapes for the event links connecting to entities
      /// If true, full bezier curves will be used, which includes entityEvent links and intervalEvent links.
      /// If false, simple-l shapes will be used for entityEvents while chronological layouts will use angled lines for the event links.
        /// </summary>
        public bool UseBezierCurves 
        { 
            get { return _useBezierCurves; }
            set 
            {
                _useBezierCurves = value;
                RaisePropertyChanged(_xml_element_UseBezierCurves);
            }
        }

      
        /// <summary>
      /// Indicates whether curved/non-straight shapes should be used for separated links
      /// For chronological layouts, this controls whether "angled" lines are used or if the connecting shape is simply a straight line.
      /// For linkChart layouts, this controls whether Bezier curves are used or if the connecting shape is a Simple-L.
      /// A percentage is used to allow for a mix of curved and straight lines on a per-link basis via an expression.
      /// 0.0 = connecting shape is either an angle/bezier curve
      /// 1.0 = connecting shape is either a line/simple-l
      /// 0.5 =  ~50% of the lines will have a connecting shape that is an angled line/ bezier curve while 50% will be straight lines/ simple-l shapes.
        /// </summary>
        public double SeparatedLineShapeRatio 
        { 
            // Not clamped. The doc gives the meaning for 0.0 to 1.0; the default is 0, because the
            // field has no initializer.
            get { return _separatedLineShapeRatio; }
            set 
            {
                _separatedLineShapeRatio = value;
                RaisePropertyChanged(_xml_element_SeparatedLineShapeRatio);
            }
        }

      #endregion
      #endregion

      #region Protected Constructor
      #endregion

      #region Private backed fields
      #region Serialized
      /// <summary>
      /// These initializers are the defaults for a new instance. The JSON Serialize defaults repeat
      /// them and must stay equal: Right, StartAndEnd, true, 5, 1, true, true, true, 0.3 and 1.
      /// </summary>
      private LinkChartLayoutDirection _timeDirection = LinkChartLayoutDirection.Right;
      private EventsTicksVisualization _eventsTicksVisualization = EventsTicksVisualization.StartAndEnd;
      private bool _showDurationLineForNonZeroDurationEntityEvents = true;
      private int _durationLineWidth = 5;
      private double _entityPositionAtDurationRatio = 1;
      private bool _separateTimeOverlaps = true;
      private bool _separateTimelineOverlaps = true;
      private bool _moveFirstBends = true;
      private double _secondBendRatio = 0.3;
      private double _lineSeparationMultiplier = 1;
      #endregion
      #region Derived
      
      
      #endregion
      #endregion

      #region Private consts
            
            /// <summary>
            /// These names serve both as XML element names and as the keys passed to
            /// RaisePropertyChanged. Each one currently equals its property name, which keeps
            /// notifications matched to the properties.
            /// </summary>
            private const string _xml_element_TimeDirection = "TimeDirection";
            private const string _xml_element_TimeBannerUTCOffsetInMinutes = "TimeBannerUTCOffsetInMinutes";
            private const string _xml_element_EventsTicksVisualization = "EventsTicksVisualization";
            private const string _xml_element_ShowDurationLineForNonZeroDurationEntityEvents = "ShowDurationLineForNonZeroDurationEntityEvents";
            private const string _xml_element_DurationLineWidth = "DurationLineWidth";
            private const string _xml_element_EntityPositionAtDurationRatio = "EntityPositionAtDurationRatio";
            private const string _xml_element_ShowNonZeroDurationIntervalBounds = "ShowNonZeroDurationIntervalBounds";
            private const string _xml_element_SeparateTimeOverlaps = "SeparateTimeOverlaps";
            private const string _xml_element_SeparateTimelineOverlaps = "SeparateTimelineOverlaps";
            private const string _xml_element_MoveFirstBends = "MoveFirstBends";
            private const string _xml_element_SecondBendRatio = "SecondBendRatio";
            private const string _xml_element_LineSeparationMultiplier = "LineSeparationMultiplier";
            private const string _xml_element_SpaceSeparatedLinesEvenly = "SpaceSeparatedLinesEvenly";
            private const string _xml_element_UseBezierCurves = "UseBezierCurves";
            private const string _xml_element_SeparatedLineShapeRatio = "SeparatedLineShapeRatio";
            
            /// <summary>
            /// These are the JSON keys, in camel case. They are separate from the XML names, so
            /// changing one form does not rename the other.
            /// </summary>
            private const string _json_property_timeDirection = "timeDirection";
            private const string _json_property_timeBannerUTCOffsetInMinutes = "timeBannerUTCOffsetInMinutes";
            private const string _json_property_eventsTicksVisualization = "eventsTicksVisualization";
            private const string _json_property_showDurationLineForNonZeroDurationEntityEvents = "showDurationLineForNonZeroDurationEntityEvents";
            private const string _json_property_durationLineWidth = "durationLineWidth";
            private const string _json_property_entityPositionAtDurationRatio = "entityPositionAtDurationRatio";
            private const string _json_property_showNonZeroDurationIntervalBounds = "showNonZeroDurationIntervalBounds";
            private const string _json_property_separateTimeOverlaps = "separateTimeOverlaps";
            private const string _json_property_separateTimelineOverlaps = "separateTimelineOverlaps";
            private const string _json_property_moveFirstBends = "moveFirstBends";
            private const string _json_property_secondBendRatio = "secondBendRatio";
            private const string _json_property_lineSeparationMultiplier = "lineSeparationMultiplier";
            private const string _json_property_spaceSeparatedLinesEvenly = "spaceSeparatedLinesEvenly";
            private const string _json_property_useBezierCurves = "useBezierCurves";
            private const string _json_property_separatedLineShapeRatio = "separatedLineShapeRatio";
             #endregion

      #region Internal fields
      /// <summary>
      /// Identifies this type in the binary stream; Serialize writes it first. Changing it makes
      /// previously written binary data refer to a different type.
      /// </summary>
      internal static Guid CLSID { get; } = new Guid("{4BA1CC31-E25F-4EF7-A37B-35635452BA5B}");
      #endregion
    
      #region Private fields. (Private methods defined later on this file)
      
      
      /// <summary>
      /// These fields have no initializer, so they start at 0, false and 0.0. The JSON defaults in
      /// Serialize for them are likewise 0, false and 0.
      /// </summary>
      private int _timeBannerUTCOffsetInMinutes;
      private bool _showNonZeroDurationIntervalBounds;
      private bool _spaceSeparatedLinesEvenly;
      private bool _useBezierCurves;
      private double _separatedLineShapeRatio;
      
      #endregion

      #region CIMObject overrides
      /// <summary>
      /// Handles one XML element per call. The base class gets the first chance, and this method
      /// returns true once the element is consumed. It returns false for names it does not know,
      /// leaving them to the caller. Matching is by element name, so the order of the elements in
      /// the document is not significant to this reader. Fields are set directly here, so reading
      /// raises no property change notifications.
      /// </summary>
      protected override bool ReadXmlElement(XmlReader reader)
      {
            if (base.ReadXmlElement(reader)) 
                return true;

            
            if (reader.Name == _xml_element_TimeDirection)
            {
               _timeDirection = reader.ReadBasicElement<LinkChartLayoutDirection>();
               return true;
            }

            
            if (reader.Name == _xml_element_TimeBannerUTCOffsetInMinutes)
            {
               _timeBannerUTCOffsetInMinutes = reader.ReadBasicElement<int>();
               return true;
            }

            
            if (reader.Name == _xml_element_EventsTicksVisualization)
            {
               _eventsTicksVisualization = reader.ReadBasicElement<EventsTicksVisualization>();
               return true;
            }

            
            if (reader.Name == _xml_element_ShowDurationLineForNonZeroDurationEntityEvents)
            {
               _showDurationLineForNonZeroDurationEntityEvents = reader.ReadBasicElement<bool>();
               return true;
            }

            
            if (reader.Name == _xml_element_DurationLineWidth)
            {
               _durationLineWidth = reader.ReadBasicElement<int>();
               return true;
            }

            
            if (reader.Name == _xml_element_EntityPositionAtDurationRatio)
            {
               _entityPositionAtDurationRatio = reader.ReadBasicElement<double>();
               return true;
            }

            
            if (reader.Name == _xml_element_ShowNonZeroDurationIntervalBounds)
            {
               _showNonZeroDurationIntervalBounds = reader.ReadBasicElement<bool>();
               return true;
            }

            
            if (reader.Name == _xml_element_SeparateTimeOverlaps)
            {
               _separateTimeOverlaps = reader.ReadBasicElement<bool>();
               return true;
            }

            
            if (reader.Name == _xml_element_SeparateTimelineOverlaps)
            {
               _separateTimelineOverlaps = reader.ReadBasicElement<bool>();
               return true;
            }

            
            if (reader.Name == _xml_element_MoveFirstBends)
            {
               _moveFirstBends = reader.ReadBasicElement<bool>();
               return true;
            }

            
            if (reader.Name == _xml_element_SecondBendRatio)
            {
               _secondBendRatio = reader.ReadBasicElement<double>();
               return true;
            }

            
            if (reader.Name == _xml_element_LineSeparationMultiplier)
            {
               _lineSeparationMultiplier = reader.ReadBasicElement<double>();
               return true;
            }

            
            if (reader.Name == _xml_element_SpaceSeparatedLinesEvenly)
            {
               _spaceSeparatedLinesEvenly = reader.ReadBasicElement<bool>();
               return true;
            }

            
            if (reader.Name == _xml_element_UseBezierCurves)
            {
               _useBezierCurves = reader.ReadBasicElement<bool>();
               return true;
            }

            
            if (reader.Name == _xml_element_SeparatedLineShapeRatio)
            {
               _separatedLineShapeRatio = reader.ReadBasicElement<double>();
               return true;
            }

            return false;
      }

      /// <summary>
      /// Writes every field as an element after the base elements. The element names are the
      /// constants that ReadXmlElement matches, so renaming a constant breaks reading of XML that
      /// was saved before.
      /// </summary>
      protected override void WriteXmlElements(XmlWriter writer)
      {
            base.WriteXmlElements(writer);
            
            writer.WriteElement(_xml_element_TimeDirection, _timeDirection, false);
            
            writer.WriteElement(_xml_element_TimeBannerUTCOffsetInMinutes, _timeBannerUTCOffsetInMinutes, false);
            
            writer.WriteElement(_xml_element_EventsTicksVisualization, _eventsTicksVisualization, false);
            
            writer.WriteElement(_xml_element_ShowDurationLineForNonZeroDurationEntityEvents, _showDurationLineForNonZeroDurationEntityEvents, false);
            
            writer.WriteElement(_xml_element_DurationLineWidth, _durationLineWidth, false);
            
            writer.WriteElement(_xml_element_EntityPositionAtDurationRatio, _entityPositionAtDurationRatio, false);
            
            writer.WriteElement(_xml_element_ShowNonZeroDurationIntervalBounds, _showNonZeroDurationIntervalBounds, false);
            
            writer.WriteElement(_xml_element_SeparateTimeOverlaps, _separateTimeOverlaps, false);
            
            writer.WriteElement(_xml_element_SeparateTimelineOverlaps, _separateTimelineOverlaps, false);
            
            writer.WriteElement(_xml_element_MoveFirstBends, _moveFirstBends, false);
            
            writer.WriteElement(_xml_element_SecondBendRatio, _secondBendRatio, false);
            
            writer.WriteElement(_xml_element_LineSeparationMultiplier, _lineSeparationMultiplier, false);
            
            writer.WriteElement(_xml_element_SpaceSeparatedLinesEvenly, _spaceSeparatedLinesEvenly, false);
            
            writer.WriteElement(_xml_element_UseBezierCurves, _useBezierCurves, false);
            
            writer.WriteElement(_xml_element_SeparatedLineShapeRatio, _separatedLineShapeRatio, false);
      }

      /// <summary>
      /// Writes the JSON form. Each default argument passed to AddValueProperty matches the field's
      /// starting value: 0, 5, 1, 0.3, true and false below mirror the initializers and the zero or
      /// false values of the uninitialized fields. When a field's default changes, change it in
      /// both places.
      /// </summary>
      internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
      {
            base.Serialize(jObject, settings);
            
            // In JSON the enum is stored as its member name, unlike the binary form, so renaming
            // an enum member breaks JSON that was saved before, while renumbering it does not.
            jObject[_json_property_timeDirection] = _timeDirection.ToString();
            
            jObject.AddValueProperty(_json_property_timeBannerUTCOffsetInMinutes, _timeBannerUTCOffsetInMinutes, 0, settings);
            
            jObject[_json_property_eventsTicksVisualization] = _eventsTicksVisualization.ToString();
            
            jObject.AddValueProperty(_json_property_showDurationLineForNonZeroDurationEntityEvents, _showDurationLineForNonZeroDurationEntityEvents, true, settings);
            
            jObject.AddValueProperty(_json_property_durationLineWidth, _durationLineWidth, 5, settings);
            
            jObject.AddValueProperty(_json_property_entityPositionAtDurationRatio, _entityPositionAtDurationRatio, 1, settings);
            
            jObject.AddValueProperty(_json_property_showNonZeroDurationIntervalBounds, _showNonZeroDurationIntervalBounds, false, settings);
            
            jObject.AddValueProperty(_json_property_separateTimeOverlaps, _separateTimeOverlaps, true, settings);
            
            jObject.AddValueProperty(_json_property_separateTimelineOverlaps, _separateTimelineOverlaps, true, settings);
            
            jObject.AddValueProperty(_json_property_moveFirstBends, _moveFirstBends, true, settings);
            
            jObject.AddValueProperty(_json_property_secondBendRatio, _secondBendRatio, 0.3, settings);
            
            jObject.AddValueProperty(_json_property_lineSeparationMultiplier, _lineSeparationMultiplier, 1, settings);
            
            jObject.AddValueProperty(_json_property_spaceSeparatedLinesEvenly, _spaceSeparatedLinesEvenly, false, settings);
            
            jObject.AddValueProperty(_json_property_useBezierCurves, _useBezierCurves, false, settings);
            
            jObject.AddValueProperty(_json_property_separatedLineShapeRatio, _separatedLineShapeRatio, 0, settings);
      }
      
      /// <summary>
      /// Reads the JSON form by property name, so the order of these calls does not matter. The
      /// fields are passed by ref, so a value that is not set here stays at its current value,
      /// which is the field's default on a new instance.
      /// </summary>
      internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
      {
            base.Deserialize(jObject, settings);
            
            jObject.TrySetEnumMember<LinkChartLayoutDirection>(_json_property_timeDirection, ref _timeDirection);
            
            jObject.TrySetSimpleMember<int>(_json_property_timeBannerUTCOffsetInMinutes, ref _timeBannerUTCOffsetInMinutes);
            
            jObject.TrySetEnumMember<EventsTicksVisualization>(_json_property_eventsTicksVisualization, ref _eventsTicksVisualization);
            
            jObject.TrySetSimpleMember<bool>(_json_property_showDurationLineForNonZeroDurationEntityEvents, ref _showDurationLineForNonZeroDurationEntityEvents);
            
            jObject.TrySetSimpleMember<int>(_json_property_durationLineWidth, ref _durationLineWidth);
            
            jObject.TrySetSimpleMember<double>(_json_property_entityPositionAtDurationRatio, ref _entityPositionAtDurationRatio);
            
            jObject.TrySetSimpleMember<bool>(_json_property_showNonZeroDurationIntervalBounds, ref _showNonZeroDurationIntervalBounds);
            
            jObject.TrySetSimpleMember<bool>(_json_property_separateTimeOverlaps, ref _separateTimeOverlaps);
            
            jObject.TrySetSimpleMember<bool>(_json_property_separateTimelineOverlaps, ref _separateTimelineOverlaps);
            
            jObject.TrySetSimpleMember<bool>(_json_property_moveFirstBends, ref _moveFirstBends);
            
            jObject.TrySetSimpleMember<double>(_json_property_secondBendRatio, ref _secondBendRatio);
            
            jObject.TrySetSimpleMember<double>(_json_property_lineSeparationMultiplier, ref _lineSeparationMultiplier);
            
            jObject.TrySetSimpleMember<bool>(_json_property_spaceSeparatedLinesEvenly, ref _spaceSeparatedLinesEvenly);
            
            jObject.TrySetSimpleMember<bool>(_json_property_useBezierCurves, ref _useBezierCurves);
            
            jObject.TrySetSimpleMember<double>(_json_property_separatedLineShapeRatio, ref _separatedLineShapeRatio);
      }

      
      /// <summary>
      /// Constructs a new CIMKnowledgeLinkChartChronologicalLayoutSettings object from a JSON representation of this class.
      /// </summary>
      /// <param name="json">The JSON string.</param>
      ///  <param name="settings">The deserialization settings. Can be null.</param>
      /// <returns name="CIMKnowledgeLinkChartChronologicalLayoutSettings">The deserialized CIMKnowledgeLinkChartChronologicalLayoutSettings object.</returns>
      public static CIMKnowledgeLinkChartChronologicalLayoutSettings FromJson(string json, JsonDeserializationSettings settings = null)
      {
        // Parsing is delegated to the shared extension, which ends in Deserialize(JObject). The
        // settings may be null.
        return json.FromJson<CIMKnowledgeLinkChartChronologicalLayoutSettings>(settings);
      }


      /// <summary>
      /// Converts this object to a JSON representation.
      /// </summary>
      /// <param name="settings">Optional serialization settings settings</param>
      /// <returns>A JSON string representation of this class</returns>
      public override string ToJson(JsonSerializationSettings settings = null)
      {
        // Builds the JSON through the shared helper, which calls Serialize(JObject, ...) above.
        return JsonUtils.ToJson(this, settings);
      }
      
      /// <summary>
      /// Clones this ArcGIS.CIM.CIMKnowledgeLinkChartChronologicalLayoutSettings instance.
      /// </summary>
      public CIMKnowledgeLinkChartChronologicalLayoutSettings Clone()
      {
        // Cloning goes through the generic helper, so it copies whatever the serializers include.
        // A new field that is left out of them would not be copied.
        return this.Clone<CIMKnowledgeLinkChartChronologicalLayoutSettings>();
      }


      /// <summary>
      /// Reads the binary form written by Serialize(BinaryWriter). The stream carries no field
      /// names, so each read must match the writer's order and width exactly: Int32 for the enums
      /// and integers, Double for the ratios and multipliers, and the variant bool helper for
      /// flags. The CLSID is not read here, because it is written ahead of the base data.
      /// </summary>
      internal override void Deserialize(BinaryReader reader)
      {
            base.Deserialize(reader);
            
            // Enums are stored as their Int32 values in binary, so renumbering a
            // LinkChartLayoutDirection member changes what older data decodes to. The cast does
            // not reject numbers that have no named member.
            _timeDirection = (LinkChartLayoutDirection)reader.ReadInt32();
            
            _timeBannerUTCOffsetInMinutes = reader.ReadInt32();
            
            _eventsTicksVisualization = (EventsTicksVisualization)reader.ReadInt32();
            
            _showDurationLineForNonZeroDurationEntityEvents = BinaryUtil.ReadVariantBool(reader, true);
            
            _durationLineWidth = reader.ReadInt32();
            
            _entityPositionAtDurationRatio = reader.ReadDouble();
            
            _showNonZeroDurationIntervalBounds = BinaryUtil.ReadVariantBool(reader, true);
            
            _separateTimeOverlaps = BinaryUtil.ReadVariantBool(reader, true);
            
            _separateTimelineOverlaps = BinaryUtil.ReadVariantBool(reader, true);
            
            _moveFirstBends = BinaryUtil.ReadVariantBool(reader, true);
            
            _secondBendRatio = reader.ReadDouble();
            
            _lineSeparationMultiplier = reader.ReadDouble();
            
            _spaceSeparatedLinesEvenly = BinaryUtil.ReadVariantBool(reader, true);
            
            _useBezierCurves = BinaryUtil.ReadVariantBool(reader, true);
            
            _separatedLineShapeRatio = reader.ReadDouble();
      }

      
      /// <summary>
      /// Writes the binary form. The CLSID is written only when the caller asks for it, and the
      /// base class is always called with false, so the type tag appears at most once, ahead of
      /// every field. The fields then follow in one fixed sequence with no names or lengths, and
      /// Deserialize(BinaryReader) reads that same sequence back. Adding, removing, reordering or
      /// retyping any write here without the same change in the reader shifts every later value and
      /// breaks stored data.
      /// </summary>
      internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
      {
        if (writeCLSID)
        {
          BinaryUtil.WriteGuid(CLSID, writer);
        }
        base.Serialize(writer, false);
        
        // Convert.ToInt32 stores the underlying enum number, which the reader casts back. Keep the
        // enum values stable.
        writer.Write(Convert.ToInt32(_timeDirection));
        
        writer.Write(_timeBannerUTCOffsetInMinutes);
        
        writer.Write(Convert.ToInt32(_eventsTicksVisualization));
        
        BinaryUtil.WriteVariantBool(_showDurationLineForNonZeroDurationEntityEvents, writer);
        
        writer.Write(_durationLineWidth);
        
        writer.Write(_entityPositionAtDurationRatio);
        
        BinaryUtil.WriteVariantBool(_showNonZeroDurationIntervalBounds, writer);
        
        BinaryUtil.WriteVariantBool(_separateTimeOverlaps, writer);
        
        BinaryUtil.WriteVariantBool(_separateTimelineOverlaps, writer);
        
        BinaryUtil.WriteVariantBool(_moveFirstBends, writer);
        
        writer.Write(_secondBendRatio);
        
        writer.Write(_lineSeparationMultiplier);
        
        BinaryUtil.WriteVariantBool(_spaceSeparatedLinesEvenly, writer);
        
        BinaryUtil.WriteVariantBool(_useBezierCurves, writer);
        
        writer.Write(_separatedLineShapeRatio);
      }
      #endregion
    }
}
