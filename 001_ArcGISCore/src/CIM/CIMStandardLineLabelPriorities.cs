/*
 * Holds fifteen integer values, one for each pairing of Above, Center or Below with Before, Start,
 * Along, End or After, and moves them between the object and three forms: XML elements, a JSON
 * object and a binary stream. Each property setter stores its value and raises a change
 * notification, while every reader path writes the backing fields directly and so raises none.
 * Every format handles the fields in the same order, the Above group first, then Center, then
 * Below, and each override runs the base class step before its own fields. Start, Along and End
 * fields default to 3 and Before and After fields to 0, and the JSON writer passes those same
 * defaults.
 */
using System;
using System.IO;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
    /// <summary>
    /// Derives from CIMObject, and each read and write override below extends the base's handling
    /// rather than replacing it.
    /// </summary>
    public class CIMStandardLineLabelPriorities : CIMObject
    {
        /// <summary>
        /// XML element names in PascalCase; the setters also pass these strings to
        /// RaisePropertyChanged, so renaming one changes both the XML element name and the property
        /// name that listeners receive.
        /// </summary>
        private const string _xml_element_AboveBefore = "AboveBefore";
        private const string _xml_element_AboveStart = "AboveStart";
        private const string _xml_element_AboveAlong = "AboveAlong";
        private const string _xml_element_AboveEnd = "AboveEnd";
        private const string _xml_element_AboveAfter = "AboveAfter";
        private const string _xml_element_CenterBefore = "CenterBefore";
        private const string _xml_element_CenterStart = "CenterStart";
        private const string _xml_element_CenterAlong = "CenterAlong";
        private const string _xml_element_CenterEnd = "CenterEnd";
        private const string _xml_element_CenterAfter = "CenterAfter";
        private const string _xml_element_BelowBefore = "BelowBefore";
        private const string _xml_element_BelowStart = "BelowStart";
        private const string _xml_element_BelowAlong = "BelowAlong";
        private const string _xml_element_BelowEnd = "BelowEnd";
        private const string _xml_element_BelowAfter = "BelowAfter";

        /// <summary>
        /// JSON property names, the camelCase forms of the XML names; the JSON Serialize and
        /// Deserialize pair both use them, so each string must stay identical on both sides.
        /// </summary>
        private const string _json_property_aboveBefore = "aboveBefore";
        private const string _json_property_aboveStart = "aboveStart";
        private const string _json_property_aboveAlong = "aboveAlong";
        private const string _json_property_aboveEnd = "aboveEnd";
        private const string _json_property_aboveAfter = "aboveAfter";
        private const string _json_property_centerBefore = "centerBefore";
        private const string _json_property_centerStart = "centerStart";
        private const string _json_property_centerAlong = "centerAlong";
        private const string _json_property_centerEnd = "centerEnd";
        private const string _json_property_centerAfter = "centerAfter";
        private const string _json_property_belowBefore = "belowBefore";
        private const string _json_property_belowStart = "belowStart";
        private const string _json_property_belowAlong = "belowAlong";
        private const string _json_property_belowEnd = "belowEnd";
        private const string _json_property_belowAfter = "belowAfter";

        /// <summary>
        /// Identifier that the binary Serialize writes ahead of the record when writeCLSID is true;
        /// the property initializer creates it once for the type.
        /// </summary>
        internal static Guid CLSID { get; } = new Guid(1105972767, 10340, 16482, 174, 153, 133, 144, 38, 27, 150, 189);

        /// <summary>
        /// The body is empty because every starting value comes from the field initializers, so a
        /// new instance has 3 in the nine Start, Along and End fields and 0 in the six Before and
        /// After fields.
        /// </summary>
        public CIMStandardLineLabelPriorities()
        {
        }

        /// <summary>
        /// No initializer, so this field starts at 0, the same value the JSON writer passes as its
        /// default.
        /// </summary>
        private int _aboveBefore;
        public int AboveBefore
        {
            get
            {
                return _aboveBefore;
            }
            // Assigns and notifies without comparing to the old value, so setting the current
            // value again still raises the notification.
            set
            {
                _aboveBefore = value;
                RaisePropertyChanged(_xml_element_AboveBefore);
            }
        }

        /// <summary>
        /// Starts at 3; the JSON writer passes 3 as this field's default, so changing this
        /// initializer needs the matching change in Serialize(JObject).
        /// </summary>
        private int _aboveStart = 3;
        public int AboveStart
        {
            get
            {
                return _aboveStart;
            }
            set
            {
                _aboveStart = value;
                RaisePropertyChanged(_xml_element_AboveStart);
            }
        }

        private int _aboveAlong = 3;
        public int AboveAlong
        {
            get
            {
                return _aboveAlong;
            }
            set
            {
                _aboveAlong = value;
                RaisePropertyChanged(_xml_element_AboveAlong);
            }
        }

        private int _aboveEnd = 3;
        public int AboveEnd
        {
            get
            {
                return _aboveEnd;
            }
            set
            {
                _aboveEnd = value;
                RaisePropertyChanged(_xml_element_AboveEnd);
            }
        }

        /// <summary>
        /// Like the other Before and After fields, this starts at 0 and has 0 passed as its JSON
        /// default.
        /// </summary>
        private int _aboveAfter;
        public int AboveAfter
        {
            get
            {
                return _aboveAfter;
            }
            set
            {
                _aboveAfter = value;
                RaisePropertyChanged(_xml_element_AboveAfter);
            }
        }

        private int _centerBefore;
        public int CenterBefore
        {
            get
            {
                return _centerBefore;
            }
            set
            {
                _centerBefore = value;
                RaisePropertyChanged(_xml_element_CenterBefore);
            }
        }

        private int _centerStart = 3;
        public int CenterStart
        {
            get
            {
                return _centerStart;
            }
            set
            {
                _centerStart = value;
                RaisePropertyChanged(_xml_element_CenterStart);
            }
        }

        private int _centerAlong = 3;
        public int CenterAlong
        {
            get
            {
                return _centerAlong;
            }
            set
            {
                _centerAlong = value;
                RaisePropertyChanged(_xml_element_CenterAlong);
            }
        }

        private int _centerEnd = 3;
        public int CenterEnd
        {
            get
            {
                return _centerEnd;
            }
            set
            {
                _centerEnd = value;
                RaisePropertyChanged(_xml_element_CenterEnd);
            }
        }

        private int _centerAfter;
        public int CenterAfter
        {
            get
            {
                return _centerAfter;
            }
            set
            {
                _centerAfter = value;
                RaisePropertyChanged(_xml_element_CenterAfter);
            }
        }

        private int _belowBefore;
        public int BelowBefore
        {
            get
            {
                return _belowBefore;
            }
            set
            {
                _belowBefore = value;
                RaisePropertyChanged(_xml_element_BelowBefore);
            }
        }

        private int _belowStart = 3;
        public int BelowStart
        {
            get
            {
                return _belowStart;
            }
            set
            {
                _belowStart = value;
                RaisePropertyChanged(_xml_element_BelowStart);
            }
        }

        private int _belowAlong = 3;
        public int BelowAlong
        {
            get
            {
                return _belowAlong;
            }
            set
            {
                _belowAlong = value;
                RaisePropertyChanged(_xml_element_BelowAlong);
            }
        }

        private int _belowEnd = 3;
        public int BelowEnd
        {
            get
            {
                return _belowEnd;
            }
            set
            {
                _belowEnd = value;
                RaisePropertyChanged(_xml_element_BelowEnd);
            }
        }

        private int _belowAfter;
        public int BelowAfter
        {
            get
            {
                return _belowAfter;
            }
            set
            {
                _belowAfter = value;
                RaisePropertyChanged(_xml_element_BelowAfter);
            }
        }

        /// <summary>
        /// Called for each XML element. It returns true when the element was consumed, either by
        /// the base class or by one of the fifteen name checks, and false so the caller can deal
        /// with an element that neither recognizes.
        /// </summary>
        protected override bool ReadXmlElement(XmlReader reader)
        {
            // The base gets the first chance, so an element name it handles is never matched here.
            if (base.ReadXmlElement(reader))
            {
                return true; // base read the element
            }

            // C# string equality is ordinal and case-sensitive, so a camelCase element such as
            // aboveBefore matches no check and ends in false.
            if (reader.Name == _xml_element_AboveBefore)
            {
                // Assigns the field, not the property, so loading from XML raises no change
                // notification.
                _aboveBefore = reader.ReadBasicElement<int>();
                return true;
            }

            if (reader.Name == _xml_element_AboveStart)
            {
                _aboveStart = reader.ReadBasicElement<int>();
                return true;
            }

            if (reader.Name == _xml_element_AboveAlong)
            {
                _aboveAlong = reader.ReadBasicElement<int>();
                return true;
            }

            if (reader.Name == _xml_element_AboveEnd)
            {
                _aboveEnd = reader.ReadBasicElement<int>();
                return true;
            }

            if (reader.Name == _xml_element_AboveAfter)
            {
                _aboveAfter = reader.ReadBasicElement<int>();
                return true;
            }

            if (reader.Name == _xml_element_CenterBefore)
            {
                _centerBefore = reader.ReadBasicElement<int>();
                return true;
            }

            if (reader.Name == _xml_element_CenterStart)
            {
                _centerStart = reader.ReadBasicElement<int>();
                return true;
            }

            if (reader.Name == _xml_element_CenterAlong)
            {
                _centerAlong = reader.ReadBasicElement<int>();
                return true;
            }

            if (reader.Name == _xml_element_CenterEnd)
            {
                _centerEnd = reader.ReadBasicElement<int>();
                return true;
            }

            if (reader.Name == _xml_element_CenterAfter)
            {
                _centerAfter = reader.ReadBasicElement<int>();
                return true;
            }

            if (reader.Name == _xml_element_BelowBefore)
            {
                _belowBefore = reader.ReadBasicElement<int>();
                return true;
            }

            if (reader.Name == _xml_element_BelowStart)
            {
                _belowStart = reader.ReadBasicElement<int>();
                return true;
            }

            if (reader.Name == _xml_element_BelowAlong)
            {
                _belowAlong = reader.ReadBasicElement<int>();
                return true;
            }

            if (reader.Name == _xml_element_BelowEnd)
            {
                _belowEnd = reader.ReadBasicElement<int>();
                return true;
            }

            if (reader.Name == _xml_element_BelowAfter)
            {
                _belowAfter = reader.ReadBasicElement<int>();
                return true;
            }
            // Reached for any element that no check claimed; every field keeps the value it had.
            return false;
        }

        /// <summary>
        /// Writes the base elements first, then all fifteen fields in the Above, Center, Below
        /// order that the reader's checks also follow.
        /// </summary>
        protected override void WriteXmlElements(XmlWriter writer)
        {
            base.WriteXmlElements(writer);

            writer.WriteElement<int>(_xml_element_AboveBefore, _aboveBefore, false);
            writer.WriteElement<int>(_xml_element_AboveStart, _aboveStart, false);
            writer.WriteElement<int>(_xml_element_AboveAlong, _aboveAlong, false);
            writer.WriteElement<int>(_xml_element_AboveEnd, _aboveEnd, false);
            writer.WriteElement<int>(_xml_element_AboveAfter, _aboveAfter, false);
            writer.WriteElement<int>(_xml_element_CenterBefore, _centerBefore, false);
            writer.WriteElement<int>(_xml_element_CenterStart, _centerStart, false);
            writer.WriteElement<int>(_xml_element_CenterAlong, _centerAlong, false);
            writer.WriteElement<int>(_xml_element_CenterEnd, _centerEnd, false);
            writer.WriteElement<int>(_xml_element_CenterAfter, _centerAfter, false);
            writer.WriteElement<int>(_xml_element_BelowBefore, _belowBefore, false);
            writer.WriteElement<int>(_xml_element_BelowStart, _belowStart, false);
            writer.WriteElement<int>(_xml_element_BelowAlong, _belowAlong, false);
            writer.WriteElement<int>(_xml_element_BelowEnd, _belowEnd, false);
            writer.WriteElement<int>(_xml_element_BelowAfter, _belowAfter, false);
        }

        /// <summary>
        /// Adds each field under its camelCase name with a default of 0 for Before and After and 3
        /// for Start, Along and End; these defaults mirror the field initializers, and the two must
        /// change together.
        /// </summary>
        internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
        {
            // Base properties go into the same jObject before this class adds its fifteen.
            base.Serialize(jObject, settings);

            jObject.AddValueProperty(_json_property_aboveBefore, _aboveBefore, new int?(0), settings);
            jObject.AddValueProperty(_json_property_aboveStart, _aboveStart, new int?(3), settings);
            jObject.AddValueProperty(_json_property_aboveAlong, _aboveAlong, new int?(3), settings);
            jObject.AddValueProperty(_json_property_aboveEnd, _aboveEnd, new int?(3), settings);
            jObject.AddValueProperty(_json_property_aboveAfter, _aboveAfter, new int?(0), settings);
            jObject.AddValueProperty(_json_property_centerBefore, _centerBefore, new int?(0), settings);
            jObject.AddValueProperty(_json_property_centerStart, _centerStart, new int?(3), settings);
            jObject.AddValueProperty(_json_property_centerAlong, _centerAlong, new int?(3), settings);
            jObject.AddValueProperty(_json_property_centerEnd, _centerEnd, new int?(3), settings);
            jObject.AddValueProperty(_json_property_centerAfter, _centerAfter, new int?(0), settings);
            jObject.AddValueProperty(_json_property_belowBefore, _belowBefore, new int?(0), settings);
            jObject.AddValueProperty(_json_property_belowStart, _belowStart, new int?(3), settings);
            jObject.AddValueProperty(_json_property_belowAlong, _belowAlong, new int?(3), settings);
            jObject.AddValueProperty(_json_property_belowEnd, _belowEnd, new int?(3), settings);
            jObject.AddValueProperty(_json_property_belowAfter, _belowAfter, new int?(0), settings);
        }

        /// <summary>
        /// Runs the base first, then hands each field by ref to TrySetSimpleMember, so values land
        /// in the fields directly and no change notification is raised. A field that the call does
        /// not assign keeps its current value, which on a new instance is its initializer.
        /// </summary>
        internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);
            JsonUtils.TrySetSimpleMember<int>(jObject, _json_property_aboveBefore, ref _aboveBefore);
            JsonUtils.TrySetSimpleMember<int>(jObject, _json_property_aboveStart, ref _aboveStart);
            JsonUtils.TrySetSimpleMember<int>(jObject, _json_property_aboveAlong, ref _aboveAlong);
            JsonUtils.TrySetSimpleMember<int>(jObject, _json_property_aboveEnd, ref _aboveEnd);
            JsonUtils.TrySetSimpleMember<int>(jObject, _json_property_aboveAfter, ref _aboveAfter);
            JsonUtils.TrySetSimpleMember<int>(jObject, _json_property_centerBefore, ref _centerBefore);
            JsonUtils.TrySetSimpleMember<int>(jObject, _json_property_centerStart, ref _centerStart);
            JsonUtils.TrySetSimpleMember<int>(jObject, _json_property_centerAlong, ref _centerAlong);
            JsonUtils.TrySetSimpleMember<int>(jObject, _json_property_centerEnd, ref _centerEnd);
            JsonUtils.TrySetSimpleMember<int>(jObject, _json_property_centerAfter, ref _centerAfter);
            JsonUtils.TrySetSimpleMember<int>(jObject, _json_property_belowBefore, ref _belowBefore);
            JsonUtils.TrySetSimpleMember<int>(jObject, _json_property_belowStart, ref _belowStart);
            JsonUtils.TrySetSimpleMember<int>(jObject, _json_property_belowAlong, ref _belowAlong);
            JsonUtils.TrySetSimpleMember<int>(jObject, _json_property_belowEnd, ref _belowEnd);
            JsonUtils.TrySetSimpleMember<int>(jObject, _json_property_belowAfter, ref _belowAfter);
        }

        /// <summary>
        /// Declared with new, so it hides the base FromJson: a call through this type returns a
        /// CIMStandardLineLabelPriorities, while a call through a CIMObject reference reaches the
        /// base version.
        /// </summary>
        public static new CIMStandardLineLabelPriorities FromJson(string json, JsonDeserializationSettings settings = null)
        {
            return JsonUtils.FromJson<CIMStandardLineLabelPriorities>(json, settings);
        }

        /// <summary>
        /// Declared override, so it is used even through a base reference; all the work is
        /// delegated to JsonUtils.ToJson with this instance.
        /// </summary>
        public override string ToJson(JsonSerializationSettings settings = null)
        {
            return JsonUtils.ToJson(this, settings);
        }

        /// <summary>
        /// Declared with new rather than override, so the typed copy is returned only when the call
        /// is made through this type; a call through a CIMObject reference uses the base Clone.
        /// </summary>
        public new CIMStandardLineLabelPriorities Clone()
        {
            return ProJsonUtils.Clone<CIMStandardLineLabelPriorities>(this);
        }

        /// <summary>
        /// Reads the base data, then fifteen Int32 values in exactly the order Serialize writes
        /// them. It reads no CLSID, so the reader must already be positioned past any CLSID that
        /// Serialize put first.
        /// </summary>
        internal override void Deserialize(BinaryReader reader)
        {
            base.Deserialize(reader);
            // Each ReadInt32 consumes four bytes. If the stream ends early, BinaryReader throws
            // EndOfStreamException, and any fields assigned before that point keep their new
            // values.
            _aboveBefore = reader.ReadInt32();
            _aboveStart = reader.ReadInt32();
            _aboveAlong = reader.ReadInt32();
            _aboveEnd = reader.ReadInt32();
            _aboveAfter = reader.ReadInt32();
            _centerBefore = reader.ReadInt32();
            _centerStart = reader.ReadInt32();
            _centerAlong = reader.ReadInt32();
            _centerEnd = reader.ReadInt32();
            _centerAfter = reader.ReadInt32();
            _belowBefore = reader.ReadInt32();
            _belowStart = reader.ReadInt32();
            _belowAlong = reader.ReadInt32();
            _belowEnd = reader.ReadInt32();
            _belowAfter = reader.ReadInt32();
        }

        /// <summary>
        /// With writeCLSID true the record is the CLSID, then the base data, then fifteen Int32
        /// values. At four bytes each, that is 60 bytes for this class's fields.
        /// </summary>
        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            if (writeCLSID)
                BinaryUtil.WriteGuid(CLSID, writer);

            // Passes false for writeCLSID to the base, so whether an identifier is written is
            // decided only by this call's own argument.
            base.Serialize(writer, false);

            // The order must match Deserialize(BinaryReader) field for field; swapping two lines
            // here without the same swap there would load each of those values into the other's
            // field.
            writer.Write(_aboveBefore);
            writer.Write(_aboveStart);
            writer.Write(_aboveAlong);
            writer.Write(_aboveEnd);
            writer.Write(_aboveAfter);
            writer.Write(_centerBefore);
            writer.Write(_centerStart);
            writer.Write(_centerAlong);
            writer.Write(_centerEnd);
            writer.Write(_centerAfter);
            writer.Write(_belowBefore);
            writer.Write(_belowStart);
            writer.Write(_belowAlong);
            writer.Write(_belowEnd);
            writer.Write(_belowAfter);
        }
    }
}
