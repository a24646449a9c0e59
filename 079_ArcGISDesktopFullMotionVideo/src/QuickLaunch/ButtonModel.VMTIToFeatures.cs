/*
 * Quick-launch toggle for exporting VMTI data to features, driven by the VMTI graphics manager.
 */
using ArcGIS.Desktop.FullMotionVideo.Controls;
using ArcGIS.Desktop.FullMotionVideo.Graphics;
using ArcGIS.Desktop.Framework;
using System.Windows.Data;

namespace ArcGIS.Desktop.FullMotionVideo.QuickLaunch
{
    internal class VMTIToFeaturesButton : QLToggleModel
    {
        #region Constructors

        public VMTIToFeaturesButton(VideoPaneViewModel vm, QLButtonDefinition definition) : base(vm, definition)
        {
            var graphic = vm.VMTIGraphicsManager;
            ClickCmd = new RelayCommand(graphic.InvokeEnableExport, CanExecute);
            // The source is the VMTI graphics manager, so the checked state follows that manager's
            // IsExportEnabled rather than a view model flag.
            IsChecked = CreateBinding(nameof(graphic.IsExportEnabled), BindingMode.TwoWay, graphic);
        }

        #endregion Constructors
    } //VMTIToFeaturesButton
}
