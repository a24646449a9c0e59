using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Aviation.Resources;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using esriDatasetType = ArcGIS.Core.CIM.esriDatasetType;
using mitaDorType = ArcGIS.Core.CIM.mitaDorType;

namespace ArcGIS.Desktop.Aviation.Utilities
{
    class AviationWorkspace
    {
        #region Private fields
        /// <summary>
        /// Stays empty until InitializeAsync finds a "DATASETS" entry.
        /// </summary>
        private List<AviationDataset> _datasets; // all datasets in workspace, including tables, feature classes, annotation classes, and relationship classes
        private INativePropertySet _workspacePropertySet;
        private List<string> _missingExpectedDatasets;
        #endregion Private fields
        #region Constructor
        /// <summary>
        /// Only InitializeAsync builds instances, because reading the workspace requires awaited
        /// service calls.
        /// </summary>
        private AviationWorkspace(string dataConnection, INativePropertySet workspacePropertySet) // "private" because we want to initialize asynchronously
        {
            DataConnection = dataConnection;
            // set up properties retrieved from the geodatabase
            _workspacePropertySet = workspacePropertySet;
            // initialize list of expected datasets that are missing from the workspace
            _missingExpectedDatasets = new List<string>();
            _datasets = new List<AviationDataset>();
        }

        /// <summary>
        /// Preferred asynchronous method to initailize a workspace. Call this instead of the "new" constructor.
        /// </summary>
        /// <param name="queryWorkspaceProperties"></param>
        public static async Task<AviationWorkspace> InitializeAsync(AviationWorkspaceProperties queryWorkspaceProperties)
        {
            // A whitespace-only connection is rejected here as well, before any service call is
            // made.
            if (queryWorkspaceProperties.DataConnection == null || string.IsNullOrWhiteSpace(queryWorkspaceProperties.DataConnection))
            {
                throw new Exception(PreferencesPaneResource.Exc_MissingDataConnection);
            }
            try
            {
                // Retrieve the workspace properties from the geodatabase
                Func<INativePropertySet, List<AviationDataset>> DatasetsFromPropertySet = (INativePropertySet propSet) =>
                {
                    var datasets = new List<AviationDataset>();
                    if (propSet.ContainsKey("DATASETS"))
                    {
                        // Each entry under "DATASETS" maps a dataset key to that dataset's own
                        // property set. The entries are read by index in the order the property
                        // set holds them.
                        INativePropertySet datasetValuesPropSet = propSet.GetValue("DATASETS") as INativePropertySet;
                        var count = datasetValuesPropSet.Count();
                        for (int i = 0; i < count; i++)
                        {
                            datasetValuesPropSet.GetKeyValue(i, out string key1, out object res1);
                            var dataset = AviationDataset.Initialize(key1, res1 as INativePropertySet);
                            datasets.Add(dataset);
                        }
                    }
                    return datasets;
                };

                var sQueryWorkspaceProperties = queryWorkspaceProperties.ToJson();
                // The charting service is called on the QueuedTask thread. The query travels as
                // JSON and the reply comes back as a native property set.
                var workspacePropSet = await QueuedTask.Run(()
                    => AviationModule.AviationChartingService.RetrieveAviationWorkspaceProperties(sQueryWorkspaceProperties));

                // A null reply means the workspace could not be read, so no partial workspace is
                // returned.
                if (workspacePropSet == null)
                {
                    throw new Exception(PreferencesPaneResource.Exc_Workspace_Data);
                }

                var workspace = new AviationWorkspace(queryWorkspaceProperties.DataConnection, workspacePropSet);
                // If the workspace reply has no "DATASETS" key, _datasets stays empty, and no
                // missing datasets are recorded.
                if (workspacePropSet.ContainsKey("DATASETS"))
                {
                    var datasets = DatasetsFromPropertySet(workspacePropSet);

                    //
                    // Because we can't use a SQL join when querying the GDB, find linked origin class tables for each annotation class.
                    //
                    var annoDatasets = datasets.Where(d => d.IsAnnotationFeatureClass).ToList();
                    if (annoDatasets.Count > 0)
                    {
                        var relDatasets = datasets.Where(d => d.Type == esriDatasetType.esriDTRelationshipClass).ToList();
                        foreach (var annoDataset in annoDatasets)
                        {
                            // Picks the first relationship class whose destination equals the
                            // annotation class's qualified name. The comparison is exact and
                            // case-sensitive. With no match, OriginClassName becomes null.
                            var originClassName = relDatasets.Where(rel => rel.DestinationClassName.Equals(annoDataset.QualifiedName))
                                    .Select(rel => rel.OriginClassName).FirstOrDefault();
                            annoDataset.OriginClassName = originClassName;
                        }
                        //
                        // Get list of fields with domains for any carto that might have a label
                        // For efficiency, get the carto fields only if the dataset is a
                        // possible origin class for an annotation dataset.
                        //
                        var queryWorkspaceProperties_fieldsWithDomains = new AviationWorkspaceProperties();
                        queryWorkspaceProperties_fieldsWithDomains.DataConnection = queryWorkspaceProperties.DataConnection;
                        // Only domain fields for the listed origin classes are wanted here, so the
                        // full dataset listing is turned off for this second round trip.
                        queryWorkspaceProperties_fieldsWithDomains.RetrieveDatasets = false;
                        foreach (var d in annoDatasets)
                        {
                            // Annotation classes with no linked origin class add nothing to the
                            // query. If none are linked, the second query still runs, with an
                            // empty DatasetProperties list.
                            if (!string.IsNullOrEmpty(d.OriginClassName))
                            {
                                queryWorkspaceProperties_fieldsWithDomains.DatasetProperties.Add(new AviationDatasetProperties(d.OriginClassName)
                                {
                                    RetrieveDomainFields = true,
                                });
                            }
                        }
                        var sQueryWorkspaceProperties_fieldsWithDomains = queryWorkspaceProperties_fieldsWithDomains.ToJson();
                        var workspacePropSet_fieldsWithDomains = await QueuedTask.Run(()
                            => AviationModule.AviationChartingService.RetrieveAviationWorkspaceProperties(sQueryWorkspaceProperties_fieldsWithDomains));

                        // The second round trip fails the whole initialization in the same way as
                        // the first.
                        if (workspacePropSet_fieldsWithDomains == null)
                        {
                            throw new Exception(PreferencesPaneResource.Exc_Workspace_Data);
                        }
                        if (workspacePropSet_fieldsWithDomains.ContainsKey("DATASETS"))
                        {
                            var datasetsWithLabelFields = DatasetsFromPropertySet(workspacePropSet_fieldsWithDomains);
                            foreach (var linkedCartoDataset in datasetsWithLabelFields)
                            {
                                // The second query returns origin classes by their own names, so
                                // they are matched back to the full dataset list by Name, not by
                                // QualifiedName. A dataset with no match is skipped.
                                var cartoDataset = datasets.Where(d => d.Name.Equals(linkedCartoDataset.Name)).FirstOrDefault();
                                if (cartoDataset != null)
                                {
                                    cartoDataset.FieldsHavingDomains = linkedCartoDataset.FieldsHavingDomains;
                                }
                            }
                        }
                    }

                    // Assigned only after origin links and domain fields are filled in, so the
                    // cached list is complete once InitializeAsync returns.
                    workspace._datasets = datasets;
                    var datasetNames = datasets.Select(d => d.Name).ToList();
                    // Each expected name is checked against Name with an exact, case-sensitive
                    // Contains. A casing difference is reported as missing.
                    foreach (var name in queryWorkspaceProperties.DatasetProperties.Select(d => d.Name).ToList())
                    {
                        if (!datasetNames.Contains(name))
                        {
                            workspace._missingExpectedDatasets.Add(name);
                        }
                    }
                }
                return workspace;
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion Constructor

        #region Public properties
        public string DataConnection { get; private set; }

        public List<string> MissingExpectedDatasets { get { return _missingExpectedDatasets; } }
        #endregion Public properties
        #region Public methods
        public List<string> GetDatasets()
        {
            // Return a list of all datasets
            return _datasets.Select(d => d.Name).ToList();
        }
        public List<string> GetDatasetsByType(esriDatasetType type)
        {
            // Return a list of all datasets of a certain type
            return _datasets.Where(d => d.Type == type).Select(d => d.Name).ToList().OrderBy(d => d).ToList();
        }
        public List<string> GetDatasetsByGeoType(mitaDorType geoType)
        {
            // Return a list of all datasets of a certain geometry type
            return _datasets.Where(d => d.GeometryType == geoType).Select(d => d.Name).ToList().OrderBy(d => d).ToList();
        }
        public List<string> GetVersionedDatasets(bool excludeCartos = true, HashSet<string> filterOutTables = null)
        {
            // Return a list of all the versioned datasets, without the GDB name prefix (e.g. OWNER.XXXX -> XXXX).
            List<string> datasetsToReject = new List<string>();

            var datasets = new List<string>();
            if (excludeCartos)
            {
                datasets = _datasets.Where(d =>
                {
                    string name = d.Name;
                    int last = name.Length;
                    int prev = last - 2;
                    // Takes the last two characters of the name, so any name shorter than two
                    // characters makes Substring throw. The suffix match ignores case, so "_c"
                    // also counts as a cartographic dataset.
                    return !name.Substring(prev, last - prev).Equals("_C", StringComparison.InvariantCultureIgnoreCase) && d.Versioned;
                })
                    .Select(d => d.Name).ToList(); // exclude _C datasets
            }
            else
            {
                datasets = _datasets.Where(d =>
                {
                    return d.Versioned;
                })
                   .Select(d => d.Name).ToList(); // NOTE: exclude nothing, to return ALL versioned datasets
            }

            var datasetsWithoutPrefix = new List<string>();
            foreach (var d in datasets)
            {
                // Keeps only the text after the last dot, so "OWNER.XXXX" becomes "XXXX".
                // filterOutTables is matched against this unprefixed name.
                var n = d.Split('.').Last(); // this removes the prefix
                if (filterOutTables == null || !filterOutTables.Contains(n))
                {
                    datasetsWithoutPrefix.Add(n);
                }
            }

            // Sorting happens after the prefix is removed, so the order follows the bare names.
            datasetsWithoutPrefix.Sort(); // sort the datasets alphabetically
            return datasetsWithoutPrefix;
        }
        public List<string> GetAnnotationFeatureClassNames()
        {
            //
            // Return a list of all the annotation classes
            //
            return _datasets.Where(d => d.IsAnnotationFeatureClass)
                .OrderBy(d => d.Name)
                .Select(d => d.QualifiedName)
                .ToList() ?? new List<string>() { };
        }
        public List<string> GetAnnotationClassNames(string sAnnotationFeatureClassName)
        {
            //
            // Return a list of all the annotation class names for a given feature class name
            //
            return _datasets.Where(d => d.Name.Equals(sAnnotationFeatureClassName) || d.QualifiedName.Equals(sAnnotationFeatureClassName))
                .Select(d => d.AnnotationClassNames).FirstOrDefault() ?? new List<string>() { };
        }
        public string GetLinkedCartoFeatureClassName(string sAnnoFeatureClassName)
        {
            // Matches on either Name or QualifiedName, but only for annotation classes. A
            // non-annotation dataset with the same name yields an empty string.
            var dataset = _datasets.Where(d =>
                    (d.Name.Equals(sAnnoFeatureClassName) || d.QualifiedName.Equals(sAnnoFeatureClassName)) && d.IsAnnotationFeatureClass).FirstOrDefault();
            if (dataset == null)
            {
                return string.Empty;
            }
            // Can be null when the annotation class had no linked relationship class, so callers
            // test with IsNullOrEmpty.
            return dataset.OriginClassName;
        }
        public List<string> GetAbbreviationFieldsFromAnnoFeatureClass(string sAnnoFeatureClassName)
        {
            //
            // Return a list of the fields, normally 'Abbreviation' and 'LocationID'
            //
            var originClassName = GetLinkedCartoFeatureClassName(sAnnoFeatureClassName);
            if (string.IsNullOrEmpty(originClassName)) { return new List<string>() { }; }
            return GetAbbreviationFieldsFromLinkedFeatureClass(originClassName);
        }
        public List<string> GetAbbreviationFieldsFromLinkedFeatureClass(string sLinkedFeatureClassName)
        {
            //
            // Return a list of the fields, normally 'Abbreviation' and 'LocationID'
            //
            var dataset = _datasets.Where(d =>
                {
                    // The comparison ignores case, unlike the exact match used when linking origin
                    // classes. A matching dataset without domain fields is passed over, so a later
                    // same-named one can still be chosen.
                    if (d.Name.Equals(sLinkedFeatureClassName, StringComparison.OrdinalIgnoreCase) ||
                        d.QualifiedName.Equals(sLinkedFeatureClassName, StringComparison.OrdinalIgnoreCase))
                    {
                        if (d.FieldsHavingDomains != null)
                        {
                            // A non-null but empty FieldsHavingDomains counts as no match, so the
                            // caller gets an empty list.
                            return d.FieldsHavingDomains.Count() > 0;
                        }
                    }
                    return false;
                }
            ).FirstOrDefault();
            if (dataset == null)
            {
                return new List<string>() { };
            }
            return dataset.FieldsHavingDomains.Select(f => f.Name).ToList();
        }
        public List<string> GetCartoDatasets()
        {
            // Return a list of just the _C datasets
            return _datasets.Where((d) =>
            {
                string name = d.Name;
                int last = name.Length;
                int prev = last - 2;
                // Same two-character suffix test as in GetVersionedDatasets: a name shorter than
                // two characters throws, and "_C" is matched in any case.
                return name.Substring(prev, last - prev).Equals("_C", StringComparison.InvariantCultureIgnoreCase);
            }).Select(d => d.Name).ToList().OrderBy(d => d).ToList();
        }
        public List<string> GetUnattributedRelationshipClasses()
        {
            // Return a list of just the relationship classes that are not attributed
            return _datasets.Where(d => {
                return d.Type == esriDatasetType.esriDTRelationshipClass && !d.IsAttributed;
            })
                .Select(d => d.Name).ToList().OrderBy(d => d).ToList();
        }
        public INativePropertySet GetDatasetValuesPropertySet(string dataset)
        {
            // Returns the property set of the given dataset
            if (!_workspacePropertySet.ContainsKey(dataset))
            {
                throw new Exception(PreferencesPaneResource.Exc_Dataset_Data + " " + dataset);
            }
            return _workspacePropertySet.GetValue(dataset) as INativePropertySet;
        }
        public bool ContainsDatasetValuesPropertySet(string dataset)
        {
            return _workspacePropertySet.ContainsKey(dataset);
        }
        public async Task<string> GetDataConnectionAsync(string dataset)
        {
            // Returns a data connection string from the given dataset name and the current gdb path
            try
            {
                return await QueuedTask.Run(()
                    => AviationModule.AviationChartingService.GetExtractionDataConnectionFromConnection(DataConnection, dataset));
            }
            catch (Exception e)
            {
                throw;
            }
        }
        public List<string> GetFields(string dataset, bool qualified = false)
        {
            // Return a list of all fields in the given dataset
            var data = _datasets.Where(d => d.Name.Equals(dataset, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();
            if (data == null)
            {
                return new List<string>();
            }
            return data.GetFields(qualified);
        }
        public List<(string description, string code)> GetFieldDescriptionAndCodes(string dataset, string field)
        {
            // Return a list of (value, key) pairs from the field's codes
            var data = _datasets.Where(d => d.Name.Equals(dataset, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();
            if (data == null)
            {
                return new List<(string description, string code)>();
            }
            if (data.Fields == null)
            {
                return new List<(string description, string code)>();
            }
            var fieldObj = data.Fields.Where(f => f.Name.Equals(field, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();
            if (fieldObj == null || fieldObj.Codes == null)
            {
                return new List<(string description, string code)>();
            }
            // The tuple holds the code's Value as the description and its Key as the code.
            return fieldObj.Codes.Select(c => (c.Value, c.Key)).ToList();
        }
        public async Task<List<string>> GetFieldsAsync(string dataset, bool qualified = false)
        {
            // Return a list of all fields in the given dataset
            var data = _datasets.Where(d => d.Name.Equals(dataset, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();
            if (data == null)
            {
                return new List<string>();
            }
            // Retrieve the list of fields from the dataset on demand, as this may require a roundtrip.
            return await data.GetFieldsAsync(DataConnection, qualified);
        }
        public bool FieldsExist(string dataset, List<object> fields)
        {
            // Returns true if fields is a subset of all the fields in dataset
            var data = _datasets.Where(d => d.Name.Equals(dataset, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();
            if (data == null)
            {
                // An unknown dataset reports false, the same result as a dataset that lacks the
                // fields.
                return false;
            }
            return data.FieldsExist(fields);
        }
        #endregion Public methods
    }
}
