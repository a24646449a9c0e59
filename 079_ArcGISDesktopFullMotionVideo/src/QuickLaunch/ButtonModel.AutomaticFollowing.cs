/*
 * Quick-launch toggle for automatic following. A click runs the view model's enable action, and
 * the checked state binds to the view model's automatic-following flag.
 */
using ArcGIS.Desktop.FullMotionVideo.Controls;
using ArcGIS.Desktop.Framework;
using System.Windows.Data;

namespace ArcGIS.Desktop.FullMotionVideo.QuickLaunch
{
    internal class AutomaticFollowingButton : QLToggleModel
    {
        #region Constructors

        public AutomaticFollowingButton(VideoPaneViewModel vm, QLButtonDefinition definition)
            : base(vm, definition)
        {
            ClickCmd = new RelayCommand(vm.InvokeEnableAutomaticFollowing, CanExecute);
            // The binding is two-way, so the toggle can write the flag back as well as show it.
            IsChecked = CreateBinding(nameof(vm.IsAutomaticFollowingEnabled), BindingMode.TwoWay);
        }

        #endregion Constructors
    } //AutomaticFollowingButton
}
