/*
 * Maps a TurnType to a localized turn-penalty description. The static QueryTurnTypeDescription
 * also serves as the fallback for turn category items.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	[ValueConversion(typeof(TurnType), typeof(string))]
	public sealed class TurnTypeEnumValueToLocalizedNameConverter : IValueConverter
	{
		#region IValueConverter Members

		public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
		{
			// A null value shows the straight-ahead description. Non-null values are unboxed
			// directly with no HasValue check, so a value that cannot be unboxed as TurnType makes
			// the cast throw.
			TurnType turnType = TurnType.StraightAhead;
			if (value != null)
				turnType = (TurnType)value;

			string description = QueryTurnTypeDescription(turnType);
			// Blank results, which come from unlisted turn types, leave the target unset.
			if (!string.IsNullOrWhiteSpace(description))
				return description;

			return System.Windows.DependencyProperty.UnsetValue;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureInfo)
		{
			throw new NotSupportedException(this.GetType().Name + " is a OneWay value converter.");
		}

		#endregion

		internal static string QueryTurnTypeDescription(TurnType turnType)
		{
			string description;

			// Right, Left, StraightAhead and Reverse are the only described types; any other value
			// returns string.Empty at once.
			switch (turnType)
			{
				case TurnType.Right:
					description = TravelAttributesPropertyPageViewRes.Evaluator_TurnCategoryPenalty_TurnTypeRightDescription;
					break;

				case TurnType.Left:
					description = TravelAttributesPropertyPageViewRes.Evaluator_TurnCategoryPenalty_TurnTypeLeftDescription;
					break;

				case TurnType.StraightAhead:
					description = TravelAttributesPropertyPageViewRes.Evaluator_TurnCategoryPenalty_TurnTypeStraightAheadDescription;
					break;

				case TurnType.Reverse:
					description = TravelAttributesPropertyPageViewRes.Evaluator_TurnCategoryPenalty_TurnTypeReverseDescription;
					break;

				default:
					return string.Empty;
			}

			return description;
		}
	}
}
