/*
 * Holds a coordinate type choice for a dialog. The constructor copies the current choice from the
 * module's obstacle-evaluation view model, and the view can then change the local copy. Only the
 * OK command writes the choice back and sets DialogResult to true, so closing without OK leaves
 * the shared value as it was.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Aviation.Utilities.Enums;


namespace ArcGIS.Desktop.Aviation.ViewModels
{
    internal class CoordinateSelectionViewModel : ViewModelBase
    {
        public CoordinateSelectionViewModel()
        {
            // Seeded from the shared view model so the dialog opens showing the choice already in
            // use.
            SelectedCoordinateType = AviationModule.EvaluateObstacleVM.SelectedCoordinateType;

            // The can-execute delegate returns true, so the OK command is always enabled.
            OKButtonPressedCommand = new RelayCommand((obj) =>
            {
                OnOkButtonPressedCommand(obj);
            }, () =>
           {
               return true;
           }, refreshOnUIThread: true);


        }

        public RelayCommand OKButtonPressedCommand { get; set; }

        public CoordinateTypes SelectedCoordinateType { get; set; }

        private bool? dialogResult;

        #region Properties

        public bool? DialogResult
        {
            get { return this.dialogResult; }
            // SetProperty raises change notification, which lets a bound view react when this
            // becomes true.
            set { SetProperty(ref this.dialogResult, value, () => this.DialogResult); }
        }
        #endregion

        private void OnOkButtonPressedCommand(object obj)
        {
            // Copying back here, not in the setter, keeps edits local until the user confirms.
            AviationModule.EvaluateObstacleVM.SelectedCoordinateType = this.SelectedCoordinateType;
            DialogResult = true;
        }

    }
}
