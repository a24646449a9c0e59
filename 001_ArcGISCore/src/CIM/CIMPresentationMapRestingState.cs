/*
 * Holds a map's resting-state settings (a start delay, an enabled flag and a camera viewpoint) and
 * moves them through XML elements, JSON properties and a raw binary stream. Each property setter
 * stores its value and then raises a change notice named after the matching XML element. Every
 * reader and writer calls the base class first, so inherited data always comes before this type's
 * three values. The class is abstract and declares no CLSID, so its binary Serialize adds no type
 * GUID of its own.
 */
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
    public abstract class CIMPresentationMapRestingState : CIMObject
    {
        #region  Member Variables

        private const string _xml_element_StartDelay = "StartDelay";
        private const string _xml_element_Enabled = "Enabled";
        private const string _xml_element_Viewpoint = "Viewpoint";

        private const string _json_property_startDelay = "startDelay";
        private const string _json_property_enabled = "enabled";
        private const string _json_property_viewpoint = "viewpoint";

        /// <summary>
        /// The JSON Serialize passes the same 3.0 as its default for this value; keep the two in
        /// step when changing either.
        /// </summary>
        private double _startDelay = 3.0;
        private bool _enabled = true;

        /// <summary>
        /// No initializer, so the viewpoint stays null until a setter or one of the readers assigns
        /// it.
        /// </summary>
        private CIMViewCamera _viewpoint;

        #endregion  Member Variables

        #region Public Properties

        public double StartDelay
        {
            get { return _startDelay; }
            // There is no equality check, so the notice fires on every assignment, even when the
            // new value equals the old one.
            set
            {
                _startDelay = value;
                RaisePropertyChanged(_xml_element_StartDelay);
            }
        }

        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                _enabled = value;
                RaisePropertyChanged(_xml_element_Enabled);
            }
        }

        public CIMViewCamera Viewpoint
        {
            get { return _viewpoint; }
            set
            {
                _viewpoint = value;
                RaisePropertyChanged(_xml_element_Viewpoint);
            }
        }

    #endregion  Properties

    #region XmlIO

    /// <summary>
    /// Returns true when the current element was consumed, either by the base or by one of the
    /// three names below; false tells the caller this type does not know the element. The string
    /// comparison is ordinal and case-sensitive, so "startdelay" would not match.
    /// </summary>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader)) return true;

      if (reader.Name == _xml_element_StartDelay)
      {
        // The readers assign the fields directly rather than through the setters, so loading
        // raises no change notices.
        _startDelay = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_Enabled)
      {
        _enabled = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_Viewpoint)
      {
        _viewpoint = reader.ReadCIMElement<CIMViewCamera>();
        return true;
      }

      return false;
    }

    /// <summary>
    /// Elements are written after the base's elements, in the order StartDelay, Enabled, Viewpoint.
    /// </summary>
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_StartDelay, _startDelay, false);
      writer.WriteElement(_xml_element_Enabled, _enabled, false);
      writer.WriteElement(_xml_element_Viewpoint, _viewpoint, false);
    }

    #endregion  XmlIO

    #region JsonIo

        internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject,
            JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);
            jObject.AddValueProperty(_json_property_startDelay, this._startDelay, 3.0, settings);
            jObject.AddValueProperty(_json_property_enabled, this._enabled, true, settings);
            jObject.AddCIMObjectProperty(_json_property_viewpoint, this._viewpoint, settings);
        }

        internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject,
            JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);
            // Passing the field by ref lets the helper write straight into it.
            jObject.TrySetSimpleMember(_json_property_startDelay, ref this._startDelay);
            jObject.TrySetSimpleMember(_json_property_enabled, ref this._enabled);
            jObject.TrySetCIMObjectMember(_json_property_viewpoint, ref this._viewpoint, settings);
        }

    #endregion JsonIo

    #region BinaryIO

    /// <summary>
    /// The read order must mirror Serialize exactly: a double, then the bool, then the camera. The
    /// stream has no names or tags, so a mismatch shifts every later read.
    /// </summary>
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
      this._startDelay = reader.ReadDouble();
      this._enabled = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
      this._viewpoint = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMViewCamera;
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // The base is passed false so it writes no GUID; this method ignores its own writeCLSID
      // argument.
      base.Serialize(writer, false);

      writer.Write(this._startDelay);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteVariantBool(this._enabled, writer);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(this._viewpoint, writer);
    }
    #endregion  BinaryIO
  }
}
