/*
 * Quick-launch toggle for feature display. A click runs the view model's enable action, and the
 * checked state binds two-way to the view model's display-features flag. Enabling follows the base
 * rule of a valid video with metadata.
 */
using ArcGIS.Desktop.FullMotionVideo.Controls;
using ArcGIS.Desktop.Framework;
using System.Windows.Data;

namespace ArcGIS.Desktop.FullMotionVideo.QuickLaunch
{
    internal class DisplayFeaturesButton : QLToggleModel
    {
        #region Constructors

        public DisplayFeaturesButton(VideoPaneViewModel vm, QLButtonDefinition definition) : base(vm, definition)
        {
            ClickCmd = new RelayCommand(vm.InvokeEnableDisplayFeatures, CanExecute);
            IsChecked = CreateBinding(nameof(vm.IsDisplayFeaturesEnabled), BindingMode.TwoWay);
        }

        #endregion Constructors
    } //DisplayFeaturesButton
}
