/*
 * Maps a RoadClass value to a localized turn-penalty description for WPF bindings. The lookup is
 * done by the static QueryRoadClassDescription, which other code in the assembly can also call.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	[ValueConversion(typeof(RoadClass), typeof(string))]
	public sealed class RoadClassEnumValueToLocalizedNameConverter : IValueConverter
	{
		#region IValueConverter Members

		public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
		{
			// A null value is shown as RoadClass.None. There is no HasValue check, so any non-null
			// value that cannot be unboxed as RoadClass makes this cast throw.
			RoadClass roadClass = RoadClass.None;
			if (value != null)
				roadClass = (RoadClass)value;

			string description = QueryRoadClassDescription(roadClass);
			// An empty or whitespace description, which comes from an unlisted value, leaves the
			// target unset instead of showing blank text.
			if (!string.IsNullOrWhiteSpace(description))
				return description;

			return System.Windows.DependencyProperty.UnsetValue;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureInfo)
		{
			// One-way only. Unlike the converters that delegate to ConverterHelper, this one
			// throws NotSupportedException itself, naming its runtime type.
			throw new NotSupportedException(this.GetType().Name + " is a OneWay value converter.");
		}

		#endregion

		/// <summary>
		/// Six members have descriptions: None, Primary, Secondary, Major, Local and Any. Any other
		/// value gives string.Empty, which Convert turns into UnsetValue.
		/// </summary>
		internal static string QueryRoadClassDescription(RoadClass roadClass)
		{
			string description;
			switch (roadClass)
			{
				case RoadClass.None:
					description = TravelAttributesPropertyPageViewRes.Evaluator_TurnCategoryPenalty_RoadClassNoneDescription;
					break;

				case RoadClass.Primary:
					description = TravelAttributesPropertyPageViewRes.Evaluator_TurnCategoryPenalty_RoadClassPrimaryDescription;
					break;

				case RoadClass.Secondary:
					description = TravelAttributesPropertyPageViewRes.Evaluator_TurnCategoryPenalty_RoadClassSecondaryDescription;
					break;

				case RoadClass.Major:
					description = TravelAttributesPropertyPageViewRes.Evaluator_TurnCategoryPenalty_RoadClassMajorDescription;
					break;

				case RoadClass.Local:
					description = TravelAttributesPropertyPageViewRes.Evaluator_TurnCategoryPenalty_RoadClassLocalDescription;
					break;

				case RoadClass.Any:
					description = TravelAttributesPropertyPageViewRes.Evaluator_TurnCategoryPenalty_RoadClassAnyDescription;
					break;

				default:
					description = string.Empty;
					break;
			}
			return description;
		}
	}
}
