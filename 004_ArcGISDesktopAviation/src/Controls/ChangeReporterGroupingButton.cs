/*
 * Button that, when the change reporter pane is active, opens the grouping dialog for that pane's
 * view model. OnClick stores the active pane in a static field and LaunchGroupingDialog reads it,
 * so the dialog gets the pane captured on the same click. With any other pane active, the click
 * does nothing.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Aviation.ViewModels.ChangeReporter;
using ArcGIS.Desktop.Internal.Framework;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Aviation.Controls
{
    internal sealed class ChangeReporterGroupingButton : Button
    {
        #region private members

        /// <summary>
        /// Holds the most recently constructed instance.
        /// </summary>
        static ChangeReporterGroupingButton _this = null;
        static ChangeReporterPaneViewModel _changeReporterViewModel;

        #endregion

        public ChangeReporterGroupingButton()
        {
            _this = this;
        }
        protected override void OnClick()
        {
            if (FrameworkApplication.Panes.ActivePane is ChangeReporterPaneViewModel)
            {
                _changeReporterViewModel = FrameworkApplication.Panes.ActivePane as ChangeReporterPaneViewModel;
                LaunchGroupingDialog();
                return;
            }
        }

        private void LaunchGroupingDialog()
        {
           DialogManager.ShowDialog(new ChangeReporterGroupingViewModel(_changeReporterViewModel));
        }
    }
}
