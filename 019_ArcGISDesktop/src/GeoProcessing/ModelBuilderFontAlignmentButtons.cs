/*
 * Left, center and right text-alignment toggle buttons for ModelBuilder elements, each a
 * FontAlignmentBase fixed to one FontAlignemt value. The button reads its state from the pane's
 * AllElementsAlignmentState, synchronously in OnUpdate and asynchronously in QueryAsync. Both a
 * click and ApplyAsync pass the requested state to SetElementAlignmentStateAsync.
 */
using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core.CommonControls.Ribbon;
using ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder.Events;

namespace ArcGIS.Desktop.GeoProcessing
{
    internal class FontAlignmentBase : ToggleButtonBase
    {
        /// <summary>
        /// Fixed at construction by the subclass; it selects the alignment for every query and
        /// update.
        /// </summary>
        private FontAlignemt _alignAction;

        public FontAlignmentBase(FontAlignemt action)
        {
            _alignAction = action;
        }

        public override Task<bool?> QueryAsync()
        {
            // Reports null, the indeterminate state, until Commands.IsPaneLoaded is true.
            if (Commands.IsPaneLoaded == false)
                return Task.FromResult<bool?>(null);
            return (FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel).AllElementsAlignmentStateAsync(_alignAction);
        }

        public override async Task ApplyAsync(bool isChecked)
        {
            await (FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel).SetElementAlignmentStateAsync(_alignAction, isChecked);
        }

        protected internal override void OnUpdate()
        {
            if (Commands.IsPaneLoaded == false)
                return;

            var pane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
            IsChecked = pane.AllElementsAlignmentState(this._alignAction);
        }

        protected internal override void OnClick()
        {
            if (!(FrameworkApplication.Panes.ActivePane is ModelBuilderPaneViewModel view))
                return;

            // Requests the opposite of the current state, so an unchecked or indeterminate button
            // asks for true; the task is not awaited, so OnClick returns before the change
            // finishes.
            view.SetElementAlignmentStateAsync(this._alignAction, this.IsChecked != true);
        }
    }

    internal class FontLeftJustifyButton : FontAlignmentBase
    {
        public FontLeftJustifyButton() : base(FontAlignemt.Left)
        {
        }
    }

    internal class FontCenterJustifyButton : FontAlignmentBase
    {
        public FontCenterJustifyButton() : base(FontAlignemt.Center)
        {
        }
    }

    internal class FontRightJustifyButton : FontAlignmentBase
    {
        public FontRightJustifyButton() : base(FontAlignemt.Right)
        {
        }
    }
}
