/*
 * WPF value converters that turn terrain-wizard enum values into localized strings for XAML
 * bindings. The generic base class type-checks the bound value and hands it to a per-enum
 * ConvertEnumToString, falling back to NullValueString. EnumToDisplayAttributeConverter reads
 * DisplayAttribute names through reflection instead, and the two pyramid-type converters choose
 * column header text. Every ConvertBack returns Binding.DoNothing, so these bindings never write
 * back to the source.
 */
using System;
using System.Reflection;
using System.ComponentModel.DataAnnotations;
using System.Windows.Data;
using System.Globalization;

using ArcGIS.Core.Data.Analyst3D;
using ArcGIS.Desktop.Internal.Analyst3D.LocalResources;

namespace ArcGIS.Desktop.Internal.Analyst3D.Wizards.TerrainWizard
{
    /// <summary>
    /// Subclasses supply only the per-value mapping; the type check and the fallback for values of
    /// the wrong type live here.
    /// </summary>
    internal abstract class EnumToStringConverter<T> : IValueConverter where T : Enum
    {
        public abstract string ConvertEnumToString(T enumVal);

        /// <summary>
        /// Returned whenever the bound value is not a T, including null. It can be set from XAML
        /// and defaults to an empty string.
        /// </summary>
        public virtual string NullValueString { get; set; } = "";

        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The pattern match fails for null and for any other enum type, so ConvertEnumToString
            // always receives a real T.
            if (value is T item)
                return ConvertEnumToString(item);

            return NullValueString;
        }
        public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => Binding.DoNothing;
    }

    internal class TerrainWindowSizeMethodToStringConverter : EnumToStringConverter<TerrainWindowSizeMethod>
    {
        public override string ConvertEnumToString(TerrainWindowSizeMethod enumVal)
        {
            switch (enumVal)
            {
                case TerrainWindowSizeMethod.MinZ:
                    return LocalResources.TerrainWizard.WindowSizeMethod_MinZ;
                case TerrainWindowSizeMethod.MaxZ:
                    return LocalResources.TerrainWizard.WindowSizeMethod_MaxZ;
                case TerrainWindowSizeMethod.ZMinZMax:
                    return LocalResources.TerrainWizard.WindowSizeMethod_MinMaxZ;
                case TerrainWindowSizeMethod.ZAverage:
                    return LocalResources.TerrainWizard.WindowSizeMethod_MeanZ;
            }
            // An enum value with no case, such as an integer cast to the enum, gives an empty
            // string rather than NullValueString.
            return "";
        }
    }

    internal class TerrainZThresholdStrategyToStringConverter : EnumToStringConverter<TerrainZThresholdStrategy>
    {
        public override string ConvertEnumToString(TerrainZThresholdStrategy enumVal)
        {
            switch (enumVal)
            {
                case TerrainZThresholdStrategy.Mild:
                    return LocalResources.TerrainWizard.SecondaryThinningMethod_Mild;
                case TerrainZThresholdStrategy.Moderate:
                    return LocalResources.TerrainWizard.SecondaryThinningMethod_Moderate;
                case TerrainZThresholdStrategy.Strong:
                    return LocalResources.TerrainWizard.SecondaryThinningMethod_Strong;
            }
            // As in the window-size converter, an unlisted value gives an empty string.
            return "";
        }
    }

    /// <summary>
    /// Convert enum to a description. This would work for any enumType, as it uses 
    /// MemberInfo and DisplayAttribute, but it must be contained in a class derived from
    /// IValueConverter in order to use in this way in XAMl.
    /// </summary>
    internal class EnumToDisplayAttributeConverter : IValueConverter
    {
        private static string GetDescription(Type type, string fieldName)
        {
            // Null inputs give an empty string instead of throwing.
            if (type == null || fieldName == null)
                return String.Empty;

            // The enum member is found by its field name. The null-conditional gives null when no
            // field has that name, for example a combined flags value whose ToString is a
            // comma-separated list.
            var info = type.GetField(fieldName)?
                .GetCustomAttributes(typeof(DisplayAttribute), false);

            // The first DisplayAttribute's GetName is used, which can return a localized name from
            // a resource type. Without the attribute, the member name itself is shown.
            if (info is DisplayAttribute[] itemsInfo && info.Length > 0)
                return itemsInfo[0].GetName();

            return fieldName;
        }
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only enum values bound to a string target are translated; any other value or target
            // type passes through unchanged.
            if (value is Enum && targetType == typeof(string))
                return GetDescription(value.GetType(), value.ToString());
            else
                return value;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => Binding.DoNothing;
    }
    internal class PyramidTypeToStartColumnHeader : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only ZTolerance selects the Z tolerance header; every other value, including null,
            // gets the window-size header.
            return value is TerrainPyramidType pyramidType && pyramidType == TerrainPyramidType.ZTolerance
               ? TerrainDatasetRes.DataSource_Min_Z_Tolerance
                : TerrainDatasetRes.DataSource_Min_Window_Size;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => Binding.DoNothing;
    }

    internal class PyramidTypeToEndColumnHeader : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Uses the same choice as the start-column converter, but returns the maximum headers.
            return value is TerrainPyramidType pyramidType && pyramidType == TerrainPyramidType.ZTolerance
               ? TerrainDatasetRes.DataSource_Max_Z_Tolerance
                : TerrainDatasetRes.DataSource_Max_Window_Size;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => Binding.DoNothing;
    }
}
