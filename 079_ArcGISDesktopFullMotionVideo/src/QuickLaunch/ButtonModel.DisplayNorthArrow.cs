/*
 * Quick-launch toggle for the north arrow. A click runs the view model's enable action, and the
 * checked state binds two-way to the view model's north-arrow flag. Enabling follows the base rule
 * of a valid video with metadata.
 */
using ArcGIS.Desktop.FullMotionVideo.Controls;
using ArcGIS.Desktop.Framework;
using System.Windows.Data;

namespace ArcGIS.Desktop.FullMotionVideo.QuickLaunch
{
    internal class DisplayNorthArrowButton : QLToggleModel
    {
        #region Constructors

        public DisplayNorthArrowButton(VideoPaneViewModel vm, QLButtonDefinition definition) : base(vm, definition)
        {
            ClickCmd = new RelayCommand(vm.InvokeEnableDisplayNorthArrow, CanExecute);
            IsChecked = CreateBinding(nameof(vm.IsDisplayNorthArrowEnabled), BindingMode.TwoWay);
        }

        #endregion Constructors
    } //DisplayNorthArrowButton
}
