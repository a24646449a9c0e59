/*
 * Maps a CodeInserterCategory value to a localized display name for WPF bindings, choosing a
 * plural or a singular resource string. The instance Convert turns the bound value into an int,
 * casts it to the enum, and passes it with the Plural setting to the static Convert. Other code
 * can also call the static Convert directly. Binding back is not supported.
 */
using System;
using System.Globalization;

using System.Windows;
using System.Windows.Data;

using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	/// <summary>
	/// The attribute declares the source and target types for WPF tooling. Convert itself also
	/// accepts a plain int, or any value System.Convert.ToInt32 can turn into one.
	/// </summary>
	[ValueConversion(typeof(CodeInserterCategory), typeof(string))]
	public sealed class CodeInserterCategoryToLocalizedNameConverter : IValueConverter
	{
		#region Constructors
		public CodeInserterCategoryToLocalizedNameConverter()
		{
			// Plural defaults to true, so a converter declared in XAML without setting it yields
			// plural names, such as the Solutions string rather than Solution.
			this.Plural = true;
		}
		#endregion

		#region Properties
		public bool Plural { get; set; }
		#endregion

		#region IValueConverter Members

		public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
		{
			// Values rejected by ConverterHelper.HasValue leave the target unset instead of
			// showing an empty name.
			if (!ConverterHelper.HasValue(value))
				return System.Windows.DependencyProperty.UnsetValue;

			// The culture comes from the current thread, not from the cultureInfo argument the
			// binding supplies, so numeric strings are parsed under the thread's current culture.
			CultureInfo currentCulture = CultureInfo.CurrentCulture;

			int intValue = 0;
			// A boxed int is used as is. Any other value, such as a boxed enum or the string "3",
			// goes through System.Convert.ToInt32, which rounds a double to the nearest even
			// integer on ties (2.5 gives 2).
			if (value is int)
				intValue = (int)value;

			else
			{
				try
				{
					intValue = System.Convert.ToInt32(value, currentCulture);
				}
				catch
				{
					// Any conversion exception, for instance from a non-numeric string or a number
					// beyond the Int32 range, leaves the target unset rather than failing the
					// binding.
					return DependencyProperty.UnsetValue;
				}
			}

			// The cast does not check that the integer is a defined member, so undefined values
			// fall to the default case and produce an empty string.
			return Convert((CodeInserterCategory)intValue, this.Plural);
		}

		public static string Convert(CodeInserterCategory enumValue, bool plural)
		{
			string localizedName;
			// All has one name whatever plural says; each of the other ten named categories picks
			// its plural or singular resource. Values outside these cases yield string.Empty, not
			// UnsetValue.
			switch (enumValue)
			{
				case CodeInserterCategory.All:
					localizedName = TravelAttributesPropertyPageViewRes.Evaluator_ScriptBuilder_CodeInserterCategory_All;
					break;

				case CodeInserterCategory.Solution:
					localizedName = plural
						? TravelAttributesPropertyPageViewRes.Evaluator_ScriptBuilder_CodeInserterCategory_Solutions
						: TravelAttributesPropertyPageViewRes.Evaluator_ScriptBuilder_CodeInserterCategory_Solution;
					break;

				case CodeInserterCategory.Turn:
					localizedName = plural
						? TravelAttributesPropertyPageViewRes.Evaluator_ScriptBuilder_CodeInserterCategory_Turns
						: TravelAttributesPropertyPageViewRes.Evaluator_ScriptBuilder_CodeInserterCategory_Turn;
					break;

				case CodeInserterCategory.Junction:
					localizedName = plural
						? TravelAttributesPropertyPageViewRes.Evaluator_ScriptBuilder_CodeInserterCategory_Junctions
						: TravelAttributesPropertyPageViewRes.Evaluator_ScriptBuilder_CodeInserterCategory_Junction;
					break;

				case CodeInserterCategory.Edge:
					localizedName = plural
						? TravelAttributesPropertyPageViewRes.Evaluator_ScriptBuilder_CodeInserterCategory_Edges
						: TravelAttributesPropertyPageViewRes.Evaluator_ScriptBuilder_CodeInserterCategory_Edge;
					break;

				case CodeInserterCategory.GlobalFunction:
					localizedName = plural
						? TravelAttributesPropertyPageViewRes.Evaluator_ScriptBuilder_CodeInserterCategory_GlobalFunctions
						: TravelAttributesPropertyPageViewRes.Evaluator_ScriptBuilder_CodeInserterCategory_GlobalFunction;
					break;

				case CodeInserterCategory.Enum:
					localizedName = plural
						? TravelAttributesPropertyPageViewRes.Evaluator_ScriptBuilder_CodeInserterCategory_Enums
						: TravelAttributesPropertyPageViewRes.Evaluator_ScriptBuilder_CodeInserterCategory_Enum;
					break;

				case CodeInserterCategory.Snippet:
					localizedName = plural
						? TravelAttributesPropertyPageViewRes.Evaluator_ScriptBuilder_CodeInserterCategory_Snippets
						: TravelAttributesPropertyPageViewRes.Evaluator_ScriptBuilder_CodeInserterCategory_Snippet;
					break;

				case CodeInserterCategory.Numeric:
					localizedName = plural
						? TravelAttributesPropertyPageViewRes.Evaluator_ScriptBuilder_CodeInserterCategory_Numerics
						: TravelAttributesPropertyPageViewRes.Evaluator_ScriptBuilder_CodeInserterCategory_Numeric;
					break;

				case CodeInserterCategory.Text:
					localizedName = plural
						? TravelAttributesPropertyPageViewRes.Evaluator_ScriptBuilder_CodeInserterCategory_Texts
						: TravelAttributesPropertyPageViewRes.Evaluator_ScriptBuilder_CodeInserterCategory_Text;
					break;

				case CodeInserterCategory.Other:
					localizedName = plural
						? TravelAttributesPropertyPageViewRes.Evaluator_ScriptBuilder_CodeInserterCategory_Others
						: TravelAttributesPropertyPageViewRes.Evaluator_ScriptBuilder_CodeInserterCategory_Other;
					break;

				default:
					localizedName = string.Empty;
					break;
			}

			return localizedName;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureInfo)
		{
			// One-way only: reverse conversion is delegated to
			// ConverterHelper.ThrowConvertBackNotSupported.
			return ConverterHelper.ThrowConvertBackNotSupported(this);
		}

		#endregion
	}
}
