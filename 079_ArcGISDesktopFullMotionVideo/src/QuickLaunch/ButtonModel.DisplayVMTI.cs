/*
 * Quick-launch toggle for VMTI display whose checked state binds two-way to the view model's VMTI
 * flag.
 */
using ArcGIS.Desktop.FullMotionVideo.Controls;
using ArcGIS.Desktop.Framework;
using System.Windows.Data;

namespace ArcGIS.Desktop.FullMotionVideo.QuickLaunch
{
    internal class DisplayVMTIButton : QLToggleModel
    {
        #region Constructors

        public DisplayVMTIButton(VideoPaneViewModel vm, QLButtonDefinition definition) : base(vm, definition)
        {
            // A constant true is passed here, not the CanExecute check that the sibling buttons
            // use.
            ClickCmd = new RelayCommand(vm.InvokeEnableDisplayVMTI, true);
            IsChecked = CreateBinding(nameof(vm.IsDisplayVMTIEnabled), BindingMode.TwoWay);
        }

        #endregion Constructors
    } //DisplayVMTIButton
}
