/*
 * Builds a ribbon gallery of workspace commands that comes in either an ortho mapping variant or a
 * reality mapping variant, chosen by the flag passed to the constructor. Each time the drop-down
 * opens, the item list is cleared and rebuilt. The "new workspace" item appears only when the
 * module reports that the matching wizard can be launched, while the add and import items are
 * always added. A click reads the item's string tag and calls the matching module action.
 */
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.DataSourcesRaster
{
    internal abstract class OMRMWorkspaceOptionsGalleryBase : Gallery
    {
        /// <summary>
        /// True selects the reality mapping variant and false the ortho mapping variant. The value
        /// is set only in the constructor.
        /// </summary>
        private bool _isRM = false;

        protected OMRMWorkspaceOptionsGalleryBase(bool rm)
        {
            _isRM = rm;
        }
        protected override void OnDropDownOpened()
        {
            base.OnDropDownOpened();

            // Clearing first keeps items from piling up across openings and lets the "new" item
            // appear or disappear as the module's CanLaunch flags change.
            Clear();

            if ((!_isRM && DataSourcesRasterModule.CanLaunchNewOrthoWorkspaceWizard) || 
                (_isRM && DataSourcesRasterModule.CanLaunchNewRealityWorkspaceWizard))
            {
                // The tag set here must match a case in OnClick. Only the description and icon
                // differ between the variants; the title comes from the ortho mapping resource in
                // both.
                Add( new TaggedGalleryItem<string>(_isRM? "NEW_RMW":"NEW_OMW", OrthoMappingResources.NewOMWks, _isRM ? "RMWorkspaceNew32" : "OrthomappingCreateSubProject32", _isRM ? OrthoMappingResources.NewRMWksDesc : OrthoMappingResources.NewOMWksDesc, "", true));
            }
            Add( new TaggedGalleryItem<string>(_isRM ? "ADD_RMW" : "ADD_OMW", OrthoMappingResources.AddOMWks,  _isRM ? "RMWorkspaceAdd32":"OrthomappingAddSubProjecy32", _isRM ? OrthoMappingResources.AddRMWksDesc:OrthoMappingResources.AddOMWksDesc, "", true));
            Add( new TaggedGalleryItem<string>(_isRM?"IMP_RMW":"IMP_OMW", OrthoMappingResources.ImportOMWks, _isRM ? "RMWorkspaceImport32" :"OrthomappingImport32", _isRM ? OrthoMappingResources.ImportRMWksDesc : OrthoMappingResources.ImportOMWksDesc, "", true));
        }

        protected override async void OnClick(GalleryItem item)
        {
            // An item that is not a TaggedGalleryItem<string> gets an empty tag, which matches no
            // case, so the click does nothing.
            string tag = item is TaggedGalleryItem<string> ? ((TaggedGalleryItem<string>)item).Tag : string.Empty;

            switch (tag)
            {
                case "NEW_OMW": 
                    await DataSourcesRasterModule.LaunchNewOrthoWorkspaceWizard();
                    break;
                case "NEW_RMW": 
                    await DataSourcesRasterModule.LaunchNewRealityWorkspaceWizard();
                    break;
                // The add actions are called without await; the new and import actions are
                // awaited.
                case "ADD_OMW":
                    DataSourcesRasterModule.AddOrthoWorkspaceToProject();
                    break;
                case "ADD_RMW":
                    DataSourcesRasterModule.AddImageMappingWorkspaceToProject();
                    break;
                case "IMP_OMW":
                    await DataSourcesRasterModule.ImportOrthoWorkspaceToProject();
                    break;
                case "IMP_RMW":
                    await DataSourcesRasterModule.ImportImageMappingWorkspaceToProjectWithOptionalConversionAsync();
                    break;
            }
        }
    }

    /// <summary>
    /// Fixes the flag to false, so the gallery shows the ortho mapping items.
    /// </summary>
    internal class OrthoMappingWorkspaceOptionsGallery : OMRMWorkspaceOptionsGalleryBase
    {
        internal OrthoMappingWorkspaceOptionsGallery()
            : base(false)
        {
        }
    }
}
