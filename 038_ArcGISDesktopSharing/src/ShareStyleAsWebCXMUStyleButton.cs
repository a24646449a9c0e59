/*
 * A context-menu button that opens the sharing pane for the style item the core module reports as
 * its current context item. OnUpdate enables the button only for a custom style whose content has
 * finished loading and whose type ID is not "web_style". ApplyAsync reads the context item again
 * at click time and hands its path to the sharing pane. Both methods get the style through
 * GetSelectedStyle, which looks up the core module on first use.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Sharing;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Sharing
{
    internal class ShareStyleAsWebCXMUStyleButton : Button
    {
        private StyleProjectItem style;
        /// <summary>
        /// Core module cache, filled by the first GetSelectedStyle call and reused on every later
        /// update or click.
        /// </summary>
        private IInternalCoreModule _coreModule;

        public ShareStyleAsWebCXMUStyleButton()
            : base()
        {
        }

        protected override async void OnClick()
        {
            await ApplyAsync();
        }

        /// <summary>
        /// Apply method.
        /// </summary>
        public async Task ApplyAsync()
        {
            // The style is read again here rather than taken from the last OnUpdate, so a context
            // item that is no longer a style just ends the click.
            StyleProjectItem style = GetSelectedStyle();
            if (style == null)
                return;

            await SharingUtilities.OpenSharingPane(SharingType.SharingItem_WebUserGeon,
                style.Path);
        }

        /// <summary>
        /// Set whether the button is enabled.
        /// </summary>
        protected override void OnUpdate()
        {
            // Starts false so that every case not matched below, such as no style or content still
            // loading, leaves the button disabled.
            bool enabled = false;
            base.OnUpdate();
            StyleProjectItem style = GetSelectedStyle();

            if (style != null && !style.IsContentLoading())
            {
                enabled = style.IsCustomStyle;

                if (style.TypeID == "web_style")
                    enabled &= false;
            }

            Enabled = enabled;
        }

        private StyleProjectItem GetSelectedStyle()
        {
            if (_coreModule == null)
                _coreModule =
                  FrameworkApplication.FindModule("esri_core_module")
                  as IInternalCoreModule;

            // The as cast yields null for any context item that is not a StyleProjectItem, and
            // both callers treat that null as nothing to share.
            return _coreModule.GetContextItem() as StyleProjectItem;
        }
    }
}
