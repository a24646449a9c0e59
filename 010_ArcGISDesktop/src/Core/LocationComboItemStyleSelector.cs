/*
 * Chooses a WPF style for each location combo item by its runtime type name, from four settable
 * styles; path items are further split on IsTopItem, and other types fall back to the base
 * selector.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Core
{
    class LocationComboItemStyleSelector : StyleSelector
    {
        public Style PathLocationStyle { get; set; }

        public Style PathLocationStyleTopItem { get; set; }

        public Style DefaultPathLocationStyle { get; set; }

        public Style PortalLocationStyle { get; set; }

        public override Style SelectStyle(object item, DependencyObject container)
        {
            Style result = null;

            // Exact simple-name match: subclasses take the default branch, and a null item throws
            // here.
            switch(item.GetType().Name)
            {
                case "ProjectLocationPath":
                    // A same-named type from another namespace fails this pattern and gets
                    // PathLocationStyle.
                    result = (item is ProjectLocationPath path && path.IsTopItem) 
                        ? PathLocationStyleTopItem : PathLocationStyle;
                    break;
                case "ProjectLocationPathDefault":
                    result = DefaultPathLocationStyle;
                    break;
                case "ProjectLocationPortal":
                    result = PortalLocationStyle;
                    break;
                default:
                    result = base.SelectStyle(item, container);
                    break;
            }

            return result;
        }
    }
}
