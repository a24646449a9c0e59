/*
 * Builds a localized description for a turn category item. When
 * UseCustomNoCrossStreetLongitudinalTurnDescription is on and the item crosses no road class,
 * straight-ahead and reverse turns get their own no-cross-street texts. In every other case, and
 * whenever that text is blank, the shared TurnType lookup in
 * TurnTypeEnumValueToLocalizedNameConverter supplies the description.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    [ValueConversion(typeof(TurnCategoryItemViewModel), typeof(string))]
    public sealed class TurnCategoryItemToLocalizedNameConverter : IValueConverter
    {
        #region Constructors
        public TurnCategoryItemToLocalizedNameConverter()
        {
            // The custom wording is off by default, so the plain turn-type description is shown.
            this.UseCustomNoCrossStreetLongitudinalTurnDescription = false;
        }
        #endregion

        #region Properties
        public bool UseCustomNoCrossStreetLongitudinalTurnDescription { get; set; }
        #endregion

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            TurnCategoryItemViewModel turnCategoryItem = value as TurnCategoryItemViewModel;
            // A null value, or one that is not a TurnCategoryItemViewModel, shows as empty text
            // rather than leaving the target unset.
            if (turnCategoryItem == null)
                return string.Empty;

            string description = string.Empty;
            TurnType turnType = turnCategoryItem.TurnType;

            // Both conditions are required: for example, a straight-ahead item whose
            // AcrossRoadClass is Primary skips this block and gets the ordinary straight-ahead
            // description.
            if (this.UseCustomNoCrossStreetLongitudinalTurnDescription && turnCategoryItem.AcrossRoadClass == RoadClass.None)
            {
                // Left and Right have no custom text, so description stays empty and the fallback
                // below handles them.
                switch (turnType)
                {
                    case TurnType.StraightAhead:
                        {
                            description = TravelAttributesPropertyPageViewRes.Evaluator_TurnCategoryPenalty_TurnTypeStraightAheadNoCrossStreetDescription;
                            break;
                        }
                    case TurnType.Reverse:
                        {
                            description = TravelAttributesPropertyPageViewRes.Evaluator_TurnCategoryPenalty_TurnTypeReverseNoCrossStreetDescription;
                            break;
                        }
                }

                // Only the custom texts pass through AdornBidirectionalPunctuation; fallback
                // descriptions are returned exactly as the lookup gives them.
                if (!string.IsNullOrWhiteSpace(description))
                    description = StringUtility.AdornBidirectionalPunctuation(description, false);
            }
            if (string.IsNullOrWhiteSpace(description))
                description = TurnTypeEnumValueToLocalizedNameConverter.QueryTurnTypeDescription(turnType);

            if (!string.IsNullOrWhiteSpace(description))
                return description;

            // Reached only when both the custom text and the fallback are blank, for example for
            // an undefined TurnType.
            return System.Windows.DependencyProperty.UnsetValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            throw new NotSupportedException(this.GetType().Name + " is a OneWay value converter.");
        }

        #endregion
    }
}
