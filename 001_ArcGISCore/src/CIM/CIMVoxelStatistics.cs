using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core;
using ArcGIS.Core.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
	public abstract class CIMVoxelStatistics : CIMObject
	{
        #region Constants
        private const string _xml_element_Status = @"Status";
        private const string _xml_element_Revision = @"Revision";
        private const string _xml_element_Variable = @"Variable";
        private const string _xml_element_MinimumValue = @"MinimumValue";
        private const string _xml_element_MaximumValue = @"MaximumValue";
        #endregion
        #region JSON Constants
        private const string _json_property_status = "status";
        private const string _json_property_revision = "revision";
        private const string _json_property_variable = "variable";
        private const string _json_property_minimumValue = "minimumValue";
        private const string _json_property_maximumValue = "maximumValue";
        #endregion

        #region Member Variables

        #region x Constructors
        protected CIMVoxelStatistics()
        {
        }
        #endregion


        private VoxelStatisticsStatus _status = VoxelStatisticsStatus.NotSet;
        private int _revision = 1;
        private string _variable;
        private double _minimumValue = 0.0;
        private double _maximumValue = 1.0;
        #endregion
		#region Properties
        public VoxelStatisticsStatus Status
        {
            get 
            { 	
                return _status;
            }
            set
            {
                _status = value;
		#if NET_LATEST
				RaisePropertyChanged();
		#else
                RaisePropertyChanged(_xml_element_Status);
		#endif
            }
        }

        public int Revision
        {
            get 
            { 	
                return _revision;
            }
            set
            {
                _revision = value;
		#if NET_LATEST
				RaisePropertyChanged();
		#else
                RaisePropertyChanged(_xml_element_Revision);
		#endif
            }
        }

        public string Variable
        {
            get 
            { 	
                return _variable;
            }
            set
            {
                _variable = value;
		#if NET_LATEST
				RaisePropertyChanged();
		#else
                RaisePropertyChanged(_xml_element_Variable);
		#endif
            }
        }

        public double MinimumValue
        {
            get 
            { 	
                return _minimumValue;
            }
            set
            {
                _minimumValue = value;
		#if NET_LATEST
				RaisePropertyChanged();
		#else
                RaisePropertyChanged(_xml_element_MinimumValue);
		#endif
            }
        }

        public double MaximumValue
        {
            get 
            { 	
                return _maximumValue;
            }
            set
            {
                _maximumValue = value;
		#if NET_LATEST
				RaisePropertyChanged();
		#else
                RaisePropertyChanged(_xml_element_MaximumValue);
		#endif
            }
        }
		#endregion
        #region Overrides
        #region XmlReadWrite
        protected override bool ReadXmlElement(System.Xml.XmlReader reader)
        {
            if (base.ReadXmlElement(reader))
                return true;

            if (reader.Name == _xml_element_Status)
            {
                _status = reader.ReadBasicElement<VoxelStatisticsStatus>();
                return true;
            }
            if (reader.Name == _xml_element_Revision)
            {
                _revision = reader.ReadBasicElement<int>();
                return true;
            }
            if (reader.Name == _xml_element_Variable)
            {
                _variable = reader.ReadBasicElement<string>();
                return true;
            }
            if (reader.Name == _xml_element_MinimumValue)
            {
                _minimumValue = reader.ReadBasicElement<double>();
                return true;
            }
            if (reader.Name == _xml_element_MaximumValue)
            {
                _maximumValue = reader.ReadBasicElement<double>();
                return true;
            }
            return false;
        }

        protected override void WriteXmlElements(System.Xml.XmlWriter writer)
        {
            base.WriteXmlElements(writer);

            // CIMVoxelStatistics
            writer.WriteElement(_xml_element_Status, _status);
            writer.WriteElement(_xml_element_Revision, _revision);
            writer.WriteElement(_xml_element_Variable, _variable);
            writer.WriteElement(_xml_element_MinimumValue, _minimumValue);
            writer.WriteElement(_xml_element_MaximumValue, _maximumValue);
        }
        #endregion
        #region JSon Serialization

        internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);

            // CIMVoxelStatistics
            jObject[_json_property_status] = _status.ToString();
            jObject.AddValueProperty(_json_property_revision, _revision, 1);
            jObject.AddValueProperty(_json_property_variable, _variable, true);
            jObject.AddValueProperty(_json_property_minimumValue, _minimumValue, 0.0);
            jObject.AddValueProperty(_json_property_maximumValue, _maximumValue, 1.0);
        }

        internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);

            // CIMVoxelStatistics
            JsonUtils.TrySetEnumMember(jObject, _json_property_status, ref _status);
            JsonUtils.TrySetSimpleMember(jObject, _json_property_revision, ref _revision);
            JsonUtils.TrySetSimpleMember(jObject, _json_property_variable, ref _variable);
            JsonUtils.TrySetSimpleMember(jObject, _json_property_minimumValue, ref _minimumValue);
            JsonUtils.TrySetSimpleMember(jObject, _json_property_maximumValue, ref _maximumValue);
        }
        #endregion
        #endregion

	}

}
