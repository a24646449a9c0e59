/*
 * Wraps a travel mode category value for display, storing it in Model. It derives an upper-case
 * keyword, a localized name and an image resource key for the 24x16 size. Static helpers map
 * between keywords, category values and localized names, and unknown keywords are treated as
 * Other.
 */
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;
using System;
using System.Collections.Generic;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    #region TravelModeCategoryViewModel

    public class TravelModeCategoryViewModel : ViewModelBase, IComparable
    {
        public TravelModeCategoryViewModel(TravelModeCategoryType categoryType)
        {
            Model = categoryType;

            LocalizedName = ConvertTravelModeCategoryTypeToLocalizedName(categoryType);
            ImageResourceKey = TravelAttributeImageResourceUtility.TravelModeCategoryTypeToImageResourceKey(categoryType, "24x16");
        }

        public TravelModeCategoryType Type
        {
            // This is a cast of Model and is valid as long as Model holds the category passed to
            // the constructor.
            get { return (TravelModeCategoryType)Model; }
        }

        public string Keyword
        {
            // For example, Automobile gives "AUTOMOBILE", which
            // ConvertTravelModeCategoryKeywordToType parses back because parsing ignores case.
            get { return Type.ToString().ToUpperInvariant(); }
        }

        public string LocalizedName { get; set; }

        public string ImageResourceKey { get; set; }

        int IComparable.CompareTo(object obj)
        {
            // An argument that is not a category view model is passed on as null, and the ordering
            // is left to TravelModeCategoryTypeEnumManager.
            return TravelModeCategoryTypeEnumManager.Compare(this, obj as TravelModeCategoryViewModel);
        }

        public static TravelModeCategoryType ConvertTravelModeCategoryKeywordToType(string categoryKeyword)
        {
            TravelModeCategoryType type;
            // Null, empty or unparsable keywords all give Other, so the method always returns a
            // category.
            if (string.IsNullOrEmpty(categoryKeyword) || Enum.TryParse(categoryKeyword, ignoreCase: true, result: out type) == false)
            {
                type = TravelModeCategoryType.Other;
            }
            return type;
        }

        public static string ConvertTravelModeCategoryTypeToLocalizedName(TravelModeCategoryType categoryType)
        {
            string localizedName;
            // A category missing from the dictionary gets an empty name instead of an exception.
            if (GetTravelModeCategoryTypeToLocalizedNameDictionary().TryGetValue(categoryType, out localizedName) == false)
            {
                localizedName = string.Empty;
            }
            return localizedName;
        }

        public static Dictionary<TravelModeCategoryType, string> GetTravelModeCategoryTypeToLocalizedNameDictionary()
        {
            // A new four-entry dictionary is built on each call, so a caller can change the result
            // without affecting later calls.
            return new Dictionary<TravelModeCategoryType, string>()
            {
                { TravelModeCategoryType.Other,      TravelAttributesPropertyPageViewRes.TravelModeCategoryOther },
                { TravelModeCategoryType.Automobile, TravelAttributesPropertyPageViewRes.TravelModeCategoryAutomobile },
                { TravelModeCategoryType.Walk,       TravelAttributesPropertyPageViewRes.TravelModeCategoryWalk },
                { TravelModeCategoryType.Truck,      TravelAttributesPropertyPageViewRes.TravelModeCategoryTruck }
            };
        }

        public static Dictionary<string, TravelModeCategoryType> GetTravelModeCategoryLocalizedNameToTypeDictionary()
        {
            // Provides a lookup from localized name to category, built from a fresh copy of the
            // forward dictionary.
            return ConverterHelper.GetReversedDictionary(GetTravelModeCategoryTypeToLocalizedNameDictionary());
        }
    }

    #endregion TravelModeCategoryViewModel
}
