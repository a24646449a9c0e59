/*
 * Base for sub pages that edit one item instead of a list, exposing it through an ICollectionView.
 * Its CanEditItem flag ignores assignments in test mode, like the list page flags, so it then
 * stays false. UninitializeSubPage does nothing, and the status is the generic base status
 * unchanged.
 */
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using System.Linq.Expressions;
using System.ComponentModel;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    #region TravelAttributesSingleItemSubPageBase

    internal abstract class TravelAttributesSingleItemSubPageBase : TravelAttributesGenericSubPageBase
    {
        private ViewModelBase _item;
        private bool _useItem;

        protected TravelAttributesSingleItemSubPageBase(TravelAttributesSubPageType subPageType, 
                                                     TravelAttributesPropertyPage parentPage, 
                                                     string helpTopicID)
            : base(subPageType, parentPage, helpTopicID)
        {
        }

        public ICollectionView Item { get; set; }
        public ViewModelBase UseItem { get; set; }

        // CanEditItem

        private bool _canEditItem;

        public bool CanEditItem
        {
            get { return _canEditItem; }
            set
            {
                if (FrameworkApplication.TestMode == true)
                {
                    return;
                }
                
                SetProperty(ref _canEditItem, value, () => CanEditItem);
            }
        }
        
        public override void UninitializeSubPage()
        {
        }

        internal override void UpdateStatus()
        {
            base.UpdateStatus();
        }
    }

    #endregion TravelAttributesSingleItemSubPageBase
}
