using System;
using System.Linq;
using System.Text;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.GeoProcessing.BDC.LocalResources;
using ArcGIS.Desktop.Core.Geoprocessing;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Desktop.GeoProcessing.BDC.Pages
{
    class BDCWizardViewModelBase : WizardPage
    {
        public BDCWizardViewModelBase() 
        {
            PropertyChanged += WizardPage_PropertyChanged;
        }

        //New page is selected (IsCurrentPage = true), SharedContent needs new CurrentPage (this) to navigate when NavigateNextPage is used
        private void WizardPage_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            //if no propertychanged
            if (!(sender is BDCWizardViewModelBase) || e == null || String.IsNullOrEmpty(e.PropertyName)) { return; }

            //when new page must be displayed: for example Connect page = true and Page1 page = false, Page1 is IsCurrentPage
            if ((!(BDCWizard_SharedContent == null)) && e.PropertyName == "IsCurrentPage" && IsCurrentPage)
            {
                // The page whose IsCurrentPage turns true becomes the shared CurrentPage.
                BDCWizard_SharedContent.CurrentPage = this;
            }
        }

        /// <summary>
        /// Null until the wizard's Data holds a BDCWizardModel; the handler above then skips the
        /// update.
        /// </summary>
        public BDCWizardModel BDCWizard_SharedContent => Data as BDCWizardModel;
        private bool _isPageValid = false;
        public override bool IsValid
        {
            get { return _isPageValid; }
            set{ SetProperty(ref _isPageValid, value, () => IsValid);}
        }

        private int _indexCurrentDataset;
        public int IndexCurrentDataset
        {
            get { return _indexCurrentDataset; }
            set
            {
                SetProperty(ref _indexCurrentDataset, value, () => IndexCurrentDataset);
            }
        }
        /// <summary>
        /// Returns the Datasets collection with all datasets. It either gets them from the JSON file
        /// if it exists, or creates the collection from the JSON that comes back from "Load New Datasets"
        /// </summary>
        /// <returns>Collection of datasets from the JSON file or the create service</returns>
        public ObservableCollection<BDCDatasetProperties> ReadBDCJSONFileUpdateDynamicPropertiesOrCreateFromJSON(ObservableCollection<BDCDatasetProperties> _BDCDatasetsList)
        {            
            // Reads the whole file as UTF-8 on the calling thread; a missing file or an unset
            // Shared_BDCFilePath throws here, and BDCWizard_SharedContent must already be set from
            // Data.
            string tempJsonString = File.ReadAllText(BDCWizard_SharedContent.Shared_BDCFilePath, Encoding.UTF8);
            
            //Json string not empty
            if (!(String.IsNullOrEmpty(tempJsonString)))
            {
                // Dynamic parse, so member names below are resolved at run time and a JSON shape
                // that lacks them fails only when reached.
                dynamic tempJson = JsonConvert.DeserializeObject<dynamic>(tempJsonString);
                // The JSON must have a top-level "datasets" array; the cast throws if that member
                // is an object or a plain value.
                var datasets = (JArray)tempJson.datasets;

                //Update Dataframe if the user chooses another DF and does not create a new file                
                if (_currentOpenDataset != null)
                {
                    // Each section is copied only when present, so a section absent from the file
                    // leaves the dataset's earlier value in place.
                    if (tempJson.datasets[IndexCurrentDataset].fields != null)
                    {
                        _currentOpenDataset.DynamicFields = tempJson.datasets[IndexCurrentDataset].fields;
                    }
                    if (tempJson.datasets[IndexCurrentDataset].geometry != null)
                    {
                        _currentOpenDataset.DynamicGeometryProperties = tempJson.datasets[IndexCurrentDataset].geometry;
                    }
                    if (tempJson.datasets[IndexCurrentDataset].time != null)
                    {
                        _currentOpenDataset.DynamicTimeProperties = tempJson.datasets[IndexCurrentDataset].time;
                    }
                    if (tempJson.datasets[IndexCurrentDataset].properties != null)
                    {
                        _currentOpenDataset.DynamicDatasetsProperties = tempJson.datasets[IndexCurrentDataset].properties;
                    }
                    if (tempJson.datasets[IndexCurrentDataset].filter != null)
                    {
                        _currentOpenDataset.DynamicFilterProperties = tempJson.datasets[IndexCurrentDataset].filter;
                    }
                }
                else
                {
                    //if we go back to the previous wizard page after a connection, json count = 0
                    if (datasets.Count() == 0)
                    {
                        BDCWizard_SharedContent.Shared_BDCConnectPageErrorMessage = BDCResources.BDC_Error_NoDatasetsFound;
                        BDCWizard_SharedContent.Shared_IsBDCGridVisible = "Hidden";
                        BDCWizard_SharedContent.Shared_BDCGridErrorMessages = BDCResources.BDC_Error_NoDatasetDiscoveredReturnToPageConnect;
                        return new ObservableCollection<BDCDatasetProperties>();
                    }

                    //Get the connection path and the new dataset list from JSON
                    BDCWizard_SharedContent.Shared_CreatedFilePath = tempJson.connection.properties.path.Value;

                    // Entries are appended to the caller's list, so calling this twice with the
                    // same list adds every dataset again.
                    for (int i = 0; i < datasets.Count(); i++)
                    {
                        // Each dataset path is the connection file path plus a backslash and the
                        // dataset name, and every entry starts with an empty
                        // QueryBuilderExpression.
                        _BDCDatasetsList.Add(new BDCDatasetProperties(
                            BDCWizard_SharedContent.Shared_BDCFilePath,
                            //name of dataset
                            tempJson.datasets[i].name.Value,
                            //path of dataset
                            BDCWizard_SharedContent.Shared_BDCFilePath + "\\" + tempJson.datasets[i].name.Value,
                            //file format
                            tempJson.datasets[i].properties.fileformat.Value,
                            //query expression
                            new QueryBuilderExpression(),
                            // Fields
                            tempJson.datasets[i].fields,
                            // BDCGeometryProperties
                            tempJson.datasets[i].geometry,
                            // BDCXYTimeProperties
                            tempJson.datasets[i].time,
                            // BDCDatasetsProperties
                            tempJson.datasets[i].properties,
                            // BDCFilterProperties
                            tempJson.datasets[i].filter));
                    }
                }
            }
            // Also reached for an empty JSON string, returning the list as passed.
            return _BDCDatasetsList;
        }

        private BDCDatasetProperties _currentOpenDataset;
        public BDCDatasetProperties CurrentOpenDataset
        {
            get { return _currentOpenDataset; }
            set { SetProperty(ref _currentOpenDataset, value, () => CurrentOpenDataset); }
        }
        /// <summary>
        /// Empty by default; pages override it to set their own tooltip.
        /// </summary>
        protected virtual void SetValidationToolTip() { }
    }
}
