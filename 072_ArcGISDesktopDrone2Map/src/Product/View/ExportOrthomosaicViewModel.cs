/*
 * View model for the orthomosaic export dialog, which forwards export and cancel to the shared
 * OrthomosaicCreator reached through DerivativeProductService. Initialize must supply the project
 * and mosaic dataset output before export runs, because ExportOrthomosaic passes the stored fields
 * unchanged. The export command is disabled while an export is in progress.
 */
using ArcGIS.Desktop.Drone2Map.Product.Service;
using ArcGIS.Desktop.Drone2Map.Product.Model;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;
using System;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.Drone2Map.Product.View
{
    internal class ExportOrthomosaicViewModel : ViewModelBase
    {
        private IDroneProject _project;
        private MosaicDatasetOutput _mosaicDatasetOutput;

        public RelayCommand ExportOrthomosaicCommand { get; set; }
        public RelayCommand CancelCommand { get; set; }
        public Action CloseAction { get; set; }
        public string ExportOrthomosaicLabel => Properties.OrthomosaicStrings.ExportOrthomosaic;
        public string ExportOrthomosaicInfo => Properties.OrthomosaicStrings.ExportOrthomosaicInfo;

        internal ExportOrthomosaicViewModel()
        {
            // Its can-execute check reads the creator's IsExportingOrthomosaic, so the button
            // turns off during any export, including one started elsewhere.
            ExportOrthomosaicCommand = new RelayCommand(ExportOrthomosaic, () => !DerivativeProductService.Instance.OrthomosaicCreator.IsExportingOrthomosaic, true, true);
            CancelCommand = new RelayCommand(Cancel, true);
            // By default, closes whichever window hosts this view model. It can be replaced
            // through the public setter.
            CloseAction = () => DialogManager.FindParentingWindow(this)?.Close();
        }

        internal void Initialize(IDroneProject project, MosaicDatasetOutput mosaicDatasetOutput)
        {
            _project = project;
            _mosaicDatasetOutput = mosaicDatasetOutput;
        }

        private Task ExportOrthomosaic()
        {
            return DerivativeProductService.Instance.OrthomosaicCreator.ExportOrthomosaicAsync(_project, _mosaicDatasetOutput);
        }

        /// <summary>
        /// During an export, asks for confirmation first. Answering No keeps both the export and
        /// the window, while Yes cancels the export and then closes. With no export running, it
        /// only closes the window.
        /// </summary>
        private void Cancel()
        {
            if (DerivativeProductService.Instance.OrthomosaicCreator.IsExportingOrthomosaic)
            {
                if (DialogManager.ShowMessageBox(OrthomosaicStrings.AreYouSureYouWantToCancelOrthomosaicExport, Strings.Cancel, MessageBoxButton.YesNo, MessageBoxImage.Warning) != MessageBoxResult.Yes)
                {
                    return;
                }
                DerivativeProductService.Instance.OrthomosaicCreator.CancelExportOrthomosaic();
            }
            CloseAction?.Invoke();
        }
    }
}
