using System;
using System.Linq;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources;
using ArcGIS.Desktop.Mapping.NA;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters
{
    /// <summary>
    /// Static helper methods to convert to/from `NATimeReferenceUsageFlag` integer bitmask values to the NATimeReferenceTargetCategoryType and
    /// NATimeReferenceUsageType enum values we can more easily use to read/write from the NATimeReferenceParameterCategoryManager.
    /// </summary>
    internal static class NATimeReferenceEnumsConverter
    {
        /// <summary>
        /// Determines if the given category is supported by the given solve type, based on whether the given category's inputs are
        /// applicable (enabled/displayed) in that solve type category's editor tab.
        /// </summary>
        /// <param name="solveType">Solve/analysis/transportation problem represented by the given category's management manager</param>
        /// <param name="category">Time reference target category to test for support based on given solve type</param>
        /// <returns>Boolean for supported or not supported</returns>
        internal static bool QueryIsSupportedCategory(NASolveType solveType, NATimeReferenceTargetCategoryType category)
        {
            // Fleet routing analysis types only use the general time inputs category.
            if (solveType.IsSpecificFleetRoutingAnalysisType())
            {
                // This check must stay first; if the arrive/depart test ran earlier, fleet routing
                // types would report that category as supported.
                return (category == NATimeReferenceTargetCategoryType.AllTimeInputs);
            }
            // Closest facility analysis only supports the independent input date time fields category.
            else if (solveType == NASolveType.ClosestFacility)
            {
                // This comes before the arrive/depart test so that closest facility rejects
                // ArriveDepartTimeProps, which every other non-fleet type accepts.
                return ((category == NATimeReferenceTargetCategoryType.IndependentInputDateTimeFields));
            }
            // All other analysis types always support the arrive/depart time properties
            else if (category == NATimeReferenceTargetCategoryType.ArriveDepartTimeProps)
            {
                // This applies to every solve type except fleet routing and closest facility,
                // which have already returned.
                return true;
            }
            // OD Cost Matrix also supports the independent input date time fields
            else if (solveType == NASolveType.OriginDestinationCostMatrix && category == NATimeReferenceTargetCategoryType.IndependentInputDateTimeFields)
            {
                return true;
            }
            else
            {
                // Any other pairing is unsupported, including AllTimeInputs for every type except
                // fleet routing, and IndependentInputDateTimeFields for every type except closest
                // facility and OD Cost Matrix.
                return false;
            }
        }

        /// <summary>
        /// Get the time reference sub flag applicable to the given category from the given combined usage flag
        /// </summary>
        /// <param name="category">Conceptual category (Layers/metadata) of input to get usage flag for</param>
        /// <param name="combinedUsageFlag">All category and specific-input flag value, which will then be masked into a category-specific subflag value</param>
        /// <returns>Generic, category-specific time reference flag value for the given category from the given combined original overall flag</returns>
        internal static NATimeReferenceUsageFlag QueryUsageSubFlag(
            NATimeReferenceTargetCategoryType category, 
            NATimeReferenceUsageFlag combinedUsageFlag)
        {
            NATimeReferenceUsageFlag categoryMask = QueryUsageMask(category);
            NATimeReferenceUsageFlag maskedFlag = combinedUsageFlag & categoryMask;
            // When every bit of the category mask is set, the value holds both choices at once and
            // is reported as Undefined. A value with exactly one of the category's bits set passes
            // through unchanged.
            if (maskedFlag == categoryMask)
            {
                maskedFlag = NATimeReferenceUsageFlag.Undefined;
            }
            return maskedFlag;
        }

        /// <summary>
        /// Get the time reference sub flag applicable to the given category from the given time reference usage type
        /// </summary>
        /// <param name="category">Conceptual category (Layers/metadata) of input to get usage flag for</param>
        /// <param name="usageType"> enum Local or UTC</param>
        /// <returns>Generic, category-specific time reference flag value for the given category from the given reference usage type</returns>
        internal static NATimeReferenceUsageFlag QueryUsageSubFlag(
            NATimeReferenceTargetCategoryType category,
            NATimeReferenceUsageType usageType)
        {
            // Any other category assume Undefined
            NATimeReferenceUsageFlag mask = NATimeReferenceUsageFlag.Undefined;
            // ArriveDepartTimeProps shares the general flag pair with AllTimeInputs, matching the
            // shared mask in QueryUsageMask.
            if (category == NATimeReferenceTargetCategoryType.AllTimeInputs ||
                category == NATimeReferenceTargetCategoryType.ArriveDepartTimeProps)
            {
                switch (usageType)
                {
                    case NATimeReferenceUsageType.Local:
                        mask = NATimeReferenceUsageFlag.GeneralTimeInputsAreLocal;
                        break;
                    case NATimeReferenceUsageType.UTC:
                        mask = NATimeReferenceUsageFlag.GeneralTimeInputsAreUTC;
                        break;
                    // An Undefined or unknown usage type leaves the result Undefined.
                    default:
                        break;
                }
            }
            else if (category == NATimeReferenceTargetCategoryType.IndependentInputDateTimeFields)
            {
                switch (usageType)
                {
                    case NATimeReferenceUsageType.Local:
                        mask = NATimeReferenceUsageFlag.IndependentInputDateTimeFieldsAreLocal;
                        break;
                    case NATimeReferenceUsageType.UTC:
                        mask = NATimeReferenceUsageFlag.IndependentInputDateTimeFieldsAreUTC;
                        break;
                    default:
                        break;
                }
            }
            // Any category other than these three also yields Undefined.
            return mask;
        }

        /// <summary>
        /// Get the time reference usage type represented by the given category from the given combined usage flag
        /// </summary>
        /// <param name="category">Conceptual category (Layers/metadata) of input time flag to convert</param>
        /// <param name="combinedUsageFlag">All category and specific-input flag value, which will then be masked into a category-specific subflag value</param>
        /// <returns>Enum value, usage type, for the given category from the given combined original overall flag</returns>
        internal static NATimeReferenceUsageType QueryUsageTypeOfCategory(
            NATimeReferenceTargetCategoryType category,
            NATimeReferenceUsageFlag combinedUsageFlag)
        {
            NATimeReferenceUsageType resultValue = NATimeReferenceUsageType.Undefined;

            NATimeReferenceUsageFlag categoryMask = QueryUsageMask(category);
            NATimeReferenceUsageFlag maskedFlag = combinedUsageFlag & categoryMask;
            // This repeats the rule in QueryUsageSubFlag, so a value with every bit of the
            // category mask set maps to Undefined here too. Keep the two in step, or a flag could
            // read as set in one method and unset in the other.
            if (maskedFlag == categoryMask)
            {
                maskedFlag = NATimeReferenceUsageFlag.Undefined;
            }

            if (category == NATimeReferenceTargetCategoryType.AllTimeInputs ||
                category == NATimeReferenceTargetCategoryType.ArriveDepartTimeProps)
            {
                // Only an exact match to a single flag counts. A masked value that is Undefined
                // stays Undefined, and that includes the conflicting case cleared above.
                if (maskedFlag == NATimeReferenceUsageFlag.GeneralTimeInputsAreLocal)
                {
                    resultValue = NATimeReferenceUsageType.Local;
                }
                else if (maskedFlag == NATimeReferenceUsageFlag.GeneralTimeInputsAreUTC)
                {
                    resultValue = NATimeReferenceUsageType.UTC;
                }
            }
            else if (category == NATimeReferenceTargetCategoryType.IndependentInputDateTimeFields)
            {
                if (maskedFlag == NATimeReferenceUsageFlag.IndependentInputDateTimeFieldsAreLocal)
                {
                    resultValue = NATimeReferenceUsageType.Local;
                }
                else if (maskedFlag == NATimeReferenceUsageFlag.IndependentInputDateTimeFieldsAreUTC)
                {
                    resultValue = NATimeReferenceUsageType.UTC;
                }
            }
            return resultValue;
        }

        /// <summary>
        /// Get the localized label <see cref="NAPropertyControl.PropertyName"/> 
        /// for the given target category of timereference properties
        /// </summary>
        /// <param name="category">Conceptual category (Layers/metadata) of input time flag to convert</param>
        /// <returns>Localized name of the category, or an empty string for an unknown category</returns>
        internal static string TimeReferenceTargetCategoryTypeToLocalizedName(NATimeReferenceTargetCategoryType category)
        {
            // An unknown category returns this empty string, as the summary states.
            string result = string.Empty;
            switch (category)
            {
                case NATimeReferenceTargetCategoryType.AllTimeInputs:
                    result = NAEnumConverterRes.TimeReferenceTargetCategoryType_AllTimeInputs;
                    break;
                case NATimeReferenceTargetCategoryType.ArriveDepartTimeProps:
                    result = NAEnumConverterRes.TimeReferenceTargetCategoryType_ArriveDepart;
                    break;
                case NATimeReferenceTargetCategoryType.IndependentInputDateTimeFields:
                    result = NAEnumConverterRes.TimeReferenceTargetCategoryType_IndependentInputDateTimeFields;
                    break;
                default:
                    break;
            }
            return result;
        }

        /// <summary>
        /// Create a localized, user-friendly string recreating what a combined NATimeReferenceUsageFlag represents
        /// </summary>
        /// <param name="combinedUsageFlag">Combined enumerated bitmask value of both "dynamic" and specific local timereferences indicating what kind of format
        ///         the data in DateTime analysis inputs are currently expressed in</param>
        /// <param name="isVerbose">Provides additional strings providing extra details such as indicating a noted difference is intentionally irrelevant</param>
        /// <returns>String describing the combined usage state</returns>
        internal static string TimeReferenceUsageFlagEnumValueToString(
            NATimeReferenceUsageFlag combinedUsageFlag,
            bool isVerbose = false)
        {
            NATimeReferenceUsageFlag generalSubFlag = QueryUsageSubFlag(NATimeReferenceTargetCategoryType.AllTimeInputs, combinedUsageFlag);
            bool isGeneralSet = (generalSubFlag != NATimeReferenceUsageFlag.Undefined);
            // When the general flag is set and isGeneralUTC is false, the general times are local,
            // because the masked value can only be the local or the UTC flag.
            bool isGeneralUTC = isGeneralSet && (generalSubFlag == NATimeReferenceUsageFlag.GeneralTimeInputsAreUTC);

            NATimeReferenceUsageFlag fieldsSubFlag = QueryUsageSubFlag(NATimeReferenceTargetCategoryType.IndependentInputDateTimeFields, combinedUsageFlag);
            bool isFieldsSet = (fieldsSubFlag != NATimeReferenceUsageFlag.Undefined);
            // This follows the same rule as the general flag; when fields are set and isFieldsUTC
            // is false, the fields are local.
            bool isFieldsUTC = isFieldsSet && (fieldsSubFlag == NATimeReferenceUsageFlag.IndependentInputDateTimeFieldsAreUTC);

            // Nothing to report when neither the general nor the fields flag is set.
            if (!isGeneralSet && !isFieldsSet)
            {
                // An unset flag gives an empty string rather than a label, and so does a flag
                // whose categories hold conflicting bits.
                return String.Empty;
            }

            string generalLabel = string.Empty;
            if (isGeneralSet)
            {
                if (isVerbose)
                {
                    generalLabel = isGeneralUTC ? NAEnumConverterRes.TimeReferenceUsageValue_UTC_Verbose : NAEnumConverterRes.TimeReferenceUsageValue_GeoLocal_Verbose;
                }
                else
                {
                    generalLabel = isGeneralUTC ? NAEnumConverterRes.TimeReferenceUsageValue_UTC : NAEnumConverterRes.TimeReferenceUsageValue_GeoLocal;
                }
            }

            string inputFieldsLabel = string.Empty;
            if (isFieldsSet)
            {
                if (isVerbose)
                {
                    inputFieldsLabel = isFieldsUTC ? NAEnumConverterRes.TimeReferenceUsageValue_UTC_Verbose : NAEnumConverterRes.TimeReferenceUsageValue_GeoLocal_Verbose;
                }
                else
                {
                    inputFieldsLabel = isFieldsUTC ? NAEnumConverterRes.TimeReferenceUsageValue_UTC : NAEnumConverterRes.TimeReferenceUsageValue_GeoLocal;
                }
            }

            // This is mixed only when both categories are set and disagree. When both are set and
            // agree, the result is the general label alone, because one value covers all inputs.
            bool mixedPropAndFields = (isGeneralSet && isFieldsSet) && (isGeneralUTC != isFieldsUTC);
            // When only the fields flag is set, the label must say it applies just to the fields,
            // so it gets its own format.
            bool fieldsOnly = !isGeneralSet && isFieldsSet;

            string resultString;
            if (mixedPropAndFields)
            {
                // The format takes the general label first and the fields label second.
                resultString = String.Format(NAEnumConverterRes.TimeReferenceUsageValue_HeterogeneousInputTimesFormat2ArgPropertiesAndFieldsUsageValues, 
                                generalLabel, inputFieldsLabel);
            }
            else if (fieldsOnly)
            {
                resultString = String.Format(NAEnumConverterRes.TimeReferenceUsageValue_InputTimesFieldsOnlyFormat1ArgUsageValue, 
                                inputFieldsLabel);
            }
            else
            {
                // This covers a general-only flag and the case where both are set with the same
                // value. For example, GeneralTimeInputsAreUTC combined with
                // IndependentInputDateTimeFieldsAreUTC gives just the UTC label.
                resultString = generalLabel;
            }
            return resultString;
        }

        /// <summary>
        /// Check whether the given combined usage flag has the generic time reference flag for UTC.
        /// </summary>
        /// <param name="combinedUsageFlag">Combined usage flag to test</param>
        /// <returns>Whether general UTC input time reference is represented in the given combined usage flag</returns>
        internal static bool IsGeneralUTCUsageIndicated(NATimeReferenceUsageFlag combinedUsageFlag)
        {
            // HasFlag tests only the UTC bits, so this returns true even when the local bits of
            // the general category are also set. QueryUsageSubFlag would call that same value
            // Undefined.
            return (combinedUsageFlag.HasFlag(NATimeReferenceUsageFlag.GeneralTimeInputsAreUTC));
        }

        /// <summary>
        /// Given the value of a NATimeReferenceTargetCategoryType enum, return the integer bitmask value that can extract
        /// only the enums that pertain to that category
        /// </summary>
        /// <param name="category">NATimeReferenceTargetCategoryType enum value to get bitmask for</param>
        /// <returns>NATimeReferenceUsageFlag integer bitmask value with only matching category-relevant usage flags set</returns>
        static NATimeReferenceUsageFlag QueryUsageMask(NATimeReferenceTargetCategoryType category)
        {
            NATimeReferenceUsageFlag categoryMask;
            switch (category)
            {
                case NATimeReferenceTargetCategoryType.AllTimeInputs:
                case NATimeReferenceTargetCategoryType.ArriveDepartTimeProps:
                    // Both categories read the same general bits, so setting one changes what the
                    // other reads.
                    categoryMask = NATimeReferenceUsageFlag.GeneralTimeInputsBitMask;
                    break;
                case NATimeReferenceTargetCategoryType.IndependentInputDateTimeFields:
                    categoryMask = NATimeReferenceUsageFlag.IndependentInputDateTimeFieldsBitMask;
                    break;
                default:
                    // An unknown category gets the Undefined mask. Callers then produce Undefined
                    // or an empty result, never a category flag.
                    categoryMask = NATimeReferenceUsageFlag.Undefined;
                    break;
            }
            return categoryMask;
        }
    }
}
