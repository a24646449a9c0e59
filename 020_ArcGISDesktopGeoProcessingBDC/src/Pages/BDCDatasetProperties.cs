/*
 * Turns a set of dynamic, JSON-shaped objects that describe one dataset into flat properties for
 * display and editing: fields, geometry settings, time settings, a filter clause and
 * delimited-file options. All parsing happens in the constructor, which builds the field list
 * first because every geometry and time entry it creates is handed that list. Geometry type
 * strings are mapped to resource text, and that mapping also picks the dataset icon. Any exception
 * during parsing is caught and only traced, so an instance can come out partly filled. Only
 * QueryExpression and QueryExpressionClauses raise change notifications; every other setter just
 * stores its value.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.GeoProcessing.BDC.Editor.Models;
using ArcGIS.Desktop.GeoProcessing.BDC.LocalResources;
using ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;

namespace ArcGIS.Desktop.GeoProcessing.BDC.Pages
{
    internal class BDCDatasetProperties : PropertyChangedBase
    {
        /// <summary>
        /// Built in the constructor and passed to each DatasetField, GeometryField and TimeField it
        /// creates, so all of them hold the same collection.
        /// </summary>
        private ObservableCollection<DatasetField> _fieldsList;

        /// <summary>
        /// Holds display text from BDCResources or the converter, not the raw JSON geometry type.
        /// </summary>
        private string _geometryType;
        private string _geometryFormatType;
        /// <summary>
        /// Well-known ID from spatialReference.wkid; stays 0 when the input has no wkid.
        /// </summary>
        private int _spatialReference;
        private string _xfield;
        private string _yfield;
        private string _zfield;
        private string _geometryField;
        /// <summary>
        /// Created only when geometry properties are supplied; otherwise it stays null.
        /// </summary>
        private ObservableCollection<GeometryField> _geometryFieldsList;

        private string _timeType;
        private string _timeZone;
        /// <summary>
        /// Both time lists are created only when time properties are supplied, so they stay null
        /// for datasets without time.
        /// </summary>
        private ObservableCollection<TimeField> _startTimeFieldsList;
        private ObservableCollection<TimeField> _endTimeFieldsList;

        /// <summary>
        /// Filter text read from the "where" member of the filter properties.
        /// </summary>
        private string _queryExpressionClauses;
        private QueryBuilderExpression _queryExpression;

        public string BDCFilePath { get; set; }
        public string Name { get; set; }
        public string Path { get; set; }
        public string FileFormat { get; set; }
        public string IconTxt { get; set; }
        public System.Windows.Media.ImageSource IconSource { get; set; }

        /// <summary>
        /// The setter raises no change notification, so a bound view does not see a replaced
        /// collection until it reads the property again.
        /// </summary>
        public ObservableCollection<DatasetField> FieldsList
        {
            get { return _fieldsList; }
            set
            {
                _fieldsList = value;
            }
        }

        public ObservableCollection<GeometryField> GeometryFieldsList
        {
            get { return _geometryFieldsList; }
            set
            {
                _geometryFieldsList = value;
            }
        }

        public string GeometryType
        {
            get { return _geometryType; }
            set
            {
                _geometryType = value;
            }
        }

        public string GeometryFormatType
        {
            get { return _geometryFormatType; }
            set
            {
                _geometryFormatType = value;
            }
        }

        public string XField
        {
            get { return _xfield; }
            set
            {
                _xfield = value;
            }
        }

        public string YField
        {
            get { return _yfield; }
            set
            {
                _yfield = value;
            }
        }

        public string ZField
        {
            get
            {
                return _zfield;
            }
            set
            {
                _zfield = value;
            }
        }
        public string GeometryField
        {
            get
            {
                return _geometryField;
            }
            set
            {
                _geometryField = value;
            }
        }

        /// <summary>
        /// Integer well-known ID; 0 means none was found in the input.
        /// </summary>
        public int SpatialReference
        {
            get { return _spatialReference; }
            set
            {
                _spatialReference = value;
            }
        }

        public string TimeType
        {
            get { return _timeType; }
            set
            {
                _timeType = value;
            }
        }

        public ObservableCollection<TimeField> StartTimeFieldsList
        {
            get { return _startTimeFieldsList; }
            set
            {
                _startTimeFieldsList = value;
            }
        }

        public ObservableCollection<TimeField> EndTimeFieldsList
        {
            get { return _endTimeFieldsList; }
            set
            {
                _endTimeFieldsList = value;
            }
        }

        public string TimeZone
        {
            get { return _timeZone; }
            set
            {
                _timeZone = value;
            }
        }

        public string FileExtension { get; set; }
        public string FieldDelimiter { get; set; }
        public string RecordTerminator { get; set; }
        public string QuoteCharacter { get; set; }
        public string FileEncoding { get; set; }
        public bool HasHeaderRow { get; set; }
        /// <summary>
        /// Raises PropertyChanged through SetProperty, unlike the plain geometry and time setters
        /// above.
        /// </summary>
        public QueryBuilderExpression QueryExpression
        {
            get
            {
                return _queryExpression;
            }
            set
            {
                SetProperty(ref _queryExpression, value, () => QueryExpression);
            }
        }

        /// <summary>
        /// Also notifies through SetProperty; the constructor fills it from the filter properties.
        /// </summary>
        public string QueryExpressionClauses
        {
            get
            {
                return _queryExpressionClauses;
            }
            set
            {
                SetProperty(ref _queryExpressionClauses, value, () => QueryExpressionClauses);
            }
        }

        /// <summary>
        /// Each of these keeps the raw input object exactly as passed, and is assigned only when
        /// the matching constructor argument is non-null.
        /// </summary>
        public dynamic DynamicFields { get; set; }
        public dynamic DynamicGeometryProperties { get; set; }
        public dynamic DynamicTimeProperties { get; set; }
        public dynamic DynamicDatasetsProperties { get; set; }
        public dynamic DynamicFilterProperties { get; set; }

        /// <summary>
        /// Sets the plain values first, then parses filter, fields, geometry, time and dataset
        /// options in that order; fields must come before geometry and time because those entries
        /// take the field list.
        /// </summary>
        public BDCDatasetProperties(string bdcFilePath, string name, string path, string fileformat,
            QueryBuilderExpression queryExpression, dynamic dynamicfields, dynamic dynamicgeometryProperties,
            dynamic dynamictimeproperties, dynamic dynamicdatasetsproperties, dynamic dynamicfilterproperties)
        {
            BDCFilePath = bdcFilePath;
            Name = name;
            Path = path;
            FileFormat = fileformat;

            // Assigned outside the try block, so it is kept even when later parsing throws.
            QueryExpression = queryExpression;

            // If any step below throws, for example when a required member is absent from a
            // dynamic object, the remaining steps are skipped and their properties keep default
            // values.
            try
            {
                if (dynamicfilterproperties != null)
                {
                    DynamicFilterProperties = dynamicfilterproperties;
                    // Requires a "where" member whenever filter properties are given.
                    QueryExpressionClauses = dynamicfilterproperties.where.Value;
                }

                // Created even when no field definitions are supplied, so the geometry and time
                // entries always receive a non-null list when this line is reached.
                _fieldsList = new ObservableCollection<DatasetField>();
                if (dynamicfields != null)
                {
                    DynamicFields = dynamicfields;
                    bool dFieldVisible;
                    var dsourceName = string.Empty;
                    foreach (var item in dynamicfields)
                    {                      
                        // A field without a "visible" member is treated as visible.
                        if (item.visible != null)
                        {
                            dFieldVisible = (bool)item.visible.Value;
                        }
                        else { dFieldVisible = true; }
                        
                        // Reset to empty for fields without "sourceName", so a name from the
                        // previous field is not carried over.
                        if (item.sourceName != null)
                        {
                            dsourceName = (string)item.sourceName.Value;
                        }
                        else { dsourceName = string.Empty; }

                        // Each DatasetField receives the collection being built, which at that
                        // moment holds only the fields added before it.
                        _fieldsList.Add(new DatasetField(item.name.Value, dFieldVisible, item.type.Value, dsourceName, string.Empty, _fieldsList));
                    }
                }

                if (dynamicgeometryProperties != null)
                {
                    DynamicGeometryProperties = dynamicgeometryProperties;

                    _geometryFieldsList = new ObservableCollection<GeometryField>();
                    _geometryType = dynamicgeometryProperties.geometryType.Value;
                    // The conversion also sets IconSource and IconTxt as a side effect.
                    _geometryType = ConvertJsonGeometryTypeToString(_geometryType);

                    if (dynamicgeometryProperties.spatialReference != null)
                    {
                        if (dynamicgeometryProperties.spatialReference.wkid != null)
                        {
                            var wkid = dynamicgeometryProperties.spatialReference.wkid.Value;
                            // The wkid value is cast to int; geometry fields are read only when a
                            // wkid is present.
                            _spatialReference = (int)wkid;
                            var fields = dynamicgeometryProperties.fields;
                            var fname = string.Empty;
                            var fformat = string.Empty;
                            if (fields != null)
                            {
                                foreach (var geomfield in fields)
                                {
                                    fname = geomfield.name.Value;
                                    // Only the first entry of each field's "formats" array is
                                    // used.
                                    fformat = geomfield["formats"][0];
                                    _geometryFieldsList.Add(new GeometryField(fname, fformat, _fieldsList));
                                }
                                // X, Y and Z each take the name of the first geometry field with
                                // that exact format, or an empty string when there is none.
                                _xfield = _geometryFieldsList.Where(w => w.Format.Equals("x")).
                                    Select(s => s.Name).FirstOrDefault() ?? "";
                                _yfield = _geometryFieldsList.Where(w => w.Format.Equals("y")).
                                   Select(s => s.Name).FirstOrDefault() ?? "";
                                _zfield = _geometryFieldsList.Where(w => w.Format.Equals("z")).
                                   Select(s => s.Name).FirstOrDefault() ?? "";
                                // The geometry field is the first whose format is none of x, y or
                                // z, such as a WKT column.
                                _geometryField = _geometryFieldsList.Where(w => !w.Format.Equals("x") &&
                                    !w.Format.Equals("y") && !w.Format.Equals("z")).
                                    Select(s => s.Name).FirstOrDefault() ?? "";
                                // Uses the format of the last geometry field read by the loop.
                                // Example: fields with formats "x" then "y" leave fformat as "y",
                                // which converts to "XYZ"; a single "WKT" field gives "WKT".
                                _geometryFormatType = ConvertJsonFieldFormatToString(fformat);
                            }
                            else
                            {
                                fname = string.Empty;
                                fformat = string.Empty;
                                // With a wkid but no fields list, non-shapefile datasets are shown
                                // as having no geometry, while a shapefile keeps its converted
                                // type.
                                if (fileformat != "shapefile")
                                {
                                    _geometryType = BDCResources.BDC_GeometryType_None;
                                }
                            }
                        }
                        else
                        {
                            // Without a wkid, the type is kept only when the converted text equals
                            // "Polygon"; every other value becomes None.
                            _geometryType = _geometryType != "Polygon"
                                ? BDCResources.BDC_GeometryType_None
                                : _geometryType;
                        }
                    }
                    else
                    {
                        // No spatialReference at all means the dataset is shown as having no
                        // geometry.
                        _geometryType = BDCResources.BDC_GeometryType_None;
                    }
                }
                else
                {
                    // No geometry properties: the dataset gets the table icon and no geometry
                    // type.
                    IconSource = System.Windows.Application.Current.Resources["GeodatabaseTable16"] as System.Windows.Media.ImageSource;
                    IconTxt = "GeodatabaseTable16";
                    _geometryType = BDCResources.BDC_GeometryType_None;
                }

                if (dynamictimeproperties != null)
                {
                    DynamicTimeProperties = dynamictimeproperties;
                    _startTimeFieldsList = new ObservableCollection<TimeField>();
                    _endTimeFieldsList = new ObservableCollection<TimeField>();

                    // In the loop, role receives each time field's name and durationfield each
                    // format value.
                    string role = string.Empty, durationfield = string.Empty;
                    _timeType = dynamictimeproperties.timeType.Value;
                    _timeType = ConvertJsonTimeTypeToString(_timeType);
                    // Requires a timeReference with a timeZone member whenever time properties are
                    // given.
                    _timeZone = dynamictimeproperties.timeReference.timeZone.Value;

                    if (dynamictimeproperties.fields != null)
                    {
                        var timeFields = dynamictimeproperties.fields;
                        if (timeFields != null)
                        {
                            foreach (var timefield in timeFields)
                            {
                                role = timefield.name.Value;
                                // A time field with no "role" counts as a start field; a role
                                // other than "start" or "end" adds it to neither list.
                                var format = timefield.role ?? "start";
                                var formats = timefield.formats;
                                if (formats != null)
                                {
                                    // One TimeField is added for each format entry, so a field
                                    // listing two formats appears twice in the same list.
                                    foreach (var f in formats)
                                    {
                                        durationfield = f.Value;
                                        var addTimeFields = new TimeField(role, durationfield,
                                            _fieldsList, fileformat);
                                        if (format == "start")
                                        {
                                            _startTimeFieldsList.Add(addTimeFields);
                                        }
                                        else if (format == "end")
                                        {
                                            _endTimeFieldsList.Add(addTimeFields);
                                        }
                                    }
                                }
                                else
                                {
                                    // With no formats, durationfield still holds the value left by
                                    // the previous time field, or an empty string for the first
                                    // one.
                                    var addTimeFields = new TimeField(role, durationfield,
                                       _fieldsList, fileformat);
                                    if (format == "start")
                                    {
                                        _startTimeFieldsList.Add(addTimeFields);
                                    }
                                    else if (format == "end")
                                    {
                                        _endTimeFieldsList.Add(addTimeFields);
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Time lists are not created here, so callers must handle null start and end
                    // lists.
                    _timeType = BDCResources.BDC_TimeType_None;
                }

                if (dynamicdatasetsproperties != null)
                {
                    DynamicDatasetsProperties = dynamicdatasetsproperties;

                    // Formats other than the four below leave FileExtension and the delimiter
                    // settings null.
                    switch (fileformat)
                    {
                        case "shapefile":
                            {
                                FileExtension = "shp";
                                break;
                            }

                        case "parquet":
                            {
                                FileExtension = "parquet";
                                break;
                            }

                        case "orc":
                            {
                                FileExtension = "orc";
                                break;
                            }

                        case "delimited":
                            {
                                // The keys contain dots, so they are read through the indexer
                                // rather than member access.
                                FileExtension = dynamicdatasetsproperties["delimited.extension"].Value;
                                FieldDelimiter = dynamicdatasetsproperties["delimited.fieldDelimiter"].Value;
                                RecordTerminator = dynamicdatasetsproperties["delimited.recordTerminator"].Value;
                                QuoteCharacter = dynamicdatasetsproperties["delimited.quoteChar"].Value;
                                FileEncoding = dynamicdatasetsproperties["delimited.encoding"].Value;
                                // Convert.ToBoolean accepts either a boolean or the strings
                                // "True"/"False" (case-insensitive); any other string throws and
                                // is caught below.
                                HasHeaderRow = Convert.ToBoolean(dynamicdatasetsproperties["delimited.hasHeaderRow"].Value);
                                break;
                            }
                    }
                }
            }
            catch (Exception exception)
            {
                // Failures are only traced, so the caller still gets an object, with whatever was
                // parsed before the error.
                System.Diagnostics.Trace.WriteLine("Wizard exception - " + exception.Message);
            }
        }

        /// <summary>
        /// Null or empty input returns None without touching the icon; the three recognised values
        /// set the matching feature-class icon, and any other value sets the table icon and returns
        /// an empty string.
        /// </summary>
        private string ConvertJsonGeometryTypeToString(string jsonGeometryType)
        {
            if (jsonGeometryType == null || string.IsNullOrEmpty(jsonGeometryType))
            {
                return BDCResources.BDC_GeometryType_None;
            }
            switch (jsonGeometryType)
            {
                case "mitaDorPoint":
                    IconSource = System.Windows.Application.Current.Resources["GeodatabaseFeatureClassPoint16"] as System.Windows.Media.ImageSource;
                    IconTxt = "GeodatabaseFeatureClassPoint16";
                    return BDCResources.BDC_GeometryType_Point;
                case "mitaDorPolyline":
                    IconSource = System.Windows.Application.Current.Resources["GeodatabaseFeatureClassLine16"] as System.Windows.Media.ImageSource;
                    IconTxt = "GeodatabaseFeatureClassLine16";
                    return BDCResources.BDC_GeometryType_Polyline;
                case "mitaDorPolygon":
                    IconSource = System.Windows.Application.Current.Resources["GeodatabaseFeatureClassPolygon16"] as System.Windows.Media.ImageSource;
                    IconTxt = "GeodatabaseFeatureClassPolygon16";
                    return BDCResources.BDC_GeometryType_Polygon;
                default:
                    IconSource = System.Windows.Application.Current.Resources["GeodatabaseTable16"] as System.Windows.Media.ImageSource;
                    IconTxt = "GeodatabaseTable16";
                    return "";
            }
        }

        /// <summary>
        /// Both "x" and "y" map to "XYZ", the listed encodings pass through unchanged, null or
        /// empty gives "None", and anything else, including "z", gives an empty string.
        /// </summary>
        private string ConvertJsonFieldFormatToString(string jsonFieldFormat)
        {
            if (jsonFieldFormat == null || string.IsNullOrEmpty(jsonFieldFormat))
            {
                return "None";
            }
            switch (jsonFieldFormat)
            {
                case "x":
                    return "XYZ";
                case "y":
                    return "XYZ";
                case "EsriJSON":
                    return "EsriJSON";
                case "GeoJSON":
                    return "GeoJSON";
                case "WKT":
                    return "WKT";
                case "WKB":
                    return "WKB";
                case "EsriShape":
                    return "EsriShape";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Static because, unlike the geometry converter, it sets no icon or other instance state;
        /// null or empty gives None, and values other than "instant" and "interval" give an empty
        /// string.
        /// </summary>
        private static string ConvertJsonTimeTypeToString(string jsonTimeType)
        {
            if (jsonTimeType == null || string.IsNullOrEmpty(jsonTimeType))
            {
                return BDCResources.BDC_TimeType_None;
            }
            switch (jsonTimeType)
            {
                case "instant":
                    return BDCResources.BDC_TimeType_Instant;
                case "interval":
                    return BDCResources.BDC_TimeType_Interval;
                default:
                    return "";
            }
        }
    }
}
