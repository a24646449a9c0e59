/*
 * Bold, italic and underline toggle buttons for ModelBuilder elements, each a FontStyleBase fixed
 * to one FontStyleCommand value. Their state comes from the pane's AllElementsStyleState,
 * synchronously in OnUpdate and asynchronously in QueryAsync. ApplyAsync calls
 * SetElementStyleStateAsync, and a click calls SetElemenStyleStateAsync with the inverted state.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core.CommonControls.Ribbon;
using ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder.Events;

namespace ArcGIS.Desktop.GeoProcessing
{
    internal class FontStyleBase : ToggleButtonBase
    {
        /// <summary>
        /// Fixed at construction by the subclass; it selects the style for every query, update and
        /// change.
        /// </summary>
        private FontStyleCommand _styleAction;
        #region "methods"

        public FontStyleBase(FontStyleCommand action)
        {
            _styleAction = action;
        }

        public override Task<bool?> QueryAsync()
        {
            var view = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
            // Null, the indeterminate state, when the active pane is not a ModelBuilder pane.
            if (view == null)
                return Task.FromResult<bool?>(null);
            return view.AllElementsStyleStateAsync(_styleAction);
        }

        public override async Task ApplyAsync(bool isChecked)
        {
            if (!(FrameworkApplication.Panes.ActivePane is ModelBuilderPaneViewModel view))
                return;
            await view.SetElementStyleStateAsync(_styleAction, isChecked);
        }
        #endregion "methods"

        protected internal override void OnUpdate()
        {
            // With no ModelBuilder pane active, IsChecked keeps its last value.
            if (!(FrameworkApplication.Panes.ActivePane is ModelBuilderPaneViewModel view))
                return;

            IsChecked = view.AllElementsStyleState(this._styleAction);
            return;
        }

        protected internal override void OnClick()
        {
            if (!(FrameworkApplication.Panes.ActivePane is ModelBuilderPaneViewModel view))
                return;

            // Requests the opposite of the current state, so an unchecked or indeterminate button
            // asks for true; the task is not awaited.
            view.SetElemenStyleStateAsync(this._styleAction, this.IsChecked != true);
        }
    }

    internal class FontBoldButton : FontStyleBase
    {
        public FontBoldButton() : base(FontStyleCommand.Bold)
        {
        }
    }

    internal class FontItalicButton : FontStyleBase
    {
        public FontItalicButton() : base(FontStyleCommand.Italic)
        {
        }
    }

    internal class FontUnderlineButton : FontStyleBase
    {
        public FontUnderlineButton() : base(FontStyleCommand.Underline)
        {
        }
    }
}
