using System;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    /// <summary>
    /// A travel mode category with its localized name. The keyword of a category is the
    /// upper-case name of its enum value (AUTOMOBILE, WALK, TRUCK, OTHER).
    /// </summary>
    public sealed class ModeCategoryDescriptor
    {
        public ModeCategoryDescriptor(ModeCategory enumValue)
        {
            EnumValue = enumValue;
            switch (enumValue)
            {
                case ModeCategory.Automobile:
                    LocalizedName = TravelAttributesPropertyPageViewRes.TravelModeCategoryAutomobile;
                    break;
                case ModeCategory.Walk:
                    LocalizedName = TravelAttributesPropertyPageViewRes.TravelModeCategoryWalk;
                    break;
                case ModeCategory.Truck:
                    LocalizedName = TravelAttributesPropertyPageViewRes.TravelModeCategoryTruck;
                    break;
                default:
                    LocalizedName = TravelAttributesPropertyPageViewRes.TravelModeCategoryOther;
                    break;
            }
        }

        public ModeCategory EnumValue { get; }

        public string LocalizedName { get; }

        /// <summary>
        /// A null, empty or unknown keyword gives Other.
        /// </summary>
        public static ModeCategory ConvertKeywordToModeCategory(string keyword)
        {
            if (!string.IsNullOrEmpty(keyword)
                && Enum.TryParse(keyword.Trim(), true, out ModeCategory category)
                && Enum.IsDefined(typeof(ModeCategory), category))
            {
                return category;
            }
            return ModeCategory.Other;
        }
    }
}
