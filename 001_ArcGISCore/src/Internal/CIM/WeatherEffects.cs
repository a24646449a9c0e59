using ArcGIS.Shared.Internal.CIM;
using JsonUtils = ArcGIS.Core.CIM.JsonUtils;
using ArcGIS.Core.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Xml;
using System.Xml.Serialization;

// Warning disables
#pragma warning disable CA1416

namespace ArcGIS.Core.Internal.CIM {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.esri.com/schemas/ArcGIS/3.2.0")]
    public class TimestampOffset : System.ComponentModel.INotifyPropertyChanged {
        
        private System.DateTime timestampField;
        
        private short hoursOffsetField;
        
        private short minutesOffsetField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.DateTime Timestamp {
            get {
                return this.timestampField;
            }
            set {
                this.timestampField = value;
                this.RaisePropertyChanged("Timestamp");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public short HoursOffset {
            get {
                return this.hoursOffsetField;
            }
            set {
                this.hoursOffsetField = value;
                this.RaisePropertyChanged("HoursOffset");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public short MinutesOffset {
            get {
                return this.minutesOffsetField;
            }
            set {
                this.minutesOffsetField = value;
                this.RaisePropertyChanged("MinutesOffset");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}

namespace ArcGIS.Core.CIM {
    public class CIMCloudyWeatherEffect : CIMWeatherEffect {
    // Placeholder class id (name-based): the native id of this class is not given in the code.
    internal static System.Guid CLSID { get; } = ArcGIS.Core.Internal.PlaceholderGuid.For("ArcGIS.Core.CIM.CIMCloudyWeatherEffect");

        #region Properties
        private const string _xml_element_CloudBaseElevation = "CloudBaseElevation";

        private const string _xml_element_WindDirection = "WindDirection";

        private const string _xml_element_WindSpeed = "WindSpeed";

        private const string _xml_element_CloudCover = "CloudCover";

        private double _cloudCover = 0.5;
        public double CloudCover {
            get {
                return _cloudCover;
            }
            set {
                _cloudCover = value;
                RaisePropertyChanged(_xml_element_CloudCover);
            }
        }

        private int _cloudBaseElevation;
        public int CloudBaseElevation {
            get {
                return _cloudBaseElevation;
            }
            set {
                _cloudBaseElevation = value;
                RaisePropertyChanged(_xml_element_CloudBaseElevation);
            }
        }

        private int _windDirection;
        public int WindDirection {
            get {
                return _windDirection;
            }
            set {
                _windDirection = value;
                RaisePropertyChanged(_xml_element_WindDirection);
            }
        }

        private int _windSpeed;
        public int WindSpeed {
            get {
                return _windSpeed;
            }
            set {
                _windSpeed = value;
                RaisePropertyChanged(_xml_element_WindSpeed);
            }
        }
        #endregion Properties

        #region Member Serialization/Deserialization
        protected override bool ReadXmlElement(XmlReader reader) {
            if (base.ReadXmlElement(reader))
                return true;

            // 'CloudCover'
            if (reader.Name == _xml_element_CloudCover) {
                this._cloudCover = reader.ReadBasicElement<double>();
                return true;
            }
            // 'CloudBaseElevation'
            if (reader.Name == _xml_element_CloudBaseElevation) {
                this._cloudBaseElevation = reader.ReadBasicElement<int>();
                return true;
            }
            // 'WindDirection'
            if (reader.Name == _xml_element_WindDirection) {
                this._windDirection = reader.ReadBasicElement<int>();
                return true;
            }
            // 'WindSpeed'
            if (reader.Name == _xml_element_WindSpeed) {
                this._windSpeed = reader.ReadBasicElement<int>();
                return true;
            }
            return false;
        }

        protected override void WriteXmlElements(XmlWriter writer) {
            base.WriteXmlElements(writer);

            writer.WriteElement<double>(_xml_element_CloudCover, this._cloudCover, false);
            writer.WriteElement<int>(_xml_element_CloudBaseElevation, this._cloudBaseElevation, false);
            writer.WriteElement<int>(_xml_element_WindDirection, this._windDirection, false);
            writer.WriteElement<int>(_xml_element_WindSpeed, this._windSpeed, false);
        }
        #endregion Member Serialization/Deserialization

        #region JSON Serialization/Deserialization
        private const string _json_property_cloudCover = "cloudCover";

        private const string _json_property_cloudBaseElevation = "cloudBaseElevation";

        private const string _json_property_windDirection = "windDirection";

        private const string _json_property_windSpeed = "windSpeed";

        internal override void Serialize(JObject jObject, JsonSerializationSettings settings) {
            base.Serialize(jObject, settings);

            jObject.AddValueProperty(_json_property_cloudCover, this._cloudCover, 0.5);
            jObject.AddValueProperty(_json_property_cloudBaseElevation, this._cloudBaseElevation, 0);
            jObject.AddValueProperty(_json_property_windDirection, this._windDirection, 0);
            jObject.AddValueProperty(_json_property_windSpeed, this._windSpeed, 0);
        }

        internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings) {
            base.Deserialize(jObject, settings);

            jObject.TrySetSimpleMember(_json_property_cloudCover, ref this._cloudCover);
            jObject.TrySetSimpleMember(_json_property_cloudBaseElevation, ref this._cloudBaseElevation);
            jObject.TrySetSimpleMember(_json_property_windDirection, ref this._windDirection);
            jObject.TrySetSimpleMember(_json_property_windSpeed, ref this._windSpeed);
        }

        /// <summary>
        /// Create an <see cref="CIMCloudyWeatherEffect"/> object from a JSON string.
        /// </summary>
        /// <param name="json">A valid JSON string.</param>
        /// <param name="settings">Optional settings object to use when the string has object references (See <see cref="JsonReferenceResolver"/>).</param>
        /// <returns>An <see cref="CIMCloudyWeatherEffect"/> object.</returns>
        public static CIMCloudyWeatherEffect FromJson(string json, JsonDeserializationSettings settings = null) {
            return JsonUtils.FromJson<CIMCloudyWeatherEffect>(json, settings);
        }

        /// <summary>
        /// Return this object as a JSON string.
        /// </summary>
        /// <param name="settings">Optional settings object to control the serialization process.</param>
        /// <returns>A JSON string.</returns>
        public override string ToJson(JsonSerializationSettings settings = null) {
            return JsonUtils.ToJson(this, settings);
        }
        #endregion JSON Serialization/Deserialization

        /// <summary>
        /// Return a deep clone of this object.
        /// </summary>
        /// <returns>An <see cref="CIMCloudyWeatherEffect"/> object.</returns>
        public new CIMCloudyWeatherEffect Clone() {
            return JsonUtils.Clone<CIMCloudyWeatherEffect>(this);
        }
    }
}

namespace ArcGIS.Core.Internal.CIM {
    public class CIMFoggyWeatherEffect : CIMWeatherEffect {
        #region Properties
        private const string _xml_element_FogStrength = "FogStrength";

        private double _fogStrength = 0.5;
        public double FogStrength {
            get {
                return _fogStrength;
            }
            set {
                _fogStrength = value;
                RaisePropertyChanged(_xml_element_FogStrength);
            }
        }
        #endregion Properties

        #region Member Serialization/Deserialization
        protected override bool ReadXmlElement(XmlReader reader) {
            if (base.ReadXmlElement(reader))
                return true;

            // 'FogStrength'
            if (reader.Name == _xml_element_FogStrength) {
                this._fogStrength = reader.ReadBasicElement<double>();
                return true;
            }
            return false;
        }

        protected override void WriteXmlElements(XmlWriter writer) {
            base.WriteXmlElements(writer);

            writer.WriteElement<double>(_xml_element_FogStrength, this._fogStrength, false);
        }
        #endregion Member Serialization/Deserialization

        #region JSON Serialization/Deserialization
        private const string _json_property_fogStrength = "fogStrength";

        internal override void Serialize(JObject jObject, JsonSerializationSettings settings) {
            base.Serialize(jObject, settings);

            jObject.AddValueProperty(_json_property_fogStrength, this._fogStrength, 0.5);
        }

        internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings) {
            base.Deserialize(jObject, settings);

            jObject.TrySetSimpleMember(_json_property_fogStrength, ref this._fogStrength);
        }

        /// <summary>
        /// Create an <see cref="CIMFoggyWeatherEffect"/> object from a JSON string.
        /// </summary>
        /// <param name="json">A valid JSON string.</param>
        /// <param name="settings">Optional settings object to use when the string has object references (See <see cref="JsonReferenceResolver"/>).</param>
        /// <returns>An <see cref="CIMFoggyWeatherEffect"/> object.</returns>
        public static CIMFoggyWeatherEffect FromJson(string json, JsonDeserializationSettings settings = null) {
            return JsonUtils.FromJson<CIMFoggyWeatherEffect>(json, settings);
        }

        /// <summary>
        /// Return this object as a JSON string.
        /// </summary>
        /// <param name="settings">Optional settings object to control the serialization process.</param>
        /// <returns>A JSON string.</returns>
        public override string ToJson(JsonSerializationSettings settings = null) {
            return JsonUtils.ToJson(this, settings);
        }
        #endregion JSON Serialization/Deserialization

        /// <summary>
        /// Return a deep clone of this object.
        /// </summary>
        /// <returns>An <see cref="CIMFoggyWeatherEffect"/> object.</returns>
        public new CIMFoggyWeatherEffect Clone() {
            return JsonUtils.Clone<CIMFoggyWeatherEffect>(this);
        }
    }
}

namespace ArcGIS.Core.CIM {
    public class CIMRainyWeatherEffect : CIMWeatherEffect {
    // Placeholder class id (name-based): the native id of this class is not given in the code.
    internal static System.Guid CLSID { get; } = ArcGIS.Core.Internal.PlaceholderGuid.For("ArcGIS.Core.CIM.CIMRainyWeatherEffect");

        #region Properties
        private const string _xml_element_CloudBaseElevation = "CloudBaseElevation";

        private const string _xml_element_WindDirection = "WindDirection";

        private const string _xml_element_WindSpeed = "WindSpeed";

        private const string _xml_element_CloudCover = "CloudCover";

        private const string _xml_element_Precipitation = "Precipitation";

        private double _cloudCover = 0.5;
        public double CloudCover {
            get {
                return _cloudCover;
            }
            set {
                _cloudCover = value;
                RaisePropertyChanged(_xml_element_CloudCover);
            }
        }

        private double _precipitation = 0.5;
        public double Precipitation {
            get {
                return _precipitation;
            }
            set {
                _precipitation = value;
                RaisePropertyChanged(_xml_element_Precipitation);
            }
        }

        private int _cloudBaseElevation;
        public int CloudBaseElevation {
            get {
                return _cloudBaseElevation;
            }
            set {
                _cloudBaseElevation = value;
                RaisePropertyChanged(_xml_element_CloudBaseElevation);
            }
        }

        private int _windDirection;
        public int WindDirection {
            get {
                return _windDirection;
            }
            set {
                _windDirection = value;
                RaisePropertyChanged(_xml_element_WindDirection);
            }
        }

        private int _windSpeed;
        public int WindSpeed {
            get {
                return _windSpeed;
            }
            set {
                _windSpeed = value;
                RaisePropertyChanged(_xml_element_WindSpeed);
            }
        }
        #endregion Properties

        #region Member Serialization/Deserialization
        protected override bool ReadXmlElement(XmlReader reader) {
            if (base.ReadXmlElement(reader))
                return true;

            // 'CloudCover'
            if (reader.Name == _xml_element_CloudCover) {
                this._cloudCover = reader.ReadBasicElement<double>();
                return true;
            }
            // 'Precipitation'
            if (reader.Name == _xml_element_Precipitation) {
                this._precipitation = reader.ReadBasicElement<double>();
                return true;
            }
            // 'CloudBaseElevation'
            if (reader.Name == _xml_element_CloudBaseElevation) {
                this._cloudBaseElevation = reader.ReadBasicElement<int>();
                return true;
            }
            // 'WindDirection'
            if (reader.Name == _xml_element_WindDirection) {
                this._windDirection = reader.ReadBasicElement<int>();
                return true;
            }
            // 'WindSpeed'
            if (reader.Name == _xml_element_WindSpeed) {
                this._windSpeed = reader.ReadBasicElement<int>();
                return true;
            }
            return false;
        }

        protected override void WriteXmlElements(XmlWriter writer) {
            base.WriteXmlElements(writer);

            writer.WriteElement<double>(_xml_element_CloudCover, this._cloudCover, false);
            writer.WriteElement<double>(_xml_element_Precipitation, this._precipitation, false);
            writer.WriteElement<int>(_xml_element_CloudBaseElevation, this._cloudBaseElevation, false);
            writer.WriteElement<int>(_xml_element_WindDirection, this._windDirection, false);
            writer.WriteElement<int>(_xml_element_WindSpeed, this._windSpeed, false);
        }
        #endregion Member Serialization/Deserialization

        #region JSON Serialization/Deserialization
        private const string _json_property_cloudCover = "cloudCover";

        private const string _json_property_precipitation = "precipitation";

        private const string _json_property_cloudBaseElevation = "cloudBaseElevation";

        private const string _json_property_windDirection = "windDirection";

        private const string _json_property_windSpeed = "windSpeed";

        internal override void Serialize(JObject jObject, JsonSerializationSettings settings) {
            base.Serialize(jObject, settings);

            jObject.AddValueProperty(_json_property_cloudCover, this._cloudCover, 0.5);
            jObject.AddValueProperty(_json_property_precipitation, this._precipitation, 0.5);
            jObject.AddValueProperty(_json_property_cloudBaseElevation, this._cloudBaseElevation, 0);
            jObject.AddValueProperty(_json_property_windDirection, this._windDirection, 0);
            jObject.AddValueProperty(_json_property_windSpeed, this._windSpeed, 0);
        }

        internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings) {
            base.Deserialize(jObject, settings);

            jObject.TrySetSimpleMember(_json_property_cloudCover, ref this._cloudCover);
            jObject.TrySetSimpleMember(_json_property_precipitation, ref this._precipitation);
            jObject.TrySetSimpleMember(_json_property_cloudBaseElevation, ref this._cloudBaseElevation);
            jObject.TrySetSimpleMember(_json_property_windDirection, ref this._windDirection);
            jObject.TrySetSimpleMember(_json_property_windSpeed, ref this._windSpeed);
        }

        /// <summary>
        /// Create an <see cref="CIMRainyWeatherEffect"/> object from a JSON string.
        /// </summary>
        /// <param name="json">A valid JSON string.</param>
        /// <param name="settings">Optional settings object to use when the string has object references (See <see cref="JsonReferenceResolver"/>).</param>
        /// <returns>An <see cref="CIMRainyWeatherEffect"/> object.</returns>
        public static CIMRainyWeatherEffect FromJson(string json, JsonDeserializationSettings settings = null) {
            return JsonUtils.FromJson<CIMRainyWeatherEffect>(json, settings);
        }

        /// <summary>
        /// Return this object as a JSON string.
        /// </summary>
        /// <param name="settings">Optional settings object to control the serialization process.</param>
        /// <returns>A JSON string.</returns>
        public override string ToJson(JsonSerializationSettings settings = null) {
            return JsonUtils.ToJson(this, settings);
        }
        #endregion JSON Serialization/Deserialization

        /// <summary>
        /// Return a deep clone of this object.
        /// </summary>
        /// <returns>An <see cref="CIMRainyWeatherEffect"/> object.</returns>
        public new CIMRainyWeatherEffect Clone() {
            return JsonUtils.Clone<CIMRainyWeatherEffect>(this);
        }
    }
}

namespace ArcGIS.Core.CIM {
    public class CIMSnowyWeatherEffect : CIMWeatherEffect {
    // Placeholder class id (name-based): the native id of this class is not given in the code.
    internal static System.Guid CLSID { get; } = ArcGIS.Core.Internal.PlaceholderGuid.For("ArcGIS.Core.CIM.CIMSnowyWeatherEffect");

        #region Properties
        private const string _xml_element_CloudBaseElevation = "CloudBaseElevation";

        private const string _xml_element_WindDirection = "WindDirection";

        private const string _xml_element_WindSpeed = "WindSpeed";

        private const string _xml_element_CloudCover = "CloudCover";

        private const string _xml_element_Precipitation = "Precipitation";

        private const string _xml_element_SnowCover = "SnowCover";

        private double _cloudCover = 0.5;
        public double CloudCover {
            get {
                return _cloudCover;
            }
            set {
                _cloudCover = value;
                RaisePropertyChanged(_xml_element_CloudCover);
            }
        }

        private double _precipitation = 0.5;
        public double Precipitation {
            get {
                return _precipitation;
            }
            set {
                _precipitation = value;
                RaisePropertyChanged(_xml_element_Precipitation);
            }
        }

        private bool _snowCover = false;
        public bool SnowCover {
            get {
                return _snowCover;
            }
            set {
                _snowCover = value;
                RaisePropertyChanged(_xml_element_SnowCover);
            }
        }

        private int _cloudBaseElevation;
        public int CloudBaseElevation {
            get {
                return _cloudBaseElevation;
            }
            set {
                _cloudBaseElevation = value;
                RaisePropertyChanged(_xml_element_CloudBaseElevation);
            }
        }

        private int _windDirection;
        public int WindDirection {
            get {
                return _windDirection;
            }
            set {
                _windDirection = value;
                RaisePropertyChanged(_xml_element_WindDirection);
            }
        }

        private int _windSpeed;
        public int WindSpeed {
            get {
                return _windSpeed;
            }
            set {
                _windSpeed = value;
                RaisePropertyChanged(_xml_element_WindSpeed);
            }
        }
        #endregion Properties

        #region Member Serialization/Deserialization
        protected override bool ReadXmlElement(XmlReader reader) {
            if (base.ReadXmlElement(reader))
                return true;

            // 'CloudCover'
            if (reader.Name == _xml_element_CloudCover) {
                this._cloudCover = reader.ReadBasicElement<double>();
                return true;
            }
            // 'Precipitation'
            if (reader.Name == _xml_element_Precipitation) {
                this._precipitation = reader.ReadBasicElement<double>();
                return true;
            }
            // 'SnowCover'
            if (reader.Name == _xml_element_SnowCover) {
                this._snowCover = reader.ReadBasicElement<bool>();
                return true;
            }
            // 'CloudBaseElevation'
            if (reader.Name == _xml_element_CloudBaseElevation) {
                this._cloudBaseElevation = reader.ReadBasicElement<int>();
                return true;
            }
            // 'WindDirection'
            if (reader.Name == _xml_element_WindDirection) {
                this._windDirection = reader.ReadBasicElement<int>();
                return true;
            }
            // 'WindSpeed'
            if (reader.Name == _xml_element_WindSpeed) {
                this._windSpeed = reader.ReadBasicElement<int>();
                return true;
            }
            return false;
        }

        protected override void WriteXmlElements(XmlWriter writer) {
            base.WriteXmlElements(writer);

            writer.WriteElement<double>(_xml_element_CloudCover, this._cloudCover, false);
            writer.WriteElement<double>(_xml_element_Precipitation, this._precipitation, false);
            writer.WriteElement<bool>(_xml_element_SnowCover, this._snowCover, false);
            writer.WriteElement<int>(_xml_element_CloudBaseElevation, this._cloudBaseElevation, false);
            writer.WriteElement<int>(_xml_element_WindDirection, this._windDirection, false);
            writer.WriteElement<int>(_xml_element_WindSpeed, this._windSpeed, false);
        }
        #endregion Member Serialization/Deserialization

        #region JSON Serialization/Deserialization
        private const string _json_property_cloudCover = "cloudCover";

        private const string _json_property_precipitation = "precipitation";

        private const string _json_property_snowCover = "snowCover";

        private const string _json_property_cloudBaseElevation = "cloudBaseElevation";

        private const string _json_property_windDirection = "windDirection";

        private const string _json_property_windSpeed = "windSpeed";

        internal override void Serialize(JObject jObject, JsonSerializationSettings settings) {
            base.Serialize(jObject, settings);

            jObject.AddValueProperty(_json_property_cloudCover, this._cloudCover, 0.5);
            jObject.AddValueProperty(_json_property_precipitation, this._precipitation, 0.5);
            jObject.AddValueProperty(_json_property_snowCover, this._snowCover, false);
            jObject.AddValueProperty(_json_property_cloudBaseElevation, this._cloudBaseElevation, 0);
            jObject.AddValueProperty(_json_property_windDirection, this._windDirection, 0);
            jObject.AddValueProperty(_json_property_windSpeed, this._windSpeed, 0);
        }

        internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings) {
            base.Deserialize(jObject, settings);

            jObject.TrySetSimpleMember(_json_property_cloudCover, ref this._cloudCover);
            jObject.TrySetSimpleMember(_json_property_precipitation, ref this._precipitation);
            jObject.TrySetSimpleMember(_json_property_snowCover, ref this._snowCover);
            jObject.TrySetSimpleMember(_json_property_cloudBaseElevation, ref this._cloudBaseElevation);
            jObject.TrySetSimpleMember(_json_property_windDirection, ref this._windDirection);
            jObject.TrySetSimpleMember(_json_property_windSpeed, ref this._windSpeed);
        }

        /// <summary>
        /// Create an <see cref="CIMSnowyWeatherEffect"/> object from a JSON string.
        /// </summary>
        /// <param name="json">A valid JSON string.</param>
        /// <param name="settings">Optional settings object to use when the string has object references (See <see cref="JsonReferenceResolver"/>).</param>
        /// <returns>An <see cref="CIMSnowyWeatherEffect"/> object.</returns>
        public static CIMSnowyWeatherEffect FromJson(string json, JsonDeserializationSettings settings = null) {
            return JsonUtils.FromJson<CIMSnowyWeatherEffect>(json, settings);
        }

        /// <summary>
        /// Return this object as a JSON string.
        /// </summary>
        /// <param name="settings">Optional settings object to control the serialization process.</param>
        /// <returns>A JSON string.</returns>
        public override string ToJson(JsonSerializationSettings settings = null) {
            return JsonUtils.ToJson(this, settings);
        }
        #endregion JSON Serialization/Deserialization

        /// <summary>
        /// Return a deep clone of this object.
        /// </summary>
        /// <returns>An <see cref="CIMSnowyWeatherEffect"/> object.</returns>
        public new CIMSnowyWeatherEffect Clone() {
            return JsonUtils.Clone<CIMSnowyWeatherEffect>(this);
        }
    }
}

namespace ArcGIS.Core.CIM {
    public class CIMSunnyWeatherEffect : CIMWeatherEffect {
    // Placeholder class id (name-based): the native id of this class is not given in the code.
    internal static System.Guid CLSID { get; } = ArcGIS.Core.Internal.PlaceholderGuid.For("ArcGIS.Core.CIM.CIMSunnyWeatherEffect");

        #region Properties
        private const string _xml_element_CloudBaseElevation = "CloudBaseElevation";

        private const string _xml_element_WindDirection = "WindDirection";

        private const string _xml_element_WindSpeed = "WindSpeed";

        private const string _xml_element_CloudCover = "CloudCover";

        private double _cloudCover = 0.5;
        public double CloudCover {
            get {
                return _cloudCover;
            }
            set {
                _cloudCover = value;
                RaisePropertyChanged(_xml_element_CloudCover);
            }
        }

        private int _cloudBaseElevation;
        public int CloudBaseElevation {
            get {
                return _cloudBaseElevation;
            }
            set {
                _cloudBaseElevation = value;
                RaisePropertyChanged(_xml_element_CloudBaseElevation);
            }
        }

        private int _windDirection;
        public int WindDirection {
            get {
                return _windDirection;
            }
            set {
                _windDirection = value;
                RaisePropertyChanged(_xml_element_WindDirection);
            }
        }

        private int _windSpeed;
        public int WindSpeed {
            get {
                return _windSpeed;
            }
            set {
                _windSpeed = value;
                RaisePropertyChanged(_xml_element_WindSpeed);
            }
        }
        #endregion Properties

        #region Member Serialization/Deserialization
        protected override bool ReadXmlElement(XmlReader reader) {
            if (base.ReadXmlElement(reader))
                return true;

            // 'CloudCover'
            if (reader.Name == _xml_element_CloudCover) {
                this._cloudCover = reader.ReadBasicElement<double>();
                return true;
            }
            // 'CloudBaseElevation'
            if (reader.Name == _xml_element_CloudBaseElevation) {
                this._cloudBaseElevation = reader.ReadBasicElement<int>();
                return true;
            }
            // 'WindDirection'
            if (reader.Name == _xml_element_WindDirection) {
                this._windDirection = reader.ReadBasicElement<int>();
                return true;
            }
            // 'WindSpeed'
            if (reader.Name == _xml_element_WindSpeed) {
                this._windSpeed = reader.ReadBasicElement<int>();
                return true;
            }
            return false;
        }

        protected override void WriteXmlElements(XmlWriter writer) {
            base.WriteXmlElements(writer);

            writer.WriteElement<double>(_xml_element_CloudCover, this._cloudCover, false);
            writer.WriteElement<int>(_xml_element_CloudBaseElevation, this._cloudBaseElevation, false);
            writer.WriteElement<int>(_xml_element_WindDirection, this._windDirection, false);
            writer.WriteElement<int>(_xml_element_WindSpeed, this._windSpeed, false);
        }
        #endregion Member Serialization/Deserialization

        #region JSON Serialization/Deserialization
        private const string _json_property_cloudCover = "cloudCover";

        private const string _json_property_cloudBaseElevation = "cloudBaseElevation";

        private const string _json_property_windDirection = "windDirection";

        private const string _json_property_windSpeed = "windSpeed";

        internal override void Serialize(JObject jObject, JsonSerializationSettings settings) {
            base.Serialize(jObject, settings);

            jObject.AddValueProperty(_json_property_cloudCover, this._cloudCover, 0.5);
            jObject.AddValueProperty(_json_property_cloudBaseElevation, this._cloudBaseElevation, 0);
            jObject.AddValueProperty(_json_property_windDirection, this._windDirection, 0);
            jObject.AddValueProperty(_json_property_windSpeed, this._windSpeed, 0);
        }

        internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings) {
            base.Deserialize(jObject, settings);

            jObject.TrySetSimpleMember(_json_property_cloudCover, ref this._cloudCover);
            jObject.TrySetSimpleMember(_json_property_cloudBaseElevation, ref this._cloudBaseElevation);
            jObject.TrySetSimpleMember(_json_property_windDirection, ref this._windDirection);
            jObject.TrySetSimpleMember(_json_property_windSpeed, ref this._windSpeed);
        }

        /// <summary>
        /// Create an <see cref="CIMSunnyWeatherEffect"/> object from a JSON string.
        /// </summary>
        /// <param name="json">A valid JSON string.</param>
        /// <param name="settings">Optional settings object to use when the string has object references (See <see cref="JsonReferenceResolver"/>).</param>
        /// <returns>An <see cref="CIMSunnyWeatherEffect"/> object.</returns>
        public static CIMSunnyWeatherEffect FromJson(string json, JsonDeserializationSettings settings = null) {
            return JsonUtils.FromJson<CIMSunnyWeatherEffect>(json, settings);
        }

        /// <summary>
        /// Return this object as a JSON string.
        /// </summary>
        /// <param name="settings">Optional settings object to control the serialization process.</param>
        /// <returns>A JSON string.</returns>
        public override string ToJson(JsonSerializationSettings settings = null) {
            return JsonUtils.ToJson(this, settings);
        }
        #endregion JSON Serialization/Deserialization

        /// <summary>
        /// Return a deep clone of this object.
        /// </summary>
        /// <returns>An <see cref="CIMSunnyWeatherEffect"/> object.</returns>
        public new CIMSunnyWeatherEffect Clone() {
            return JsonUtils.Clone<CIMSunnyWeatherEffect>(this);
        }
    }
}

namespace ArcGIS.Core.Internal.CIM {
    public abstract class CIMWeatherEffect : CIMObject {
        #region Properties
        private const string _xml_element_IsActive = "IsActive";

        private const string _xml_element_Seed = "Seed";

        private bool _isActive = false;
        public bool IsActive {
            get {
                return _isActive;
            }
            set {
                _isActive = value;
                RaisePropertyChanged(_xml_element_IsActive);
            }
        }

        private int _seed = 0;
        public int Seed {
            get {
                return _seed;
            }
            set {
                _seed = value;
                RaisePropertyChanged(_xml_element_Seed);
            }
        }
        #endregion Properties

        #region Member Serialization/Deserialization
        protected override bool ReadXmlElement(XmlReader reader) {
            if (base.ReadXmlElement(reader))
                return true;

            // 'IsActive'
            if (reader.Name == _xml_element_IsActive) {
                this._isActive = reader.ReadBasicElement<bool>();
                return true;
            }
            // 'Seed'
            if (reader.Name == _xml_element_Seed) {
                this._seed = reader.ReadBasicElement<int>();
                return true;
            }
            return false;
        }

        protected override void WriteXmlElements(XmlWriter writer) {
            base.WriteXmlElements(writer);

            writer.WriteElement<bool>(_xml_element_IsActive, this._isActive, false);
            writer.WriteElement<int>(_xml_element_Seed, this._seed, false);
        }
        #endregion Member Serialization/Deserialization

        #region JSON Serialization/Deserialization
        private const string _json_property_isActive = "isActive";

        private const string _json_property_seed = "seed";

        internal override void Serialize(JObject jObject, JsonSerializationSettings settings) {
            base.Serialize(jObject, settings);

            jObject.AddValueProperty(_json_property_isActive, this._isActive, false);
            jObject.AddValueProperty(_json_property_seed, this._seed, 0);
        }

        internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings) {
            base.Deserialize(jObject, settings);

            jObject.TrySetSimpleMember(_json_property_isActive, ref this._isActive);
            jObject.TrySetSimpleMember(_json_property_seed, ref this._seed);
        }
        #endregion JSON Serialization/Deserialization
    }
}
