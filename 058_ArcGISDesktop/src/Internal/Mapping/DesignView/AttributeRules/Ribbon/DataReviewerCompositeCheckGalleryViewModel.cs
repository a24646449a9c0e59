using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DesktopService;
using System;
using System.Diagnostics;
using AttributeRuleType = ArcGIS.Core.Data.AttributeRuleType;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules.Ribbon
{
    /// <summary>
    /// View model for the data reviewer composite check gallery
    /// </summary>
    internal class DataReviewerCompositeCheckGalleryViewModel : DataReviewerRulesGalleryViewModel
    {
        private uint _activeTab;

        /// <summary>
        /// Creates the gallery and clears any initial selection.
        /// </summary>
        public DataReviewerCompositeCheckGalleryViewModel() : base(false, true, false, false)
        {
            // Clicks must fire even on the item already shown as selected, because the selection
            // is cleared after every add.
            this.AlwaysFireOnClick = true;

            // clear any initial selection when we show
            this.SelectedIndex = -1;

            this.ClearSelection();
        }

        /// <summary>
        /// Actions to take when the drop down is opened.
        /// </summary>
        protected override void OnDropDownOpened()
        {
        }

        /// <summary>
        /// The update behavior.
        /// </summary>
        /// <remarks>
        /// Reinitializes the gallery when the active pane changes.
        /// </remarks>
        protected override async void OnUpdate()
        {
            base.OnUpdate();

            // Without a Reviewer extension license the gallery is never initialized.
            if (!LicensingUtilities.HasReviewerExtensionLicense(false))
                return;

            // check if tab changed to the attribute rules
            if (_activeTab != FrameworkApplication.Panes.ActivePane.InstanceID)
            {
                await InitializeAsync();
                // The pane id is stored only after initialization completes. _activeTab starts at
                // 0, so the first active pane with a different id triggers initialization.
                _activeTab = (uint)FrameworkApplication.Panes.ActivePane.InstanceID;
            }
        }

        /// <summary>
        /// The on-click behavior.
        /// </summary>
        protected override void OnClick(GalleryItem item)
        {
            Click();
        }

        private void Click()
        {
            var ar = FrameworkApplication.Panes.ActivePane as AttributeRulesPaneViewModel;
            if (ar == null)
                return;

            try
            {
                var otherConditionGalleryItem = (DataReviewerRulesGalleryItem)SelectedItem;

                CompositeAttributeRuleViewModel composite = null;

                //Figure out if the selected rule is a composite or a reviewer rule.
                var cVm = ar.CurrentRules.SelectedRule as CompositeAttributeRuleViewModel;
                // The selected rule is either the composite itself or a reviewer rule that belongs
                // to one. Any other selection leaves composite null, and nothing is added.
                if (cVm != null)
                    composite = cVm;
                else
                {
                    var arVm = ar.CurrentRules.SelectedRule as BaseReviewerAttributeRuleViewModel;
                    if (arVm != null)
                        composite = arVm.Composite;
                }

                if (composite != null)
                {
                    // The third argument is true only for Constraint and Validation rule types.
                    ar.AddCompositeCheck(otherConditionGalleryItem.RuleType, otherConditionGalleryItem.ReviewerRuleType, otherConditionGalleryItem.RuleType == AttributeRuleType.Constraint || otherConditionGalleryItem.RuleType == AttributeRuleType.Validation, composite.Name);
                }

                // clear selection when we're done
                this.SelectedIndex = -1;

                this.ClearSelection();
            }
            catch (Exception ex)
            {
                // Any failure, such as a null or non-reviewer SelectedItem, is only traced. This
                // path returns before the selection is cleared.
                Trace.WriteLine("--- AddDataReviewerRuleGallery : begin ---");
                Trace.WriteLine(ex.Message);
                Trace.WriteLine("--- AddDataReviewerRuleGallery  : end ---");
                return;
            }
        }
    }
}
