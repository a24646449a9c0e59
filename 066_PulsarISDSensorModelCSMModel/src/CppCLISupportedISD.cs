using System;
using PulsarISD.SensorModel.CSM.Model;


namespace PulsarISD.SensorModel.CSM.Model
{
    /// <summary>
    /// Represents the experimental ISD formats supported natively
    /// </summary>
    public sealed class CppCLISupportedISD : IDisposable
    {
        /// <summary>
        /// Represents the experimental ISD formats supported natively
        /// </summary>
        public enum MetadataHelperType 
        { 
            /// <summary>
            /// Enum: UNKNOWN
            /// </summary>
            esriMetadataHelperTypeUnknown = -1,
            /// <summary>
            /// Enum: ESRI_METADATA_HELPER_TYPE_NCDRD
            /// </summary>
            esriMetadataHelperTypeNCDRD = 10000,
            /// <summary>
            /// Enum: ESRI_METADATA_HELPER_TYPE_NITF
            /// </summary>
            esriMetadataHelperTypeNITF = 10001,
            /// <summary>
            /// Enum: ESRI_METADATA_HELPER_TYPE_NSGPDD
            /// </summary>
            esriMetadataHelperTypeNSGPDD = 10002, 
            /// <summary>
            /// Enum: ESRI_METADATA_HELPER_TYPE_NTM
            /// </summary>
            esriMetadataHelperTypeNTM = 10003, 
            /// <summary>
            /// Enum: ESRI_METADATA_HELPER_TYPE_TACTICAL
            /// </summary>
            esriMetadataHelperTypeTactical = 10004, 
            /// <summary>
            /// Enum: ESRI_METADATA_HELPER_TYPE_TFRD
            /// </summary>
            esriMetadataHelperTypeTFRD = 10005  
        }


        /// <summary>
        /// Represents the ISD product groups.
        /// </summary>
        /// <remarks>
        /// A different set of enums from the MetadataHelperType enum
        /// </remarks>
        public enum ProductGroup 
        { 
            /// <summary>
            /// Enum: eProductGroupUninitialized
            /// </summary>
            esriProductGroupUninitialized = -2,
            /// <summary>
            /// Enum: eProductGroupUnknown
            /// </summary>
            esriProductGroupUnknown = -1,
            /// <summary>
            /// Enum: eProductGroupMIE4NITF21
            /// </summary>
            esriProductGroupMIE4NITF21 = 1001,    
            /// <summary>
            /// Enum: eProductGroupNCDRD
            /// </summary>
            esriProductGroupNCDRD = 1002,           
            /// <summary>
            /// Enum: eProductGroupNITFGeneric
            /// </summary>
            esriProductGroupNITFGeneric = 1003,
            /// <summary>
            /// Enum: eProductGroupNSGPDD
            /// </summary>
            esriProductGroupNSGPDD = 1004,
            /// <summary>
            /// Enum: eProductGroupNTM
            /// </summary>
            esriProductGroupNTM = 1005,
            /// <summary>
            /// Enum: eProductGroupSIDD
            /// </summary>
            esriProductGroupSIDD = 1006,
            /// <summary>
            /// Enum: eProductGroupStdCompliantNITF
            /// </summary>
            esriProductGroupStdCompliantNITF = 1007,
            /// <summary>
            /// Enum: eProductGroupStdCompliantNITF20
            /// </summary>
            esriProductGroupStdCompliantNITF20 = 1008,
            /// <summary>
            /// Enum: eProductGroupStdCompliantNITF21
            /// </summary>
            esriProductGroupStdCompliantNITF21 = 1009,
            /// <summary>
            /// Enum: eProductGroupStdCompliantNSIF10
            /// </summary>
            esriProductGroupStdCompliantNSIF10 = 1010,
            /// <summary>
            /// Enum: eProductGroupTactical
            /// </summary>
            esriProductGroupTactical = 1011,
            /// <summary>
            /// Enum: eProductGroupTFRD
            /// </summary>
            esriProductGroupTFRD = 1012      
        }

        /// <summary>
        /// Returns an enum of type <see cref="CppCLISupportedISD.MetadataHelperType"/> given the specified integer value.
        /// </summary>
        public static CppCLISupportedISD.MetadataHelperType GetCppCLISupportedISD(int aISDHelperType)
        {
            // Converts an integer to MetadataHelperType. Only 10000 to 10005 are recognized and
            // everything else gives Unknown. These codes do not match ISDModelType, where TFRD is
            // 10004; here 10004 is Tactical and TFRD is 10005.
            switch(aISDHelperType)
            {
                case 10000:
		            return MetadataHelperType.esriMetadataHelperTypeNCDRD;
	            case 10001:
		            return MetadataHelperType.esriMetadataHelperTypeNITF;
	            case 10002:
		            return MetadataHelperType.esriMetadataHelperTypeNSGPDD;
	            case 10003:
		            return MetadataHelperType.esriMetadataHelperTypeNTM;
	            case 10004:
		            return MetadataHelperType.esriMetadataHelperTypeTactical;
	            case 10005:
		            return MetadataHelperType.esriMetadataHelperTypeTFRD;
	            default:
		            return MetadataHelperType.esriMetadataHelperTypeUnknown;
            }
        }

        //IMPLEMENT IDISPOSABLE
        private void Dispose(bool aManagedResource)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Private, so the class is only used through its static members.
        /// </summary>
        private CppCLISupportedISD()
        {
        }//private constructor in order to prevent instantiation

    }
}
