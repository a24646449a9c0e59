/*
 * Quick-launch toggle for exporting metadata to features, driven by the metadata graphics manager.
 */
using ArcGIS.Desktop.FullMotionVideo.Controls;
using ArcGIS.Desktop.FullMotionVideo.Graphics;
using ArcGIS.Desktop.Framework;
using System.Windows.Data;

namespace ArcGIS.Desktop.FullMotionVideo.QuickLaunch
{
    internal class MTDTToFeaturesButton : QLToggleModel
    {
        #region Constructors

        public MTDTToFeaturesButton(VideoPaneViewModel vm, QLButtonDefinition definition) : base(vm, definition)
        {
            var graphic = vm.MetadataGraphicsManager;
            ClickCmd = new RelayCommand(graphic.InvokeEnableExport, CanExecute);
            // The source is the graphics manager, not the view model, so the checked state follows
            // that manager's IsExportEnabled.
            IsChecked = CreateBinding(nameof(graphic.IsExportEnabled), BindingMode.TwoWay, graphic);
        }

        #endregion Constructors
    } //MTDTToFeaturesButton
}
