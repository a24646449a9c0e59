/*
 * Quick-launch toggle for the chip frame. Both of the view model's chip-frame actions go to a
 * DoubleClickHandler, and the command calls that handler's Click to pick between them. The checked
 * state follows the bounding box utility rather than the view model.
 */
using ArcGIS.Desktop.FullMotionVideo.Controls;
using ArcGIS.Desktop.FullMotionVideo.Utilities;
using ArcGIS.Desktop.Framework;
using System;

namespace ArcGIS.Desktop.FullMotionVideo.QuickLaunch
{
    internal class ChipFrameButton : QLToggleModel
    {
        #region Fields

        private readonly DoubleClickHandler _handler;

        #endregion Fields

        #region Constructors

        public ChipFrameButton(VideoPaneViewModel vm, QLButtonDefinition definition) : base(vm, definition)
        {
            var chipFrame = vm.BoundingBoxUtility;
            _handler = new DoubleClickHandler(new Action(vm.InvokeEnableChipFrame),
                                              new Action(vm.InvokeEnablePersistantChipFrame));
            ClickCmd = new RelayCommand(_handler.Click, CanExecute);
            // One-way: the button only shows the chip frame state, and only the click actions
            // change it.
            IsChecked = CreateBinding(nameof(chipFrame.IsChipFrameEnabled), System.Windows.Data.BindingMode.OneWay, chipFrame);
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Replaces the base metadata rule: any video that reports HasVideo qualifies, and a null
        /// view model or video gives false.
        /// </summary>
        protected override bool CanExecute() => _vm?.Video?.HasVideo ?? false;

        #endregion Methods
    } //ChipFrameButton
}
