/*
 * A set of WPF binding converters for the network-analysis screens. They turn enum values into
 * combo-box indices and back, into localized display names, and into automation-name strings that
 * combine several item properties. Each converter is stateless, and most share one input pattern:
 * take an int directly, otherwise try System.Convert.ToInt32, then screen out negative or unmapped
 * values. Bad input usually yields DependencyProperty.UnsetValue, which WPF treats as "no value"
 * and resolves through FallbackValue or the property default. A few converters build on others:
 * the tree-view and units automation names run another converter first, and the point-graphic
 * converter's instance methods call its own static mapping methods.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Data;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Symbology;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.NetworkDataSource;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters
{
    #region ElementDetailsItemType

    /// <summary>
    /// Maps an element-details item type to the int index used by a selector, and maps that index
    /// back to the enum.
    /// </summary>
    [System.Windows.Data.ValueConversionAttribute(typeof(NetworkDatasetElementDetailsItemType), typeof(string))]
    public sealed class ElementDetailsItemTypeToIndexConverter : IValueConverter
    {
        public object Convert(
          object value,
          Type targetType,
          object parameter,
          CultureInfo cultureInfo)
        {
            // Input that ConverterHelper.HasValue rejects becomes UnsetValue, so the target
            // property falls back instead of receiving a bogus index.
            if (!ConverterHelper.HasValue(value)) return DependencyProperty.UnsetValue;

            // Starting value for the cast path. On the parse path, TryParse overwrites it, and on
            // failure sets it to the enum's zero value.
            NetworkDatasetElementDetailsItemType result = NetworkDatasetElementDetailsItemType.TravelAttribute;
            // An enum value or a boxed int is cast straight to the enum. Any other type, such as a
            // string, goes through name parsing below.
            if (value is NetworkDatasetElementDetailsItemType || value is int)
                result = (NetworkDatasetElementDetailsItemType)value;
            else
            {
                try
                {
                    // Enum.TryParse accepts a member name or a numeric string, so both
                    // "TravelAttribute" and "0" parse. A string that fails to parse leaves result
                    // at the enum's zero value, which then faces the same IsDefined check.
                    Enum.TryParse(value?.ToString(), out result);
                }
                catch
                {
                    return DependencyProperty.UnsetValue;
                }
            }

            // Rejects numbers with no named member. For example, a boxed int 99 casts without
            // error but is not defined, so the binding gets UnsetValue rather than index 99.
            if (!Enum.IsDefined(typeof(NetworkDatasetElementDetailsItemType), result)) return DependencyProperty.UnsetValue;

            // The index handed to the target is the enum's numeric value, so item order in the
            // selector must match the enum's numbering.
            return (int)result;
        }

        public object ConvertBack(
          object value,
          Type targetType,
          object parameter,
          CultureInfo cultureInfo)
        {
            if (!ConverterHelper.HasValue(value)) return DependencyProperty.UnsetValue;

            // Holds the incoming selector index. Non-int input is coerced with the binding
            // culture.
            int index = 0;
            if (value is int i)
            {
                index = i;
            }
            else
            {
                try
                {
                    // Convert.ToInt32 parses strings such as "2" and rounds doubles to the nearest
                    // even integer: 2.5 becomes 2 and 3.5 becomes 4. Text that is not a number
                    // throws, and the catch turns that into UnsetValue.
                    index = System.Convert.ToInt32(value, cultureInfo);
                }

                catch
                {
                    return DependencyProperty.UnsetValue;
                }
            }

            // Casting an int to an enum never fails, so the IsDefined test on the next line is
            // what keeps an out-of-range index such as -1 from reaching the source.
            NetworkDatasetElementDetailsItemType lalType = (NetworkDatasetElementDetailsItemType)index;
            if (!Enum.IsDefined(typeof(NetworkDatasetElementDetailsItemType), lalType)) return DependencyProperty.UnsetValue;

            return lalType;
        }
    }
    #endregion

    #region TravelAttributeQueryItemType 
    /// <summary>
    /// Same index mapping as the element-details converter above, applied to
    /// TravelAttributeQueryItemType.
    /// </summary>
    [System.Windows.Data.ValueConversionAttribute(typeof(TravelAttributeQueryItemType), typeof(string))]
    public sealed class TravelAttributeQueryItemTypeToIndexConverter : IValueConverter
    {
        public object Convert(
          object value,
          Type targetType,
          object parameter,
          CultureInfo cultureInfo)
        {
            if (!ConverterHelper.HasValue(value)) return DependencyProperty.UnsetValue;

            // Stays Value only on the cast path. On the parse path, a failed TryParse resets it to
            // the enum's zero value before the IsDefined check.
            TravelAttributeQueryItemType result = TravelAttributeQueryItemType.Value;
            if (value is TravelAttributeQueryItemType || value is int)
                result = (TravelAttributeQueryItemType)value;
            else
            {
                try
                {
                    // Accepts both member names and numeric strings, just as the element-details
                    // converter does.
                    Enum.TryParse(value?.ToString(), out result);
                }
                catch
                {
                    return DependencyProperty.UnsetValue;
                }
            }

            // Undefined numeric values, whether cast from an int or parsed from a number string,
            // end as UnsetValue.
            if (!Enum.IsDefined(typeof(TravelAttributeQueryItemType), result)) return DependencyProperty.UnsetValue;

            return (int)result;
        }

        public object ConvertBack(
          object value,
          Type targetType,
          object parameter,
          CultureInfo cultureInfo)
        {
            if (!ConverterHelper.HasValue(value)) return DependencyProperty.UnsetValue;

            int index = 0;
            if (value is int i)
            {
                index = i;
            }
            else
            {
                try
                {
                    // Strings and other convertible types are parsed using the binding culture. A
                    // failure returns UnsetValue rather than a default member.
                    index = System.Convert.ToInt32(value, cultureInfo);
                }

                catch
                {
                    return DependencyProperty.UnsetValue;
                }
            }

            // Any int casts cleanly, so IsDefined decides whether the index names a real member.
            TravelAttributeQueryItemType lalType = (TravelAttributeQueryItemType)index;
            if (!Enum.IsDefined(typeof(TravelAttributeQueryItemType), lalType)) return DependencyProperty.UnsetValue;

            return lalType;
        }
    }
    #endregion

    #region Travel Mode unit label
    /// <summary>
    /// Produces a units hint for a travel-mode combo-box item by finding the cost attribute that
    /// the travel mode uses as its impedance.
    /// </summary>
    public sealed class TravelModeUnitsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            // Any value that is not a TravelModeComboBoxItem, including null, gets an empty hint
            // rather than UnsetValue.
            if (!(value is TravelModeComboBoxItem comboboxItem))
                return string.Empty;

            // Looks the attribute up by exact name among the analysis context's cost attributes.
            // First throws InvalidOperationException if no cost attribute carries the travel
            // mode's impedance name.
            NDXAttribute cost = NetworkAnalysisTransportationModule.AnalysisContext.GetCostAttributes().First(attribute => attribute.Name == comboboxItem.Model.ImpedanceAttributeName);
            string hint = string.Empty;
            // Attributes whose units domain is None get no hint, so the label shows an empty
            // string rather than a unit.
            if (cost.UnitsDomain != ServiceContract.NDAttributeUnitsDomainType.None)
            {
                // The unit enum is turned into readable text by NAEnumConverter and then placed
                // into the shared units-format resource string.
                hint = string.Format(NetworkElementsExploreDockPaneViewRes.AutomationName_NetworkAttribute_Format1ArgsUnits, NAEnumConverter.UnitTypeToString(cost.Units));
            }

            return hint;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            return ConverterHelper.ThrowConvertBackNotSupported(this);
        }
    }
    #endregion

    #region NALayerFactory & NDDataSource automation name

    /// <summary>
    /// Builds an accessible name for two kinds of ribbon gallery items. Data-source items use their
    /// tooltip, and solve-type factory items use their text followed by their tooltip.
    /// </summary>
    public sealed class NALayerFactoryAndDataSourceAutomationNameConverter : IValueConverter
    {
        private const string Separator = "; ";

        public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            // For a data-source item only the tooltip is used, so an item with an empty tooltip
            // yields an empty name.
            if (value is ActiveNDDataSourceValueGalleryItem activeNDDatasourceValueItem)
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(activeNDDatasourceValueItem.Tooltip);
                return sb.ToString();
            }

            // For a solve-type item with Text "A" and Tooltip "B", the result is "A; B".
            if (value is NALayerOfSolveTypeFactoryGalleryItem solveTypeGalleryItem)
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(solveTypeGalleryItem.Text);
                sb.Append(Separator);
                sb.Append(solveTypeGalleryItem.Tooltip);
                return sb.ToString();
            }
            // Any other item type gets an empty name rather than UnsetValue.
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            return ConverterHelper.ThrowConvertBackNotSupported(this);
        }
    }
    #endregion

    #region NASourceConnectionItem automation name
    /// <summary>
    /// Multi-binding converter that joins up to five caption strings into one automation name. It
    /// can also add two fixed status notes about credits and service limits.
    /// </summary>
    public sealed class NASourceConnectionItemToAutomationNameConverter : IMultiValueConverter
    {
        /// <summary>
        /// Expects at least six bound values: strings at positions 0 to 4 and a bool flag at
        /// position 5. A shorter array throws IndexOutOfRangeException.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            StringBuilder sb = new StringBuilder();

            // appends only when values have value, with separator
            for (int i = 0; i < 5; i++)
            {
                // Only non-empty strings count. Nulls, empty strings and non-string values are
                // skipped without adding a separator, so gaps leave no empty entries.
                if (values[i] is string valueString && !string.IsNullOrEmpty(valueString))
                {
                    // A separator goes only between strings. For inputs "a", "", null, "b", the
                    // result is "a;" + newline + "b".
                    if (sb.Length > 0)
                        sb.Append(Separator);

                    sb.Append(valueString);
                }
            }

            // When the flag is true, both notes are added, each preceded by the separator. If all
            // five strings were empty, the result therefore begins with a separator.
            if (values[5] is bool b && b)
            {
                sb.Append(Separator);
                sb.Append(ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources.NASolveRes.NDDataSource_StatusOfDefault_ConsumesCredits);
                sb.Append(Separator);
                sb.Append(ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources.NASolveRes.NDDataSource_StatusOfDefault_HasServiceLimits);
            }
            return sb.ToString();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo cultureInfo)
        {
            return ConverterHelper.ThrowConvertBackNotSupported(this);
        }

        // separator for multiple byline
        private static readonly string Separator = ";" + System.Environment.NewLine;
    }
    #endregion

    #region PenaltyFactorType
    /// <summary>
    /// Shows the localized name of a penalty factor type. Anything that cannot be read as that enum
    /// falls back to the Undefined name.
    /// </summary>
    public sealed class PenaltyFactorTypeToLocalizedNameConverter : IValueConverter
    {
        #region IValueConverter Method
        public object Convert(
          object value,
          Type targetType,
          object parameter,
          CultureInfo cultureInfo)
        {
            // Null or otherwise rejected input gives UnsetValue before any cast is tried.
            if (!ConverterHelper.HasValue(value)) return DependencyProperty.UnsetValue;

            PenaltyFactorType type = PenaltyFactorType.Undefined;
            try
            {
                // Unboxing succeeds only for a boxed value of the enum or of its underlying type.
                // Anything else, such as a string, throws InvalidCastException, which the catch
                // absorbs.
                type = (PenaltyFactorType)value;
            }
            catch
            { 
                // Failed casts still produce a display string, the one for Undefined, instead of
                // UnsetValue.
                type = PenaltyFactorType.Undefined;
            }

            return PenaltyFactorTypeHelper.ConvertPenaltyFactorTypeToLocalizedName(type);
        }

        public object ConvertBack(
          object value,
          Type targetType,
          object parameter,
          CultureInfo cultureInfo)
        {
            return ConverterHelper.ThrowConvertBackNotSupported(this);
        }
        #endregion

    }
    #endregion

    #region Description for ND Member Renderer Target

    /// <summary>
    /// Shows the localized description of a network-dataset renderer target, given either the enum
    /// or its numeric value.
    /// </summary>
    [ValueConversion(typeof(ArcGIS.Core.CIM.NDSRendererTarget), typeof(string))]
    internal sealed class NetworkDatasetLayerRendererTargetToDescriptionConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(
          object value,
          Type targetType,
          object parameter,
          CultureInfo cultureInfo)
        {
            if (!ConverterHelper.HasValue(value)) return DependencyProperty.UnsetValue;

            // Receives the target's numeric value, taken directly from an int or converted with
            // the binding culture.
            int index = 0;
            if (value is int i)
            {
                index = i;
            }
            else
            {
                try
                {
                    index = System.Convert.ToInt32(value, cultureInfo);
                }

                catch
                {
                    return DependencyProperty.UnsetValue;
                }
            }

            // Negative numbers give an empty string, not UnsetValue, so the control shows blank
            // text rather than its fallback.
            if (index < 0)
                return string.Empty;

            // Non-negative numbers outside the listed targets still get text here, because
            // ToDescription returns the symbology-options header for them.
            string desc = NetworkDatasetLayerRendererTargetToDescriptionConverter.ToDescription((ArcGIS.Core.CIM.NDSRendererTarget)index);

            // Reached only when the chosen resource string is blank.
            if (string.IsNullOrWhiteSpace(desc))
                return DependencyProperty.UnsetValue;

            return desc;

        }

        public object ConvertBack(
          object value,
          Type targetType,
          object parameter,
          CultureInfo culture)
        {
            return ConverterHelper.ThrowConvertBackNotSupported(this);
        }

        /// <summary>
        /// Maps each of the six known renderer targets to its resource string. Any other value,
        /// such as a cast from an unknown number, maps to the symbology-options header, so this
        /// method always returns resource text.
        /// </summary>
        internal static string ToDescription(ArcGIS.Core.CIM.NDSRendererTarget ndsRendererTarget)
        {
            string desc;
            switch (ndsRendererTarget)
            {
                case ArcGIS.Core.CIM.NDSRendererTarget.Edges:
                    desc = NetworkDatasetLayerRendererRes.RendererTarget_Edges;
                    break;
                case ArcGIS.Core.CIM.NDSRendererTarget.UserJunctions:
                    desc = NetworkDatasetLayerRendererRes.RendererTarget_UserJunctions;
                    break;
                case ArcGIS.Core.CIM.NDSRendererTarget.SystemJunctions:
                    desc = NetworkDatasetLayerRendererRes.RendererTarget_SystemJunctions;
                    break;
                case ArcGIS.Core.CIM.NDSRendererTarget.Turns:
                    desc = NetworkDatasetLayerRendererRes.RendererTarget_Turns;
                    break;
                case ArcGIS.Core.CIM.NDSRendererTarget.Traffic:
                    desc = NetworkDatasetLayerRendererRes.RendererTarget_Traffic;
                    break;
                case ArcGIS.Core.CIM.NDSRendererTarget.DirtyAreas:
                    desc = NetworkDatasetLayerRendererRes.RendererTarget_DirtyAreas;
                    break;
                default:
                    desc = NetworkDatasetLayerRendererRes.SymbologyOptionsHeader;
                    break;
            }
            return desc;
        }
        #endregion
    }
    #endregion

    #region Renderer Name

    /// <summary>
    /// Turns a CIM renderer type name string into its localized renderer name.
    /// </summary>
    [ValueConversion(typeof(string), typeof(string))]
    internal sealed class NetworkDatasetLayerRendererTypeToNameConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(
          object value,
          Type targetType,
          object parameter,
          CultureInfo culture)
        {
            // Non-string, null, empty or whitespace input gives UnsetValue without a lookup.
            if (!(value is string strRendererType) || string.IsNullOrWhiteSpace(strRendererType))
                return DependencyProperty.UnsetValue;

            // An unrecognized type name comes back as null, so it ends as UnsetValue through the
            // check that follows.
            string name = NetworkDatasetLayerRendererTypeToNameConverter.ToDescription(strRendererType);

            if (string.IsNullOrWhiteSpace(name))
                return DependencyProperty.UnsetValue;

            return name;
        }

        public object ConvertBack(
          object value,
          Type targetType,
          object parameter,
          CultureInfo culture)
        {
            return ConverterHelper.ThrowConvertBackNotSupported(this);
        }

        internal static string ToDescription(string ndRendererType)
        {
            // The switch compares exact, case-sensitive type names. A differently cased or
            // namespace-qualified name falls to the default case.
            switch (ndRendererType)
            {
                case "CIMNetworkDatasetSimpleRenderer":
                    return NetworkDatasetLayerRendererRes.SimpleRendererName;

                case "CIMRestrictionStatusRenderer":
                    return NetworkDatasetLayerRendererRes.RestrictionStatusRendererName;

                case "CIMNetworkDatasetTrafficRenderer":
                    return NetworkDatasetLayerRendererRes.TrafficRendererName;

                default:
                    return null;
            }
        }
        #endregion
    }
    #endregion

    #region Location Explore Status Name

    /// <summary>
    /// Shows the localized name of a network-location explore status, given its numeric value.
    /// </summary>
    public sealed class LocExploreStatusEnumValueToNameConverter : IValueConverter
    {
        public object Convert(
          object value,
          Type targetType,
          object parameter,
          CultureInfo cultureInfo)
        {
            if (!ConverterHelper.HasValue(value)) return DependencyProperty.UnsetValue;

            // Numeric conversion below uses the current culture, not the cultureInfo argument
            // supplied by the binding.
            CultureInfo neutralCultureInfo = CultureInfo.CurrentCulture;

            int index = 0;
            if (value is int i)
            {
                index = i;
            }
            else
            {
                try
                {
                    index = System.Convert.ToInt32(value, neutralCultureInfo);
                }
                catch
                {
                    return DependencyProperty.UnsetValue;
                }
            }

            // A negative number gives an empty string. Positive numbers without a matching status
            // fall to the Indeterminate text in the switch.
            if (index < 0)
                return string.Empty;

            NetworkLocationExploreStatus exploreStatus = (NetworkLocationExploreStatus)index;

            string localizedName;
            switch (exploreStatus)
            {
                // Each of the five statuses maps one-to-one to a resource string. Indeterminate
                // and the default share the same text.
                case NetworkLocationExploreStatus.Located:
                    localizedName = NAEnumConverterRes.LocExploreStatusLocated;
                    break;
                case NetworkLocationExploreStatus.LocatedOnNotClosest:
                    localizedName = NAEnumConverterRes.LocExploreStatusLocatedOnNotClosest;
                    break;
                case NetworkLocationExploreStatus.LocatedAtOrigin:
                    localizedName = NAEnumConverterRes.LocExploreStatusLocatedAtOrigin;
                    break;
                case NetworkLocationExploreStatus.NotLocated:
                    localizedName = NAEnumConverterRes.LocExploreStatusNotLocated;
                    break;
                case NetworkLocationExploreStatus.Indeterminate:
                    localizedName = NAEnumConverterRes.LocExploreStatusIndeterminate;
                    break;
                default:
                    localizedName = NAEnumConverterRes.LocExploreStatusIndeterminate;
                    break;
            }

            return localizedName;
        }

        public object ConvertBack(
          object value,
          Type targetType,
          object parameter,
          CultureInfo cultureInfo)
        {
            return ConverterHelper.ThrowConvertBackNotSupported(this);
        }
    }
    #endregion

    #region Location Explore Status Enum Value to Location Explore PointGraphic Type Enum Value
    /// <summary>
    /// IValueConverter for converting NetworkLocationExploreStatus to PointGraphicType.
    /// The converter works in both directions.
    /// </summary>
    public sealed class LocExploreStatusEnumValueToPointGraphicTypeEnumValueConverter : IValueConverter
    {
        /// <summary>
        /// Maps each explore status to the point graphic with the same member name. Any value
        /// outside the five named statuses becomes Indeterminate.
        /// </summary>
        public static PointGraphicType Convert(NetworkLocationExploreStatus exploreStatusEnumValue)
        {
            PointGraphicType pointGraphicType;
            switch (exploreStatusEnumValue)
            {
                case NetworkLocationExploreStatus.Located:
                    pointGraphicType = PointGraphicType.Located;
                    break;
                case NetworkLocationExploreStatus.LocatedOnNotClosest:
                    pointGraphicType = PointGraphicType.LocatedOnNotClosest;
                    break;
                case NetworkLocationExploreStatus.LocatedAtOrigin:
                    pointGraphicType = PointGraphicType.LocatedAtOrigin;
                    break;
                case NetworkLocationExploreStatus.NotLocated:
                    pointGraphicType = PointGraphicType.NotLocated;
                    break;
                case NetworkLocationExploreStatus.Indeterminate:
                    pointGraphicType = PointGraphicType.Indeterminate;
                    break;
                default:
                    pointGraphicType = PointGraphicType.Indeterminate;
                    break;
            }

            return pointGraphicType;
        }

        /// <summary>
        /// The reverse mapping, keyed on member names. Unknown graphic types also become
        /// Indeterminate, so for the named members a round trip returns the starting value.
        /// </summary>
        public static NetworkLocationExploreStatus ConvertBack(PointGraphicType pointGraphicTypeEnumValue)
        {
            NetworkLocationExploreStatus exploreStatus;
            switch (pointGraphicTypeEnumValue)
            {
                case PointGraphicType.Located:
                    exploreStatus = NetworkLocationExploreStatus.Located;
                    break;
                case PointGraphicType.LocatedOnNotClosest:
                    exploreStatus = NetworkLocationExploreStatus.LocatedOnNotClosest;
                    break;
                case PointGraphicType.LocatedAtOrigin:
                    exploreStatus = NetworkLocationExploreStatus.LocatedAtOrigin;
                    break;
                case PointGraphicType.NotLocated:
                    exploreStatus = NetworkLocationExploreStatus.NotLocated;
                    break;
                case PointGraphicType.Indeterminate:
                    exploreStatus = NetworkLocationExploreStatus.Indeterminate;
                    break;
                default:
                    exploreStatus = NetworkLocationExploreStatus.Indeterminate;
                    break;
            }

            return exploreStatus;
        }

        #region IValueConverter Method
        public object Convert(
          object value,
          Type targetType,
          object parameter,
          CultureInfo cultureInfo)
        {
            if (!ConverterHelper.HasValue(value)) return DependencyProperty.UnsetValue;

            // As in the name converter, parsing uses the current culture rather than the binding's
            // culture argument.
            CultureInfo neutralCultureInfo = CultureInfo.CurrentCulture;

            int index = 0;
            if (value is int i)
            {
                index = i;
            }
            else
            {
                try
                {
                    index = System.Convert.ToInt32(value, neutralCultureInfo);
                }
                catch
                {
                    return DependencyProperty.UnsetValue;
                }
            }
            // A negative number returns an empty string, not a PointGraphicType, so a target
            // expecting the enum receives a string in that case.
            if (index < 0)
                return string.Empty;

            // Any non-negative int is cast. A number with no named status then reaches the static
            // Convert default and becomes PointGraphicType.Indeterminate.
            NetworkLocationExploreStatus exploreStatusEnumValue = (NetworkLocationExploreStatus)index;

            PointGraphicType pointGraphicTypeEnumValue = LocExploreStatusEnumValueToPointGraphicTypeEnumValueConverter.Convert(exploreStatusEnumValue);
            return pointGraphicTypeEnumValue;
        }

        public object ConvertBack(
          object value,
          Type targetType,
          object parameter,
          CultureInfo cultureInfo)
        {
            // The back direction follows the same steps as Convert: coerce to int, screen out
            // negatives, then cast.
            if (!ConverterHelper.HasValue(value)) return DependencyProperty.UnsetValue;

            CultureInfo neutralCultureInfo = CultureInfo.CurrentCulture;

            int index = 0;
            if (value is int i)
            {
                index = i;
            }
            else
            {
                try
                {
                    index = System.Convert.ToInt32(value, neutralCultureInfo);
                }
                catch
                {
                    return DependencyProperty.UnsetValue;
                }
            }
            // The same negative guard, returning an empty string instead of a status.
            if (index < 0)
                return string.Empty;

            PointGraphicType pointGraphicTypeEnumValue = (PointGraphicType)index;
            // Delegates to the static reverse map, so unknown graphic numbers come back as
            // NetworkLocationExploreStatus.Indeterminate.
            NetworkLocationExploreStatus exploreStatusEnumValue = LocExploreStatusEnumValueToPointGraphicTypeEnumValueConverter.ConvertBack(pointGraphicTypeEnumValue);
            return exploreStatusEnumValue;
        }
        #endregion
    }
    #endregion

    #region NetworkQueryTreeview item automation name
    /// <summary>
    /// Builds the automation name for a network query tree item. It reuses the visible-header
    /// converters and then adjusts the text for container items and for element items.
    /// </summary>
    public sealed class NetworkQueryTreeviewItemAutomationNameConverter : IValueConverter
    {
        #region IValueConverter Method
        public object Convert(
          object value,
          Type targetType,
          object parameter,
          CultureInfo cultureInfo)
        {
            // Container nodes get their header text combined with their item count through a
            // two-argument format resource.
            if (value is ContainerNetworkQueryViewModelBase container)
            {
                NetworkElementContainerQueryItemHeaderConverter elementHeaderConverter = new NetworkElementContainerQueryItemHeaderConverter();
                var newValue = elementHeaderConverter.Convert(value, targetType, parameter, cultureInfo);
                return string.Format(NetworkElementsExploreDockPaneViewRes.NetworkElementsTree_NameAdornedWithItemCountFormat2Arg, newValue, container.ItemCount);
            }
            else if (value is NetworkDatasetElementViewModel)
            {
                // Element nodes reuse the header converter. If it returns something other than a
                // string, control falls through to UnsetValue.
                NetworkElementHeaderConverter elementHeaderConverter = new NetworkElementHeaderConverter();
                if (elementHeaderConverter.Convert(value, targetType, parameter, cultureInfo) is string stringBeforeAddingSpace)
                {
                    // Only the element-ID and object-ID label parts are adjusted. Any other header
                    // text is left as it is.
                    string[] stringsToAddSpace = new string[] {NetworkElementsExploreDockPaneViewRes.NetworkElementsTree_HeaderPartLabel_EID, NetworkElementsExploreDockPaneViewRes.NetworkElementsTree_HeaderPartLabel_OID};
                    foreach (string stringToAddSpace in stringsToAddSpace)
                    {
                        // Puts a period after every character of the label. A label "AB" becomes
                        // "A.B.". The pattern "(.)" does not match newlines, so a newline in a
                        // label gets no period after it.
                        string modified = Regex.Replace(stringToAddSpace, "(.)", "$1.");
                        // The unmodified label is used as a regular-expression pattern, so each of
                        // its occurrences in the header is replaced with the dotted form. Any
                        // regex metacharacters in the label would be read as pattern syntax.
                        stringBeforeAddingSpace = Regex.Replace(stringBeforeAddingSpace, stringToAddSpace, modified);
                    }
                    return stringBeforeAddingSpace;
                }
            }

            return DependencyProperty.UnsetValue;
        }

        public object ConvertBack(
          object value,
          Type targetType,
          object parameter,
          CultureInfo cultureInfo)
        {
            return ConverterHelper.ThrowConvertBackNotSupported(this);
        }
        #endregion

    }
    #endregion

    #region NetworkAttributeUnitsEnumValue To AutomationNameConverter

    /// <summary>
    /// Wraps the localized unit name from NetworkAttributeUnitsEnumValueToLocalizedNameConverter in
    /// the shared units-format string used for automation names.
    /// </summary>
    public sealed class NetworkAttributeUnitsEnumValueToAutomationNameConverter : IValueConverter
    {
        public object Convert(
              object value,
              Type targetType,
              object parameter,
              CultureInfo cultureInfo)
        {
            // The as cast yields null whenever the inner converter returns a non-string, such as
            // UnsetValue.
            string unitName = new NetworkAttributeUnitsEnumValueToLocalizedNameConverter().Convert(value, targetType, parameter, cultureInfo) as string;
            if (unitName != null && !string.IsNullOrWhiteSpace(unitName))
            {
                return string.Format(NetworkElementsExploreDockPaneViewRes.AutomationName_NetworkAttribute_Format1ArgsUnits, unitName);
            }

            // A missing or blank unit name gives an empty string rather than a format string with
            // an empty unit.
            return string.Empty;

        }

        public object ConvertBack(
              object value,
              Type targetType,
              object parameter,
              CultureInfo cultureInfo)
        {
            return ConverterHelper.ThrowConvertBackNotSupported(this);
        }
    }
    #endregion
}
