/*
 * Extends the add/remove toggle item with an enum category that is set once in the constructor.
 * The name and initial active state pass to the base item unchanged.
 */
using System;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    public class AddRemoveCategoryToggleItem<TEnum> : AddRemoveToggleItem where TEnum : Enum
    {
        public AddRemoveCategoryToggleItem(string name,
                                           TEnum category,
                                           bool isActive)
            : base(name, isActive)
        {
            Category = category;
        }

        public TEnum Category
        {
            get;
        }
    }
}
