/*
 * Extends the map presentation resting state with a rotation rate, a double that starts at 60, and
 * carries it through XML, JSON and binary persistence. Each read and write path hands off to the
 * base class first and then handles the rotation rate, so the base members always come before it.
 * The property setter raises a change notification so bound listeners see updates.
 */
using System;
using ArcGIS.Core.Internal.CIM;
using System.IO;
using System.Xml;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
   	public class CIMPresentationRotateRestingState : CIMPresentationMapRestingState
   	{ 
        #region Constructors
        #region Xml

        #region Xml serialization constants
        private const string _xml_element_RotationRate = "RotationRate";
        #endregion Xml serialization constants

        /// <summary>
        /// Lets the base class claim the element first; only when it declines is RotationRate
        /// matched, and returning false for any other name tells the caller the element was not
        /// consumed here.
        /// </summary>
        protected override bool ReadXmlElement(XmlReader reader)
        {
            if (base.ReadXmlElement(reader))
                return true;
            switch (reader.Name)
            {
                case _xml_element_RotationRate:
                    _rotationRate = reader.ReadBasicElement<double>();
                    break;
                default:
                    return false;
            }
            return true;
        }

        protected override void WriteXmlElements(XmlWriter writer)
        {
            base.WriteXmlElements(writer);
            writer.WriteElement(_xml_element_RotationRate, _rotationRate, false);
        }

        #endregion Xml

        #region Json
        #region Json property backing fields
        private const string _json_property_rotationRate                              = "rotationRate";
        #endregion

        #region Json serialization
        internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
        {
        	base.Serialize(jObject, settings);
        	// The 60 passed here equals the field's starting value of 60.0.
        	jObject.AddValueProperty(_json_property_rotationRate, _rotationRate, 60d, settings);
        }
        #endregion Json serialization

        #region Json deserialization
        internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
        {
        	base.Deserialize(jObject, settings);
        	jObject.TrySetSimpleMember(_json_property_rotationRate, ref _rotationRate)
        	;
        }
        #endregion Json deserialization
        #endregion Json

		#region CIM object creation

    	public new static CIMPresentationRotateRestingState FromJson(string json, JsonDeserializationSettings settings = null)
    	{
    		return JsonUtils.FromJson<CIMPresentationRotateRestingState>(json, settings);
    	}

    	public override string ToJson(JsonSerializationSettings settings = null)
    	{
    		return JsonUtils.ToJson(this, settings);
    	}

        public CIMPresentationRotateRestingState Clone()
    	{
      		return ProJsonUtils.Clone(this);
    	}
		#endregion
	#endregion Constructors

		public CIMPresentationRotateRestingState()
        {}

        internal new static Guid CLSID { get; } = new Guid("{0545c444-d650-4c5a-9387-a745c9ed099c}");

        #region Member variables

    	/// <summary>
    	/// Starts at 60.0, so a new instance has a rotation rate even before any deserialization
    	/// runs.
    	/// </summary>
    	private double _rotationRate = 60.0; 
    	
        #endregion Member variables

        #region Properties
		public double RotationRate 
		{
			get { return _rotationRate; }
			set 
			{
				_rotationRate = value;
				// The notification uses the XML element constant, whose text matches the property
				// name.
				RaisePropertyChanged(_xml_element_RotationRate); 
			}
		}

        #endregion Properties

		#region Serialization
        internal override void Deserialize(BinaryReader reader)
        {
            base.Deserialize(reader);

            // Must read in the same order that Serialize writes: base members first, then the
            // rotation rate as one double.
            _rotationRate = reader.ReadDouble();
        }
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            // Only the outermost call writes a CLSID; passing false to the base stops it from
            // writing its own, so the stream holds this type's identifier once, ahead of the base
            // data.
            if (writeCLSID)
                BinaryUtil.WriteGuid(CIMPresentationRotateRestingState.CLSID,  writer);

            base.Serialize(writer, false);

            writer.Write(_rotationRate);
        }
		#endregion
    }
}
