/*
 * Quick-launch toggle for writing metadata to CSV. Its checked state binds two-way to the view
 * model's metadata-to-CSV flag, and the base rule enables it.
 */
using ArcGIS.Desktop.FullMotionVideo.Controls;
using ArcGIS.Desktop.Framework;
using System.Windows.Data;

namespace ArcGIS.Desktop.FullMotionVideo.QuickLaunch
{
    internal class MTDTToCSVButton : QLToggleModel
    {
        #region Constructors

        public MTDTToCSVButton(VideoPaneViewModel vm, QLButtonDefinition definition) : base(vm, definition)
        {
            ClickCmd = new RelayCommand(vm.InvokeEnableMetadataToCSV, CanExecute);
            IsChecked = CreateBinding(nameof(vm.IsMetadataToCSVEnabled), BindingMode.TwoWay);
        }

        #endregion Constructors
    } //MTDTToCSVButton
}
