/*
 * Backs a wizard page where the user describes a dataset's geometry: its geometry type, the format
 * the geometry is stored in, the source field or X/Y/Z fields, and the spatial reference. Every
 * choice is written straight into the BDCDatasetProperties taken from the page Data in
 * InitializeAsync, which must run before any other member is used, since nearly every accessor
 * dereferences that object. Picking a geometry type rebuilds the allowed format list. Picking a
 * format clears the geometry field and rebuilds the candidate field names from the dataset's field
 * types. Error message setters, and several getters, overwrite the page's IsValid, so the most
 * recent validation step decides it; IDataErrorInfo adds a check that a typed Z field exists.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.GeoProcessing.BDC.Editor.Models;
using ArcGIS.Desktop.GeoProcessing.BDC.LocalResources;
using ArcGIS.Desktop.GeoProcessing.BDC.Pages;
using ArcGIS.Desktop.Internal.Core.CommonControls;
using ArcGIS.Desktop.Internal.Mapping;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.GeoProcessing.BDC.Editor
{
    internal class BDCGeometryViewModel : Page, IDataErrorInfo
    {
        /// <summary>
        /// Label for the single geometry field picker; the GeometryFormatType setter builds it from
        /// the chosen format name.
        /// </summary>
        private string _geometryFieldLabel;
        /// <summary>
        /// The three error message fields use an empty string or null to mean no error, which is
        /// what the Has...Errors properties test.
        /// </summary>
        private string _errorMessageGeometryField;
        private string _errorMessageXYField;
        private string _errorMessageZField;
        /// <summary>
        /// Set once in InitializeAsync from FileFormat; the setter changes it without raising a
        /// notification.
        /// </summary>
        private bool _isNotShapeFile;
        /// <summary>
        /// The same collection as the model's FieldsList; LoadGeometryFieldsNamesChoiceList filters
        /// it by field type.
        /// </summary>
        private ObservableCollection<Models.DatasetField> _datasetFieldsProperties;
        private ObservableCollection<string> _geometryTypesList;
        /// <summary>
        /// Null while no geometry format is chosen, otherwise the names of dataset fields whose
        /// type suits the current format.
        /// </summary>
        private List<string> _fieldNamesList;
        private ObservableCollection<string> _geometryFormatTypesList;
        /// <summary>
        /// Shared model that this page reads and writes directly; it stays null until
        /// InitializeAsync succeeds.
        /// </summary>
        private BDCDatasetProperties _datasetProperties;
        private CoordinateSystemPickerProperties _coordinateSystemPickerProps;
        public ICommand LearnMoreCmd
        {
            get
            {
                // A new command is built on every read, and it can always execute.
                return new RelayCommand(() => FrameworkApplication.ShowHelpTopic("120002731"), () => { return true; }, false, false);
            }
        }
        public string GeometryType
        {
            get
            {
                // A null geometry type is replaced by None and stored back into the model, so a
                // first read also marks the page valid.
                if (_datasetProperties.GeometryType != null)
                    return _datasetProperties.GeometryType;
                IsValid = true;
                return _datasetProperties.GeometryType = BDCResources.BDC_GeometryType_None;
            }

            set
            {
                _datasetProperties.GeometryType = value;
                // Choosing None clears all three error messages and marks the page valid, because
                // no geometry fields are needed.
                if (value == BDCResources.BDC_GeometryType_None)
                {
                    _errorMessageXYField = string.Empty;
                    _errorMessageZField = string.Empty;
                    _errorMessageGeometryField = string.Empty;
                    IsValid = true;
                }

                // The format list depends on the geometry type, because XYZ is offered only for
                // points.
                _geometryFormatTypesList = LoadGeometryFormatTypesChoiceList();
                // For example, choosing Point with no format yet makes the page invalid until a
                // format is picked.
                if (_datasetProperties.GeometryFormatType == null && _datasetProperties.GeometryType != BDCResources.BDC_GeometryType_None)
                    IsValid = false;

                // The key comes from RefreshIconSource; the as cast yields null if the resource is
                // missing or is not an ImageSource.
                _datasetProperties.IconSource = Application.Current.Resources[RefreshIconSource(value)] as ImageSource;

                NotifyPropertyChanged(() => IsGeometryTypeNone);
                NotifyPropertyChanged(() => GeometryFormatTypesList);
            }
        }

        public string GeometryFormatType
        {
            get
            {
                // Each read rebuilds the candidate field list, which can set
                // ErrorMessageGeometryField and through it IsValid, so reading this property
                // changes validation state.
                LoadGeometryFieldsNamesChoiceList(_datasetProperties.GeometryFormatType);
                if (_datasetProperties.GeometryFormatType == null)
                {
                    if (_datasetProperties.FileFormat != "shapefile")
                        _errorMessageGeometryField = _datasetProperties.GeometryFormatType == null
                        ? BDCResources.BDC_Error_SelectGeometryFormatType
                        : string.Empty;
                }
                NotifyPropertyChanged(() => ErrorMessageGeometryField);
                NotifyPropertyChanged(() => ErrorMessageXYField);
                NotifyPropertyChanged(() => HasGeometryFieldErrors);
                return _datasetProperties.GeometryFormatType;
            }

            set
            {
                _datasetProperties.GeometryFormatType = value;

                // The stored field is cleared because a field chosen for the previous format may
                // not match the new format's type filter.
                _datasetProperties.GeometryField = null;
                NotifyPropertyChanged(() => GeometryField);
                // At this point GeometryField is always null, so a non-shapefile gets the select
                // format message; the reload further down then replaces it with the message for
                // the chosen format.
                if (_datasetProperties.FileFormat != "shapefile")
                    _errorMessageGeometryField = !string.IsNullOrEmpty(_datasetProperties.GeometryField)
                                                    ? string.Empty
                                                    : BDCResources.BDC_Error_SelectGeometryFormatType;

                if (_datasetProperties.GeometryFormatType != "XYZ" && _datasetProperties.GeometryFormatType != BDCResources.BDC_GeometryType_None)
                {
                    // For example, choosing WKT gives a label of "WKT" followed by a space and the
                    // localized field word.
                    _geometryFieldLabel = string.IsNullOrEmpty(_datasetProperties.GeometryFormatType)
                                            ? BDCResources.BDC_GeometryField
                                            : _datasetProperties.GeometryFormatType + " " + BDCResources.BDC_Field;
                    NotifyPropertyChanged(() => GeometryFieldLabel);
                }

                // For XYZ, X and Y are reset through their setters, which sets the XY required
                // message and makes the page invalid until both are chosen again.
                if (_datasetProperties.GeometryFormatType == "XYZ")
                {
                    XField = string.Empty;
                    YField = string.Empty;
                    ZField = string.Empty;
                    CheckXYFields();
                    NotifyPropertyChanged(() => XField);
                    NotifyPropertyChanged(() => YField);
                    NotifyPropertyChanged(() => ZField);
                }

                LoadGeometryFieldsNamesChoiceList(_datasetProperties.GeometryFormatType);
                NotifyPropertyChanged(() => IsXYZGeometryType);
                NotifyPropertyChanged(() => FieldNamesList);
                NotifyPropertyChanged(() => ErrorMessageGeometryField);
                NotifyPropertyChanged(() => ErrorMessageXYField);
                NotifyPropertyChanged(() => HasGeometryFieldErrors);
            }
        }

        public string XField
        {
            get
            {
                return _datasetProperties.XField;
            }

            set
            {
                // A null assignment is ignored, so the model keeps its value; an empty string is
                // stored and counts as missing.
                if (value != null)
                {
                    _datasetProperties.XField = value;
                    // The XY message clears only when both X and Y are non-empty, so choosing X
                    // alone still reports that both are required.
                    _errorMessageXYField = !string.IsNullOrEmpty(value) && !string.IsNullOrEmpty(YField) ? string.Empty : BDCResources.BDC_Error_XYRequired;
                    IsValid = !HasXYFieldsErrors;
                    NotifyPropertyChanged(() => HasXYFieldsErrors);
                    NotifyPropertyChanged(() => ErrorMessageXYField);
                }
            }
        }

        public string YField
        {
            get
            {
                return _datasetProperties.YField;
            }

            set
            {
                if (value != null)
                {
                    _datasetProperties.YField = value;
                    _errorMessageXYField = !string.IsNullOrEmpty(value) && !string.IsNullOrEmpty(XField) ? string.Empty : BDCResources.BDC_Error_XYRequired;
                    IsValid = !HasXYFieldsErrors;
                    NotifyPropertyChanged(() => HasXYFieldsErrors);
                    NotifyPropertyChanged(() => ErrorMessageXYField);
                }
            }
        }
        /// <summary>
        /// Z is optional; its only check is the existence test in the indexer.
        /// </summary>
        public string ZField
        {
            get
            {
                return _datasetProperties.ZField;
            }
            set
            {
                _datasetProperties.ZField = value;
                NotifyPropertyChanged(() => ZField);
            }
        }

        public string GeometryField
        {
            get
            {
                // A field is validated and returned only for a real geometry type on a
                // non-shapefile; otherwise the getter returns an empty string whatever the model
                // holds.
                if (_datasetProperties.GeometryType != null && _datasetProperties.GeometryType != BDCResources.BDC_GeometryType_None && IsNotShapeFile)
                {
                    if (_datasetProperties.GeometryFormatType != "XYZ")
                        ErrorMessageGeometryField = !string.IsNullOrEmpty(_datasetProperties.GeometryField) ? string.Empty : BDCResources.BDC_Error_SelectGeometryField;
                    return _datasetProperties.GeometryField;
                }
                else
                {
                    NotifyPropertyChanged(() => ErrorMessageGeometryField);
                    NotifyPropertyChanged(() => ErrorMessageXYField);
                    NotifyPropertyChanged(() => HasGeometryFieldErrors);
                    return string.Empty;
                }
            }

            set
            {
                _datasetProperties.GeometryField = value;
                NotifyPropertyChanged(() => GeometryField);
            }
        }

        public string GeometryFieldLabel
        {
            get
            {
                return _geometryFieldLabel;
            }

            set
            {
                _geometryFieldLabel = value;
            }
        }
        public string ErrorMessageGeometryField
        {
            get
            {
                return _errorMessageGeometryField;
            }

            set
            {
                _errorMessageGeometryField = value;
                // For non-XYZ formats the geometry field message decides validity; for XYZ the XY
                // and Z messages do.
                if (_datasetProperties.GeometryFormatType != "XYZ")
                    IsValid = String.IsNullOrEmpty(_errorMessageGeometryField);
                NotifyPropertyChanged(() => ErrorMessageGeometryField);
                NotifyPropertyChanged(() => HasGeometryFieldErrors);
            }
        }
        public string ErrorMessageXYField
        {
            get
            {
                // Reading the message recomputes IsValid for XYZ, so a binding refresh re-applies
                // the XY check.
                if (_datasetProperties.GeometryFormatType == "XYZ")
                    IsValid = !HasXYFieldsErrors;
                return _errorMessageXYField;
            }

            set
            {
                _errorMessageXYField = value;
                if (_datasetProperties.GeometryFormatType == "XYZ")
                    IsValid = string.IsNullOrEmpty(_errorMessageXYField);
                NotifyPropertyChanged(() => ErrorMessageXYField);
            }
        }

        public string ErrorMessageZField
        {
            get
            {
                // For XYZ, reading the Z message marks the page valid only when neither the Z
                // check nor the XY check reports an error.
                if (_datasetProperties.GeometryFormatType == "XYZ")
                    IsValid = !HasZFieldErrors && !HasXYFieldsErrors;
                return _errorMessageZField;
            }

            set
            {
                _errorMessageZField = value;
                if (_datasetProperties.GeometryFormatType == "XYZ")
                    IsValid = string.IsNullOrEmpty(_errorMessageZField);
                NotifyPropertyChanged(() => ErrorMessageZField);
            }
        }
        public bool HasXYFieldsErrors
        {
            get
            {
                // True for any non-empty message, whichever path set it.
                return !string.IsNullOrEmpty(_errorMessageXYField);
            }
        }

        public bool HasZFieldErrors
        {
            get
            {
                return !string.IsNullOrEmpty(_errorMessageZField);
            }
        }
        public bool HasGeometryFieldErrors
        {
            get
            {
                return !string.IsNullOrEmpty(_errorMessageGeometryField);
            }
        }
        public bool IsNotShapeFile
        {
            get
            {
                return _isNotShapeFile;
            }

            set
            {
                _isNotShapeFile = value;
            }
        }
        public bool IsGeometryTypeNone
        {
            get
            {
                // Compares against the localized None resource string rather than a fixed literal.
                return _datasetProperties.GeometryType == BDCResources.BDC_GeometryType_None;
            }
        }

        public bool IsXYZGeometryType
        {
            get
            {
                return _datasetProperties.GeometryFormatType == "XYZ";
            }
        }
        public List<string> FieldNamesList
        {
            get
            {
                return _fieldNamesList;
            }

            set
            {
                _fieldNamesList = value;
            }
        }

        public CoordinateSystemPickerProperties CoordinateSystemPickerProps
        {
            get
            {
                return _coordinateSystemPickerProps;
            }

            set
            {
                _coordinateSystemPickerProps = value;
            }
        }

        public ObservableCollection<string> GeometryFormatTypesList
        {
            get
            {
                // Each read builds a new collection from the current geometry type and file
                // format.
                LoadGeometryFormatTypesChoiceList();
                return _geometryFormatTypesList;
            }
        }
        public ObservableCollection<string> GeometryTypesList
        {
            get
            {
                // Each read builds a new collection with the same fixed entries.
                LoadGeometryTypesChoiceList();
                return _geometryTypesList;
            }
        }

        private ObservableCollection<string> LoadGeometryTypesChoiceList()
        {
            // Fixed order: Point, Polyline, Polygon, then None.
            _geometryTypesList = new ObservableCollection<string>();
            _geometryTypesList.Add(BDCResources.BDC_GeometryType_Point);
            _geometryTypesList.Add(BDCResources.BDC_GeometryType_Polyline);
            _geometryTypesList.Add(BDCResources.BDC_GeometryType_Polygon);
            _geometryTypesList.Add(BDCResources.BDC_GeometryType_None);
            return _geometryTypesList;
        }

        protected override Task InitializeAsync()
        {
            // Data must be an object array whose first element is the dataset properties; any
            // other first element makes this return false and leaves every field unset.
            _datasetProperties = ((object[])Data)[0] as BDCDatasetProperties;
            if (_datasetProperties == null)
                return Task.FromResult(false);
            _isNotShapeFile = _datasetProperties.FileFormat != "shapefile";
            _datasetFieldsProperties = _datasetProperties.FieldsList;

            // Zero is treated as no spatial reference and replaced with 4326, which the picker
            // then shows as selected.
            if (_datasetProperties.SpatialReference == 0)
                _datasetProperties.SpatialReference = 4326;

            _coordinateSystemPickerProps = new CoordinateSystemPickerProperties()
            {
                SelectedFactoryCode = _datasetProperties.SpatialReference
            };
            // Later picker selections reach the model only through this subscription.
            _coordinateSystemPickerProps.PropertyChanged += CoordinateSystemPickerProps_PropertyChanged;

            return Task.FromResult(true);
        }

        public string Error
        {
            get
            {
                // Every property is passed through the indexer, which returns a message only for
                // an invalid ZField, so the result is either null or that single Z message.
                System.Text.StringBuilder message = new System.Text.StringBuilder();

                foreach (PropertyDescriptor prop in TypeDescriptor.GetProperties(this))
                {
                    string propertyError = this[prop.Name];
                    // The indexer never returns null, so comparing with string.Empty is enough to
                    // skip valid properties.
                    if (propertyError != string.Empty)
                        message.Append(message.Length > 0 ? ", " + propertyError : propertyError);
                }

                if (message.Length > 0)
                    return message.ToString();
                else
                    return null;
            }
        }

        public string this[string columnName]
        {
            get
            {
                // Only ZField is checked; every other column name yields an empty string, which
                // IDataErrorInfo treats as no error.
                if (columnName == "ZField")
                {
                    // The check is skipped while the field list is null or empty. For example,
                    // with fields lon, lat and elev, typing height as Z produces the
                    // does-not-exist message quoting 'height'.
                    if (!string.IsNullOrEmpty(this.ZField) && _fieldNamesList != null && _fieldNamesList.Count > 0 && !_fieldNamesList.Contains(this.ZField))
                    {
                        _errorMessageZField = BDCResources.BDC_TheField + "'" + this.ZField + "'" + BDCResources.BDC_Error_DoesnExistsInTheDataset;
                        NotifyPropertyChanged(() => ErrorMessageZField);
                        NotifyPropertyChanged(() => HasZFieldErrors);
                        return _errorMessageZField;
                    }
                    else
                    {
                        // A valid or empty Z clears any earlier message, so fixing the name
                        // removes the error on the next validation.
                        _errorMessageZField = string.Empty;
                        NotifyPropertyChanged(() => ErrorMessageZField);
                        NotifyPropertyChanged(() => HasZFieldErrors);
                    }
                }

                return "";
            }
        }

        private void CheckXYFields()
        {
            // The ErrorMessageXYField setter also updates IsValid when the format is XYZ.
            if (!string.IsNullOrEmpty(this.XField) && !string.IsNullOrEmpty(this.YField))
                this.ErrorMessageXYField = string.Empty;
            else
                this.ErrorMessageXYField = BDCResources.BDC_Error_XYRequired;

            NotifyPropertyChanged(() => ErrorMessageXYField);
        }

        private string RefreshIconSource(string geometryType)
        {
            // These strings are keys into the application resources. Any unrecognized type falls
            // through to the polygon icon.
            if (geometryType == BDCResources.BDC_GeometryType_None) return "GeodatabaseTable16";
            if (geometryType == BDCResources.BDC_GeometryType_Point) return "GeodatabaseFeatureClassPoint16";
            if (geometryType == BDCResources.BDC_GeometryType_Polyline) return "GeodatabaseFeatureClassLine16";
            if (geometryType == BDCResources.BDC_GeometryType_Polygon) return "GeodatabaseFeatureClassPolygon16";
            return "GeodatabaseFeatureClassPolygon16";
        }
        private ObservableCollection<string> LoadGeometryFormatTypesChoiceList()
        {
            // For example, Point with a parquet file gives XYZ, WKT, GeoJSON, EsriJSON, WKB and
            // EsriShape, six choices. Polyline with a delimited file gives only the three text
            // formats.
            _geometryFormatTypesList = new ObservableCollection<string>();
            if (_datasetProperties.GeometryType == BDCResources.BDC_GeometryType_Point)
                _geometryFormatTypesList.Add("XYZ");
            _geometryFormatTypesList.Add("WKT");
            _geometryFormatTypesList.Add("GeoJSON");
            _geometryFormatTypesList.Add("EsriJSON");
            if (_datasetProperties.FileFormat != "delimited")
            {
                // Binary formats are offered only for orc and parquet; every other file format
                // gets only the text-based ones.
                if (_datasetProperties.FileFormat == "orc" || _datasetProperties.FileFormat == "parquet")
                {
                    _geometryFormatTypesList.Add("WKB");
                    _geometryFormatTypesList.Add("EsriShape");
                }
            }

            return _geometryFormatTypesList;
        }

        private void LoadGeometryFieldsNamesChoiceList(string geometryFormatTypeSelection)
        {
            // A null selection means no format has been chosen; that branch clears the list and
            // returns without the final notification.
            if (geometryFormatTypeSelection != null)
            {
                if (geometryFormatTypeSelection == "XYZ")
                {
                    // XYZ accepts any field whose type name contains neither "Date" nor "BLOB".
                    // Contains is case-sensitive, so the type names must match that casing.
                    _fieldNamesList = _datasetFieldsProperties.Where(x => !x.Type.Contains("Date") && !x.Type.Contains("BLOB"))
                                                                .Select(s => s.Name)
                                                                .ToList();
                    // If the filter leaves no field, the page is blocked with a format-specific
                    // message, because no valid choice is possible.
                    if (_fieldNamesList.IsNullOrEmpty())
                        ErrorMessageGeometryField = BDCResources.BDC_Error_XYZ_NoStringNumericFields;
                }
                if (geometryFormatTypeSelection == "WKT" || geometryFormatTypeSelection == "GeoJSON" || geometryFormatTypeSelection == "EsriJSON")
                {
                    // Text formats accept only fields whose type name contains "String".
                    _fieldNamesList = _datasetFieldsProperties.Where(x => x.Type.Contains("String"))
                                                                .Select(s => s.Name)
                                                                .ToList();
                    if (_fieldNamesList.IsNullOrEmpty())
                        ErrorMessageGeometryField = BDCResources.BDC_Error_WKT_GeoJSON_EsriJSON_NoStringFields;
                }

                // WKB and EsriShape both take binary fields but keep separate branches so each can
                // report its own message.
                if (geometryFormatTypeSelection == "WKB")
                {
                    _fieldNamesList = _datasetFieldsProperties.Where(x => x.Type.Contains("BLOB"))
                                                                .Select(s => s.Name)
                                                                .ToList();
                    if (_fieldNamesList.IsNullOrEmpty())
                        ErrorMessageGeometryField = BDCResources.BDC_Error_WKB_NoBinaryFields;
                }

                if (geometryFormatTypeSelection == "EsriShape")
                {
                    _fieldNamesList = _datasetFieldsProperties.Where(x => x.Type.Contains("BLOB"))
                                                                .Select(s => s.Name)
                                                                .ToList();
                    if (_fieldNamesList.IsNullOrEmpty())
                        ErrorMessageGeometryField = BDCResources.BDC_Error_EsriShape_NoBinaryFields;
                }

                // With candidates present, the no-fields message is replaced. A non-XYZ format
                // without a chosen field asks for one; XYZ clears the message because X and Y have
                // their own check.
                if (!_fieldNamesList.IsNullOrEmpty())
                {
                    if (string.IsNullOrEmpty(_datasetProperties.GeometryField) && _datasetProperties.GeometryFormatType != "XYZ")
                        ErrorMessageGeometryField = BDCResources.BDC_Error_SelectGeometryField;
                    else
                        ErrorMessageGeometryField = String.Empty;
                }
            }
            else
            {
                // A missing format is an error only when geometry is wanted and the file is not a
                // shapefile.
                if (_datasetProperties.GeometryType != BDCResources.BDC_GeometryType_None && _datasetProperties.FileFormat != "shapefile")
                    ErrorMessageGeometryField = BDCResources.BDC_Error_SelectGeometryFormatType;
                _fieldNamesList = null;
                return;
            }

            NotifyPropertyChanged(() => ErrorMessageGeometryField);
        }

        private void CoordinateSystemPickerProps_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any change on the picker, whatever property raised it, copies its current factory
            // code into the model.
            var _csPickerVM = sender as CoordinateSystemPickerProperties;
            if (_csPickerVM == null)
                return;

            _datasetProperties.SpatialReference = _csPickerVM.SelectedFactoryCode;
        }
    }
}
