using System;
using ArcGIS.Core.Data;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.Internal.Layouts.TOC
{
    internal class TOCScaleBarViewModel : TOCElementViewModel
    {
        public TOCScaleBarViewModel(ScaleBar scaleBar, ITreeViewRootNode root, TreeViewItemViewModel parent)
            : base(scaleBar, root, parent)
        {
        }

        /// <summary>
        /// Only a dual scale bar result leads to a swap; after any other style change this item
        /// stays as it is.
        /// </summary>
        internal override void OnElementStyleUpdated()
        {
            //If we just changed from single->dual, we need to swap the view models
            if (Element?.CIMElement is CIMDualScaleBar)
            {
                //changing from single to dual
                TOCElementViewModel newDualItem = ElementItemViewModelFactory.Create(Element, LayoutViewInternal, Root, this);

                // -1 means no swap: it stays so when this item is not found in Parent.Children.
                int i = Parent.Children.IndexOf(this);

                if (newDualItem != null && i >= 0)
                {
                    //swap out and back in. That will force the TOC to refresh
                    Parent.Children.RemoveAt(i);
                    // Inserting at the same index keeps the entry's place among its siblings.
                    Parent.Children.Insert(i, newDualItem);

                    //We just replaced this viewmodel with a new one.
                    //Some of the source CIMelements that bind to the UI might not get updated, so we need to force a TOC refresh
                    NotifyPropertyChanged(nameof(HasParts));
                }
            }
        }

        //Used to determine whether or not we can expand a given Scale Bar view element -
        //allow to be expanded in the case where scalebar is configured as dual ScaleBar(so it has parts)
        internal override bool HasParts => Element.CIMElement is CIMDualScaleBar;
    }
}
