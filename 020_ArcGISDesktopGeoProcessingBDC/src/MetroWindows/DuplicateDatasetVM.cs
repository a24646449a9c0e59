/*
 * Backs a dialog that names a copy of a BDC dataset. The constructor builds a separate
 * BDCDatasetProperties from the original's values, and NewName edits that copy's name. Validation
 * runs through the IDataErrorInfo indexer, which checks the name for emptiness, allowed characters
 * and uniqueness, then sets IsValid and IsOkEnabled and returns the error text, or null when the
 * name passes. Uniqueness is checked against the calling ConfigureBDCViewModel's dataset list, or
 * against a supplied list of names when propertiesOpenFromCatalog is true.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.GeoProcessing.BDC.Pages;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace ArcGIS.Desktop.GeoProcessing.BDC.MetroWindows
{
    internal class DuplicateDatasetVM : BDCWizardViewModelBase, IDataErrorInfo
    {
        private BDCDatasetProperties _originalDataset, _copyDataset;
        private ConfigureBDCViewModel _mymodel;
        private bool _isOkEnabled, _propertiesOpenFromCatalog;
        private List<string> _datasetNamesList;
        private object _caller;
        private bool _isDatasetNameUnique;
        private bool _isNameValid;
        private string _messageInfo = string.Empty;

        /// <summary>
        /// With a null original the constructor returns before setting any field. The caller is
        /// kept both as an object and cast to ConfigureBDCViewModel, whose DatasetsListView is used
        /// for the uniqueness check.
        /// </summary>
        public DuplicateDatasetVM(BDCDatasetProperties originalDataset, bool propertiesOpenFromCatalog, List<string> datasetNamesList = null, object caller = null)
        {
            if (originalDataset == null)
                return;

            _originalDataset = originalDataset;
            _propertiesOpenFromCatalog = propertiesOpenFromCatalog;

            _datasetNamesList = datasetNamesList;
            // The copy is a new object built from every property of the original, so renaming it
            // through NewName changes only the copy's Name.
            _copyDataset = new BDCDatasetProperties(originalDataset.BDCFilePath, originalDataset.Name, originalDataset.Path,
                    originalDataset.FileFormat, originalDataset.QueryExpression,
                    originalDataset.DynamicFields, originalDataset.DynamicGeometryProperties, originalDataset.DynamicTimeProperties,
                    originalDataset.DynamicDatasetsProperties, originalDataset.DynamicFilterProperties);

            this._caller = caller;
            this._mymodel = (ConfigureBDCViewModel)caller;
        }

        /// <summary>
        /// Gets the copied dataset.
        /// </summary>
        /// <value>
        /// The copied dataset.
        /// </value>
        public BDCDatasetProperties OriginalDataset
        {
            get
            {
                // Returns the renamed copy held in _copyDataset, not the instance passed to the
                // constructor.
                return _copyDataset;
            }
        }

        /// <summary>
        /// Gets or sets the new dataset name.
        /// </summary>
        /// <value>
        /// The new name.
        /// </value>
        public string NewName
        {
            get
            {
                return _copyDataset.Name;
            }
            set
            {
                // Trimmed so that, for example, " Roads " is stored and compared for uniqueness as
                // "Roads".
                _copyDataset.Name = value.Trim();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is ok enabled.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is ok enabled; otherwise, <c>false</c>.
        /// </value>
        public bool IsOkEnabled
        {
            get { return _isOkEnabled; }
            // The setter raises no change notification; the indexer raises IsOkEnabled
            // notifications itself after each change.
            set
            {
                _isOkEnabled = value;
            }
        }

        /// <summary>
        /// Gets the error message.
        /// </summary>
        /// <value>
        /// The error.
        /// </value>
        public string Error
        {
            get { return _messageInfo; }
        }

        /// <summary>
        /// Gets or sets the message info for invalid name.
        /// </summary>
        /// <value>
        /// The message information.
        /// </value>
        public string MessageInfo
        {
            get
            {
                return _messageInfo;
            }
            set
            {
                SetProperty(ref _messageInfo, value, () => MessageInfo);
            }
        }

        #region IDataErrorInfo

        public string this[string columnName]
        {
            get
            {
                // The empty check runs for any column name, before the checks that apply only to
                // NewName.
                if (string.IsNullOrEmpty(this.NewName))
                {
                    IsValid = _isNameValid = _isOkEnabled = false;
                    NotifyPropertyChanged("IsOkEnabled");
                    MessageInfo = LocalResources.BDCResources.BDC_Error_NameIsEmpty;
                    return MessageInfo;
                }

                if (string.Compare(columnName, "NewName", true) == 0)
                {
                    // Allows letters, combining marks, digits, underscores, whitespace and
                    // hyphens: "Roads 2_a-b" passes, while "Roads.2" fails on the dot.
                    if (!Regex.IsMatch(this.NewName, "^[\\p{L}\\p{M}\\d_\\s-]+$"))
                    {
                        IsValid = _isNameValid = _isOkEnabled = false;
                        NotifyPropertyChanged("IsOkEnabled");
                        MessageInfo = LocalResources.BDCResources.BDC_Error_InvalidCharacters;
                        return MessageInfo;
                    }
                    _isNameValid = true;
                }

                if (!_propertiesOpenFromCatalog)
                {
                    // The comparison is exact and case-sensitive, so "roads" counts as unique
                    // beside an existing "Roads"; the catalog branch's List.Contains compares the
                    // same way.
                    _isDatasetNameUnique = !_mymodel.DatasetsListView.Any(x => x.Name == _copyDataset.Name);
                }
                else
                {
                    _isDatasetNameUnique = !_datasetNamesList.Contains(_copyDataset.Name);
                }

                if (_isDatasetNameUnique)
                {
                    IsValid = _isOkEnabled = _isNameValid = true;
                    NotifyPropertyChanged("IsOkEnabled");
                }
                else
                {
                    IsValid = _isOkEnabled = false;
                    NotifyPropertyChanged("IsOkEnabled");
                    MessageInfo = LocalResources.BDCResources.BDC_Error_DatasetNameAlreadyExists;
                    return MessageInfo;
                }

                // Reached only for a unique name, whose branch above already set _isNameValid
                // true, so IsValid ends true here; returning null tells the binding there is no
                // error.
                IsValid = _isDatasetNameUnique && _isNameValid;
                IsOkEnabled = IsValid;
                NotifyPropertyChanged("IsOkEnabled");

                return null;
            }
        }
        #endregion

    }
}
