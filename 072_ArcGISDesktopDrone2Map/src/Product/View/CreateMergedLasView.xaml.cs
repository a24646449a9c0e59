/*
 * A dialog window and its view model for starting and cancelling a merge of LAS tiles through the
 * shared MergedLasCreator of DerivativeProductService. The view model must get a project and LAS
 * source through Initialize before the create command does anything. The create command is
 * disabled while a merge runs. Cancel asks for confirmation only during a merge, and then closes
 * the dialog.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Metro;
using System.Windows.Controls;
using System.Windows;
using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Product.Model;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.Product.Service;

namespace ArcGIS.Desktop.Drone2Map.Product.View
{
    /// <summary>
    /// Interaction logic for CreateMergedLasView.xaml
    /// </summary>
    public partial class CreateMergedLasView : MetroWindow
    {
        public CreateMergedLasView()
        {
            InitializeComponent();
        }
    }

    internal class CreateMergedLasViewModel : ViewModelBase
    {
        private IDroneProject _project;
        private LasOutput _mergedLasSource;

        public RelayCommand CreateMergedLasCommand { get; set; }

        public RelayCommand CancelCommand { get; set; }

        public System.Action CloseAction { get; set; }

        internal CreateMergedLasViewModel()
        {
            // The can-execute check reads IsMergingLasTiles, so the command is disabled while a
            // merge is running, which blocks starting a second merge at the same time.
            CreateMergedLasCommand = new RelayCommand(async
                () => await CreateMergedLasAsync(), () => { return !DerivativeProductService.Instance.MergedLasCreator.IsMergingLasTiles; });

            CancelCommand = new RelayCommand(Cancel);

            // By default this closes the window that hosts this view model; the null check covers
            // the case where no parent window is found.
            CloseAction = () =>
            {
                var window = DialogManager.FindParentingWindow(this);
                window?.Close();
            };
        }

        internal void Initialize(IDroneProject project, LasOutput mergedLasSource)
        {
            _project = project;
            _mergedLasSource = mergedLasSource;
        }

        private Task CreateMergedLasAsync()
        {
            // If Initialize has not been called, the command finishes at once and does nothing.
            if (_mergedLasSource is null || _project is null)
                return Task.CompletedTask;

            return DerivativeProductService.Instance.MergedLasCreator.MergeLasTilesAsync(_project, _mergedLasSource);
        }

        private void Cancel()
        {
            if (DerivativeProductService.Instance.MergedLasCreator.IsMergingLasTiles)
            {
                var result = DialogManager.ShowMessageBox(Messages.AreYouSureYouWantToCancelMergeLasTiles,
                    Strings.Cancel,
                    System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Warning);

                // Answering No leaves the merge running and keeps the dialog open.
                if (result != System.Windows.MessageBoxResult.Yes)
                    return;

                DerivativeProductService.Instance.MergedLasCreator.CancelMergeLasTiles(_project);
            }

            CloseAction?.Invoke();
        }
    }
}
