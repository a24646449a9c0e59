using System;
using PulsarISD.SensorModel.CSM.Model;

namespace PulsarISD.SensorModel.CSM.Model
{
    /// <summary>
    /// Constants for field data types.
    /// </summary>
    public sealed class CsmConstants : IDisposable
    {
        /// <summary>
        /// The data type of a field.
        /// </summary>
        public enum DataType
        {   
            /// <summary>
            /// Enum: esriDataTypeUnknown
            /// </summary>
            esriDataTypeUnknown = -1,  
            /// <summary>
            /// Enum: esriDataTypeBCS
            /// </summary>
            esriDataTypeBCS = 0,
            /// <summary>
            /// Enum: esriDataTypeBCSA
            /// </summary>
            esriDataTypeBCSA = 1,
            /// <summary>
            /// Enum: esriDataTypeBCSN
            /// </summary>
            esriDataTypeBCSN = 2,
            /// <summary>
            /// Enum: esriDataTypeBCSNInteger
            /// </summary>
            esriDataTypeBCSNInteger = 3,
            /// <summary>
            /// Enum: esriDataTypeBCSNInteger64
            /// </summary>
            esriDataTypeBCSNInteger64 = 4,
            /// <summary>
            /// Enum: esriDataTypeBCSNPositiveInteger
            /// </summary>
            esriDataTypeBCSNPositiveInteger = 5,
            /// <summary>
            /// Enum: esriDataTypeBCSNUInteger64
            /// </summary>
            esriDataTypeBCSNUInteger64 = 6, 
            /// <summary>
            /// Enum: esriDataTypeBinary
            /// </summary>
            esriDataTypeBinary = 7,
            /// <summary>
            /// Enum: esriDataTypeBool
            /// </summary>
            esriDataTypeBool = 8,
            /// <summary>
            /// Enum: esriDataTypeDouble
            /// </summary>
            esriDataTypeDouble = 9,        
            /// <summary>
            /// Enum: esriDataTypeDoubleRange
            /// </summary>
            esriDataTypeDoubleRange = 10,
            /// <summary>
            /// Enum: esriDataTypeECS
            /// </summary>
            esriDataTypeECS = 11,
            /// <summary>
            /// Enum: esriDataTypeECSA
            /// </summary>
            esriDataTypeECSA = 12,
            /// <summary>
            /// Enum: esriDataTypeHexadecimal
            /// </summary>
            esriDataTypeHexadecimal = 13,
            /// <summary>
            /// Enum: esriDataTypeInt64Range
            /// </summary>
            esriDataTypeInt64Range = 14,
            /// <summary>
            /// Enum: esriDataTypeIntegerRange
            /// </summary>
            esriDataTypeIntegerRange = 15,
            /// <summary>
            /// Enum: esriDataTypePositiveIntegerRange
            /// </summary>
            esriDataTypePositiveIntegerRange = 16,
            /// <summary>
            /// Enum: esriDataTypeString
            /// </summary>
            esriDataTypeString = 17,
            /// <summary>
            /// Enum: esriDataTypeStringEBCDIC
            /// </summary>
            esriDataTypeStringEBCDIC = 18,
            /// <summary>
            /// Enum: esriDataTypeUE
            /// </summary>
            esriDataTypeUE = 19,
            /// <summary>
            /// Enum: esriDataTypeUInt64Range
            /// </summary>
            esriDataTypeUInt64Range = 20,
            /// <summary>
            /// Enum: esriDataTypeUniqueFormat
            /// </summary>
            esriDataTypeUniqueFormat = 21,
            /// <summary>
            /// Enum: esriDataTypeUniqueStringTokens
            /// </summary>
            esriDataTypeUniqueStringTokens = 22,
            /// <summary>
            /// Enum: esriDataTypeUniqueValues
            /// </summary>
            esriDataTypeUniqueValues = 23,
            /// <summary>
            /// Enum: esriDataTypeUniqueValuesDouble
            /// </summary>
            esriDataTypeUniqueValuesDouble = 24,
            /// <summary>
            /// Enum: esriDataTypeUniqueValuesInteger
            /// </summary>
            esriDataTypeUniqueValuesInteger = 25,
            /// <summary>
            /// Enum: esriDataTypeUnsignedBinaryInteger
            /// </summary>
            esriDataTypeUnsignedBinaryInteger = 26,
            /// <summary>
            /// Enum: esriDataTypeUserDefined
            /// </summary>
            esriDataTypeUserDefined = 27        
        }

        /// <summary>
        /// Converts an integer value to a PulsarISD.SensorModel.CSM.Model.CsmConstants.DataType
        /// </summary>
        public static DataType GetFieldType(int aFieldDataType)
        {
            // The integer codes match the enum values 0 to 27 one for one, so a new data type
            // needs both an enum member and a case here. Anything outside 0 to 27 gives Unknown
            // (-1).
            switch (aFieldDataType)
            {
	            case 0:
		            return DataType.esriDataTypeBCS; 
	            case 1:
		            return DataType.esriDataTypeBCSA; 
	            case 2:
		            return DataType.esriDataTypeBCSN; 
	            case 3:
		            return DataType.esriDataTypeBCSNInteger; 
	            case 4:
		            return DataType.esriDataTypeBCSNInteger64; 
	            case 5:
		            return DataType.esriDataTypeBCSNPositiveInteger; 
	            case 6:
		            return DataType.esriDataTypeBCSNUInteger64; 
	            case 7:
		            return DataType.esriDataTypeBinary; 
	            case 8:
		            return DataType.esriDataTypeBool; 
	            case 9:
		            return DataType.esriDataTypeDouble; 
	            case 10:
		            return DataType.esriDataTypeDoubleRange; 
	            case 11:
		            return DataType.esriDataTypeECS; 
	            case 12:
		            return DataType.esriDataTypeECSA; 
	            case 13:
		            return DataType.esriDataTypeHexadecimal; 
	            case 14:
		            return DataType.esriDataTypeInt64Range; 
	            case 15:
		            return DataType.esriDataTypeIntegerRange; 
	            case 16:
		            return DataType.esriDataTypePositiveIntegerRange; 
	            case 17:
		            return DataType.esriDataTypeString; 
	            case 18:
		            return DataType.esriDataTypeStringEBCDIC; 
	            case 19:
		            return DataType.esriDataTypeUE; 
	            case 20:
		            return DataType.esriDataTypeUInt64Range; 
	            case 21:
		            return DataType.esriDataTypeUniqueFormat; 
	            case 22:
		            return DataType.esriDataTypeUniqueStringTokens; 
	            case 23:
                    return DataType.esriDataTypeUniqueValues; 
	            case 24:
                    return DataType.esriDataTypeUniqueValuesDouble; 
	            case 25:
                    return DataType.esriDataTypeUniqueValuesInteger; 
	            case 26:
                    return DataType.esriDataTypeUnsignedBinaryInteger; 
	            case 27:
		            return DataType.esriDataTypeUserDefined; 
	            default:
		            return DataType.esriDataTypeUnknown; 
            }
        }
        
		
        #region IDispose

        /// <summary>
        /// Empty, because the class cannot be created and holds nothing to release.
        /// </summary>
        private void Dispose(bool aManagedResource)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        private CsmConstants()
        {
        }//private constructor in order to prevent instantiation
    }
}
