/*
 * Pairs a toggle container with an enum category. The category is fixed at construction, next to
 * the name and children handed to the base container.
 */
using System;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    public class AddRemoveCategoryToggleContainerItem<T, TEnum> : AddRemoveToggleContainerItem<T>
        where T : AddRemoveCategoryToggleItem<TEnum>
        where TEnum : Enum
    {
        public AddRemoveCategoryToggleContainerItem(string name, TEnum category, T[] children) : base(name, children)
        {
            Category = category;
        }

        public TEnum Category
        {
            get;
        }
    }
}
